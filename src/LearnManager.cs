/*
 * Tutorial hint shown for the first three sessions, counted in "FirstLearnIndex". It waits until
 * the start UI is gone, then follows the tool's localScale.y against 2.6. Below it the hold prompt
 * shows; at or above it the release prompt shows. A release at or above 2.6 counts as one
 * practice. After three, the session counter is bumped and the component removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class LearnManager : MonoBehaviour
{
    private bool m_IsHoldHint = false;
    [SerializeField]
    private Transform m_ToolTransform;
    private int m_LearnedCount = 0;
    [SerializeField]
    private GameObject m_StartUIObject;
    [SerializeField]
    private Text m_TEXTUI;

    private void Awake()
    {
        if (PlayerPrefs.GetInt("FirstLearnIndex", 0) >= 3)
        {
            // Destroys only this component, not its GameObject.
            Destroy(this);
        }
    }

    void Update()
    {
        // Unity's null check turns false only once m_StartUIObject is destroyed or unassigned, so
        // merely deactivating it keeps the tutorial waiting.
        if (m_StartUIObject)
        {
            return;
        }
        else if (LevelManager.Instance.m_IsGameOver)
        {
            // Leaving on game over does not bump "FirstLearnIndex", so that session does not count
            // toward the three.
            m_TEXTUI.gameObject.SetActive(false);
            Destroy(this);
            return;
        }
        //操作过三次教学了
        if (m_LearnedCount >= 3)
        {
            m_TEXTUI.gameObject.SetActive(false);
            // Once this reaches 3, Awake removes the component on later loads.
            PlayerPrefs.SetInt("FirstLearnIndex", PlayerPrefs.GetInt("FirstLearnIndex", 0) + 1);
            Destroy(this);
            return;
        }
        //操作教学
        if (m_IsHoldHint == false)
        {
            // m_IsHoldHint keeps each prompt from being re-set every frame. Example: scale 2.0
            // shows the hold prompt and sets the flag; when scale grows to 2.6 the release prompt
            // replaces it.
            if (m_ToolTransform.localScale.y < 2.6f)
            {
                m_IsHoldHint = true;
                m_TEXTUI.gameObject.SetActive(true);
                m_TEXTUI.text = "提示：按住屏幕挥稿";
            }
        }
        else
        {
            if (m_ToolTransform.localScale.y >= 2.6f)
            {
                m_IsHoldHint = false;
                m_TEXTUI.gameObject.SetActive(true);
                m_TEXTUI.text = "提示：择机松开屏幕挥动";
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Only releases made while the tool is at or above 2.6 count as practice.
            if (m_ToolTransform.localScale.y >= 2.6f)
            {
                m_TEXTUI.gameObject.SetActive(false);
                m_LearnedCount++;
            }
        }
    }

    public void OnPlayerModelDown()
    {
        m_TEXTUI.gameObject.SetActive(true);
        m_TEXTUI.text = "提示：按住屏幕挥稿";
    }
}
