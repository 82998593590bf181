/*
 * Lets the player pick monster instances to feed to the current monster, either for experience
 * (level mode) or as grade-upgrade material (grade mode), and sends the matching request.
 * ReloadData sets the monster; UpdateStatus then sets the mode, the pick limit and the button
 * state, clears the picks and builds a preview. Clicks on the virtual list add or remove entries
 * in _selectList. CheckSelectExp recomputes the preview experience, skill level and gold from the
 * picks, posts them and redraws the list, whose rendering reads _selectList and _showErrorTips.
 * UpgradButtonEvent stores a snapshot in _updataData before the web request, and either
 * upgrade-end notification shows it in a detail window.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace Desc_EduHeroMonster
{
    public class MonsterExpListNode : UI_MonsterExpListNode
    {
        /// <summary>
        /// Mode, compared with MonsterUpgradeWindow.LevelType or GradeType. It is null until
        /// UpdateStatus runs, and most methods call Equals on it.
        /// </summary>
        string _status;
        MonsterInstanceData _monsterData;
        List<MonsterInstanceData> _monsterList;
        /// <summary>
        /// Each entry is a list item's data dictionary holding instanceId, data and skillUp, kept
        /// by reference from the click that selected it.
        /// </summary>
        List<Dictionary<string, object>> _selectList;
        /// <summary>
        /// While true, unselected items render as inactive. It is set when the pick limit is
        /// reached or nothing more can be gained.
        /// </summary>
        bool _showErrorTips;
        /// <summary>
        /// Maximum number of picks: SelectExpItemCount in level mode, the monster's current grade
        /// in grade mode.
        /// </summary>
        int _selectExpItemCount;

        /// <summary>
        /// Preview flags. After CheckSelectExp they say whether the current picks would bring level
        /// or skill to max.
        /// </summary>
        bool _isMaxLevel;
        bool _isMaxSkillLevel;

        HeroMonsterResourceButton _upgradeButton;

        Dictionary<string, object> _updataData;

        /// <summary>
        /// The setter redraws the list. Assigning the field directly, as UpgradButtonEvent does,
        /// skips that redraw.
        /// </summary>
        bool ShowErrorTips
        {
            get
            {
                return _showErrorTips;
            }

            set
            {
                _showErrorTips = value;
                ReloadMonsterExpListData();
            }
        }

        public override void Dispose()
        {
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            _updataData = new Dictionary<string, object>();

            m_itemListNode.itemRenderer = RenderListItem;
            // The list is virtual, so item objects are reused and RenderListItem must set every
            // page on each render.
            m_itemListNode.SetVirtual();
            m_itemListNode.onClickItem.Add(ClickItem);

            _upgradeButton = m_upgradeButton as HeroMonsterResourceButton;
            _upgradeButton.Status = HeroMonsterResourceButton.ResourceStatus;
            _upgradeButton.ResourceType = "resourceGold";
            _upgradeButton.Count = 0;
            _upgradeButton.onClick.Add(UpgradButtonEvent);

            _selectList = new List<Dictionary<string, object>>();

            NotificationCenter.Default.Register("MonsterUpgradeLevelEndNotification", this, delegate (NotificationMessage msg)
            {
                ShowUpgradeDetail(msg);
            });

            NotificationCenter.Default.Register("MonsterUpgradeEndNotification", this, delegate (NotificationMessage msg)
            {
                ShowUpgradeDetail(msg);
            });
        }

        public void ReloadData(MonsterInstanceData monsterData)
        {
            _monsterData = monsterData;

            // Seeded from the monster's real state; CheckSelectExp later replaces them with
            // preview values.
            _isMaxLevel = _monsterData.isMaxLevel;
            _isMaxSkillLevel = _monsterData.isMaxSkillLevel;

            // Picks made for a previous monster no longer apply.
            _selectList.Clear();
        }

        /// <summary>
        /// Selection is found by instanceId in _selectList rather than by item object, because
        /// items are reused. Order: unselected while tips are on is inactive; selected shows the
        /// stored skillUp flag; otherwise unselected. In level mode with the preview at max level,
        /// other species also turn inactive, so only same-species items stay selectable.
        /// </summary>
        void RenderListItem(int index, GObject obj)
        {
            UI_MonsterItemNode itemNode = obj as UI_MonsterItemNode;
            MonsterInstanceData instanceData = _monsterList[index];

            if (instanceData != null)
            {
                // A fresh dictionary is built on each render, so skillUp is always false here. A
                // selected item's flag is read from its stored _selectList entry instead.
                itemNode.data = new Dictionary<string, object>{
                    {"instanceId", instanceData.instanceId},
                    {"data",instanceData},
                    {"skillUp",false}
                };
                itemNode.m_icon.url = FileUtils.Instance.GetFullPath(string.Format("MonsterBoxIcon{0}.png", instanceData.monsterData.skinId));
                var gradeNode = itemNode.m_gradeNode as Desc_Icon.GradeNode;
                gradeNode.Count = instanceData.grade;
                itemNode.m_levelLabel.text = ObjectConvert.toString(instanceData.level);

                int monsterItemIndex = _selectList.FindIndex((Dictionary<string, object> s) =>
                    {
                        return DictionaryConvert.intValue(s, "instanceId") == instanceData.instanceId;
                    });

                bool itemSelected = !(monsterItemIndex == IC.NotFound);
                if (_showErrorTips && !itemSelected)
                {
                    itemNode.m_status.selectedPage = "inactive";
                    itemNode.m_skillLevelUpStatus.selectedPage = "NO";
                }
                else if (itemSelected)
                {
                    itemNode.m_status.selectedPage = "selected";
                    Dictionary<string, object> selectData = ObjectConvert.toDictionary(_selectList[monsterItemIndex]);
                    bool skillUp = DictionaryConvert.boolValue(selectData, "skillUp");
                    itemNode.m_skillLevelUpStatus.selectedPage = skillUp ? "YES" : "NO";
                }
                else
                {
                    itemNode.m_status.selectedPage = "unSelect";
                    itemNode.m_skillLevelUpStatus.selectedPage = "NO";
                    if (_isMaxLevel && _status.Equals("level") && _monsterData.monsterId != instanceData.monsterId)
                    {
                        itemNode.m_status.selectedPage = "inactive";
                        itemNode.m_skillLevelUpStatus.selectedPage = "NO";
                    }
                }
            }
        }

        /// <summary>
        /// Clicking a selected item removes it and reassigns the skillUp flags of the remaining
        /// picks. Clicking an unselected item checks the limit and the max-level rules, then adds
        /// it. Rejected picks return before CheckSelectExp.
        /// </summary>
        void ClickItem(EventContext context)
        {
            NotificationCenter.Default.Post("GuideStepInSelectMonsterItemNotification", null, null, false);

            UI_MonsterItemNode itemNode = context.data as UI_MonsterItemNode;
            Dictionary<string, object> itemInfo = ObjectConvert.toDictionary(itemNode.data);
            MonsterInstanceData expMonsterData = itemInfo["data"] as MonsterInstanceData;
            int index = _selectList.FindIndex((Dictionary<string, object> s) =>
            {
                return DictionaryConvert.intValue(s, "instanceId") == expMonsterData.instanceId;
            });

            if (index != IC.NotFound)
            {
                _selectList.RemoveAt(index);
                itemNode.m_status.selectedPage = "unSelect";
                itemNode.m_skillLevelUpStatus.selectedPage = "NO";
                int upgradeSkillLevel = _monsterData.skillLevel;
                // Skill gains go to picks in list order. Example: skill 3, max 5 and three
                // same-species picks left give true, true, false.
                foreach (Dictionary<string, object> s in _selectList)
                {
                    MonsterInstanceData info = s["data"] as MonsterInstanceData;
                    if (_monsterData.monsterId == info.monsterId && upgradeSkillLevel < _monsterData.monsterData.maxSkillLevel)
                    {
                        upgradeSkillLevel += 1;
                        s["skillUp"] = true;
                    }
                    else
                    {
                        s["skillUp"] = false;
                    }
                }

                ShowErrorTips = false;
            }
            else
            {
                // Counts the skill levels the existing picks already add, to decide whether this
                // new pick could still raise skill.
                int upgradeSkillLevel = _monsterData.skillLevel;
                bool isMaxSkillLevel = _monsterData.isMaxSkillLevel;

                if (!isMaxSkillLevel)
                {
                    foreach (Dictionary<string, object> s in _selectList)
                    {
                        MonsterInstanceData info = s["data"] as MonsterInstanceData;
                        if (_monsterData.monsterId == info.monsterId && upgradeSkillLevel < _monsterData.monsterData.maxSkillLevel)
                        {
                            upgradeSkillLevel += 1;
                        }
                    }
                    isMaxSkillLevel = upgradeSkillLevel >= _monsterData.monsterData.maxSkillLevel;
                }

                // The limit is checked before the mode rules. In grade mode only the tip text
                // changes.
                if (_selectList.Count >= _selectExpItemCount)
                {
                    string tipsFormat = Common.LocalizedStringForKey("一次只能吃{0}个");
                    string tipsString = string.Format(tipsFormat, _selectExpItemCount);

                    if (_status.Equals(MonsterUpgradeWindow.GradeType))
                    {
                        tipsFormat = Common.LocalizedStringForKey("只需要{0}个宠物");
                        tipsString = string.Format(tipsFormat, _selectExpItemCount);
                    }
                    ShowErrorTips = true;

                    MonsterFeatureNode parentNode = this.parent as MonsterFeatureNode;
                    parentNode.ShowErrorTips(tipsString);
                    return;
                }

                if (_status.Equals(MonsterUpgradeWindow.LevelType))
                {
                    // Uses both the real and the preview max-level flag. With level and skill both
                    // maxed, every further pick is refused and the rest turn inactive. With only
                    // level maxed, other species are refused while same-species picks can still
                    // raise skill.
                    if (_monsterData.isMaxLevel || _isMaxLevel)
                    {
                        if (isMaxSkillLevel)
                        {
                            string tipsString = Common.LocalizedStringForKey("等级以及技能已满级，再吃就浪费了！");

                            ShowErrorTips = true;

                            MonsterFeatureNode parentNode = this.parent as MonsterFeatureNode;
                            parentNode.ShowErrorTips(tipsString);
                            return;
                        }
                    }

                    if (_monsterData.isMaxLevel || _isMaxLevel)
                    {
                        if (!isMaxSkillLevel && _monsterData.monsterId != expMonsterData.monsterId)
                        {
                            string tipsString = Common.LocalizedStringForKey("等级已满级，再吃就浪费了！");

                            MonsterFeatureNode parentNode = this.parent as MonsterFeatureNode;
                            parentNode.ShowErrorTips(tipsString);
                            return;
                        }
                    }
                }

                itemNode.m_status.selectedPage = "selected";
                // skillUp is set only for a same-species pick while the preview skill is below
                // max.
                if (_monsterData.monsterId == expMonsterData.monsterId && !isMaxSkillLevel)
                {
                    itemNode.m_skillLevelUpStatus.selectedPage = "YES";
                    itemInfo["skillUp"] = true;
                }
                else
                {
                    itemNode.m_skillLevelUpStatus.selectedPage = "NO";
                    itemInfo["skillUp"] = false;
                }
                _selectList.Add(itemInfo);

                // Reaching the limit turns the remaining items inactive right away.
                if (_selectList.Count >= _selectExpItemCount)
                {
                    ShowErrorTips = true;
                }
            }

            CheckSelectExp();
        }

        /// <summary>
        /// Totals the picks. Example: two picks with addExp 100 and 50 and costGold 20 and 30 give
        /// 150 experience and 50 gold; DataBaseAddExpStatus(150) returns the preview, and
        /// upgradeSkillLevel is added before it is posted. In grade mode the preview is still
        /// posted, but the gold count and list are left as UpdateStatus set them.
        /// </summary>
        void CheckSelectExp()
        {
            int addExp = 0;
            int upgradeSkillLevel = _monsterData.skillLevel;
            int gold = 0;
            foreach (Dictionary<string, object> s in _selectList)
            {
                MonsterInstanceData monster = s["data"] as MonsterInstanceData;
                addExp += monster.addExp;
                gold += monster.costGold;
                if (_monsterData.monsterId == monster.monsterId && upgradeSkillLevel < _monsterData.monsterData.maxSkillLevel)
                {
                    upgradeSkillLevel += 1;
                }
            }
            Dictionary<string, object> statusDict = _monsterData.DataBaseAddExpStatus(addExp);
            int level = DictionaryConvert.intValue(statusDict, "level");
            statusDict.Add("upgradeSkillLevel", upgradeSkillLevel);
            if (_status.Equals(MonsterUpgradeWindow.LevelType))
            {
                // Grade mode keeps the monster's real max-level flag, since picks there add no
                // experience to the preview.
                _isMaxLevel = level >= _monsterData.maxLevel;
            }
            else
            {
                _isMaxLevel = _monsterData.isMaxLevel;
            }
            _isMaxSkillLevel = upgradeSkillLevel >= _monsterData.monsterData.maxSkillLevel;

            NotificationCenter.Default.Post(HeroMonsterMainUINotificationName.SelectMonsterExpReload, null, statusDict, false);

            if (_status.Equals(MonsterUpgradeWindow.LevelType))
            {
                _upgradeButton.Count = gold;
                // When both level and skill would be maxed, the setter turns tips on and redraws.
                // Otherwise the list is redrawn with the tips state unchanged.
                if (_isMaxLevel && _isMaxSkillLevel)
                {
                    ShowErrorTips = true;
                }
                else
                {
                    ReloadMonsterExpListData();
                }
            }
        }

        /// <summary>
        /// Reloads the candidates for the mode and sets numItems, which triggers rendering. The
        /// level-mode query uses the monster's real max flags, not the preview. In level mode the
        /// tip is hidden when everything is maxed and otherwise shown only for an empty list. In
        /// grade mode it shows only at max level with an empty list and grade below max.
        /// </summary>
        void ReloadMonsterExpListData()
        {
            if (_status.Equals(MonsterUpgradeWindow.LevelType))
            {
                _monsterList = MonsterDataHandler.Instance.GetMonsterInstanceListWithAddExp(_monsterData.instanceId, _monsterData.isMaxLevel, _monsterData.isMaxSkillLevel);
            }
            else if (_status.Equals(MonsterUpgradeWindow.GradeType))
            {
                _monsterList = MonsterDataHandler.Instance.GetMonsterInstanceListWithUpgrade(_monsterData.instanceId);
            }
            m_itemListNode.numItems = _monsterList.Count;

            if (_status.Equals(MonsterUpgradeWindow.LevelType))
            {
                m_tipsLabel.text = Common.LocalizedStringForKey("快去收集更多的[color=#7051af]宠物[/color]来升级吧！");


                if (_monsterData.isMaxLevel)
                {
                    m_tipsLabel.text = Common.LocalizedStringForKey("fulllevelpromote");
                }
                if (_monsterData.isMaxLevel && _monsterData.isMaxSkillLevel && _monsterData.isMaxGrade)
                {
                    m_tipsLabel.visible = false;
                }
                else
                {
                    m_tipsLabel.visible = _monsterList.Count == 0;
                }
            }
            else
            {
                if (!_monsterData.isMaxLevel)
                {
                    m_tipsLabel.visible = false;
                }
                else
                {
                    m_tipsLabel.visible = (_monsterList.Count == 0 && !_monsterData.isMaxGrade);
                }

                m_tipsLabel.text = Common.LocalizedStringForKey("星级可以提升啦！但是需要消耗[color=#7051af]同星级的宠物[/color]才能提升！");
            }
        }

        /// <summary>
        /// Resets the tip widgets, the button and the list visibility, then applies the mode. Level
        /// mode hides the list when everything is maxed. Grade mode disables the button below max
        /// level or at max grade, and shows the gold cost for the next grade. Finally it clears the
        /// picks and redraws through the setter before building a new preview.
        /// </summary>
        public void UpdateStatus(string status)
        {
            _status = status;
            m_tipsBackground.visible = false;
            m_tipsText.visible = false;
            _upgradeButton.enabled = true;
            m_itemListNode.visible = true;
            m_status.selectedPage = status;
            _upgradeButton.Status = HeroMonsterResourceButton.ResourceStatus;
            if (_status.Equals(MonsterUpgradeWindow.LevelType))
            {
                _selectExpItemCount = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.SelectExpItemCount;
                if (_monsterData.isMaxLevel && _monsterData.isMaxSkillLevel && _monsterData.isMaxGrade)
                {
                    m_itemListNode.visible = false;
                    m_tipsText.visible = true;
                    m_tipsText.text = Common.LocalizedStringForKey("满星、满级、满技能！厉害了我的船长!");
                    _upgradeButton.enabled = false;
                    _upgradeButton.m_status.selectedPage = HeroMonsterResourceButton.MaxStatus;
                }
            }
            else
            {
                // In grade mode the required number of picks equals the current grade. For grade
                // 3, ClickItem refuses a fourth pick and UpgradButtonEvent refuses fewer than 3.
                _selectExpItemCount = _monsterData.grade;
                if (!_monsterData.isMaxLevel)
                {
                    m_tipsBackground.visible = true;
                    m_tipsText.visible = true;
                    string tipsFormat = Common.LocalizedStringForKey("宠物需要到{0}级才能提升星级！");
                    m_tipsText.text = string.Format(tipsFormat, _monsterData.maxLevel);
                    _upgradeButton.enabled = false;
                }
                else if (_monsterData.isMaxGrade)
                {
                    m_tipsText.visible = true;
                    m_tipsText.text = Common.LocalizedStringForKey("WOW,宠物已经满星！");
                    _upgradeButton.enabled = false;
                    _upgradeButton.m_status.selectedPage = HeroMonsterResourceButton.MaxStatus;
                }

                // Capped at maxGrade, so a max-grade monster is priced at its own grade.
                int gradeLevel = Mathf.Min(_monsterData.grade + 1, _monsterData.maxGrade);
                int resultGold = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.DataBaseGetUpgradeCostGold(gradeLevel);
                _upgradeButton.Count = resultGold;
            }

            _selectList.Clear();
            ShowErrorTips = false;
            CheckSelectExp();
        }

        /// <summary>
        /// Level mode requires at least one pick, then checks gold, stores a snapshot and sends
        /// WebUpgradeExp with the picked instance ids. Grade mode also requires exactly the grade's
        /// count of picks before sending WebUpgradeGrade.
        /// </summary>
        void UpgradButtonEvent()
        {
            NotificationCenter.Default.Post("GuideEndUpgradeMonsterGuideNotification", null, null, false);

            if (_status.Equals(MonsterUpgradeWindow.LevelType))
            {
                if (_selectList.Count == 0)
                {
                    string tipsString = Common.LocalizedStringForKey("没有选择宠物");
                    MonsterFeatureNode parentNode = this.parent as MonsterFeatureNode;
                    parentNode.ShowErrorTips(tipsString);
                    return;
                }

                int addExp = 0;
                int upgradeSkillLevel = _monsterData.skillLevel;
                List<object> instanceList = new List<object>();
                int cost = 0;
                foreach (Dictionary<string, object> s in _selectList)
                {
                    MonsterInstanceData monster = s["data"] as MonsterInstanceData;
                    addExp += monster.addExp;
                    cost += monster.costGold;
                    if (_monsterData.monsterId == monster.monsterId && upgradeSkillLevel < _monsterData.monsterData.maxSkillLevel)
                    {
                        upgradeSkillLevel += 1;
                    }

                    instanceList.Add(monster.instanceId);
                }

                // Gold is checked only after the loop; the loop's totals are used only for the
                // snapshot.
                if (!_upgradeButton.ResourceEnough)
                {
                    string tipsString = Common.LocalizedStringForKey("金币不足");

                    MonsterFeatureNode parentNode = this.parent as MonsterFeatureNode;
                    parentNode.ShowErrorTips(tipsString);
                    return;
                }

                // Picks are cleared through the field, so the list is not redrawn here.
                _showErrorTips = false;
                _selectList.Clear();

                _updataData.Clear();

                Dictionary<string, object> statusDict = _monsterData.DataBaseAddExpStatus(addExp);
                int level = DictionaryConvert.intValue(statusDict, "level");
                // A snapshot is stored only if the level or the skill would rise; otherwise
                // _updataData stays empty and no detail window opens. _updataData is replaced by
                // the dictionary that DataBaseAddExpStatus returned.
                if (level > _monsterData.level || upgradeSkillLevel > _monsterData.skillLevel)
                {
                    _updataData = statusDict;
                    _updataData.Add("upgradeSkillLevel", upgradeSkillLevel);
                    _updataData.Add("userMonsterData", _monsterData.userMonsterData);

                    if (level > _monsterData.level)
                    {
                        _updataData.Add("type", "monsterUpgradeLevel");
                    }
                    else
                    {
                        _updataData.Add("type", "monsterUpgradeSkill");
                    }
                }

                MonsterDataHandler.Instance.WebUpgradeExp(_monsterData.instanceId, instanceList);
            }
            else
            {
                // This empty-selection tip is posted as a notification instead of going through
                // the parent node.
                if (_selectList.Count == 0)
                {
                    string tipsString = Common.LocalizedStringForKey("没有选择宠物");
                    NotificationCenter.Default.Post(HeroMonsterMainUINotificationName.ShowErrorTips, null, tipsString, false);
                    return;
                }

                // Fewer picks than the current grade are refused; the limit in ClickItem already
                // blocks more.
                if (_selectList.Count < _selectExpItemCount)
                {
                    string tipsFormat = Common.LocalizedStringForKey("需要{0}个{1}星宠物");
                    string tipsString = string.Format(tipsFormat, _selectExpItemCount, _selectExpItemCount);

                    MonsterFeatureNode parentNode = this.parent as MonsterFeatureNode;
                    parentNode.ShowErrorTips(tipsString);
                    return;
                }

                int upgradeSkillLevel = _monsterData.skillLevel;
                List<object> instanceList = new List<object>();
                foreach (Dictionary<string, object> s in _selectList)
                {
                    MonsterInstanceData monster = s["data"] as MonsterInstanceData;
                    if (_monsterData.monsterId == monster.monsterId && upgradeSkillLevel < _monsterData.monsterData.maxSkillLevel)
                    {
                        upgradeSkillLevel += 1;
                    }
                    instanceList.Add(monster.instanceId);
                }

                if (!_upgradeButton.ResourceEnough)
                {
                    string tipsString = Common.LocalizedStringForKey("金币不足");

                    MonsterFeatureNode parentNode = this.parent as MonsterFeatureNode;
                    parentNode.ShowErrorTips(tipsString);
                    return;
                }

                _showErrorTips = false;
                _selectList.Clear();

                int gradeLevel = Mathf.Min(_monsterData.grade + 1, _monsterData.maxGrade);

                // The snapshot records the pre-upgrade level, the next grade and the skill level
                // after the upgrade.
                _updataData.Clear();
                _updataData.Add("level", _monsterData.level);
                _updataData.Add("nextGrade", gradeLevel);
                _updataData.Add("upgradeSkillLevel", upgradeSkillLevel);
                _updataData.Add("userMonsterData", _monsterData.userMonsterData);
                _updataData.Add("type", "monsterUpgrade");

                MonsterDataHandler.Instance.WebUpgradeGrade(_monsterData.instanceId, instanceList);
            }
        }

        /// <summary>
        /// Opens the detail window only when UpgradButtonEvent stored a snapshot.
        /// </summary>
        void ShowUpgradeDetail(NotificationMessage msg)
        {
            if (_updataData.Count != 0)
            {
                UpgradeDetailMainWindow detailWindow = new UpgradeDetailMainWindow(_updataData);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(detailWindow);
            }
        }

        /// <summary>
        /// Picks the last instance of that species in _monsterList, because the loop does not
        /// break. Returns null when there is none or its instanceId is 0.
        /// </summary>
        public UI_MonsterItemNode GetMonsterItemNode(int monsterId)
        {
            int instanceId = 0;
            foreach (MonsterInstanceData monsterData in _monsterList)
            {
                if (monsterData.monsterId == monsterId)
                {
                    instanceId = monsterData.instanceId;
                }
            }

            if (instanceId == 0)
            {
                return null;
            }

            return GetMonsterItem(instanceId);
        }

        /// <summary>
        /// Scrolls the list so the row holding the instance is in view, then searches the rendered
        /// children, since a virtual list only has children for visible rows. If the id is absent,
        /// index stays 0 and the first row is used. Returns null when no rendered child matches.
        /// </summary>
        public UI_MonsterItemNode GetMonsterItem(int instanceId)
        {
            int index = 0;
            for (int i = 0; i < _monsterList.Count; i++)
            {
                MonsterInstanceData info = _monsterList[i];
                if (instanceId == info.instanceId)
                {
                    index = i;
                    break;
                }
            }

            // Assumes 4 items per row. Example: index 5 gives 6/4 = 1.5, so row 2, and posY = h*2
            // - 18 - h = h - 18, where h is the item height.
            float rowFraction = (index + 1) / (float)4;
            int rowNumber = Mathf.CeilToInt(rowFraction);
            UI_MonsterItemNode itemNode = m_itemListNode.GetChildAt(0) as UI_MonsterItemNode;
            float posY = itemNode.actualHeight * rowNumber + (rowNumber - 1) * -18 - itemNode.actualHeight;
            m_itemListNode.scrollPane.SetPosY(posY, false, true);
            // Makes the list build its children for the new scroll position before they are
            // scanned.
            m_itemListNode.EnsureBoundsCorrect();
            int itemAmount = m_itemListNode.numChildren;
            for (int i = 0; i < itemAmount; i++)
            {
                UI_MonsterItemNode tempItem = m_itemListNode.GetChildAt(i) as UI_MonsterItemNode;
                Dictionary<string, object> itemInfo = ObjectConvert.toDictionary(tempItem.data);
                MonsterInstanceData info = itemInfo["data"] as MonsterInstanceData;
                if (info != null)
                {
                    if (info.instanceId == instanceId)
                    {
                        return tempItem;
                    }
                }
            }
            return null;
        }
    }
}
