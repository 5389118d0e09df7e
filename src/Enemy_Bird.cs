using UnityEngine;

/// <summary>
/// 鸟
/// </summary>
public class Enemy_Bird : MonoBehaviour
{
    public void KillBird()
    {
        Destroy(gameObject);
    }
}
