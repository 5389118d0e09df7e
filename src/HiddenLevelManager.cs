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
    /// This object is the entrance: the player landing on it is taken to the hidden terrain.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag != "Player" || m_PlayerInHidden)
        {
            return;
        }
        m_LastPositionY = PlayerController.Instance.transform.position.y;
        m_PlayerInHidden = true;
        StartHiddenLevel();
        PlayerController.Instance.UpdateRaycastHiddenTerrainPosition();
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
