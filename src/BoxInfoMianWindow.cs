/*
 * Shows a small info popup in one of three modes: a monster egg, a hero piece pack, or plain title
 * and text. Each constructor stores only its own inputs, leaving the other fields null, and then
 * calls DefaultUI. OnInit runs after that, once the content pane exists. It hooks both buttons to
 * close, picks the view by checking which data field is non-null, and then chooses between the OK
 * and close buttons based on the lock string. The egg and pack views read their title from a
 * config looked up by id, then centre a row of five elements; the text view hides that row.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;

/// <summary>
/// Info popup for a monster egg, a hero piece pack, or a plain title and text. The constructor used
/// decides which of these is shown.
/// </summary>
public class BoxInfoMianWindow : PopupWindow
{
	private Desc_Common.UI_BoxInfoMianNode _mainNode;
	private MonsterEggData _eggData;
	private HeroPiecePackData _packData;
	/// <summary>
	/// Null means the OK button is shown. Any non-null value, even an empty string, shows the close
	/// button and the lock label instead.
	/// </summary>
	private string _lockString;
	private string _titleString;
	private string _contentString;

	public BoxInfoMianWindow(MonsterEggData eggData, string lockString = null) : base()
	{
		this._eggData = eggData;
		this._lockString = lockString;
		this.DefaultUI();
	}

	public BoxInfoMianWindow(HeroPiecePackData packData, string lockString = null) : base()
	{
		this._packData = packData;
		this._lockString = lockString;
		this.DefaultUI();
	}

	public BoxInfoMianWindow(string title, string content, string lockString = null) : base()
	{
		this._titleString = title;
		this._contentString = content;
		this._lockString = lockString;
		// Every "<ENERGY>" tag in the text is replaced by an inline 80x80 icon. A null content
		// here throws before the popup is built.
		int i = _contentString.IndexOf("<ENERGY>"); 
		if (i > IC.NotFound)
		{
			this._contentString = this._contentString.Replace("<ENERGY>", "<img width=\"80\" height =\"80\" src='ui://n3jjzvw1745im'/>");
		}
		this.DefaultUI();
	}

	/// <summary>
	/// Runs at the end of every constructor, so the package, resource and blur settings are in
	/// place before the base window builds the content pane for OnInit.
	/// </summary>
	private void DefaultUI()
	{
		this.PackageName = "Desc_Common";
		this.ResourceName = "BoxInfoMianNode";
		this.HadTopUI = false;
		this.HadGaussianBlur = true;
	}



	protected override void OnInit()
	{
		base.OnInit();
		this._mainNode = this.contentPane as Desc_Common.UI_BoxInfoMianNode;
		// Both buttons close the window; the lock-string check below decides which one is visible.
		this._mainNode.m_node.m_okbutton.onClick.Add(this.CloseBtnEvent); 
		this._mainNode.m_node.m_closeButton.onClick.Add(this.CloseBtnEvent);
		this._mainNode.m_node.m_closeButton.visible = false;
		// The content label is hidden by default; only ReloadTitleView shows it again.
		this._mainNode.m_node.m_contentLabel.visible = false;
		// Egg data is checked before pack data, and the plain text view is used only when both are
		// null.
		this._mainNode.m_node.m_lockString.visible = false;
		if (this._eggData != null)
		{
			this.ReloadMonsterEggData();
		}
		else if (this._packData != null)
		{
			this.ReloadHeroPiecePackData();
		}
		else {
			this.ReloadTitleView();
		}
		// When a lock string is given, the OK button is swapped for a close button and the lock
		// text is shown.
		if (this._lockString != null)
		{
			this._mainNode.m_node.m_okbutton.visible = false;
			this._mainNode.m_node.m_closeButton.visible = true;
			this._mainNode.m_node.m_lockString.visible = true;
			this._mainNode.m_node.m_lockString.text = this._lockString;
		}
		else {
			this._mainNode.m_node.m_okbutton.visible = true;
			this._mainNode.m_node.m_closeButton.visible = false;
			this._mainNode.m_node.m_lockString.visible = false;
		}
	}



	private void ReloadMonsterEggData()
	{
		// The egg id is turned into a string to key the "monsterEgg" config. Its "title" entry is
		// a localization key, not display text.
		Dictionary<string, object> objectData = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig("monsterEgg", ObjectConvert.toString(_eggData.eggId));
		string title = DictionaryConvert.stringValue(objectData, "title");
		this._mainNode.m_node.m_titleLabel.text = Common.LocalizedStringForKey(title);
		this._mainNode.m_node.m_status.selectedPage = "normal";
		// Egg id 2 uses the "special" page; every other id uses "normal".
		if (_eggData.eggId == 2)
		{
			this._mainNode.m_node.m_status.selectedPage = "special";
		}
		Desc_Icon.GradeNode grade1 = this._mainNode.m_node.m_grade1 as Desc_Icon.GradeNode;
		Desc_Icon.GradeNode grade2 = this._mainNode.m_node.m_grade2 as Desc_Icon.GradeNode;
		grade1.Count = this._eggData.grade1;
		grade2.Count = this._eggData.grade2;
		//宽度
		float totolWidth = 40;
		totolWidth = totolWidth + this._mainNode.m_node.m_title1.actualWidth + grade1.actualWidth + this._mainNode.m_node.m_waveIcon.actualWidth + grade2.actualWidth + this._mainNode.m_node.m_title2.actualWidth;
		// startX is where a row of totolWidth would start if centred in m_node. Example: node 600,
		// title1 100, grade1 60, wave 40, grade2 60, title2 100 gives total 400 and startX 100.
		// Then title1.x = 200, grade1.x = 200+30+10 = 240, wave.x = 240+30+10 = 280, grade2.x =
		// 280+40+30+10 = 360, and title2.x = 360+30+10 = 400.
		float startX = (this._mainNode.m_node.actualWidth - totolWidth) / 2;
		this._mainNode.m_node.m_title1.x = startX + this._mainNode.m_node.m_title1.actualWidth;
		grade1.x = this._mainNode.m_node.m_title1.x + grade1.actualWidth / 2 + 10;
		this._mainNode.m_node.m_waveIcon.x = grade1.x + grade1.actualWidth / 2 + 10;
		grade2.x = this._mainNode.m_node.m_waveIcon.x + this._mainNode.m_node.m_waveIcon.actualWidth + grade2.actualWidth / 2 + 10;
		this._mainNode.m_node.m_title2.x = grade2.x + grade2.actualWidth / 2 + 10;
	}

	private void ReloadHeroPiecePackData()
	{
		Dictionary<string, object> objectData = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig("heroPiecePack", ObjectConvert.toString(this._packData.packId));
		string title = DictionaryConvert.stringValue(objectData, "title");
		this._mainNode.m_node.m_titleLabel.text = Common.LocalizedStringForKey(title);
		this._mainNode.m_node.m_status.selectedPage = "heroPiecePack";

		string rarityIconString1 = string.Format("ui://Resource_Icon/Rarity{0}Icon", this._packData.rarity1);
		string rarityIconString2 = string.Format("ui://Resource_Icon/Rarity{0}Icon", this._packData.rarity2);
		this._mainNode.m_node.m_rarityIcon1.url = FairyGUI.UIPackage.NormalizeURL(rarityIconString1);
		this._mainNode.m_node.m_rarityIcon2.url = FairyGUI.UIPackage.NormalizeURL(rarityIconString2);

		// Same row layout as the egg view, with the rarity icons in place of the grade nodes.
		float totolWidth = 40;
		totolWidth = totolWidth + this._mainNode.m_node.m_title1.actualWidth + this._mainNode.m_node.m_rarityIcon1.actualWidth + this._mainNode.m_node.m_waveIcon.actualWidth + this._mainNode.m_node.m_rarityIcon2.actualWidth + this._mainNode.m_node.m_title2.actualWidth;
		float startX = (this._mainNode.m_node.actualWidth - totolWidth) / 2;
		this._mainNode.m_node.m_title1.x = startX + this._mainNode.m_node.m_title1.actualWidth;
		this._mainNode.m_node.m_rarityIcon1.x = this._mainNode.m_node.m_title1.x + this._mainNode.m_node.m_rarityIcon1.actualWidth / 2 + 10;
		this._mainNode.m_node.m_waveIcon.x = this._mainNode.m_node.m_rarityIcon1.x + this._mainNode.m_node.m_rarityIcon1.actualWidth / 2 + 10;
		this._mainNode.m_node.m_rarityIcon2.x = this._mainNode.m_node.m_waveIcon.x + this._mainNode.m_node.m_waveIcon.actualWidth + this._mainNode.m_node.m_rarityIcon2.actualWidth / 2 + 10;
		this._mainNode.m_node.m_title2.x = this._mainNode.m_node.m_rarityIcon2.x + this._mainNode.m_node.m_rarityIcon2.actualWidth / 2 + 10;
	}

	/// <summary>
	/// Hides both rows of icons and labels and shows the content text. Unlike the egg and pack
	/// views, the title is set exactly as given, without going through localization.
	/// </summary>
	private void ReloadTitleView()
	{
		this._mainNode.m_node.m_title1.visible = false;
		this._mainNode.m_node.m_waveIcon.visible = false;
		this._mainNode.m_node.m_title2.visible = false;
		this._mainNode.m_node.m_grade1.visible = false;
		this._mainNode.m_node.m_grade2.visible = false;
		this._mainNode.m_node.m_rarityIcon1.visible = false;
		this._mainNode.m_node.m_rarityIcon2.visible = false;
		this._mainNode.m_node.m_contentLabel.visible = true;
		this._mainNode.m_node.m_contentLabel.text = this._contentString;
		this._mainNode.m_node.m_titleLabel.text = this._titleString;
	}

}
