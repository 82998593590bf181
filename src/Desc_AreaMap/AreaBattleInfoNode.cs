/*
 * Shows a bottom panel that steps through the player's new battle records, one every three
 * seconds. UpdateShowList rebuilds a queue from the spaceship data handler's records whose "isNew"
 * flag is set. It then slides the panel in. A per-frame timer, paused by _showViewing while the
 * queue is rebuilt or the panel slides in, calls ShowNextView to load the front record through
 * ReloadData and report it back to the handler. When the queue runs out, the panel slides out and
 * the battle-record popup option is removed. The buttons open a revenge window, an item shop
 * window, or slide the panel out.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using DG.Tweening;

namespace Desc_AreaMap
{
    public class AreaBattleInfoNode : UI_AreaBattleInfoNode
    {

        public const string AreaBattleInfoReloadNotification = "AreaBattleInfoReloadNotification";
        private Dictionary<string, object> _showData;
        /// <summary>
        /// Queue of record copies waiting to be shown; index 0 is always the next one ShowNextView
        /// loads.
        /// </summary>
        private List<Dictionary<string, object>> _showList;

        /// <summary>
        /// Seconds the current record has been on screen, measured against _showTime (3 seconds per
        /// record).
        /// </summary>
        private float _curTime;
        private float _showTime = 3;
        /// <summary>
        /// While true, UpdateShowView adds no time, so no record advances. It is set while the
        /// queue is rebuilt and the panel slides in, and after the queue empties.
        /// </summary>
        private bool _showViewing;

        public AreaBattleInfoNode()
        {

        }

        public override void Dispose()
        {
            // Removes the per-frame callback registered in ConstructFromResource, so the timer
            // stops calling into this node once it is disposed.
            Timers.inst.Remove(UpdateShowView);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            m_button.onClick.Add(BattleEvent);
            m_specialIcon.onClick.Add(SpecialEvent);
            m_closeButton.onClick.Add(CloseEvent);
            // The panel starts hidden and only becomes visible when the slide-in tween completes.
            this.visible = false;

            _showList = new List<Dictionary<string, object>>();

            // Registers UpdateShowView to run every frame for the node's lifetime; Dispose undoes
            // this.
            Timers.inst.AddUpdate(UpdateShowView);
        }

        public void UpdateShowList()
        {
            // Pauses the dwell timer so it cannot advance the queue while it is being cleared and
            // refilled.
            _showViewing = true;
            _showList.Clear();

            if (DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.RecordList.Count > 0)
            {
                foreach (Dictionary<string, object> recordData in DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.RecordList)
                {
                    bool isNew = DictionaryConvert.boolValue(recordData, "isNew");
                    if (isNew)
                    {
                        _showList.Add(DictionaryConvert.copy(recordData));
                    }
                }
            }

            if (_showList.Count > 0)
            {
                // If the panel is hidden, the first record is loaded at once so it has content
                // while sliding in. If it is already visible, the record on screen keeps its
                // remaining time and the new ones queue behind it.
                if (!this.visible)
                {
                    _curTime = 0;
                    ShowNextView();
                }

                PlayShowInAnimation();
            }
        }

        private void UpdateShowView(object param)
        {
            
            if (_showViewing)
            {
                return;
            }

            // Dividing by timeScale keeps the dwell close to wall-clock time when the game is
            // slowed or sped up, e.g. 0.008 s at timeScale 0.5 counts as 0.016 s. A timeScale of
            // zero counts as no elapsed time.
            float deltaTime = Time.timeScale > 0 ? Time.deltaTime / Time.timeScale : 0;
            _curTime = _curTime + deltaTime;

            // With _showTime at 3, about 180 frames of 1/60 s each at timeScale 1 reach the limit.
            // The next record is loaded and the count restarts from zero.
            if (_curTime >= _showTime)
            {
                ShowNextView();
                _curTime = 0;
            }
        }

        private void ShowNextView()
        {
            // Once nothing is left to show, the timer is paused and the panel slides out instead
            // of loading a record.
            if (_showList.Count == 0)
            {
                _showViewing = true;
                PlayShowOutAnimation();
                return;
            }

            // The front record is copied and shown first, and only then removed from the queue.
            Dictionary<string, object> showData = DictionaryConvert.copy(ListConvert.dictionaryValue(_showList, 0));
            ReloadData(showData);
            _showList.RemoveAt(0);

            int recordListId = DictionaryConvert.intValue(showData, "recordListId");
            // Records without a "recordListId" (read as 0) are shown but not reported back to the
            // data handler.
            if (recordListId != 0)
            {
                DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.UpdateRecordListIsNewStatus(recordListId);
            }

            // After the last queued record is loaded, the battle-record popup option is removed,
            // while that record stays on screen for its full dwell.
            if (_showList.Count == 0)
            {
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.RemovePopupOption(PopupNodeOption.PopupNodeOptionBattleRecord);
            }
        }

        public void ReloadData(Dictionary<string, object> data)
        {
            _showData = data;
            Common.Log("_showData " + JsonParse.SerializeObject(data));

            string userName = DictionaryConvert.stringValue(_showData, "userName");
            string type = DictionaryConvert.stringValue(_showData, "type");
            // Missing fields get defaults: an empty type, and avatar "1" for a missing avatar.
            if (type == null)
            {
                type = string.Empty;
            }

            string userAvatar = DictionaryConvert.stringValue(_showData, "userAvatar");
            int userId = DictionaryConvert.intValue(_showData, "userId");
            if (userAvatar == null)
            {
                userAvatar = "1";
            }

            bool hadVIP = DictionaryConvert.boolValue(_showData, "hadVIP");
            Desc_Base.AvatarNode avatarNode = m_avatarNode as Desc_Base.AvatarNode;
            avatarNode.Reload(userId, userAvatar, hadVIP);

            m_countLabel.visible = false;
            m_goldIcon.visible = false;

            m_button.title = Common.LocalizedStringForKey("复仇");

            // Only "surprise" records fill in the title and status texts. Other types update just
            // the avatar and button, leaving the previous texts in place.
            if (type.Equals("surprise"))
            {
                //title
                string localStr = "{0}{1}";
                localStr = string.Format(Common.LocalizedStringForKey(localStr), userName, Common.LocalizedStringForKey("偷袭了你"));
                m_titleLabel.text = localStr;
                m_userText.text = userName;

                // A name wider than the template node is clamped to that node's size, and the text
                // is set again so it lays out within the new bounds.
                if (m_userText.actualWidth > m_userNameTemNode.actualWidth)
                {
                    m_userText.SetSize(m_userNameTemNode.actualWidth, m_userNameTemNode.actualHeight);
                    m_userText.text = userName;
                }
                
                bool attacked = DictionaryConvert.boolValue(_showData, "attacked");
                string protectedBy = DictionaryConvert.stringValue(_showData, "protectedBy");
                // A missing protectedBy is treated as "shield", and a missing part id or level
                // becomes 1, so the status lines below always have values to show.
                if (protectedBy == null)
                {
                    protectedBy = "shield";
                }

                int attackedPartId = DictionaryConvert.intValue(_showData, "attackedPartId");
                if (attackedPartId == 0)
                {
                    attackedPartId = 1;
                }

                int attackedPartLevel = DictionaryConvert.intValue(_showData, "attackedPartLevel");
                if (attackedPartLevel == 0)
                {
                    attackedPartLevel = 1;
                }

                string status = string.Empty;
                m_status.selectedPage = "normal";
                m_specialIcon.data = null;
                if (attacked)
                {
                    // When the hit used items, only the first id in "useItemId" is shown, on the
                    // "special" page.
                    List<object> items = DictionaryConvert.listValue(_showData, "useItemId");
                    if (items.Count > 0)
                    {
                        m_status.selectedPage = "special";

                        int itemId = ListConvert.intValue(items, 0);
                        Dictionary<string, object> itemData = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig("item", ObjectConvert.toString(itemId));
                        string iconUrl = DictionaryConvert.stringValue(itemData, "url");
                        string title = DictionaryConvert.stringValue(itemData, "title", string.Empty);

                        Desc_Common.UI_ItemShowNode icon = m_specialIcon as Desc_Common.UI_ItemShowNode;
                        icon.m_icon.url = iconUrl;
                        m_specialNamrText.text = Common.LocalizedStringForKey(title);

                        // The item's config is kept on the icon so SpecialEvent can build the shop
                        // window from it; null means no item is shown.
                        m_specialIcon.data = itemData;
                    }
                    else
                    {
                        m_status.selectedPage = "normal";
                    }

                    SpaceShipData spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
                    SpaceShipPartData partData = spaceShipData.GetPartData(attackedPartId);

                    status = Common.LocalizedStringForKey("损坏了你的");
                    // Example: level 3 gives "Lv.3". It is joined with the localized part name and
                    // wrapped in a purple [color] tag. That is appended to the localized damage
                    // prefix, each step going through the localized "{0}{1}" pattern.
                    string partLevel = string.Format(Common.LocalizedStringForKey("Lv.{0}"), attackedPartLevel);
                    string name = string.Format(Common.LocalizedStringForKey("{0}{1}"), partLevel, Common.LocalizedStringForKey(partData.Name));
                    string colorName = string.Format("[color=#7051af]{0}[/color]", name);
                    status = string.Format(Common.LocalizedStringForKey("{0}{1}"), status, colorName);
                }
                else if (protectedBy.Equals("shield"))
                {
                    status = Common.LocalizedStringForKey("你的护盾挡住了攻击！");
                }
                else if (protectedBy.Equals("allLevelOne"))
                {
                    status = Common.LocalizedStringForKey("你的飞船已被完全摧毁！");
                }
                m_titleLabel1.text = status;
                // The width is set after the text, fixing the status label at 800 whatever its
                // content.
                m_titleLabel1.width = 800;
            }
        }

        private void BattleEvent()
        {
            BattleRevengeWindow window = new BattleRevengeWindow();
            window.IsAreaWindow = true;
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
        }

        private void SpecialEvent()
        {
            Dictionary<string, object> data = ObjectConvert.toDictionary(m_specialIcon.data, null);
            // Returns when no item is shown, because ReloadData clears m_specialIcon.data in that
            // case.
            if (data == null || data.Count == 0)
            {
                return;
            }

            string title = DictionaryConvert.stringValue(data, "title", string.Empty);
            title = Common.LocalizedStringForKey(title);
            string discription = Common.LocalizedStringForKey("偷袭时使用, 可以获得[color=#7051af]大量的英雄经验药膏[/color]。该道具可以在[color=#7051af]荣誉商店[/color]中购买。");

            BoxGotoShopMainWindow window = new BoxGotoShopMainWindow(title, discription, BoxGotoShopMainWindow.BoxGotoStatusOnlyHonour, "chests", "normal");
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
        }

        private void CloseEvent()
        {
            PlayShowOutAnimation();
        }

        public void PlayShowOutAnimation()
        {
            // Moves the panel to just below the parent's bottom edge (parent height plus own
            // height) in 1/6 s, then hides it.
            TweenMoveY(parent.actualHeight + actualHeight, 0.16666667f).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                this.visible = false;
            });
        }

        public void PlayShowInAnimation()
        {
            // If the panel is already on screen, no tween runs and the timer resumes at once.
            if (this.visible)
            {
                _showViewing = false;
                return;
            }
            // Slides the panel up until its bottom meets the parent's bottom edge, then shows it
            // and restarts the dwell timer.
            TweenMoveY(parent.actualHeight - actualHeight, 0.16666667f).SetEase(Ease.InOutSine).OnComplete(() =>
                {
                    this.visible = true;
                    _showViewing = false;
                });
        }
    }
}
