/*
 * Revive countdown panel. Each time it is enabled it tweens m_LoadImage.fillAmount from 0 to 1
 * linearly over m_LoadTime. If the tween completes, RestartLevel hides the panel and has
 * LevelManager show the restart panel. The revive button either plays a reward ad or revives at
 * once, based on the channel and SDK state. OnCoun only stops and hides the countdown.
 */
using DG.Tweening;
using TJ.DevKit;
using UnityEngine;
using UnityEngine.UI;

public class PlayAgainManager : MonoBehaviour
{
    [SerializeField]
    private Image m_LoadImage;
    [SerializeField]
    private float m_LoadTime;

    private Tweener _tween;

    private void OnEnable()
    {
        float _value = 0;
        // The local _value is fresh on each enable, so every countdown starts from an empty fill.
        _tween = DOTween.To(() => _value, x => 
                                 {
                                     m_LoadImage.fillAmount = x;
                                 }, 1, m_LoadTime);
        _tween.SetEase(Ease.Linear);
        _tween.OnComplete(RestartLevel);
    }

    /// <summary>
    /// 复活时间结束
    /// </summary>
    public void RestartLevel()
    {
        // Kill comes before hiding the panel. A DOTween tween keeps running while its object is
        // inactive, so without it OnComplete could still call RestartLevel.
        _tween.Kill();
        gameObject.SetActive(false);
        LevelManager.Instance.ShowRestartPanel();
    }

    public void OnCoun()
    {
        _tween.Kill();
        gameObject.SetActive(false);
    }

    public void OnPlayAgainButtonDown()
    {
        Debug.Log(LevelManager.Instance.m_LastPlayerPosition + "   :    点击前记录最后位置 ");
        GameSDKState _thisState;
        if (TJApp.channel == "vivo")
        {
            if (TJCfg.adOpen)
            {
                _thisState = GameSDKState.Ads;
            }
            else
            {
                _thisState = GameSDKState.None;
            }
        }
        else
        {
            _thisState = GameAddSet.sdkState;
        }

       

        // Same channel logic as LevelManager.OnTJAPButtonDown. With ads, revival happens only in
        // the reward callback; no reward or no ad falls back to RestartLevel and a toast.
        switch (_thisState)
        {
            case GameSDKState.Ads:
            case GameSDKState.PayAndAds:
                TJAds.Param param = new TJAds.Param();
                param.cbi.Add(TJ.DevKit.EventType.发放奖励, new System.Action(() =>
                {
                    // Killing the countdown first stops its OnComplete from opening the restart
                    // panel after the player has revived.
                    _tween.Kill();
                    gameObject.SetActive(false);
                    LevelManager.Instance.PlayAgain();
                }));
                param.cbi.Add(TJ.DevKit.EventType.不发奖励, new System.Action(() =>
                {
                    RestartLevel();
                    GameAddSet.Instance.ToastText("暂无广告");
                }));
                param.cbi.Add(TJ.DevKit.EventType.没有广告, new System.Action(() =>
                {
                    RestartLevel();
                    GameAddSet.Instance.ToastText("暂无广告");
                }));
                TJAds.ShowReward(param);
                break;
            case GameSDKState.None:
            case GameSDKState.Pay:
            case GameSDKState.Test:
                _tween.Kill();
                gameObject.SetActive(false);
                LevelManager.Instance.PlayAgain();
                break;
        }
        
    }
}
