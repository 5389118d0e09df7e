/*
 * Settings panel that toggles a sound flag and a vibration flag stored in PlayerPrefs. A flag of 0
 * means on (volume 1, sprite index 1) and 1 means off (volume 0, sprite index 0). UpdateGameVolume
 * reads both flags, applies the volume to AudioListener and swaps the button sprites. Start
 * applies the saved state once and then hides the panel. Later openings reapply it through
 * OnEnable. The vibration flag only changes its sprite here.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettingManager : MonoBehaviour
{
    [SerializeField]
    private Animator m_ThisAnimator;

    [SerializeField]
    private Image m_GameVolumeImage;
    [SerializeField]
    private Image m_GameVibrateImage;
    [SerializeField]
    private Sprite[] m_ButtonSprites = new Sprite[2];
    //游戏音效PlayerPrefs Key
    private const string m_VolumePrefs = "GameVolumeFlag";
    private const string m_VibratePrefs = "GameVibrateFlag";

    /// <summary>
    /// OnEnable runs before Start on the first activation; this flag skips that call because Start
    /// applies the settings itself.
    /// </summary>
    private bool IsFirstAwake = true;

    private void Start()
    {
        UpdateGameVolume();
        gameObject.SetActive(false);
        IsFirstAwake = false;
    }

    private void OnEnable()
    {
        if (IsFirstAwake)
        {
            return;
        }
        UpdateGameVolume();
    }

    private void UpdateGameVolume()
    {
        // Both keys default to 0, so sound and vibration start as on.
        int _audioVolumePrefs = PlayerPrefs.GetInt(m_VolumePrefs, 0);
        int _vibratePrefs = PlayerPrefs.GetInt(m_VibratePrefs, 0);
        // Values other than 0 or 1 fall through both switches and leave volume and sprites
        // unchanged.
        switch (_audioVolumePrefs)
        {
            case 0:
                AudioListener.volume = 1;
                m_GameVolumeImage.sprite = m_ButtonSprites[1];
                break;
            case 1:
                AudioListener.volume = 0;
                m_GameVolumeImage.sprite = m_ButtonSprites[0];
                break;
        }
        switch (_vibratePrefs)
        {
            case 0:
                m_GameVibrateImage.sprite = m_ButtonSprites[1];
                break;
            case 1:
                m_GameVibrateImage.sprite = m_ButtonSprites[0];
                break;
        }
    }

    public void OnAudioButtonDown()
    {
        int _gameVolumeFlag = PlayerPrefs.GetInt(m_VolumePrefs, 0);
        // Flips 0 to 1 and 1 to 0. Any other stored value is left as it is, and the refresh below
        // then changes nothing.
        switch (_gameVolumeFlag)
        {
            case 0:
                PlayerPrefs.SetInt(m_VolumePrefs, 1);
                break;
            case 1:
                PlayerPrefs.SetInt(m_VolumePrefs, 0);
                break;
        }
        UpdateGameVolume();
    }

    public void OnVibrateButtonDown()
    {
        int _gameVibrateFlag = PlayerPrefs.GetInt(m_VibratePrefs, 0);
        switch (_gameVibrateFlag)
        {
            case 0:
                PlayerPrefs.SetInt(m_VibratePrefs, 1);
                break;
            case 1:
                PlayerPrefs.SetInt(m_VibratePrefs, 0);
                break;
        }
        UpdateGameVolume();
    }

    public void OnClosePanelButton()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0]);
        // Only starts the closing animation; deactivating the object is done by
        // HideSkinPanelObject.
        m_ThisAnimator.Play("CanvasGroupDisable");
    }

    public void HideSkinPanelObject()
    {
        gameObject.SetActive(false);
    }
}
