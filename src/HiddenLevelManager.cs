using UnityEngine;

public class HiddenLevelManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no duplicate check, so the last loaded instance wins.
    /// </summary>
    public static HiddenLevelManager Instance;

    public float m_LastPositionY;
    public bool m_PlayerInHidden;

    [SerializeField]
    private GameObject[] m_Skyboxs;

    [SerializeField]
    private GameObject m_HiddenBackground;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 切换成隐藏模式
    /// </summary>
    public void StartHiddenLevel()
    {
        m_HiddenBackground.SetActive(true);
        m_Skyboxs[0].SetActive(false);
        m_Skyboxs[1].SetActive(true);
    }

    /// <summary>
    /// 切换成正常模式
    /// </summary>
    public void StopHiddenLevel()
    {
        m_HiddenBackground.SetActive(false);
        m_Skyboxs[0].SetActive(true);
        m_Skyboxs[1].SetActive(false);
    }
}
