using UnityEngine;

/// <summary>
/// 资源管理
/// </summary>
public class AssetManager : MonoBehaviour
{
    public static AssetManager Instance;

    /// <summary>
    /// 0 click, 1 and 2 swing, 3 landing, 5 tool bounces off, 6 game start, 7 birds, 8 death.
    /// </summary>
    public AudioClip[] m_AudioClips;

    /// <summary>
    /// 0 and 1: the hit effects.
    /// </summary>
    public GameObject[] m_ParticleObjects;

    private void Awake()
    {
        Instance = this;
    }
}
