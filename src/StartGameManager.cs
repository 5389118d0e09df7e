/*
 * On Start, the "IsAwaked" and "IsSecMode" prefs decide what the start screen shows. Before any
 * button press, the health object shows for four real-time seconds. Afterwards the blur is turned
 * off and the health object destroyed, and with "IsSecMode" 1 this menu is destroyed too. Both
 * buttons write those prefs before restarting the game through LevelManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartGameManager : MonoBehaviour
{
    [SerializeField]
    private Text m_ScoreText;
    [SerializeField]
    private Animator m_Animator;
    [SerializeField]
    private GameObject m_Health;

    void Start()
    {
        m_Health.SetActive(false);
        // Any other stored "IsSecMode" value matches neither branch, so no score text is written
        // and the health object is only hidden.
        if (PlayerPrefs.GetInt("IsAwaked") != 0)
        {
            if (PlayerPrefs.GetInt("IsSecMode") == 1)
            {
                LevelManager.Instance.m_CameraBlurScript.enabled = false;
                Destroy(gameObject);
                Destroy(m_Health);

                ShowHighScore();
            }
            else if (PlayerPrefs.GetInt("IsSecMode") == 0)
            {
                LevelManager.Instance.m_CameraBlurScript.enabled = false;
                Destroy(m_Health);

                ShowHighScore();
            }
        }
        else
        {
            StartCoroutine(ShowHealth());

            ShowHighScore();
        }
    }

    void ShowHighScore()
    {
        int score = PlayerPrefs.GetInt("HighScore", -1);
        // -1 is the default for a missing key, so a player with no saved best score sees the
        // prompt instead.
        if (score == -1)
        {
            m_ScoreText.text = "登上山顶！！";
        }
        else
        {
            m_ScoreText.text = "最高分: " + score.ToString();
        }
    }

    public void OnStartGameButton()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[6], 1f);

        LevelManager.Instance.m_CameraBlurScript.enabled = false;

        PlayerPrefs.SetInt("IsAwaked", 1);
        m_Animator.Play("CanvasGroupDisable");
        PlayerPrefs.SetInt("IsSecMode", 1);
        PlayerPrefs.SetInt("LevelMode", 0);
        LevelManager.Instance.RestartGame();
    }

    public void OnStartLevelGameButton()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[6], 1f);

        LevelManager.Instance.m_CameraBlurScript.enabled = false;

        // Level mode differs from OnStartGameButton only in this flag and in "LevelMode" being 1
        // instead of 0.
        LevelManager.Instance.m_LevelMode = true;

        PlayerPrefs.SetInt("IsAwaked", 1);
        PlayerPrefs.SetInt("IsSecMode", 1);
        PlayerPrefs.SetInt("LevelMode", 1);

        m_Animator.Play("CanvasGroupDisable");
        LevelManager.Instance.RestartGame();
    }

    public void HideSkinPanelObject()
    {
        Destroy(gameObject);
    }
    
    IEnumerator ShowHealth()
    {
        m_Health.SetActive(true);
        // Realtime wait, so a zero time scale does not stretch the four seconds.
        yield return new WaitForSecondsRealtime(4);
        m_Health.SetActive(false);
    }

    IEnumerator ShowBanner()
    {
        yield return new WaitForSecondsRealtime(4);

        var channelState = GameSDKState.None;
        if (TJApp.channel == "vivo")
        {
            if (TJCfg.adOpen)
            {
                channelState = GameSDKState.Ads;
            }
            else
            {
                channelState = GameSDKState.Ads;
            }
        }

        // On the vivo channel channelState is Ads in both branches above, so that channel alone
        // qualifies; a banner still needs adsState All.
        if (GameAddSet.sdkState == GameSDKState.Ads || GameAddSet.sdkState == GameSDKState.PayAndAds || channelState == GameSDKState.Ads)
        {
            switch (GameAddSet.adsState)
            {
                case AdsState.All:
                    TJAds.ShowBanner(new TJAds.Param { place = TJAds.Place.home });
                    break;
                default:
                    break;
            }
        }
    }
}
