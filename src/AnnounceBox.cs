using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公告提示框
/// </summary>
public class AnnounceBox : MonoBehaviour
{
    public static AnnounceBox Instance;

    [SerializeField]
    private Text m_AnnounceText;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 显示提示 A new notice replaces the one on screen and restarts its time.
    /// </summary>
    public void Show(string _text)
    {
        m_AnnounceText.text = _text;
        m_AnnounceText.gameObject.SetActive(true);
        CancelInvoke("INVOKE_Hide");
        Invoke("INVOKE_Hide", 2f);
    }

    private void INVOKE_Hide()
    {
        m_AnnounceText.gameObject.SetActive(false);
    }
}
