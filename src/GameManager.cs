/*
 * Sets up the game session when the scene starts and then watches each frame for quitting and game
 * speed. On start it grants and equips the default skin and tool skin if the stored version is
 * lower and that skin is not yet owned. It then sets up the SDK and GameAddSet. Each frame it
 * handles double-Escape-to-quit, and while m_IsGame is true it eases Time.timeScale back up to 1.
 */
using DG.Tweening;
using TJ.DevKit;
using UnityEngine;


/// <summary>
/// 游戏入口
/// </summary>
public class GameManager : MonoBehaviour
{
    [SerializeField]
    private int m_GameVersion;
    [SerializeField]
    private string m_DefaultSkinPrefs;
    [SerializeField]
    private string m_DefaultToolSkinPrefs;

    private bool m_IsGame = true;

    private void Start()
    {
        // Both conditions must hold. Missing keys read as 0, so a fresh install with m_GameVersion
        // above 0 and no owned default skin takes this branch.
        if (PlayerPrefs.GetInt("GameVersion", 0) < m_GameVersion &&
            PlayerPrefs.GetInt("Skin#" + m_DefaultSkinPrefs) == 0)
        {
            PlayerPrefs.SetInt("Skin#" + m_DefaultSkinPrefs, 1);
            PlayerPrefs.SetInt("ToolSkin#" + m_DefaultToolSkinPrefs, 1);
            PlayerPrefs.SetString("CurrentSkin", m_DefaultSkinPrefs);
            PlayerPrefs.SetString("CurrentToolSkin", m_DefaultToolSkinPrefs);
        }
        TJSDKBase.Instance.Setup();
        Debug.Log(TJDK.GO);
        
        GameAddSet.Instance.SetUp();

    }

    bool IsTiming = false;
    float FirstEscapeTime = 0;
    void Update()
    {
        // Runs before the m_IsGame check, so the Escape handling works even when the time-scale
        // ramp is skipped.
        ExitDetection();
        //游戏刚开始触发 游戏慢慢变快
        if (m_IsGame == false)
        {
            return;
        }
        // Adds a fixed 0.01 per frame, not scaled by deltaTime, so the ramp speed depends on frame
        // rate. For example, 0.5 reaches 1 after 50 frames. The clamp stops a step such as 0.995 +
        // 0.01 from leaving the game slightly faster than normal.
        if(Time.timeScale < 1)
        {
            Time.timeScale += 0.01f;
            if(Time.timeScale>1)
            {
                Time.timeScale = 1f;
            }
        }
    }

    /// <summary>
    /// A second Escape within 2 seconds of the first quits; after 2 seconds FirstEscapeTime resets to
    /// 0 and the next press only shows the notice again.
    /// </summary>
    void ExitDetection()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // FirstEscapeTime of 0 marks that no first press is pending.
            if (FirstEscapeTime == 0)
            {
                FirstEscapeTime = Time.time;
                IsTiming = true;
                AnnounceBox.Instance.Show("再按一次关闭游戏");
            }
            else
            {

                TJApp.Quit();          // 按下 返回键 调用API接口
            }
        }
        // The window is measured with Time.time, which is scaled time, so while timeScale is below
        // 1 it lasts longer than 2 real seconds.
        if (IsTiming)
        {
            if ((Time.time - FirstEscapeTime) > 2)
            {
                FirstEscapeTime = 0;
                IsTiming = false;
            }
        }
    }

    // 游戏检验
    int CheckIndex = 0;
    public void GameCheck()
    {
        CheckIndex++;
        if (CheckIndex >= 10)
        {
            //表示正常
        }
    }


    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            Debug.Log("返回到游戏 刷新用户数据");

        }
        else
        {
            Debug.Log("离开游戏 激活推送");
        }
    }
}
