/*
 * Scene-persistent singleton plus static helpers. Awake keeps the first instance across scene
 * loads and destroys any later copy. The helpers play a one-shot 2D sound on a temporary object,
 * spawn a particle prefab at a position, and set a tag or layer on a transform and all its
 * descendants.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour
{
    public static GlobalManager Instance;

    public AudioSource m_MainMusicSource;

    private void Awake()
    {
        // Returns before Instance is overwritten, so the surviving object and its
        // m_MainMusicSource stay referenced after a scene reload.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        // Only the surviving instance reaches this line, so "IsAwaked" is reset to 0 once per run.
        PlayerPrefs.SetInt("IsAwaked", 0);

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 短促2D音效
    /// </summary>
    /// <param name="Clip">音频片段</param>
    /// <param name="volume">音量</param>
    public static AudioSource Play2DAudioClips(AudioClip Clip, float volume = 1)
    {
        var audioObject = new GameObject("One shot audio");
        audioObject.transform.position = Vector3.zero;
        var source = audioObject.AddComponent<AudioSource>();
        source.clip = Clip;
        source.volume = volume;
        // A spatialBlend of 0 makes the sound fully 2D, so the zero position does not affect what
        // is heard.
        source.spatialBlend = 0f;
        source.Play();
        // The temporary object is destroyed after the clip's length in seconds, so each call
        // cleans up its own object.
        Destroy(audioObject, Clip.length);
        return source;
    }

    /// <summary>
    /// 实例化粒子动画
    /// </summary>
    public static ParticleSystem InstanceParticles(GameObject prefab, Vector3 position)
    {
        GameObject particleEffect = Instantiate(prefab);
        particleEffect.transform.position = position;
        // Returns null if the prefab's root has no ParticleSystem, though the instance still
        // exists.
        return particleEffect.GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// 递归修改所有子物体Tag
    /// </summary>
    public static void ChangeAllTag(Transform trans, string targetTag)
    {
        // Depth-first: the node is changed before its children, covering every descendant.
        trans.gameObject.tag = targetTag;
        foreach (Transform item in trans)
        {
            ChangeAllTag(item, targetTag);
        }
    }

    /// <summary>
    /// 递归修改所有子物体Layer
    /// </summary>
    public static void ChangeAllLayer(Transform trans, int targetLayer)
    {
        trans.gameObject.layer = targetLayer;
        foreach (Transform item in trans)
        {
            ChangeAllLayer(item, targetLayer);
        }
    }
}
