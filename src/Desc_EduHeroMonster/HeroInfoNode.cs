/*
 * Shows one hero's detail panel. ReloadData stores the hero record and fills the title, level,
 * grade stars, large icon and rarity, then calls UpdateInfoView for the stats panel and
 * UpdateUpgradeView for the grade-up comparison list. UpdateUpgradeView rebuilds _attrubuteList as
 * dictionaries with key, title and value entries plus optional color and icon entries. Assigning
 * the list's item count then makes the list call RenderHeroAttributeListItem once per entry. A
 * SelectHeroExpReload notification, registered at construction and removed on Dispose, previews an
 * exp gain by redrawing level, exp bar, fuel and attack with their differences, without changing
 * the stored hero record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FairyGUI;
using QuavoLin;
using QuavoLin.NotificationCenter;

namespace Desc_EduHeroMonster
{
    ///<summary>
    ///英雄详情视图
    ///</summary>
    public class HeroInfoNode :UI_HeroInfoNode
    {
        /// <summary>
        /// Hero record set by ReloadData and read by every update method and by the notification
        /// handler, so ReloadData has to run before any of them.
        /// </summary>
        private EduHeroData _heroData;
        /// <summary>
        /// Rows of the upgrade attribute list, cleared and refilled by UpdateUpgradeView and read
        /// by index in RenderHeroAttributeListItem.
        /// </summary>
        private List<object> _attrubuteList;

        /**
        * 构造函数
        **/
        public HeroInfoNode() : base()
        {
        }

        ///<summary>
        ///释放方法
        ///<summary>
        public override void Dispose()
        {
            // Drops the registration made in ConstructFromResource, so the exp-reload callback no
            // longer reaches this node once it is disposed.
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        /// <summary>
        /// constructor completed.
        /// Run after the GCom is constructed from XML file.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // Created here rather than per reload, so the renderer and UpdateUpgradeView always
            // share the same list instance.
            _attrubuteList = new List<object>();
            // The renderer is bound before any item count is set, so each row is drawn from
            // _attrubuteList once UpdateUpgradeView assigns numItems.
            m_upgradeInfoNode.m_attributeListNode.itemRenderer = RenderHeroAttributeListItem;
            // Each exp-reload message is handed to UpdateInfoViewForNotification, which only
            // changes labels and bars.
            NotificationCenter.Default.Register(HeroMonsterMainUINotificationName.SelectHeroExpReload, this, (msg) =>
            {
                this.UpdateInfoViewForNotification(msg);
            });
        }


        ///<summary>
        ///加载数据
        ///<summary>
        public void ReloadData(EduHeroData heroData)
        {
            _heroData = heroData;
            m_titleText.text = Common.LocalizedStringForKey(DictionaryConvert.stringValue(_heroData.config, "name"));
            // The localized template receives the level, e.g. template Lv.{0} and level 12 give
            // Lv.12.
            string levelStr = Common.LocalizedStringForKey("Lv.{0}");
            levelStr = string.Format(levelStr, _heroData.level);
            m_levelText.text = levelStr;
            // Cast to GradeNode so the star count can be set; the same cast is used for the
            // upgrade grade nodes.
            Desc_Icon.GradeNode grade = m_gradeNode as Desc_Icon.GradeNode;
            grade.Count = _heroData.grade;

            // The large icon file is chosen by skin id, e.g. skin 3 gives HeroBigIcon3.png,
            // resolved to a full path.
            m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath("HeroBigIcon" + _heroData.skinId + ".png");

            // The rarity number is used directly as the controller page index.
            m_rarity.selectedPage = _heroData.rarity;

            UpdateInfoView();
            UpdateUpgradeView();
        }

        /// <summary>
        /// 更新属性信息
        /// </summary>
        void UpdateInfoView()
        {
            string levelStr = Common.LocalizedStringForKey("Lv.{0}");
            m_infoNode.m_levelLabel.text = string.Format(levelStr, _heroData.level);
            // The next-level label is hidden and the growth bar is set to zero, so only the stored
            // exp shows until a notification previews a gain.
            m_infoNode.m_nextLevel.visible = false;
            m_infoNode.m_heroExpBarNode.m_expBar.max = _heroData.maxExp;
            m_infoNode.m_heroExpBarNode.m_expBar.value = _heroData.exp;
            m_infoNode.m_heroExpBarNode.m_growthBar.max = _heroData.maxExp;
            m_infoNode.m_heroExpBarNode.m_growthBar.value = 0;
            m_infoNode.m_heroExpBarNode.m_expLabel.text = _heroData.exp + "/" + _heroData.maxExp;
            // Stored fuel passes through FuelTOIntValue before display, the same conversion the
            // notification preview and upgrade list use.
            m_infoNode.m_fuelText.text = ObjectConvert.toString(Common.FuelTOIntValue(_heroData.fuel));
            m_infoNode.m_attackText.text = _heroData.attack.ToString();
            // Description and skill-name keys are built from the hero id, so each hero needs its
            // own localized entries.
            string descString = Common.LocalizedStringForKey(string.Format("英雄技能描述:{0}", _heroData.heroId));
            m_infoNode.m_descLabel.text = descString;
            string skillTextString = Common.LocalizedStringForKey("技能：");
            string skillNameString = Common.LocalizedStringForKey(string.Format("英雄技能名称:{0}", _heroData.heroId));
            // The skill name is wrapped in a FairyGUI color tag and then joined after the
            // localized prefix.
            string colorSkillNameString = string.Format("[color=#FFEB26]{0}[/color]", skillNameString);
            string skillString = string.Format(Common.LocalizedStringForKey("{0}{1}"), skillTextString, colorSkillNameString);
            m_infoNode.m_skillNameLabel.text = skillString;
            // Cooldown for the current skill level is shown with an S suffix.
            var coolDown = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroSkillCoolDown(_heroData.heroId, _heroData.skillLevel);
            m_infoNode.m_coolDownTimeLabel.text = string.Format("{0}S", coolDown);
        }

        /// <summary>
        /// 通过通知更新属性信息
        /// </summary>
        void UpdateInfoViewForNotification(NotificationMessage msg)
        {
            // Locked heroes ignore exp previews, and their panel keeps the values from
            // UpdateInfoView.
            if (!_heroData.isUnlock)
            {
                return;
            }

            Dictionary<string, object> msgDict = ObjectConvert.toDictionary(msg.UserInfo);

            // The message carries the previewed level, the exp being added and the exp cap to
            // show; missing fields come back from intValue.
            int level = DictionaryConvert.intValue(msgDict, "level");
            int addExp = DictionaryConvert.intValue(msgDict, "addExp");
            int maxExp = DictionaryConvert.intValue(msgDict, "maxExp");

            var levelStr = Common.LocalizedStringForKey("Lv.{0}");
            m_infoNode.m_nextLevel.text = string.Format(levelStr, level);
            // The label shows stored exp plus the gain over the message's cap, e.g. exp 80, addExp
            // 50 and maxExp 200 give 130/200.
            m_infoNode.m_heroExpBarNode.m_expLabel.text = (_heroData.exp + addExp) + "/" + maxExp;

            // The growth bar is clamped to the stored cap, e.g. exp 80, addExp 50 and cap 100 give
            // 100, so the bar never overflows its max.
            m_infoNode.m_heroExpBarNode.m_growthBar.value = Math.Min(_heroData.exp + addExp, _heroData.maxExp);

            // The next-level label appears only when some exp is being added.
            m_infoNode.m_nextLevel.visible = (addExp == 0) ? false : true;

            //更新燃料数值的显示
            float newFuel = ObjectConvert.toFloat(_heroData.GetLevelAndGradeAddition(level, _heroData.grade, "addFuel", "float"), 0);
            float addFuel = newFuel - _heroData.fuel;
            if (addFuel > 0)
            {//如果有变化 大于0 显示变化值
                m_infoNode.m_fuelText.text = string.Format("{0}[color=#B8DE40]+{1}[/color]", Common.FuelTOIntValue(_heroData.fuel), Common.FuelTOIntValue(addFuel));
            }
            else if (addFuel < 0)
            {//如果有变化 小于0 显示变化值
                m_infoNode.m_fuelText.text = string.Format("{0}[color=#FF6407]{1}[/color]", Common.FuelTOIntValue(_heroData.fuel), Common.FuelTOIntValue(addFuel));
            }
            else
            {//没有变化 则不显示变化值
                m_infoNode.m_fuelText.text = ObjectConvert.toString(Common.FuelTOIntValue(newFuel));
            }

            //更新攻击力数值的显示
            float newAttack = ObjectConvert.toInt(_heroData.GetLevelAndGradeAddition(level, _heroData.grade, "attack", "float"), 0);
            float addAttack = newAttack - _heroData.attack;
            if (addAttack > 0)
            {//如果有变化 大于0 显示变化值
                m_infoNode.m_attackText.text = string.Format("{0}[color=#B8DE40]+{1}[/color]", _heroData.attack, addAttack);
            }
            else if (addAttack < 0)
            {//如果有变化 小于0 显示变化值
                m_infoNode.m_attackText.text = string.Format("{0}[color=#FF6407]{1}[/color]", _heroData.attack, addAttack);
            }
            else
            {//没有变化 则不显示变化值
                m_infoNode.m_attackText.text = ObjectConvert.toString(newAttack);
            }
            //更新CD时间的显示
            var coolDown = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroSkillCoolDown(_heroData.heroId, _heroData.skillLevel);
            m_infoNode.m_coolDownTimeLabel.text = string.Format("{0}S", coolDown);
        }

        /// <summary>
        /// 更新升级信息视图
        /// </summary>
        void UpdateUpgradeView()
        {
            // Locked heroes return before numItems changes, so the list keeps whatever rows it
            // already showed.
            if (!_heroData.isUnlock)
            {
                return;
            }

            var curGrade = m_upgradeInfoNode.m_curGradeNode as Desc_Icon.GradeNode;
            var nextGrade = m_upgradeInfoNode.m_nextGradeNode as Desc_Icon.GradeNode;

            int currentGradeNumber = _heroData.grade;
            // The next grade is clamped to the cap, e.g. grade 3 of 5 gives 4, and grade 5 of 5
            // gives 5.
            int nextGradeNumber = Math.Min(_heroData.maxGrade, currentGradeNumber + 1);
            curGrade.Count = currentGradeNumber;
            nextGrade.Count = nextGradeNumber;

            // Cleared before refilling so rows from an earlier reload do not pile up.
            _attrubuteList.Clear();

            if (_heroData.isMaxGrade)
            {//如果已经是最大星级
                m_upgradeInfoNode.m_status.selectedPage = "maxGrade";
                // At max grade only the current stars are shown, placed at the arrow's x, with the
                // grade text placed to their left with a 14-pixel gap.
                curGrade.x = m_upgradeInfoNode.m_growthArrow.x;
                // E.g. stars at x 300 and 120 wide with text 60 wide give 300 − 60 − 14 − 30 =
                // 196.
                m_upgradeInfoNode.m_gradeText.x = curGrade.x - (curGrade.actualWidth / 2) - 14 - (m_upgradeInfoNode.m_gradeText.actualWidth / 2);

                var maxLevelString = Common.LocalizedStringForKey("最大等级：");
                string maxLevel = string.Format(Common.LocalizedStringForKey("{0}{1}"), maxLevelString, _heroData.maxLevel);
                // Max-grade rows carry no color entry, so the renderer draws them in white.
                _attrubuteList.Add(new Dictionary<string, object>() { { "key", "maxLevel" }, { "title", maxLevel }, { "value", _heroData.maxLevel } });

                var levelString = Common.LocalizedStringForKey("等级：");
                string level = string.Format(Common.LocalizedStringForKey("{0}{1}"), levelString, _heroData.level);
                _attrubuteList.Add(new Dictionary<string, object>() { { "key", "level" }, { "title", level }, { "value", _heroData.level } });

                string fuel = ObjectConvert.toString(Common.FuelTOIntValue(_heroData.fuel));
                _attrubuteList.Add(new Dictionary<string, object>() { { "key", "fuel" }, { "title", fuel }, { "value", fuel }, { "icon", UIPackage.NormalizeURL("ui://Resource_Base/FuelIcon") } });

                _attrubuteList.Add(new Dictionary<string, object>() { { "key", "attack" }, { "title", ObjectConvert.toString(_heroData.attack) }, { "value", ObjectConvert.toString(_heroData.attack) }, { "icon", UIPackage.NormalizeURL("ui://Resource_Icon/AttackIcon") } });

                float coolDown = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroSkillCoolDown(_heroData.heroId, _heroData.skillLevel);
                string coolDownStr = string.Format("{0}S", coolDown);
                _attrubuteList.Add(new Dictionary<string, object>() { { "key", "cd" }, { "title", coolDownStr }, { "value", coolDownStr }, { "icon", UIPackage.NormalizeURL("ui://Resource_Icon/CDIcon") } });
            }
            else
            {//如果没有到达最大星级
                // upColor marks a better next value, downColor a worse one, and defaultColor is
                // the starting value.
                Color defaultColor = new Color(1, 1, 1);
                Color downColor = new Color(1, 0.243137255f, 0.09803922f);
                Color upColor = new Color(0.69019608f, 0.866666675f, 0.235294118f);
                Color changeColor = defaultColor;

                m_upgradeInfoNode.m_status.selectedPage = "noMaxGrade";
                // Current and next stars sit on either side of the arrow, 40 pixels clear of its
                // edge, e.g. arrow at 300 and 40 wide with stars 120 wide give 180 and 420.
                curGrade.x = m_upgradeInfoNode.m_growthArrow.x - (m_upgradeInfoNode.m_growthArrow.actualWidth / 2) - 40 - (curGrade.actualWidth / 2);
                m_upgradeInfoNode.m_gradeText.x = curGrade.x - (curGrade.actualWidth / 2) - 14 - (m_upgradeInfoNode.m_gradeText.actualWidth / 2);
                nextGrade.x = m_upgradeInfoNode.m_growthArrow.x + (m_upgradeInfoNode.m_growthArrow.actualWidth / 2) + 40 + (nextGrade.actualWidth / 2);

                // The max level at the next grade is compared with the current max level to pick
                // the row color.
                int maxLevel = _heroData.GetMaxLevel(nextGradeNumber);
                if (maxLevel > _heroData.maxLevel)
                {
                    changeColor = upColor;
                }
                else if (maxLevel < _heroData.maxLevel)
                {
                    changeColor = downColor;
                }

                var maxLevelString = Common.LocalizedStringForKey("最大等级：");
                string maxLevelOld = string.Format(Common.LocalizedStringForKey("{0}{1}"), maxLevelString, _heroData.maxLevel);
                _attrubuteList.Add(new Dictionary<string, object>() { { "key", "maxLevel" }, { "title", maxLevelOld }, { "color", changeColor }, { "value", maxLevel } });

                var levelString = Common.LocalizedStringForKey("等级：");
                string levelOld = string.Format(Common.LocalizedStringForKey("{0}{1}"), levelString, _heroData.level);
                // The level row always previews 1 in downColor, matching the level-1 lookups for
                // fuel and attack below.
                _attrubuteList.Add(new Dictionary<string, object>() { { "key", "level" }, { "title", levelOld }, { "color", downColor }, { "value", "1" } });

                // Fuel at level 1 of the next grade, compared with current fuel to pick the row
                // color.
                float fuelNew = ObjectConvert.toFloat(_heroData.GetLevelAndGradeAddition(1, nextGradeNumber, "addFuel", "float"), 0);
                if (fuelNew > _heroData.fuel)
                {
                    changeColor = upColor;
                }
                else if (fuelNew < _heroData.fuel)
                {
                    changeColor = downColor;
                }
                string fuelOld = ObjectConvert.toString(Common.FuelTOIntValue(_heroData.fuel));
                _attrubuteList.Add(new Dictionary<string, object>() { { "key", "fuel" }, { "title", fuelOld }, { "color", changeColor }, { "value", Common.FuelTOIntValue(fuelNew) }, { "icon", UIPackage.NormalizeURL("ui://Resource_Base/FuelIcon") } });

                // Attack at level 1 of the next grade, fetched as an int and compared with current
                // attack.
                int attackNew = ObjectConvert.toInt(_heroData.GetLevelAndGradeAddition(1, nextGradeNumber, "attack", "int"), 0);
                if (attackNew > _heroData.attack)
                {
                    changeColor = upColor;
                }
                else if (attackNew < _heroData.attack)
                {
                    changeColor = downColor;
                }
                string attackOld = ObjectConvert.toString(_heroData.attack);
                _attrubuteList.Add(new Dictionary<string, object>() { { "key", "attack" }, { "title", attackOld }, { "color", changeColor }, { "value", attackNew }, { "icon", UIPackage.NormalizeURL("ui://Resource_Icon/AttackIcon") } });

                // The next skill level is clamped to skillMaxLevel, so a maxed skill compares its
                // cooldown with itself.
                int nextSkillLevel = Math.Min(_heroData.skillLevel + 1, _heroData.skillMaxLevel);
                float coolDownOld = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroSkillCoolDown(_heroData.heroId, _heroData.skillLevel);
                float coolDownNew = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroSkillCoolDown(_heroData.heroId, nextSkillLevel);
                // For cooldown a lower value is better, so the colors are the reverse of the other
                // rows.
                if (coolDownNew > coolDownOld)
                {
                    changeColor = downColor;
                }
                else if (coolDownNew < coolDownOld)
                {
                    changeColor = upColor;
                }
                string coolDownOldStr = string.Format("{0}S", coolDownOld);
                string coolDownNewStr = string.Format("{0}S", coolDownNew);
                _attrubuteList.Add(new Dictionary<string, object>() { { "key", "cd" }, { "title", coolDownOldStr }, { "color", changeColor }, { "value", coolDownNewStr }, { "icon", UIPackage.NormalizeURL("ui://Resource_Icon/CDIcon") } });
            }
            // Assigning the count makes the list render each row through
            // RenderHeroAttributeListItem, so the list must be filled first.
            m_upgradeInfoNode.m_attributeListNode.numItems = _attrubuteList.Count;
        }

        /// <summary>
        /// 升级属性列表条目渲染
        /// </summary>
        void RenderHeroAttributeListItem(int index, GObject obj)
        {
            UI_UpgradeAttributeInfoNode itemNode = obj as UI_UpgradeAttributeInfoNode;
            // Rows are stored as object and turned back into dictionaries before reading.
            var itemDict = ObjectConvert.toDictionary(_attrubuteList[index]);
            string value = DictionaryConvert.stringValue(itemDict, "value");
            string title = DictionaryConvert.stringValue(itemDict, "title");

            // Rows with an icon entry switch to the showIcon page; the two level rows have none.
            if (itemDict.ContainsKey("icon"))
            {
                string icon = DictionaryConvert.stringValue(itemDict, "icon");
                itemNode.m_status.selectedPage = "showIcon";
                itemNode.m_icon.url = icon;
            }
            else
            {
                itemNode.m_status.selectedPage = "hideIcon";
            }

            itemNode.m_title.text = title;
            // An empty or missing value hides both the count and the growth arrow.
            if ((value == null) || value.Equals(string.Empty))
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

            if (DictionaryConvert.containsKey(itemDict, "color"))
            {
                // Rows store the color boxed as an object, so it is cast back before tinting the
                // arrow and count.
                Color changeColor = (Color)itemDict["color"];
                itemNode.m_growthArrow.color = changeColor;
                itemNode.m_countLabel.color = changeColor;
            }
            else
            {
                // Rows without a color entry are reset to white, so a reused row does not keep an
                // earlier tint.
                itemNode.m_growthArrow.color = new Color(1, 1, 1);
                itemNode.m_countLabel.color = new Color(1, 1, 1);
            }
        }

        /// <summary>
        /// 刷新当前界面 -- 升级
        /// </summary>
        public void UpdateStatus(string status)
        {
            m_status.selectedPage = status;
            // On the grade page the stars are hidden once the hero is at max grade; every other
            // page shows them.
            if (status.Equals(HeroUpgradeWindow.GradeType))
            {
                if (_heroData.isMaxGrade)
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
    } 
}
