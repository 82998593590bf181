/*
 * Builds a popup that shows how a hero's or monster's stats change after an upgrade, with one of
 * five layouts picked by the "type" entry of the user data. OnInit reads that data, sets the
 * title, icon and grade badges, and fills _list with one dictionary per row (key, title, color,
 * value, optional icon). The list's item renderer then draws each row by index. A click anywhere
 * on the content pane closes the window once OnShown has run. For monster grade or level upgrades
 * that also raised the skill level, closing opens a second window of type "monsterUpgradeSkill" on
 * the same user data dictionary. Dispose releases the packages loaded by the UI source.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

public class UpgradeDetailMainWindow : PopupWindow
{
	/// <summary>
	/// Registered with the window in the constructor; its packages are removed in Dispose.
	/// </summary>
	private HeroMonsterUISource _uiSource;
	private Desc_EduHeroMonster.UI_UpgradeDetailMainNode _mainNode;
	private Desc_EduHeroMonster.UI_UpgradeDetailNode _node;
	/// <summary>
	/// Caller-supplied settings read by OnInit and CloseEvent; CloseEvent also writes its "type"
	/// entry before passing it on.
	/// </summary>
	private Dictionary<string,object> _userData;
	/// <summary>
	/// One dictionary per list row. The monster level and grade branches replace this list with the
	/// one returned by GetAttributeListWithCompare instead of filling it.
	/// </summary>
	private List<Dictionary<string,object>> _list;
	private float _attributeNodeW;
	/// <summary>
	/// Stays false until OnShown, so clicks that land before the window is fully shown are ignored.
	/// </summary>
	private bool _canClose;

	/// <summary>
	/// White is the neutral color; green marks a better next value and red a worse one, with
	/// cooldown inverted since lower is better.
	/// </summary>
	Color _whiteColor = new Color (1, 1, 1);
	Color _redColor = new Color (1, 0.24313726f, 0.09803922f);
	Color _greenColor = new Color (0.6901961f, 0.8666667f, 0.23529412f);

	/// <summary>
	/// The UI source is added before any init so its packages are registered first; PackageName and
	/// ResourceName pick the component that OnInit casts to UI_UpgradeDetailMainNode.
	/// </summary>
	public UpgradeDetailMainWindow (Dictionary<string, object> userData)
	{
		_uiSource = new HeroMonsterUISource ();
		this.AddUISource (_uiSource);
		_list = new List<Dictionary<string, object>> ();
		_userData = userData;
		Debug.Log (JsonParse.SerializeObject (_userData));
		HadTopUI = false;
		this.PackageName = "Desc_EduHeroMonster";
		this.ResourceName = "UpgradeDetailMainNode";
	}
	public Desc_EduHeroMonster.UI_UpgradeDetailMainNode MainNode {
		get {
			return _mainNode;
		}
	}


	public override void Dispose ()
	{
		// The base window is disposed before its packages are removed.
		base.Dispose ();
		_uiSource.RemovePackage ();
	}

	protected override void OnShown ()
	{
		base.OnShown ();
		_canClose = true;
	}

	protected override void OnInit ()
	{
		base.OnInit ();
		// The content pane must be this generated type, or the as-cast yields null and the next
		// line throws.
		_mainNode = this.contentPane as Desc_EduHeroMonster.UI_UpgradeDetailMainNode;
		_mainNode.onClick.Add (CloseEvent);
		_node = _mainNode.m_node;
		string type = DictionaryConvert.stringValue (_userData, "type");
		// The type string is also used as the controller page name, so every type handled below
		// needs a matching page.
		_node.m_status.selectedPage = type;
		_list.Clear ();
		// labelColor starts white and is only reassigned when two values differ, so a row whose
		// values are equal keeps the color from the previous comparison.
		Color labelColor = _whiteColor;
		// Grade promotion for a hero: the next values are taken at level 1 of nextGrade, so the
		// title shows Lv.1.
		if (type.Equals ("heroUpgrade")) {
			int heroId = DictionaryConvert.intValue (_userData, "heroId");
			_node.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath (string.Format ("HeroBigIcon{0}.png", heroId));
			EduHeroData heroData = HeroDataHandler.Instance.GetHeroData (heroId);
			string name = DictionaryConvert.stringValue (heroData.config, "name");
			int level = DictionaryConvert.intValue (_userData, "level");
			string lvString = Common.LocalizedStringForKey ("Lv.{0}");
			lvString = string.Format (lvString, 1);
			_node.m_titleLabel1.text = string.Format ("{0} {1}", Common.LocalizedStringForKey (name), lvString);
			int grade = DictionaryConvert.intValue (_userData, "grade");
			int nextGrade = DictionaryConvert.intValue (_userData, "nextGrade");
			int skillLevel = DictionaryConvert.intValue (_userData, "skillLevel");
			var gradeNode = _node.m_curGradeNode as Desc_Icon.GradeNode;
			var nextGradeNode = _node.m_nextGradeNode as Desc_Icon.GradeNode;
			gradeNode.Count = grade;
			nextGradeNode.Count = nextGrade;
			// The badges sit on either side of the arrow with a 56-unit gap. Example: arrow x 300,
			// width 40, badge width 60 gives 300-20-56-30 = 194 on the left and 300+20+56+30 = 406
			// on the right.
			gradeNode.x = _node.m_growthArrow.x - _node.m_growthArrow.actualWidth / 2 - 56f - gradeNode.actualWidth / 2;
			nextGradeNode.x = _node.m_growthArrow.x + _node.m_growthArrow.actualWidth / 2 + 56f + nextGradeNode.actualWidth / 2;
			int nextMaxLevel =heroData.GetMaxLevel (nextGrade);
			int curMaxLevel = heroData.GetMaxLevel (grade);
			// A higher max level at the next grade is green, a lower one red.
			if (nextMaxLevel > curMaxLevel) {
				labelColor = _greenColor;
			} else if (nextMaxLevel < curMaxLevel) {
				labelColor = _redColor;
			}
			string maxLevelString = Common.LocalizedStringForKey ("最大等级：");
			// The title holds the current max level and the value the next one, drawn after the
			// growth arrow.
			string maxLevelTitle = string.Format (Common.LocalizedStringForKey ("{0}{1}"), maxLevelString, curMaxLevel);
			_list.Add (new Dictionary<string,object> () {
				{ "key", "maxLevel" },
				{ "title", maxLevelTitle },
				{ "color", labelColor },
				{ "value", nextMaxLevel }
			});
			//等级
			string levelString = Common.LocalizedStringForKey ("等级：");
			string levelTitle = string.Format (Common.LocalizedStringForKey ("{0}{1}"), levelString, level);
			// The level row is always red with "1" as its next value, because a promotion drops
			// the hero to level 1.
			_list.Add (new Dictionary<string,object> () {
				{ "key", "level"},
				{ "title", levelTitle},
				{ "color", _redColor},
				{ "value", "1"}
			});
			//燃料
			float nextFuel = ObjectConvert.toFloat (heroData.GetLevelAndGradeAddition (1, nextGrade, "addFuel", "float"), 0);
			float curFuel = ObjectConvert.toFloat (heroData.GetLevelAndGradeAddition (level, grade, "addFuel", "float"), 0);
			if (nextFuel > curFuel) {
				labelColor = _greenColor;
			} else if (nextFuel < curFuel) {
				labelColor = _redColor;
			}
			// Both sides pass through FuelTOIntValue, so the current title and the next value use
			// the same display conversion.
			string fuelValue = ObjectConvert.toString (Common.FuelTOIntValue (curFuel));
			_list.Add (new Dictionary<string,object> () {
				{ "key", "fuel"},
				{ "title", fuelValue},
				{ "color", labelColor},
				{ "value", Common.FuelTOIntValue(nextFuel)},
				{ "icon",FairyGUI.UIPackage.NormalizeURL("ui://Resource_Base/FuelIcon")}
			});
			//攻击力
			int nextAttack = ObjectConvert.toInt (heroData.GetLevelAndGradeAddition (1, nextGrade, "attack", "int"), 0);
			// As with fuel, the current attack uses the current level and the next attack uses
			// level 1.
			int curAttack = ObjectConvert.toInt (heroData.GetLevelAndGradeAddition (level, grade, "attack", "int"), 0);
			if (nextAttack > curAttack) {
				labelColor = _greenColor;
			} else if (nextAttack < curAttack) {
				labelColor = _redColor;
			}
			string attackValue = ObjectConvert.toString (curAttack);
			_list.Add (new Dictionary<string,object> () {
				{ "key", "attack"},
				{ "title", attackValue},
				{ "color", labelColor},
				{ "value", nextAttack},
				{ "icon",FairyGUI.UIPackage.NormalizeURL("ui://Resource_Icon/AttackIcon")}
			});
			//CD
			int nextSkillLevel = Mathf.Min (skillLevel + 1, heroData.skillMaxLevel);
			float curCD = HeroDataHandler.Instance.GetHeroSkillCoolDown (heroData.heroId, skillLevel);
			float nextCD = HeroDataHandler.Instance.GetHeroSkillCoolDown (heroData.heroId, nextSkillLevel);
			// Comparison is inverted for cooldown: a longer next cooldown is red, a shorter one
			// green.
			if (nextCD > curCD) {
				labelColor = _redColor;
			} else if (nextCD < curCD) {
				labelColor = _greenColor;
			}
			string curCDString = string.Format ("{0}S", curCD);
			string nextCDString = string.Format ("{0}S", nextCD);
			_list.Add (new Dictionary<string,object> () {
				{ "key", "cd"},
				{ "title", curCDString},
				{ "color", labelColor},
				{ "value", nextCDString},
				{ "icon", FairyGUI.UIPackage.NormalizeURL("ui://Resource_Base/CDIcon")}
			});
		} else if (type.Equals ("heroUpgradeLevel")) {
			int heroId = DictionaryConvert.intValue (_userData, "heroId");
			_node.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath (string.Format ("HeroBigIcon{0}.png", heroId));
			EduHeroData heroData = HeroDataHandler.Instance.GetHeroData (heroId);
			string name = DictionaryConvert.stringValue (heroData.config, "name");
			int curLevel = DictionaryConvert.intValue (_userData, "curLevel");
			string lvString = Common.LocalizedStringForKey ("Lv.{0}");
			lvString = string.Format (lvString, heroData.level);
			_node.m_titleLabel1.text = string.Format ("{0} {1}", Common.LocalizedStringForKey (name), lvString);
			//等级
			string levelString = Common.LocalizedStringForKey ("等级：");
			string levelTitle = string.Format (Common.LocalizedStringForKey ("{0}{1}"), levelString, curLevel);
			// The level row is always green, showing the new level as its value.
			_list.Add (new Dictionary<string,object> () {
				{ "key","level" },
				{ "title", levelTitle },
				{ "color", _greenColor },
				{ "value", heroData.level }
			});
			//燃料
			float nextFuel = ObjectConvert.toFloat (heroData.GetLevelAndGradeAddition (heroData.level, heroData.grade, "addFuel", "float"), 0);
			float curFuel = ObjectConvert.toFloat (heroData.GetLevelAndGradeAddition (curLevel, heroData.grade, "addFuel", "float"), 0);
			if (nextFuel > curFuel) {
				labelColor = _greenColor;
			} else if (nextFuel < curFuel) {
				labelColor = _redColor;
			}
			string fuelValue = ObjectConvert.toString (Common.FuelTOIntValue(curFuel));
			_list.Add (new Dictionary<string,object> () {
				{ "key","fuel" },
				{ "title", fuelValue },
				{ "color", labelColor },
				{ "value", Common.FuelTOIntValue(nextFuel) },
				{ "icon", FairyGUI.UIPackage.NormalizeURL("ui://Resource_Base/FuelIcon") }
			});
			//攻击力
			int nextAttack = ObjectConvert.toInt (heroData.GetLevelAndGradeAddition (heroData.level, heroData.grade, "attack", "int"), 0);
			int curAttack = ObjectConvert.toInt (heroData.GetLevelAndGradeAddition (curLevel, heroData.grade, "attack", "int"), 0);
			if (nextAttack > curAttack) {
				labelColor = _greenColor;
			} else if (nextAttack < curAttack) {
				labelColor = _redColor;
			}
			string attackValue = curAttack.ToString ();
			_list.Add (new Dictionary<string,object> () {
				{ "key","attack" },
				{ "title", attackValue},
				{ "color", labelColor },
				{ "value", nextAttack },
				{ "icon", FairyGUI.UIPackage.NormalizeURL("ui://Resource_Icon/AttackIcon") }
			});
		} else if (type.Equals ("monsterUpgradeSkill")) {
			// monsterData is rebuilt from the snapshot passed in, while upMonsterData is looked up
			// by instance id and supplies the current level for the title.
			Dictionary<string, object>  userMonsterData = DictionaryConvert.dictionaryValue (_userData, "userMonsterData");
			MonsterInstanceData monsterData = new MonsterInstanceData ();
			monsterData.ReloadData (userMonsterData);
			MonsterInstanceData upMonsterData = MonsterDataHandler.Instance.GetMonsterInstanceData (monsterData.instanceId);
			string name = Common.LocalizedStringForKey (DictionaryConvert.stringValue (monsterData.monsterData.config, "name"));
			int curLevel = upMonsterData.level;
			int skillLevel = DictionaryConvert.intValue (_userData, "upgradeSkillLevel");
			_node.m_titleLabel1.text = string.Format ("{0} {1}", Common.LocalizedStringForKey (name), string.Format (Common.LocalizedStringForKey ("Lv.{0}"), curLevel));
			_node.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath (string.Format ("MonsterBigIcon{0}.png", monsterData.monsterData.skinId));
			//技能
			string skillString = Common.LocalizedStringForKey ("技能：");
			string lvString = Common.LocalizedStringForKey ("Lv.{0}");
			string curSkillLevelString = string.Format (lvString, monsterData.skillLevel);
			string nextSkillLevelString = string.Format (lvString, skillLevel);
			// The next skill level is wrapped in a FairyGUI UBB color tag so only it is
			// highlighted.
			string lvTitle = string.Format ("{0} [color=#A6E800] > {1}[/color]", curSkillLevelString, nextSkillLevelString);
			_list.Add (new Dictionary<string,object> () {
				{ "key","levelSkill" },
				{ "title", skillString },
				{ "value", lvTitle }
			});
			// Adds one row per gained skill level. Example: from skill level 2 to 4 it adds Lv.3
			// and Lv.4 rows; if upgradeSkillLevel is not above the snapshot's level, no row is
			// added.
			for (int i = monsterData.skillLevel; i < skillLevel; i++) {
				string levelString = Common.LocalizedStringForKey ("Lv.{0}");
				levelString = string.Format (levelString, i + 1);
				levelString = string.Format ("{0}{1}", levelString, Common.LocalizedStringForKey ("："));
				// The localization key is built from the monster id and the target level, then
				// looked up on the next line.
				string skillDesc = string.Format ("宠物技能等级描述:{0}等级:{1}", monsterData.monsterId, i + 1);
				skillDesc = Common.LocalizedStringForKey (skillDesc);
				_list.Add (new Dictionary<string,object> () {
					{ "key","skillLevel" },
					{ "title", levelString },
					{ "color", _greenColor },
					{ "value", skillDesc }
				});
			}
		} else if (type.Equals ("monsterUpgradeLevel")) {
			Dictionary<string, object>  userMonsterData = DictionaryConvert.dictionaryValue (_userData, "userMonsterData");
			MonsterInstanceData monsterData = new MonsterInstanceData ();
			monsterData.ReloadData (userMonsterData);
			string name = DictionaryConvert.stringValue (monsterData.monsterData.config, "name");;
			int level = DictionaryConvert.intValue (_userData, "level");
			int upgradeSkillLevel = DictionaryConvert.intValue (_userData, "upgradeSkillLevel");
			string lvString = Common.LocalizedStringForKey ("Lv.{0}");
			lvString = string.Format (lvString, level);
			_node.m_titleLabel1.text = string.Format ("{0} {1}", Common.LocalizedStringForKey (name), lvString);
			// Replaces _list, so the Clear above has no effect here; the compared attributes are
			// taken at the new level with the snapshot's grade.
			_list = monsterData.GetAttributeListWithCompare (level, monsterData.grade, monsterData.monsterData.skillId, upgradeSkillLevel, "compare");
			//等级
			string levelString = Common.LocalizedStringForKey ("等级：");
			string levelTitle = string.Format (Common.LocalizedStringForKey ("{0}{1}"), levelString, monsterData.level);
			// Inserted at index 0 so the level row is drawn above the attribute rows.
			_list.Insert (0, new Dictionary<string,object> () {
				{ "key","level" },
				{ "title", levelTitle },
				{ "color", _greenColor },
				{ "value", level }
			});
			_node.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath (string.Format ("MonsterBigIcon{0}.png", monsterData.monsterData.skinId));
		}else if (type.Equals ("monsterUpgrade")) {
			Dictionary<string,object> userMonsterData = DictionaryConvert.dictionaryValue (_userData, "userMonsterData");
			MonsterInstanceData monsterData = new MonsterInstanceData ();
			monsterData.ReloadData (userMonsterData);
			string name = Common.LocalizedStringForKey(DictionaryConvert.stringValue (monsterData.monsterData.config, "name"));
			int upgradeSkillLevel = DictionaryConvert.intValue (_userData, "upgradeSkillLevel");
			int nextGrade = DictionaryConvert.intValue (_userData, "nextGrade");
			string lvString = Common.LocalizedStringForKey ("Lv.{0}");
			lvString = string.Format (lvString, 1);
			_node.m_titleLabel1.text = string.Format ("{0} {1}", Common.LocalizedStringForKey (name), lvString);
			_node.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath (string.Format ("MonsterBigIcon{0}.png", monsterData.monsterData.skinId));
			var gradeNode = _node.m_curGradeNode as Desc_Icon.GradeNode;
			var nextGradeNode = _node.m_nextGradeNode as Desc_Icon.GradeNode;
			gradeNode.Count = monsterData.grade;
			nextGradeNode.Count = nextGrade;
			// Replaces _list with the comparison at level 1 of nextGrade, so the two rows below
			// are inserted into the returned list.
			_list = monsterData.GetAttributeListWithCompare (1, nextGrade, monsterData.monsterData.skillId, upgradeSkillLevel, "compare");
			int nextMaxLevel = monsterData.GetMaxLevel (nextGrade);
			string maxLevelString = Common.LocalizedStringForKey ("最大等级：");
			string maxLevelTitle = string.Format (Common.LocalizedStringForKey ("{0}{1}"), maxLevelString, monsterData.maxLevel);
			// Index 0 for max level, then index 1 for level, keeps the same row order as the hero
			// promotion.
			_list.Insert (0, new Dictionary<string,object> () {
				{ "key","maxLevel" },
				{ "title", maxLevelTitle },
				{ "color", _greenColor },
				{ "value", nextMaxLevel }
			});

			//等级
			string levelString = Common.LocalizedStringForKey ("等级：");
			string levelTitle = string.Format (Common.LocalizedStringForKey ("{0}{1}"), levelString, monsterData.level);
			// The level row is red with "1" as its next value, as the promotion resets the level.
			_list.Insert (1, new Dictionary<string,object> () {
				{ "key","level" },
				{ "title", levelTitle },
				{ "color", _redColor },
				{ "value", "1" }
			});
		}
		// The renderer must be set before numItems, because setting numItems renders that many
		// rows through it; a type that matched no branch leaves zero rows.
		_node.m_growthListNode.itemRenderer = RenderAttributeListItem;
		_node.m_growthListNode.numItems = _list.Count;
	}
	/// <summary>
	/// Picks the cell layout by the row's "key": "skillLevel" rows get green skill text,
	/// "levelSkill" rows get white skill text, and every other key uses the attribute layout with
	/// icon, arrow and count.
	/// </summary>
	private void RenderAttributeListItem (int index, GObject item)
	{
		var node = item as Desc_EduHeroMonster.UI_UpgradeDetailCellNode;
		Dictionary<string,object> data = ObjectConvert.toDictionary (_list [index]);
		string value = DictionaryConvert.stringValue (data, "value");
		string title = DictionaryConvert.stringValue (data, "title");
		string key = DictionaryConvert.stringValue (data, "key");
		if (key.Equals ("skillLevel")) {
			node.m_status.selectedPage = "skill";
			// 166/255 and 232/255 match the #A6E800 used in the skill title markup.
			node.m_skillNode.m_levelText.color = new Color (166f / 255, 232f / 255, 0);
			node.m_skillNode.m_descText.color = new Color (166f / 255, 232f / 255, 0);
			node.m_skillNode.m_levelText.text = title;
			node.m_skillNode.m_descText.text = value;
			// The cell takes the skill node's size, so the row height follows the description
			// text.
			node.size = node.m_skillNode.size;
		} else if (key.Equals ("levelSkill")) {
			node.m_status.selectedPage = "skill";
			node.m_skillNode.m_levelText.color = new Color (1, 1, 1);
			node.m_skillNode.m_descText.color = new Color (1, 1, 1);
			node.m_skillNode.m_levelText.text = title;
			node.m_skillNode.m_descText.text = value;
			node.size = node.m_skillNode.size;
		} else {
			node.m_status.selectedPage = "attribute";
			// Only rows that carry an "icon" entry show one; the page switch hides the icon slot
			// otherwise.
			if (data.ContainsKey ("icon")) {
				string icon = DictionaryConvert.stringValue (data, "icon");
				node.m_attributeNode.m_status.selectedPage = "showIcon";
				node.m_attributeNode.m_icon.url = icon;
			} else {
				node.m_attributeNode.m_status.selectedPage = "hideIcon";
			}
			node.m_attributeNode.m_title.text = title;
			// An empty or null value hides both the arrow and the count, leaving only the title.
			if (value == null ||  value.Equals (string.Empty)) {
				node.m_attributeNode.m_countLabel.visible = false;
				node.m_attributeNode.m_growthArrow.visible = false;
			} else {
				node.m_attributeNode.m_growthArrow.visible = true;
				node.m_attributeNode.m_countLabel.visible = true;
				node.m_attributeNode.m_countLabel.text = value;
			}
			// The stored value must be a Color for this cast. Rows without a color fall back to
			// white.
			if (DictionaryConvert.containsKey (data, "color")) {
				Color color = (Color)data ["color"];
				node.m_attributeNode.m_growthArrow.color = color;
				node.m_attributeNode.m_countLabel.color = color;
			} else {
				node.m_attributeNode.m_growthArrow.color = new Color (1, 1, 1);
				node.m_attributeNode.m_countLabel.color = new Color (1, 1, 1);
			}
		}
	}


	private void CloseEvent ()
	{
		// Clicks before OnShown are ignored.
		if (!_canClose) {
			return;
		}
		// This window closes first, and only then may a follow-up window open.
		CloseBtnEvent ();
		string type = DictionaryConvert.stringValue (_userData, "type");
		// Only monster grade and level upgrades can lead to the skill window.
		if (type.Equals ("monsterUpgrade") || type.Equals ("monsterUpgradeLevel")) {
			int upSkillLevel = DictionaryConvert.intValue (_userData, "upgradeSkillLevel");
			Dictionary<string, object> userMonsterData = DictionaryConvert.dictionaryValue (_userData, "userMonsterData");
			MonsterInstanceData monsterData = new MonsterInstanceData ();
			monsterData.ReloadData (userMonsterData);
			// Shows the skill window only if the upgraded skill level is above the snapshot's
			// skill level.
			if (upSkillLevel > monsterData.skillLevel) {
				// Changing the type on the shared dictionary sends the new window's OnInit to the
				// skill branch, and that window's own close does not match the types checked
				// above.
				_userData ["type"] = "monsterUpgradeSkill";
				UpgradeDetailMainWindow window = new UpgradeDetailMainWindow (_userData);
				PopupDataHandler.Instance.ShowWindow (window);
			}
		}
	}

}
