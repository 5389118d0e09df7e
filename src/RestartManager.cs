using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RestartManager : MonoBehaviour
{
    [SerializeField]
    private Text m_ScoreText;

    [SerializeField]
    private Text m_MaxScoreText;

    [SerializeField]
    private GameObject m_RatePanel;

    [SerializeField]
    private GameObject m_Video;
    [SerializeField]
    private GameObject m_Restart;

    public void ShowRestartPanel()
    {
        m_ScoreText.text = ScoreManager.Instance.GetScore().ToString();

        int score = PlayerPrefs.GetInt("HighScore", -1);
        if (score == -1)
        {
            m_MaxScoreText.text = "加油登山！";
        }
        else
        {
            m_MaxScoreText.text = "最高分: " + score;
        }

        gameObject.SetActive(true);

        switch (GameAddSet.sdkState)
        {
            case GameSDKState.Ads:
            case GameSDKState.PayAndAds:
            case GameSDKState.Vivo:
                TJAds.RemoveBanner();   // 隐藏广告
                TJAds.ShowNormal();
                if (TJApp.channel == "vivo")
                {
                    if (!TJCfg.adOpen)
                    {
                        m_Video.SetActive(false);
                        m_Restart.transform.localPosition = new Vector3(0, -100, 0);
                    }
                }
                break;
            case GameSDKState.None:
            case GameSDKState.Pay:
                m_Video.SetActive(false);
                m_Restart.transform.localPosition = new Vector3(0, -100, 0);
                break;
        }
#if UNITY_ANDROID || UNITY_IOS
        // Rate Panel
        if (GameAddSet.IsGame() && TJCfg.adOpen)
        {
            CanvasGroup canvasgroup = m_RatePanel.GetComponent<CanvasGroup>();
            canvasgroup.DOKill();
            canvasgroup.alpha = 0;
            m_RatePanel.SetActive(true);
            canvasgroup.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);

        }
#endif
    }
}
