/*
 * Keeps the gem count only in one PlayerPrefs key and shows it in a Text label. Add and Del each
 * read the stored count, apply the change and write it back; Add also shows a notice. The label is
 * not updated on change but polled from FixedUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

public class JewelManager : MonoBehaviour
{
    public static JewelManager Instance;
    //游戏内宝石PlayerPrefs
    private const string m_JewelPlayerPrefs = "GameCurrentJewel";
    [SerializeField]
    private Text m_JewelText;

    private void Awake()
    {
        Instance = this;
    }

    private void FixedUpdate()
    {
        // Time.frameCount counts rendered frames while FixedUpdate runs per physics step. So the
        // refresh happens on every fixed step of each 20th frame and not at all on others, and the
        // label can lag a change by up to about 20 frames.
        if (Time.frameCount % 20 != 0)
        {
            return;
        }
        m_JewelText.text = PlayerPrefs.GetInt(m_JewelPlayerPrefs, 0).ToString();
    }

    /// <summary>
    /// 获取宝石
    /// </summary>
    /// <returns></returns>
    public int GetJewel()
    {
        return PlayerPrefs.GetInt(m_JewelPlayerPrefs, 0);
    }

    /// <summary>
    /// 添加宝石
    /// </summary>
    /// <param name="_value"></param>
    public void AddJewel(int _value)
    {
        // Read-modify-write on the stored value, so the change persists immediately without
        // keeping a cached count.
        PlayerPrefs.SetInt(m_JewelPlayerPrefs, PlayerPrefs.GetInt(m_JewelPlayerPrefs, 0) + _value);
        AnnounceBox.Instance.Show("获得宝石 + "+ _value+" ！");
    }

    /// <summary>
    /// 消耗宝石数量
    /// </summary>
    /// <param name="_value"></param>
    public void DelJewel(int _value)
    {
        PlayerPrefs.SetInt(m_JewelPlayerPrefs, PlayerPrefs.GetInt(m_JewelPlayerPrefs, 0) - _value);
    }
}
