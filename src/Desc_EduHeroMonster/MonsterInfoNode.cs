/*
 * Shows one monster's detail panel with two pages. The info page holds level, experience bar,
 * skill cooldown, one row per skill level and attribute rows; the upgrade page holds the current
 * and next grade, level rows and attribute comparisons. ReloadData stores the monster and fills
 * both pages, and the list renderers and UpdateStatus read that stored monster, so it must run
 * first. The SelectMonsterExpReload notification carries a previewed level, added experience and
 * skill level, and redraws the same widgets as a before/after preview. Each list's item count is
 * set only after its backing list is rebuilt.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

namespace Desc_EduHeroMonster
{
    public class MonsterInfoNode : UI_MonsterInfoNode
    {
        /// <summary>
        /// The monster on display; set by ReloadData and read by every renderer and update method.
        /// </summary>
        private MonsterInstanceData _monsterData;

        /// <summary>
        /// Skill level previewed by the last notification. It stays 0 until one arrives, so before
        /// that no skill row gets the middle tint in RenderListItem.
        /// </summary>
        private int _upgradeSkillLevel;

        /// <summary>
        /// Rows for the upgrade page's attribute list: level rows from GetMaxLevelAttrubuteList
        /// followed by comparison rows. It is typed as object so both kinds fit in one list.
        /// </summary>
        private List<object> _attrubuteList;
        /// <summary>
        /// Rows for the info page's attribute list, replaced as a whole from the monster data on
        /// each refresh.
        /// </summary>
        private List<Dictionary<string, object>> _attrubuteList1;

        public MonsterInfoNode()
        {
        }

        public override void Dispose()
        {
            // Drops this node's notification callbacks so none fires on a disposed node.
            QuavoLin.NotificationCenter.NotificationCenter.Default.RemoveRegister(this);

            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // Skill rows are filled on demand by RenderListItem; once SetVirtual is on, the list
            // recycles items and re-renders them whenever numItems is set.
            m_infoNode.m_skillListNode.itemRenderer = RenderListItem;
            m_infoNode.m_skillListNode.SetVirtual();

            _attrubuteList = new List<object>();
            _attrubuteList1 = new List<Dictionary<string, object>>();
            // Renderers and backing lists pair up: upgrade page rows come from _attrubuteList,
            // info page rows from _attrubuteList1.
            m_upgradeInfoNode.m_attributeListNode.itemRenderer = RenderMonsterAttributeListItem;
            m_infoNode.m_attributeListNode.itemRenderer = RenderMonsterAttributeListItem1;

            // Previews an experience gain; the message payload is read in
            // UpdateInfoViewForNotification.
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register(HeroMonsterMainUINotificationName.SelectMonsterExpReload, this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                UpdateInfoViewForNotification(msg);
            });
        }

        /// <summary>
        /// The row index is zero-based and maps to skill level index + 1. Rows at or below the
        /// monster's skill level are white with a stroke. Rows above it, up to _upgradeSkillLevel,
        /// take a second tint with a stroke, and the rest are grey without stroke. Example:
        /// skillLevel 2 and _upgradeSkillLevel 4 give white Lv.1–2, tinted Lv.3–4, and grey from
        /// Lv.5 on.
        /// </summary>
        private void RenderListItem(int index, GObject obj)
        {
            UI_SkillInfoItemNode itemNode = obj as UI_SkillInfoItemNode;
            int level = index + 1;
            string levelString = Common.LocalizedStringForKey("Lv.{0}");
            levelString = String.Format(levelString, level);
            // The description key combines the monster id and the level, so each monster has one
            // localized text per skill level.
            string descString = Common.LocalizedStringForKey(String.Format("宠物技能等级描述:{0}等级:{1}", _monsterData.monsterData.monsterId, level));
            // Stroke is set again on every call because virtual list items are reused and a grey
            // row sets it to 0.
            itemNode.m_levelText.stroke = 3;
            itemNode.m_descText.stroke = 3;
            itemNode.m_levelText.text = levelString;
            itemNode.m_descText.text = descString;

            if (level <= _monsterData.skillLevel)
            {
                itemNode.m_levelText.color = new UnityEngine.Color(1, 1, 1);
                itemNode.m_descText.color = new UnityEngine.Color(1, 1, 1);
            }
            else if (level > _monsterData.skillLevel && level <= _upgradeSkillLevel)
            {
                itemNode.m_levelText.color = new UnityEngine.Color(0.72156864f, 0.87058824f, 0.2509804f);
                itemNode.m_descText.color = new UnityEngine.Color(0.72156864f, 0.87058824f, 0.2509804f);
            }
            else
            {
                // Equal channels make this a grey.
                itemNode.m_levelText.color = new UnityEngine.Color(0.39607844f, 0.39607844f, 0.39607844f);
                itemNode.m_descText.color = new UnityEngine.Color(0.39607844f, 0.39607844f, 0.39607844f);
                itemNode.m_levelText.stroke = 0;
                itemNode.m_descText.stroke = 0;
            }
        }

        /// <summary>
        /// Switches the panel's status controller to the given page. On the grade page the grade
        /// node is hidden once the monster is at its max grade. Any other page shows it, which also
        /// undoes an earlier hide. When the page is the grade page, ReloadData must have run first.
        /// </summary>
        public void UpdateStatus(string status)
        {
            m_status.selectedPage = status;

            if (status.Equals(HeroUpgradeWindow.GradeType))
            {
                if (_monsterData.isMaxGrade)
                {
                    m_gradeNode.visible = false;
                }
                else
                {
                    m_gradeNode.visible = true;
                }
            }
            else
            {
                m_gradeNode.visible = true;
            }
        }

        /// <summary>
        /// Shows a monster: fills the header (name, level, grade count, big icon), then both pages.
        /// </summary>
        public void ReloadData(MonsterInstanceData monsterData)
        {
            _monsterData = monsterData;

            m_titleText.text = Common.LocalizedStringForKey(_monsterData.monsterData.config.stringValue("name"));

            string levelString = Common.LocalizedStringForKey("Lv.{0}");
            levelString = String.Format(levelString, _monsterData.level);
            m_levelText.text = levelString;

            Desc_Icon.GradeNode gradeNode = m_gradeNode as Desc_Icon.GradeNode;
            gradeNode.Count = _monsterData.grade;

            // The big icon file is chosen by skin id, not by monster id.
            m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("MonsterBigIcon{0}.png", _monsterData.monsterData.skinId));

            UpdateInfoView();
            UpdateUpgradeView();
        }

        /// <summary>
        /// Resets the info page to the monster's stored values with no preview: the next-level
        /// label is hidden and the growth bar emptied, which clears any earlier notification
        /// preview. Example: exp 30 and maxExp 100 show the bar at 30 of 100 and the label
        /// "30/100".
        /// </summary>
        private void UpdateInfoView()
        {
            string levelLabelString = Common.LocalizedStringForKey("Lv.{0}");
            m_infoNode.m_levelLabel.text = string.Format(levelLabelString, _monsterData.level);
            m_infoNode.m_nextLevel.visible = false;
            m_infoNode.m_heroExpBarNode.m_expBar.max = _monsterData.maxExp;
            m_infoNode.m_heroExpBarNode.m_expBar.value = _monsterData.exp;
            m_infoNode.m_heroExpBarNode.m_growthBar.max = _monsterData.maxExp;
            m_infoNode.m_heroExpBarNode.m_growthBar.value = 0;
            m_infoNode.m_heroExpBarNode.m_expLabel.text = string.Format("{0}/{1}", _monsterData.exp, _monsterData.maxExp);

            // Cooldown is looked up for the skill at its current level and shown with an "S"
            // suffix.
            float coolDown = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterSkillCoolDown(_monsterData.monsterData.skillId, _monsterData.skillLevel);
            m_infoNode.m_cdNode.m_title.text = string.Format("{0}S", coolDown);

            // One row per possible skill level, from 1 up to the monster's maximum.
            m_infoNode.m_skillListNode.numItems = _monsterData.monsterData.maxSkillLevel;

            // numItems is set after the list is replaced, so the list renders against the new
            // rows.
            _attrubuteList1 = _monsterData.GetAttributeList();
            m_infoNode.m_attributeListNode.numItems = _attrubuteList1.Count;

            string labelString = Common.LocalizedStringForKey("技能：");
            string skillNameString = Common.LocalizedStringForKey(String.Format("宠物技能名称:{0}", _monsterData.monsterId));
            // FairyGUI UBB color markup tints only the skill name and leaves the label plain.
            string skillColor = String.Format("[color=#FFEB26]{0}[/color]", skillNameString);
            // The joining pattern also goes through localization, so a translation can change how
            // label and name are combined.
            string skillNameText = String.Format(Common.LocalizedStringForKey("{0}{1}"), labelString, skillColor);
            m_infoNode.m_skillNameLabel.text = skillNameText;
        }

        /// <summary>
        /// Rebuilds the upgrade page for the step from the current grade to the next. nextGrade is
        /// clamped to maxGrade: grade 3 of 5 compares with 4, while grade 5 of 5 compares with 5
        /// itself.
        /// </summary>
        private void UpdateUpgradeView()
        {
            Desc_Icon.GradeNode curGradeNode = m_upgradeInfoNode.m_curGradeNode as Desc_Icon.GradeNode;
            Desc_Icon.GradeNode nextGradeNode = m_upgradeInfoNode.m_nextGradeNode as Desc_Icon.GradeNode;

            int curGrade = _monsterData.grade;
            int nextGrade = System.Math.Min(_monsterData.maxGrade, curGrade + 1);
            curGradeNode.Count = curGrade;
            nextGradeNode.Count = nextGrade;

            // Clearing first matters because GetMaxLevelAttrubuteList inserts and appends into
            // this list; stale rows would otherwise stay.
            _attrubuteList.Clear();
            GetMaxLevelAttrubuteList(curGrade, nextGrade);
            // Comparison rows for level 1 at the next grade, using the current skill level, follow
            // the level rows.
            List<Dictionary<string, object>> attrubuteList = _monsterData.GetAttributeListWithCompare(1, nextGrade, _monsterData.monsterData.skillId, _monsterData.skillLevel, "compare");
            foreach (object item in attrubuteList)
            {
                _attrubuteList.Add(item);
            }

            m_upgradeInfoNode.m_attributeListNode.numItems = _attrubuteList.Count;
        }

        /// <summary>
        /// Lays out the grade icons around the arrow and puts the level rows at the start of
        /// _attrubuteList. At max grade only the current grade node is placed, on the arrow's x,
        /// and rows for max level then current level are appended in that order. Otherwise both
        /// grade nodes flank the arrow 40 units from its edges, and two colored rows are inserted
        /// at index 0.
        /// </summary>
        private void GetMaxLevelAttrubuteList(int curGrade, int nextGrade)
        {
            Desc_Icon.GradeNode curGradeNode = m_upgradeInfoNode.m_curGradeNode as Desc_Icon.GradeNode;
            Desc_Icon.GradeNode nextGradeNode = m_upgradeInfoNode.m_nextGradeNode as Desc_Icon.GradeNode;

            if (_monsterData.isMaxGrade)
            {
                m_upgradeInfoNode.m_status.selectedPage = "maxGrade";

                // The arithmetic treats each x as the element's horizontal center: the grade
                // text's right edge sits 14 units left of the grade node's left edge.
                curGradeNode.x = m_upgradeInfoNode.m_growthArrow.x;
                m_upgradeInfoNode.m_gradeText.x = curGradeNode.x - curGradeNode.actualWidth / 2f - 14f - m_upgradeInfoNode.m_gradeText.actualWidth / 2f;

                string labelString = Common.LocalizedStringForKey("最大等级：");
                string maxLevelTitle = String.Format(Common.LocalizedStringForKey("{0}{1}"), labelString, _monsterData.maxLevel);
                object maxLevelRow = new Dictionary<string, object>()
                {
                    {"key","maxLevel"},
                    {"title",maxLevelTitle},
                    { "value", _monsterData.maxLevel}
                };
                _attrubuteList.Add(maxLevelRow);

                string levelLabelString = Common.LocalizedStringForKey("等级：");
                string levelTitle = String.Format(Common.LocalizedStringForKey("{0}{1}"), levelLabelString, _monsterData.level);
                object levelRow = new Dictionary<string, object>()
                {
                    {"key","level"},
                    {"title",levelTitle},
                    { "value", _monsterData.level}
                };
                _attrubuteList.Add(levelRow);
            }
            else
            {
                m_upgradeInfoNode.m_status.selectedPage = "noMaxGrade";

                // Example: arrow x 200 and width 40 with a grade node of width 60 put the current
                // node at 200 − 20 − 40 − 30 = 110. An equal-width next node goes to 200 + 20 + 40
                // + 30 = 290.
                curGradeNode.x = m_upgradeInfoNode.m_growthArrow.x - m_upgradeInfoNode.m_growthArrow.actualWidth / 2f - 40f - curGradeNode.actualWidth / 2f;
                m_upgradeInfoNode.m_gradeText.x = curGradeNode.x - curGradeNode.actualWidth / 2f - 14f - m_upgradeInfoNode.m_gradeText.actualWidth / 2f;
                nextGradeNode.x = m_upgradeInfoNode.m_growthArrow.x + m_upgradeInfoNode.m_growthArrow.actualWidth / 2f + 40f + nextGradeNode.actualWidth / 2f;

                // The row's value is the max level at the next grade.
                int maxLevel = _monsterData.GetMaxLevel(nextGrade);

                string levelString = Common.LocalizedStringForKey("最大等级：");
                string maxLevelTitle = String.Format(Common.LocalizedStringForKey("{0}{1}"), levelString, _monsterData.maxLevel);
                object maxLevelRow = new Dictionary<string, object>()
                {
                    {"key","maxLevel"},
                    {"title",maxLevelTitle},
                    {"color",new UnityEngine.Color(176f/255f, 221f/255f, 60f/255f)},
                    {"value",maxLevel}
                };
                // Inserting at 0 puts this row ahead of any rows already in the list.
                _attrubuteList.Insert(0, maxLevelRow);

                string curLevelString = Common.LocalizedStringForKey("等级：");
                string curLevelTitle = String.Format(Common.LocalizedStringForKey("{0}{1}"), curLevelString, _monsterData.level);
                object curLevelRow = new Dictionary<string, object>()
                {
                    {"key","maxLevel"},
                    {"title",curLevelTitle},
                    {"color",new UnityEngine.Color(255f/255f, 62f/255f, 25f/255f)},
                    {"value","1"}
                };
                // Inserted after the max level row, so this row ends up first and the max level
                // row second.
                _attrubuteList.Insert(0, curLevelRow);
            }
        }

        /// <summary>
        /// Renders one upgrade page row from a dictionary in _attrubuteList. An "icon" entry
        /// switches to the icon page and loads it. An empty or missing value hides both the count
        /// and the arrow, leaving only the title. A "color" entry tints the arrow and count;
        /// otherwise both are set to white.
        /// </summary>
        private void RenderMonsterAttributeListItem(int index, GObject obj)
        {
            UI_UpgradeAttributeInfoNode itemNode = obj as UI_UpgradeAttributeInfoNode;

            Dictionary<string, object> info = _attrubuteList[index].toDictionary();
            string value = info.stringValue("value");
            string title = info.stringValue("title");

            if (info.ContainsKey("icon"))
            {
                string icon = info.stringValue("icon");
                itemNode.m_status.selectedPage = "showIcon";
                itemNode.m_icon.url = icon;
            }
            else
            {
                itemNode.m_status.selectedPage = "hideIcon";
            }

            itemNode.m_title.text = title;

            if (value == null || value.Equals(String.Empty))
            {
                itemNode.m_countLabel.visible = false;
                itemNode.m_growthArrow.visible = false;
            }
            else
            {
                itemNode.m_growthArrow.visible = true;
                itemNode.m_countLabel.visible = true;
                itemNode.m_countLabel.text = value;
            }

            if (info.containsKey("color"))
            {
                // The cast expects a UnityEngine.Color under "color", as the rows built in
                // GetMaxLevelAttrubuteList store it.
                UnityEngine.Color color = (UnityEngine.Color)info["color"];
                itemNode.m_growthArrow.color = color;
                itemNode.m_countLabel.color = color;
            }
            else
            {
                itemNode.m_growthArrow.color = new UnityEngine.Color(1, 1, 1);
                itemNode.m_countLabel.color = new UnityEngine.Color(1, 1, 1);
            }
        }

        /// <summary>
        /// Renders one info page row from _attrubuteList1, with the row's "key" selecting the
        /// item's status page. A row that has a value and a color shows the title followed by the
        /// value in a UBB color tag. A row without a value shows just the title.
        /// </summary>
        private void RenderMonsterAttributeListItem1(int index, GObject obj)
        {
            UI_MonsterAttributeInfoNode itemNode = obj as UI_MonsterAttributeInfoNode;

            Dictionary<string, object> info = _attrubuteList1[index].toDictionary();
            string key = info.stringValue("key");
            string title = info.stringValue("title");
            string value = info.stringValue("value");

            itemNode.m_status.selectedPage = key;

            if (value != null && !value.Equals(String.Empty))
            {
                if (info.containsKey("color"))
                {
                    UnityEngine.Color color = (UnityEngine.Color)info["color"];
                    // ToHtmlStringRGB returns six hex digits without '#', so the format adds it.
                    // Example: title "ATK: ", value 120 and pure red give "ATK:
                    // [color=#FF0000]120[/color]".
                    string colorString = UnityEngine.ColorUtility.ToHtmlStringRGB(color);
                    string valueString = string.Format("{0}[color={1}{2}]{3}[/color]", title, "#", colorString, value);
                    itemNode.m_title.text = valueString;
                }
            }
            else
            {
                itemNode.m_title.text = title;
            }
        }

        /// <summary>
        /// Applies a preview of added experience from the message's "level", "addExp", "maxExp" and
        /// "upgradeSkillLevel" entries. It then rebuilds both pages' lists against the previewed
        /// level and skill level. A later ReloadData restores the view without the preview.
        /// </summary>
        private void UpdateInfoViewForNotification(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            Dictionary<string, object> userInfo = msg.UserInfo.toDictionary();
            int level = userInfo.intValue("level");
            int addExp = userInfo.intValue("addExp");
            int maxExp = userInfo.intValue("maxExp");
            _upgradeSkillLevel = userInfo.intValue("upgradeSkillLevel");

            string nextLevelString = Common.LocalizedStringForKey("Lv.{0}");
            m_infoNode.m_nextLevel.text = string.Format(nextLevelString, level);

            // The label uses the message's maxExp, while the growth bar is capped at the monster's
            // current maxExp. Example: exp 80, addExp 50, message maxExp 150 and current maxExp
            // 100 show "130/150" and a full growth bar.
            m_infoNode.m_heroExpBarNode.m_expLabel.text = string.Format("{0}/{1}", _monsterData.exp + addExp, maxExp);
            m_infoNode.m_heroExpBarNode.m_growthBar.value = System.Math.Min(_monsterData.exp + addExp, _monsterData.maxExp);
            // With no added experience the next-level label stays hidden.
            m_infoNode.m_nextLevel.visible = (addExp != 0);

            // Setting numItems re-renders every skill row against the new _upgradeSkillLevel.
            // Scrolling uses index level − 1, so skill level 4 is row 3.
            m_infoNode.m_skillListNode.numItems = _monsterData.monsterData.maxSkillLevel;
            m_infoNode.m_skillListNode.ScrollToView(_upgradeSkillLevel - 1);

            float coolDown = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterSkillCoolDown(_monsterData.monsterData.skillId, _monsterData.skillLevel);
            float upgradeCoolDown = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterSkillCoolDown(_monsterData.monsterData.skillId, _upgradeSkillLevel);
            // The sign of offset picks the suffix. #FF3E19 is used when the cooldown grows and
            // #B0DD3C when it shrinks, the same colors as the two non-max level rows; no suffix is
            // added when it is unchanged. Example: 10 now and 8 after give offset −2 and "10S
            // [color=#B0DD3C]> -2S[/color]".
            float offset = upgradeCoolDown - coolDown;
            string coolDownString = string.Empty;
            if (offset > 0)
            {
                coolDownString = string.Format("{0}S [color={1}]> {2}S[/color]", coolDown, "#FF3E19", offset);
            }
            else if (offset < 0)
            {
                coolDownString = string.Format("{0}S [color={1}]> {2}S[/color]", coolDown, "#B0DD3C", offset);
            }
            else
            {
                coolDownString = string.Format("{0}S", coolDown);
            }
            m_infoNode.m_cdNode.m_title.text = coolDownString;

            // The info attributes are recomputed at the previewed level and skill level with the
            // "adder-subtractor" mode string.
            _attrubuteList1 = _monsterData.GetAttributeListWithCompare(level, _monsterData.grade, _monsterData.monsterData.skillId, _upgradeSkillLevel, "adder-subtractor");
            m_infoNode.m_attributeListNode.numItems = _attrubuteList1.Count;

            // Same rebuild as UpdateUpgradeView, except the comparisons use the previewed skill
            // level instead of the current one.
            int curGrade = _monsterData.grade;
            int nextGrade = System.Math.Min(_monsterData.maxGrade, curGrade + 1);
            _attrubuteList.Clear();
            GetMaxLevelAttrubuteList(curGrade, nextGrade);
            List<Dictionary<string, object>> attrubuteList = _monsterData.GetAttributeListWithCompare(1, nextGrade, _monsterData.monsterData.skillId, _upgradeSkillLevel, "compare");
            foreach (object item in attrubuteList)
            {
                _attrubuteList.Add(item);
            }
            m_upgradeInfoNode.m_attributeListNode.numItems = _attrubuteList.Count;
        }
    }
}
