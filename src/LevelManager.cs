/*
 * Central game-flow singleton. It reads level mode from PlayerPrefs and drives the
 * press-and-release control: a press resets the tool to its minimum scale, Update ping-pongs the
 * scale while held, and release hands off to PlayerController.StartPlayerToolFunction. An idle
 * "shake" state starts after m_PlayerShakeTime without input, through a rescheduled Invoke. In
 * level mode it saves checkpoint progress as the player climbs. It also runs game over, revive
 * (PlayAgain), scene reload and the reward-ad button. m_OperationDown, m_IsGameOver, m_IsWait and
 * m_DefaultShakeAngles are the flags these paths share.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Effects;
using TJ.DevKit;

/// <summary>
/// 游戏进程管理
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    /// <summary>
    /// Overwritten in Start from the "LevelMode" key, so the Inspector value does not last.
    /// </summary>
    public bool m_LevelMode = false;

    //ShakeMod
    public bool m_OperationDown = false;
    public bool m_IsGameOver = false;
    public bool m_IsFirstGameOver = true;
    public bool m_IsSkyRotate = false;
    public Camera m_MainCamera;
    public CameraShake m_MainCameraShake;
    [SerializeField]
    private float m_DragAddValue;
    /// <summary>
    /// Player angles captured when a shake starts and restored on the next press. Vector3.zero
    /// means there is nothing to restore.
    /// </summary>
    public Vector3 m_DefaultShakeAngles;
    [SerializeField]
    private float m_PlayerShakeTime;
    [SerializeField]
    private Vector3 m_PlayerReadyHandAngles;
    [SerializeField]
    private ColorCorrectionCurves m_CameraColorScript;
    [SerializeField]
    private MobileColorGrading m_CameraMobileColorScript;
    [SerializeField]
    private GameObject m_RestartBackgroundObject;
    public Animator m_WarningPanelAnimator;
    [SerializeField]
    private Animator m_IceBackGroundAnimator;
    [SerializeField]
    private RestartManager m_RestartManager;
    [SerializeField]
    private PlayAgainManager m_PlayAgainManager;
    public GameObject m_FirstGameOverUIObject;
    public GameObject m_HiddenBackgroundUIObject;
    public CanvasGroup m_OperationCanvasGroup;
    public Blur m_CameraBlurScript;
    [Header("关卡模式")]
    public Slider m_LevelModeScoreSliderUI;
    [SerializeField]
    private GameObject m_NormalModeScoreTextUI;
    public Transform m_LevelModeCheckPointTransform;


    /// <summary>
    /// 从上次存档复活中等待
    /// </summary>
    public bool m_IsWait = false;
    /// <summary>
    /// PlayAgain moves the player to this position and rotation on revive.
    /// </summary>
    public Vector3 m_LastPlayerPosition;
    public Vector3 m_LastPlayerAngles;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The bird sound loop starts after 10 seconds and then keeps rescheduling itself.
        Invoke("INVOKE_PlayBirdAudio", 10);
        Invoke("UpdatePlayerShake", m_PlayerShakeTime);

        //关卡模式显示分数进度条
        if (PlayerPrefs.GetInt("LevelMode") == 1)
        {
            m_LevelMode = true;
        }
        else
        {
            m_LevelMode = false;
        }
        if (m_LevelMode)
        {
            // The slider counts checkpoints reached. Example: 5 checkpoint children and saved
            // index 2 show 2 of 5.
            m_LevelModeScoreSliderUI.maxValue = m_LevelModeCheckPointTransform.childCount;
            m_LevelModeScoreSliderUI.value = PlayerPrefs.GetInt("CurrentCheckPointIndex", 0);
            m_LevelModeScoreSliderUI.gameObject.SetActive(true);
            m_NormalModeScoreTextUI.SetActive(false);
        }
    }

    /// <summary>
    /// 播放鸟叫声
    /// </summary>
    private void INVOKE_PlayBirdAudio()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[7], 0.7f);
        // Rescheduled with a random float delay of 8 to 15 seconds, so it repeats until cancelled
        // or the object is destroyed.
        Invoke("INVOKE_PlayBirdAudio", UnityEngine.Random.Range(8f, 15f));
    }

    void Update()
    {
        if (m_OperationDown)
        {
            // Per-frame step is a time part plus a fixed part. Example: deltaTime 0.016 and
            // m_DragAddValue 0.01 change each axis by 0.026 per frame.
            float thisAddValue = Time.deltaTime + m_DragAddValue;
            //工具过大或者过小
            if (PlayerController.Instance.PlayerToolController.transform.localScale.y >= PlayerController.Instance.PlayerToolController.m_MaxLocalScale)
            {
                PlayerController.Instance.PlayerToolController.m_ToolScaleMode = true;
            }
            else if (PlayerController.Instance.PlayerToolController.transform.localScale.y <= PlayerController.Instance.PlayerToolController.m_MinLocalScale)
            {
                PlayerController.Instance.PlayerToolController.m_ToolScaleMode = false;
            }

            bool _currentToolScaleMode = PlayerController.Instance.PlayerToolController.m_ToolScaleMode;
            if (_currentToolScaleMode == false)
            {
                PlayerController.Instance.PlayerToolController.transform.localScale += new Vector3(thisAddValue, thisAddValue, thisAddValue);
            }
            else if (_currentToolScaleMode)
            {
                PlayerController.Instance.PlayerToolController.transform.localScale -= new Vector3(thisAddValue, thisAddValue, thisAddValue);
            }
        }

        //关卡模式到达下一个存档点
        if (m_LevelMode)
        {
            // At most one checkpoint is taken per frame, and nothing happens past the last child.
            // Example: index 0 and player y at or above child 0's y saves child 0's position and
            // angles and stores index 1. The data is kept in PlayerPrefs, so progress survives a
            // scene reload.
            int _checkPointIndex = PlayerPrefs.GetInt("CurrentCheckPointIndex", 0);
            if (_checkPointIndex < m_LevelModeCheckPointTransform.childCount &&
                PlayerController.Instance.transform.position.y >= m_LevelModeCheckPointTransform.GetChild(_checkPointIndex).position.y)
            {
                Transform _checkPoint = m_LevelModeCheckPointTransform.GetChild(_checkPointIndex);
                PlayerPrefsX.SetVector3("CheckPointPosition", _checkPoint.position);
                PlayerPrefsX.SetVector3("CheckPointAngle", _checkPoint.eulerAngles);
                PlayerPrefs.SetInt("CurrentCheckPointIndex", _checkPointIndex + 1);
                m_LevelModeScoreSliderUI.value = _checkPointIndex + 1;
            }
        }

        //颜色降低到0
        if (m_IsGameOver)
        {
            // Lerping by deltaTime each frame removes that fraction of the remaining saturation,
            // approaching 0 without reaching it. At 60 fps that is about 1.7% per frame.
            m_CameraColorScript.saturation = Mathf.Lerp(m_CameraColorScript.saturation, 0, Time.deltaTime);
        }
    }

    /// <summary>
    /// 游戏结束出发
    /// </summary>
    /// <param name="_needRestart">如果需要复活就打开复活结束界面</param>
    public void OnGameOver(bool _needRestart = true)
    {
        Instance.m_FirstGameOverUIObject.SetActive(false);
        m_IsGameOver = true;
        m_OperationCanvasGroup.blocksRaycasts = false;
        m_CameraMobileColorScript.enabled = false;
        if (_needRestart)
        {
            m_RestartManager.ShowRestartPanel();
        }
        else
        {
            RestartGame();
        }
    }

    public void ShowRestartPanel()
    {
        // Stops the revive countdown and hides it before showing the restart panel.
        // PlayAgainManager.RestartLevel calls this when its countdown ends.
        m_PlayAgainManager.OnCoun();
        m_RestartManager.ShowRestartPanel();
    }

    /// <summary>
    /// 准备重新开始页面
    /// </summary>
    public void RestartGame()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0]);
        m_RestartBackgroundObject.SetActive(true);
        // Invoke delays use scaled time, so the reload waits 1.5 game seconds while the restart
        // background covers the screen.
        Invoke("ReloadCurrentScene", 1.5f);
    }

    /// <summary>
    /// 重新开始游戏按下
    /// </summary>
    public void RestartGameBtn()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0]);
        m_RestartBackgroundObject.SetActive(true);
        Invoke("ReloadCurrentScene", 1.5f);
        // Differs from RestartGame only by resetting "IsSecMode" to 0.
        PlayerPrefs.SetInt("IsSecMode", 0);
    }

    /// <summary>
    /// 重新加载当前场景
    /// </summary>
    public void ReloadCurrentScene()
    {
        // Reloads the same scene by name; GlobalManager survives, and this object is recreated and
        // sets Instance again in Awake.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void OnTJAPButtonDown()
    {
        GameSDKState _thisState;
        // For this one channel, a reward ad is used only when TJCfg.adOpen; otherwise the reward
        // is given directly. Other channels use GameAddSet.sdkState.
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

        // Ads and PayAndAds grant 10 gems only from the reward callback; None, Pay and Test grant
        // them at once. States not listed do nothing.
        switch (_thisState)
        {
            case GameSDKState.Ads:
            case GameSDKState.PayAndAds:
                 TJAds.Param param = new TJAds.Param();
                 param.cbi.Add(TJ.DevKit.EventType.发放奖励, new System.Action(() =>
                 {
                     Debug.Log("广告");
                     GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0]);
                     JewelManager.Instance.AddJewel(10);
                 }));
                 param.cbi.Add(TJ.DevKit.EventType.不发奖励, new System.Action(() => GameAddSet.Instance.ToastText("暂无广告")));
                 param.cbi.Add(TJ.DevKit.EventType.没有广告, new System.Action(() => GameAddSet.Instance.ToastText("暂无广告")));
                 TJAds.ShowReward(param);
                break;
            case GameSDKState.None:
            case GameSDKState.Pay:
            case GameSDKState.Test:
                Debug.Log("广告");
                GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0]);
                JewelManager.Instance.AddJewel(10);
                break;
        }
    }

    /// <summary>
    /// 按下屏幕
    /// </summary>
    public void OnOperationPanelDown()
    {
        // Presses are ignored after game over and during the revive wait.
        if (m_IsGameOver)
        {
            return;
        }
        if (m_IsWait)
        {
            return;
        }
        PlayerController.Instance.m_IsShake = false;
        m_IceBackGroundAnimator.Play("IceBackgroundStop");
        //摄像机还原默认
        if (m_DefaultShakeAngles != Vector3.zero)
        {
            PlayerController.Instance.transform.eulerAngles = m_DefaultShakeAngles;
            m_DefaultShakeAngles = Vector3.zero;
        }
        // Cancels the pending shake so it cannot start while the screen is held.
        CancelInvoke("UpdatePlayerShake");
        m_OperationCanvasGroup.blocksRaycasts = false;
        m_OperationDown = true;
        // Starting exactly at m_MinLocalScale makes the next Update's <= check set grow mode, so
        // each hold begins by growing the tool.
        PlayerController.Instance.PlayerToolController.transform.localScale = new Vector3(PlayerController.Instance.PlayerToolController.m_MinLocalScale, PlayerController.Instance.PlayerToolController.m_MinLocalScale, PlayerController.Instance.PlayerToolController.m_MinLocalScale);
        PlayerController.Instance.PlayerHandTransform.localEulerAngles = m_PlayerReadyHandAngles;
        PlayerController.Instance.PlayerToolController.gameObject.SetActive(true);
    }

    /// <summary>
    /// 抬起屏幕
    /// </summary>
    public void OnOperationPanelUp()
    {
        // Cancel before re-invoking so only one shake timer is pending after each release.
        CancelInvoke("UpdatePlayerShake");
        Invoke("UpdatePlayerShake", m_PlayerShakeTime);
        m_OperationDown = false;
        PlayerController.Instance.StartPlayerToolFunction();
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void PlayAgain()
    {
        // Input stays blocked here and is restored by INVOKE_PlayAgain after 0.5 seconds.
        m_IsSkyRotate = false;
        m_OperationDown = false;
        m_OperationCanvasGroup.blocksRaycasts = false;
        StartCoroutine(INVOKE_PlayAgain());

        m_MainCamera.GetComponent<AutoCam>().enabled = true;
        PlayerController.Instance.PlayerModelTransform.localEulerAngles = Vector3.zero;
        PlayerController.Instance.PlayerChildTransform.localEulerAngles = Vector3.zero;
        PlayerController.Instance.m_IsRotateTool = false;
        PlayerController.Instance.PlayerHandTransform.localEulerAngles = Vector3.zero;
        PlayerController.Instance.PlayerToolController.currentToolRayPoint = Vector3.zero;
        Debug.Log(m_LastPlayerPosition + "   :    点击后记录最后位置 ");
        // Removes the player's Rigidbody2D so physics no longer moves the player; Destroy takes
        // effect at the end of the frame.
        Destroy(PlayerController.Instance.GetComponent<Rigidbody2D>());
        // Lets the next press restore the saved angles through OnOperationPanelDown, unless they
        // are Vector3.zero.
        m_DefaultShakeAngles = m_LastPlayerAngles;
        PlayerController.Instance.transform.position = m_LastPlayerPosition;
        PlayerController.Instance.transform.eulerAngles = m_LastPlayerAngles;
        Debug.Log(PlayerController.Instance.transform.position + "   :    复活后位置 ");
    }

    IEnumerator INVOKE_PlayAgain()
    {
        // Real-time wait, so the delay is not stretched when Time.timeScale is below 1.
        yield return new WaitForSecondsRealtime(0.5f);
        m_IsWait = false;
        m_OperationCanvasGroup.blocksRaycasts = true;
        // Sets the position again after the delay, so anything that moved the player during the
        // wait is overridden.
        PlayerController.Instance.transform.position = m_LastPlayerPosition;
        Debug.Log(PlayerController.Instance.transform.position + "   :    复活后0.5秒位置 ");
    }

    /// <summary>
    /// 玩家摄像机抖动
    /// </summary>
    private void UpdatePlayerShake()
    {
        // Captured so OnOperationPanelDown can put the player's rotation back when the next press
        // ends the shake.
        m_DefaultShakeAngles = PlayerController.Instance.transform.eulerAngles;
        PlayerController.Instance.m_IsShake = true;
        m_IceBackGroundAnimator.Play("IceBackground");
    }
}
