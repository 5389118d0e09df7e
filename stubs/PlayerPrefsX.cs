// Stand-in for PlayerPrefsX, the common helper script that keeps vectors in PlayerPrefs: three floats a key.
using UnityEngine;

public static class PlayerPrefsX
{
    /// <summary>A key never set reads Vector3.zero.</summary>
    public static Vector3 GetVector3(string key) =>
        new Vector3(PlayerPrefs.GetFloat(key + "_x"), PlayerPrefs.GetFloat(key + "_y"), PlayerPrefs.GetFloat(key + "_z"));

    public static void SetVector3(string key, Vector3 value)
    {
        PlayerPrefs.SetFloat(key + "_x", value.x);
        PlayerPrefs.SetFloat(key + "_y", value.y);
        PlayerPrefs.SetFloat(key + "_z", value.z);
    }
}
