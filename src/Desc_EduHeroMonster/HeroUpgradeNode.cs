/*
 * Shows a hero's grade-upgrade panel and sends the upgrade request when its gold button is
 * pressed. The panel shows the level text, the hero-piece progress for the current grade's cost
 * and the gold cost on the button. ReloadData stores the hero and refreshes the display.
 * ConstructFromResource wires the button and subscribes to notifications that refresh the piece
 * counts or open a detail window. UpgradButtonEvent fills _updataData with a before-and-after
 * grade snapshot just before the web request, and ShowUpgradeDetail passes that snapshot to the
 * detail window when HeroUpgradeEndNotification arrives. Dispose removes the subscriptions.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace Desc_EduHeroMonster
{

    public class HeroUpgradeNode : UI_HeroUpgradeNode
    {

        /// <summary>
        /// Hero currently shown. It stays null until ReloadData runs, and ReloadHeroPiceDataStatus
        /// does nothing while it is null.
        /// </summary>
        EduHeroData _heroData;

        HeroMonsterResourceButton _upgradeButton;

        /// <summary>
        /// Snapshot for the upgrade-detail window. It is filled only when an upgrade request is
        /// sent, and while it is empty ShowUpgradeDetail opens nothing.
        /// </summary>
        Dictionary<string, object> _updataData;

        public override void Dispose()
        {
            // Drops the subscriptions made in ConstructFromResource so their callbacks stop
            // reaching this node.
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // Created here, not lazily, because ShowUpgradeDetail reads its Count and can run on a
            // notification before any upgrade.
            _updataData = new Dictionary<string, object>();

            _upgradeButton = m_upgradeButton as HeroMonsterResourceButton;
            // The button starts in the resource state with a gold count of 0 until
            // ReloadHeroPiceDataStatus sets the real cost.
            _upgradeButton.Status = HeroMonsterResourceButton.ResourceStatus;
            _upgradeButton.ResourceType = "resourceGold";
            _upgradeButton.Count = 0;
            _upgradeButton.onClick.Add(UpgradButtonEvent);

            NotificationCenter.Default.Register("CheckHeroStatusNotification", this, delegate (NotificationMessage msg)
            {
                ReloadHeroButtonStatus();
            });

            NotificationCenter.Default.Register("HeroUpgradeEndNotification", this, delegate (NotificationMessage msg)
            {
                ShowUpgradeDetail(msg);
            });

            NotificationCenter.Default.Register("HeroPieceDataReloadNotification", this, delegate (NotificationMessage msg)
            {
                ReloadHeroPiceDataStatus();
            });
        }

        private void ReloadHeroButtonStatus()
        {
        }

        /// <summary>
        /// Reads the cost list for the hero's current grade. A heroPiece entry sets the piece icon
        /// and the owned/required text, and every resourceGold entry is added to the button's
        /// count. Example: costs of 100 gold, 50 gold and 10 pieces with 7 owned give the text
        /// "(7/10)" with the 7 colored, and a button count of 150.
        /// </summary>
        private void ReloadHeroPiceDataStatus()
        {
            if (_heroData != null)
            {
                Dictionary<string, object> gradeConfig = HeroDataHandler.Instance.DataBaseGetGradeConfig(_heroData.heroId, _heroData.grade);
                List<object> cost = DictionaryConvert.listValue(gradeConfig, "cost");

                int gold = 0;
                for (int i = 0; i < cost.Count; i++)
                {
                    Dictionary<string, object> costObject = ObjectConvert.toDictionary(cost[i]);
                    string key = DictionaryConvert.stringValue(costObject, "key");
                    int count = DictionaryConvert.intValue(costObject, "count", 0);

                    // Keys are matched by substring, so any key containing "heroPiece" counts as a
                    // piece cost. Keys that match neither branch add nothing.
                    if (key.Contains("heroPiece"))
                    {
                        Dictionary<string, object> pieceObject = ObjectDataHandler.Instance.GetObjectConfig(key);

                        int pieceId = DictionaryConvert.intValue(pieceObject, "fid");
                        HeroPieceData pieceData = HeroPieceDataHandler.Instance.GetHeroPieceData(pieceId);

                        m_heroPieceIcon.url = FileUtils.Instance.GetFullPath(string.Format("HeroPiece{0}.png", pieceId));
                        // The owned count is colored only when it falls short of the requirement.
                        if (pieceData.count >= count)
                        {
                            m_heroPieceCountText.text = string.Format("({0}/{1})", pieceData.count, count);
                        }
                        else
                        {
                            m_heroPieceCountText.text = string.Format("([color=#FF6407]{0}[/color]/{1})", pieceData.count, count);
                        }
                    }
                    else if (key.Contains("resourceGold"))
                    {
                        gold += count;
                    }
                }

                _upgradeButton.Count = gold;
            }
        }

        /// <summary>
        /// Must run before the button is pressed, because UpgradButtonEvent reads _heroData.
        /// </summary>
        public void ReloadData(EduHeroData heroData)
        {
            _heroData = heroData;

            ReloadHeroButtonStatus();

            string str = Common.LocalizedStringForKey("Lv.{0}");
            string level = string.Format(str, _heroData.level);
            string maxLevel = string.Format(str, _heroData.maxLevel);
            // The level is colored while it is below max, since the upgrade button refuses to
            // promote a hero that is not at max level.
            if (!_heroData.isMaxLevel)
            {
                m_levelText.text = string.Format("[color=#FF6407]{0}[/color] / {1}", level, maxLevel);
            }
            else
            {
                m_levelText.text = string.Format("{0} / {1}", level, maxLevel);
            }

            ReloadHeroPiceDataStatus();

            // At max grade the button shows its max page and is disabled. Otherwise it goes back
            // to the resource state and is enabled.
            if (_heroData.isMaxGrade)
            {
                m_maxGrade.selectedPage = "YES";
                _upgradeButton.m_status.selectedPage = HeroMonsterResourceButton.MaxStatus;
                _upgradeButton.enabled = false;
            }
            else
            {
                m_maxGrade.selectedPage = "NO";
                _upgradeButton.Status = HeroMonsterResourceButton.ResourceStatus;
                _upgradeButton.enabled = true;

            }
        }

        /// <summary>
        /// Rechecks the current grade's piece costs, then gold through the button, then unlock and
        /// max level. The first failing check shows a tip on the parent HeroFeatureNode and stops;
        /// if all pass, the snapshot is stored and the request is sent.
        /// </summary>
        void UpgradButtonEvent()
        {
            NotificationCenter.Default.Post("GuideStepInHeroUpgradeTouchNotification", null, null, false);

            bool pieceCountCanPromote = true;

            Dictionary<string, object> gradeConfig = HeroDataHandler.Instance.DataBaseGetGradeConfig(_heroData.heroId, _heroData.grade);
            List<object> cost = DictionaryConvert.listValue(gradeConfig, "cost");
            // Every cost entry's key is looked up as an object config, but its fid is used only
            // for heroPiece entries.
            foreach (Dictionary<string, object> costObject in cost)
            {
                string key = DictionaryConvert.stringValue(costObject, "key");
                Dictionary<string, object> pieceObject = ObjectDataHandler.Instance.GetObjectConfig(key);
                string targetKey = DictionaryConvert.stringValue(pieceObject, "fid");
                int count = DictionaryConvert.intValue(costObject, "count", 0);

                if (key.Contains("heroPiece"))
                {
                    HeroPieceData pieceData = HeroPieceDataHandler.Instance.GetHeroPieceData(ObjectConvert.toInt(targetKey));
                    if (pieceData.count < count)
                    {
                        pieceCountCanPromote = false;
                    }
                }
            }

            // Gold is checked before pieces and level, so a gold shortage shows the gold tip even
            // when pieces are also short.
            if (!_upgradeButton.ResourceEnough)
            {
                string tipsString = Common.LocalizedStringForKey("金币不足");
                HeroFeatureNode parentNode = this.parent as HeroFeatureNode;
                parentNode.ShowErrorTips(tipsString);
                return;
            }

            // Capped at maxGrade; for example, grade 5 with maxGrade 5 stays 5.
            int gradeLevel = Mathf.Min(_heroData.grade + 1, _heroData.maxGrade);

            if (pieceCountCanPromote && _heroData.isUnlock && _heroData.isMaxLevel)
            {
                // Cleared and refilled just before the request, so the end notification shows the
                // pre-upgrade grade, level and skill together with nextGrade.
                _updataData.Clear();
                _updataData.Add("nextGrade", gradeLevel);
                _updataData.Add("grade", _heroData.grade);
                _updataData.Add("heroId", _heroData.heroId);
                _updataData.Add("skillLevel", _heroData.skillLevel);
                _updataData.Add("level", _heroData.level);
                _updataData.Add("type", "heroUpgrade");
                HeroDataHandler.Instance.WebUpgradeHeroGrade(_heroData.heroId);
            }
            else
            {
                string tipsString = string.Empty;
                // The piece tip takes priority. The other tip is shown whenever pieces are enough,
                // which also covers a hero that is not unlocked.
                if (!pieceCountCanPromote)
                {
                    tipsString = Common.LocalizedStringForKey("英雄碎片不足");
                }
                else
                {
                    tipsString = Common.LocalizedStringForKey("英雄没有满级");
                }

                HeroFeatureNode parentNode = this.parent as HeroFeatureNode;
                parentNode.ShowErrorTips(tipsString);
                return;
            }
        }

        /// <summary>
        /// Opens the detail window only when UpgradButtonEvent has stored a snapshot.
        /// </summary>
        private void ShowUpgradeDetail(NotificationMessage msg)
        {
            if (_updataData.Count != 0)
            {
                UpgradeDetailMainWindow detailWindow = new UpgradeDetailMainWindow(_updataData);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(detailWindow);
            }
        }
    }
}
