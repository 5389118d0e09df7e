/*
 * Skin selection panel that scrolls horizontally one page at a time. m_CurrentTransformX is the
 * target x; Update eases the content's anchoredPosition toward it. Left and right presses shift
 * the target by m_CurrentTransformValue and refresh which arrow buttons can be pressed. Awake
 * starts the target at the page saved under m_SkinIndexPrefs. Start hides the panel after 0.1
 * seconds, and each later enable refreshes the buttons after 1 second.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSkinManager : MonoBehaviour
{
    public static PlayerSkinManager Instance;

    [SerializeField]
    private RectTransform m_ScrollContent;

    [SerializeField]
    private Button[] m_ScrollMoveButtons;
    [SerializeField]
    private Animator m_ThisAnimator;

    [SerializeField]
    private float m_CurrentTransformValue;
    /// <summary>
    /// Target x is 0 at the first page and becomes more negative for later pages.
    /// </summary>
    private float m_CurrentTransformX;

    [SerializeField]
    private float m_LerpTransformSpeed;

    [SerializeField]
    private string m_SkinIndexPrefs;//皮肤index按钮区域

    [Header("UI配置")]
    public string m_SkinButtonLockString;//锁住时显示文本
    public string m_SkinButtonUnLockString;
    public string m_SkinButtonIsUsingString;

    

    private void Awake()
    {
        Instance = this;
        // Example: page width 300 and saved index 2 give a target of -600.
        m_CurrentTransformX -= m_CurrentTransformValue * PlayerPrefs.GetInt(m_SkinIndexPrefs, 0);
    }

    private void Start()
    {
        // With one child or none, both arrows are disabled.
        if (m_ScrollContent.transform.childCount <= 1)
        {
            m_ScrollMoveButtons[0].interactable = false;
            m_ScrollMoveButtons[1].interactable = false;
        }

        Invoke("INVOKE_Active", 0.1f);
    }

    private void INVOKE_Active()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        Invoke("INVOKE_OnEnable", 1f);
    }

    private void INVOKE_OnEnable()
    {
        UpdateMoveButtonsInteractable();
    }

    void Update()
    {
        // LerpUnclamped moves m_LerpTransformSpeed * deltaTime of the remaining distance per
        // frame. Example: speed 10 at 60 fps moves about 17%. If that factor exceeds 1 the content
        // overshoots the target.
        m_ScrollContent.anchoredPosition = Vector2.LerpUnclamped(m_ScrollContent.anchoredPosition, new Vector2(m_CurrentTransformX,  m_ScrollContent.anchoredPosition.y), m_LerpTransformSpeed * Time.deltaTime);
    }

    /// <summary>
    /// 向左移动按钮
    /// </summary>
    public void OnLeftMoveButton()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0]);
        // Left raises x toward 0, moving the content right.
        m_CurrentTransformX += m_CurrentTransformValue;
        UpdateMoveButtonsInteractable();
    }

    /// <summary>
    /// 向右移动按钮
    /// </summary>
    public void OnRightMoveButton()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0]);
        m_CurrentTransformX -= m_CurrentTransformValue;
        UpdateMoveButtonsInteractable();
    }

    /// <summary>
    /// 更新两个移动按钮可交互性
    /// </summary>
    private void UpdateMoveButtonsInteractable()
    {
        // Both arrows are re-enabled first, then each one is disabled only if its limit is
        // reached.
        m_ScrollMoveButtons[0].interactable = true;
        m_ScrollMoveButtons[1].interactable = true;
        
        if (m_CurrentTransformX >= 0)
        {
            m_ScrollMoveButtons[0].interactable = false;
        }
        // Right is disabled once the offset reaches the content width. Example: width 900 and page
        // width 300 disable it at x = -900, after three right presses.
        if (Mathf.Abs(m_CurrentTransformX) >= m_ScrollContent.sizeDelta.x)
        {
            m_ScrollMoveButtons[1].interactable = false;
        }
    }

    public void OnClosePanelButton()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0]);
        m_ThisAnimator.Play("CanvasGroupDisable");
    }

    public void HideSkinPanelObject()
    {
        gameObject.SetActive(false);
    }
}
