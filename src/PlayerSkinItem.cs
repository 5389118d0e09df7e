/*
 * One shop entry per skin: it shows the skin's label and images, tracks ownership and the equipped
 * skin in PlayerPrefs, and equips it on PlayerController. "Skin#" plus m_SkinPlayerPrefs is 1 when
 * owned, "CurrentSkin" holds the equipped key and "CurrentSkinIndex" the entry's sibling index.
 * After any equip every entry in the scene refreshes its button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSkinItem : MonoBehaviour
{
	[Header("皮肤配置")]
	[SerializeField]
	private string m_SkinPlayerPrefs;
	[SerializeField]
	private int m_SkinJewelPrice;
	[SerializeField]
	private Color m_SkinNameColor;
	[SerializeField]
	private Color m_SkinInfoColor;
	[SerializeField]
	private Sprite m_SkinSprite;
	[SerializeField]
	private Sprite m_SkinHandSprite;
	[SerializeField]
	private string m_SkinName;
	[SerializeField]
	private string m_SkinInfo;
	[Header("皮肤贴图")]
	[SerializeField]
	private Sprite m_ModelSkinSprite;
	[SerializeField]
	private Sprite m_HandSkinSprite;
	[Header("UI组件")]
	[SerializeField]
	private Text m_SkinInfoText;
	[SerializeField]
	private Image m_SkinImage;
	[SerializeField]
	private Image m_SkinHandImage;
	[SerializeField]
	private Button m_SkinButton;
	[SerializeField]
	private Text m_SkinButtonText;
	/// <summary>
	/// Set on the first OnEnable, which Unity runs before Start, so the first refresh is left to
	/// Start and later enables refresh again.
	/// </summary>
	private bool IsFirstAwaked;

	private void Start()
	{
		string nameColor = ColorUtility.ToHtmlStringRGB(this.m_SkinNameColor);
		string infoColor = ColorUtility.ToHtmlStringRGB(this.m_SkinInfoColor);
		// Placeholders 0 and 1 are hex colors from ColorUtility, 2 and 3 the name and info; the
		// result is Unity rich text.
		string text = string.Format("<size=35>皮肤：<color=#{0}>{2}</color></size>" + "\n<color=#{1}>{3}</color>",
			nameColor,
			infoColor,
			this.m_SkinName,
			this.m_SkinInfo);
		// Turns literal backslash-n sequences in the strings into real line breaks.
		this.m_SkinInfoText.text = text.Replace("\\n", "\n");
		this.m_SkinImage.sprite = this.m_SkinSprite;
		this.m_SkinHandImage.sprite = this.m_SkinHandSprite;
		// Applies the skin at startup when it is the saved one, so the equipped skin comes back
		// after a restart.
		if (PlayerPrefs.GetString("CurrentSkin") == this.m_SkinPlayerPrefs)
		{
			PlayerController.Instance.ChangePlayerSkin(this.m_ModelSkinSprite, this.m_HandSkinSprite);
		}
		this.UpdateSkinButtonText();
	}

	private void OnEnable()
	{
		if (!this.IsFirstAwaked)
		{
			this.IsFirstAwaked = true;
		}
		else
		{
			this.UpdateSkinButtonText();
		}
	}

	public void UpdateSkinButtonText()
	{
		// Three states: owned and equipped (button disabled), owned but not equipped, or locked
		// with the price put in place of #price#, e.g. 300.
		if (PlayerPrefs.GetInt("Skin#" + this.m_SkinPlayerPrefs, 0) == 1)
		{
			if (PlayerPrefs.GetString("CurrentSkin", "Default") == this.m_SkinPlayerPrefs)
			{
				this.m_SkinButtonText.text = PlayerSkinManager.Instance.m_SkinButtonIsUsingString;
				this.m_SkinButton.interactable = false;
			}
			else
			{
				this.m_SkinButtonText.text = PlayerSkinManager.Instance.m_SkinButtonUnLockString;
				this.m_SkinButton.interactable = true;
			}
		}
		else
		{
			this.m_SkinButtonText.text = PlayerSkinManager.Instance.m_SkinButtonLockString.Replace("#price#", this.m_SkinJewelPrice.ToString());
			this.m_SkinButton.interactable = true;
		}
	}

	public void OnBuyPlayerSkinButton()
	{
		GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[0], 1f);
		// An owned skin just equips; an unowned one is bought only if jewels cover the price,
		// otherwise the method returns before equipping.
		if (PlayerPrefs.GetInt("Skin#" + this.m_SkinPlayerPrefs, 0) == 1)
		{
			AnnounceBox.Instance.Show("穿戴成功！");
		}
		else if (JewelManager.Instance.GetJewel() >= this.m_SkinJewelPrice)
		{
			PlayerPrefs.SetInt("Skin#" + this.m_SkinPlayerPrefs, 1);
			JewelManager.Instance.DelJewel(this.m_SkinJewelPrice);
			AnnounceBox.Instance.Show("兑换成功！");
		}
		else
		{
			AnnounceBox.Instance.Show("宝石不足！");
			return;
		}
		PlayerPrefs.SetString("CurrentSkin", this.m_SkinPlayerPrefs);
		PlayerPrefs.SetInt("CurrentSkinIndex", base.transform.GetSiblingIndex());
		PlayerController.Instance.ChangePlayerSkin(this.m_ModelSkinSprite, this.m_HandSkinSprite);
		// Every entry refreshes, so the previously equipped one gets its button back.
		foreach (PlayerSkinItem playerSkinItem in UnityEngine.Object.FindObjectsOfType<PlayerSkinItem>())
		{
			playerSkinItem.UpdateSkinButtonText();
		}
	}
}
