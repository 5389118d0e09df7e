/*
 * Keeps the running score as the text of a UI label, parsing it back for each addition, so the
 * label must always hold an integer. The best score lives under the "HighScore" PlayerPrefs key.
 * The object hides itself on Awake and reappears on the first NewScore call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance;

    [SerializeField]
    private Animator m_Animator;
    [SerializeField]
    private Text m_ScoreText;

    [SerializeField]
    private Text m_HighScoreText;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        // The best-score label refreshes only on fixed steps whose frame count is a multiple of 5.
        if (Time.frameCount % 5 != 0) return;
        m_HighScoreText.text = "历史最高：" + PlayerPrefs.GetInt("HighScore", 0);
    }

    public int GetScore()
    {
        return int.Parse(m_ScoreText.text);
    }

    // 更新分数
    public void NewScore(int _value)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        int oldScore = int.Parse(m_ScoreText.text);
        m_ScoreText.text = (oldScore + _value).ToString();
        // Ties also rewrite "HighScore"; the saved value is the new label text, which equals
        // oldScore + _value.
        if (oldScore + _value >= PlayerPrefs.GetInt("HighScore", 0))
        {
            PlayerPrefs.SetInt("HighScore", int.Parse(m_ScoreText.text));
        }

        // Play Animation
        m_Animator.Play(0);
    }
}
