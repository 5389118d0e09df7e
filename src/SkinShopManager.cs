/*
 * Builds one shop button per configured skin and shows one selected entry. The player can select,
 * equip or buy that entry, and ownership and selection are kept in PlayerPrefs. The name, sprite,
 * hand sprite, info, pref and price arrays share one index, which is also each button's child
 * position under m_ParentTransform, so they must stay aligned. Every action ends in
 * UpdateShopItemUIs, which redraws the panel and applies the equipped skin to
 * PlayerController.Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkinShopManager : MonoBehaviour
{
    [SerializeField]
    private int m_LocalIndex;
    [SerializeField]
    private Animator m_RootAnimator;

    [Header("商店配置界面")]
    [SerializeField]
    private string[] m_ShopItemNames;
    [SerializeField]
    private Sprite[] m_ShopItemSprites;
    [SerializeField]
    private Sprite[] m_ShopItemHandSprites;
    [SerializeField]
    private string[] m_ShopItemInfos;
    [SerializeField]
    private string[] m_ShopItemPrefs;
    [SerializeField]
    private int[] m_ShopItemPrices;

    [Header("UI Config")]
    [SerializeField]
    private Sprite m_AlphaImage;
    [SerializeField]
    private GameObject m_UIPrefab;
    [SerializeField]
    private Transform m_ParentTransform;
    [SerializeField]
    private Text m_ItemNameText;
    [SerializeField]
    private Text m_ItemInfoText;
    [SerializeField]
    private Text m_ItemPriceText;
    [SerializeField]
    private Text m_IndexText;
    [SerializeField]
    private GameObject m_UnlockButtonObject;
    [SerializeField]
    private GameObject m_UsingButtonObject;
    [SerializeField]
    private GameObject m_UseButtonObject;

    [Header("Manager")]
    [SerializeField]
    private string m_ToolModeValue = string.Empty;

    void Start()
    {
        m_LocalIndex = PlayerPrefs.GetInt("Current" + m_ToolModeValue + "SkinShopIndex", 0);
        UpdateLoadShopItems();
        UpdateShopItemUIs(m_LocalIndex);

        // Start builds the buttons and applies the equipped skin first; the panel then deactivates
        // itself 0.1 seconds later.
        Invoke("INVOKE_Active", 0.1f);
    }

    void INVOKE_Active()
    {
        gameObject.SetActive(false);
    }

    void UpdateLoadShopItems()
    {
        for (int i = 0; i < m_ShopItemNames.Length; i++)
        {
            GameObject itemObject = Instantiate(m_UIPrefab, m_ParentTransform);
            Button itemButton = itemObject.GetComponent<Button>();
            itemButton.onClick.AddListener(OnPlayerSkinButtonClick);

            Image itemImage = itemObject.transform.Find("Image").GetComponent<Image>();
            itemImage.sprite = m_ShopItemSprites[i];

            // In "Tool" mode the HandImage child is not looked up and m_ShopItemHandSprites is not
            // read here.
            if (m_ToolModeValue != "Tool")
            {
                Image itemHandImage = itemObject.transform.Find("HandImage").GetComponent<Image>();
                itemHandImage.sprite = m_ShopItemHandSprites[i];
            }
        }
    }

    void UpdateShopItemUIs(int _index)
    {
        // Out-of-range indexes draw nothing and leave the panel as it was.
        if (_index < 0 || _index >= m_ShopItemNames.Length) return;

        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0], 1f);
        
        m_IndexText.text = (_index + 1) + "/" + m_ShopItemNames.Length;

        m_ItemNameText.text = m_ShopItemNames[_index];
        m_ItemInfoText.text = m_ShopItemInfos[_index];
        m_ItemPriceText.text = m_ShopItemPrices[_index].ToString();

        m_UnlockButtonObject.SetActive(false);
        m_UsingButtonObject.SetActive(false);
        m_UseButtonObject.SetActive(false);

        // Dims every button and clears its background, then highlights the selected one;
        // m_ParentTransform needs at least m_ShopItemNames.Length children.
        for (int i = 0; i < m_ShopItemNames.Length; i++)
        {
            m_ParentTransform.GetChild(i).GetComponent<CanvasGroup>().alpha = 0.6f;
            m_ParentTransform.GetChild(i).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }
        m_ParentTransform.GetChild(_index).GetComponent<CanvasGroup>().alpha = 1f;
        m_ParentTransform.GetChild(_index).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.35f);

        // Three states: not owned shows Unlock, owned but not equipped shows Use, equipped shows
        // Using and reapplies the skin.
        if (PlayerPrefs.GetInt(m_ToolModeValue + "Skin#" + m_ShopItemPrefs[_index], 0) == 1)
        {
            // With no equipped skin saved, the comparison is against "default", so only an item
            // whose pref equals that string counts as equipped.
            if (PlayerPrefs.GetString("Current" + m_ToolModeValue + "Skin", "default") == m_ShopItemPrefs[_index])
            {
                m_UsingButtonObject.SetActive(true);

                PlayerPrefs.SetInt("Current" + m_ToolModeValue + "SkinShopIndex", _index);
                // An empty mode changes the player body and hand sprites; any non-empty mode
                // changes only the tool sprite.
                if (m_ToolModeValue == string.Empty)
                {
                    PlayerController.Instance.ChangePlayerSkin(m_ShopItemSprites[_index], m_ShopItemHandSprites[_index]);
                }
                else
                {
                    PlayerController.Instance.ChangePlayerToolSkin(m_ShopItemSprites[_index]);
                }
            }
            else
            {
                m_UseButtonObject.SetActive(true);
            }
        }
        else
        {
            m_UnlockButtonObject.SetActive(true);
        }
    }

    public void OnPlayerSkinButtonClick()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0], 1f);
        
        GameObject selectedObject = EventSystem.current.currentSelectedGameObject;
        // The clicked button's sibling position is the item index, which holds because buttons are
        // instantiated directly under m_ParentTransform in array order.
        m_LocalIndex = selectedObject.transform.GetSiblingIndex();

        UpdateShopItemUIs(m_LocalIndex);
    }

    public void OnUsePlayerSkinButtonClick()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0], 1f);

        // Equips only owned items; the redraw then shows Using and applies the skin.
        if (PlayerPrefs.GetInt(m_ToolModeValue + "Skin#" + m_ShopItemPrefs[m_LocalIndex], 0) == 1)
        {
            PlayerPrefs.SetString("Current" + m_ToolModeValue + "Skin", m_ShopItemPrefs[m_LocalIndex]);

            AnnounceBox.Instance.Show("更换成功！");
        }
        else
        {
            AnnounceBox.Instance.Show("操作失败！");
        }
        UpdateShopItemUIs(m_LocalIndex);
    }

    public void OnBuyPlayerSkinButtonClick()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0], 1f);

        // Example: with 120 jewels and a price of 100, ownership is saved and 100 jewels are
        // removed; with 80, only the shortage message appears and nothing changes.
        if (JewelManager.Instance.GetJewel() >= m_ShopItemPrices[m_LocalIndex])
        {
            PlayerPrefs.SetInt(m_ToolModeValue + "Skin#" + m_ShopItemPrefs[m_LocalIndex], 1);
            JewelManager.Instance.DelJewel(m_ShopItemPrices[m_LocalIndex]);

            AnnounceBox.Instance.Show("兑换成功！");
        }
        else
        {
            AnnounceBox.Instance.Show("宝石不足！");
            return;
        }
        // A successful purchase also equips the item, so the redraw below shows Using and applies
        // it.
        PlayerPrefs.SetString("Current" + m_ToolModeValue + "Skin", m_ShopItemPrefs[m_LocalIndex]);
        PlayerPrefs.SetInt("Current" + m_ToolModeValue + "SkinShopIndex", m_LocalIndex);
        UpdateShopItemUIs(m_LocalIndex);
    }

    public void OnClosePanelButton()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0], 1f);

        m_RootAnimator.Play("CanvasGroupDisable");

        // Ad-enabled states show the normal ad again as the panel closes; Pay and None do nothing.
        switch (GameAddSet.sdkState)
        {
            case GameSDKState.Ads:
            case GameSDKState.PayAndAds:
            case GameSDKState.Vivo:
                TJAds.ShowNormal();
                break;
            case GameSDKState.Pay:
            case GameSDKState.None:
                break;
        }
    }

    public void HideSkinPanelObject()
    {
        gameObject.SetActive(false);
    }
}
