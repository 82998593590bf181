/*
 * Shows one counter in the top bar: an icon, a title with a count (or count/limit), and an add
 * button that opens the shop. Setting ObjectName reads the object's config to choose the icon and
 * two option flags, so it must happen before Reload or ReloadUI. Reload then fetches the current
 * resource or item data and writes the title, with a scale pop when asked. ReloadUI decides
 * visibility from the flags. Tapping a resource with a cooldown starts timers that show a recovery
 * countdown for three seconds.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using DG.Tweening;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace Desc_Base
{
    public class ResourceUI : UI_ResourceUI
    {
        /// <summary>
        /// Key that MainTopUI matches for StopUpdate and advanced reloads. It is set separately
        /// from ObjectName.
        /// </summary>
        public string ResourceName;
        private string _objectName;
        /// <summary>
        /// Last count read by Reload; it is passed to ChangeAnimation.
        /// </summary>
        private long _currentCount;
        /// <summary>
        /// At most one of the resource and item data fields is set. The ObjectName setter clears
        /// both, and Reload fills the one that matches the config type. The title methods check
        /// resource data first.
        /// </summary>
        private ResourceData _resourceData;
        private ItemData _itemData;
        private bool _showRecover;
        /// <summary>
        /// While true, Reload returns at once, freezing the title.
        /// </summary>
        private bool _stopUpdate;
        /// <summary>
        /// This bit shows the node with its add button, while _showOption shows it without. Both
        /// stay 0 for an unrecognized fid, so such a node never becomes visible.
        /// </summary>
        private ResourceReloadOption _addOption;
        private ResourceReloadOption _showOption;

        public ResourceUI() : base() { }

        public bool StopUpdate
        {
            set { _stopUpdate = value; }
            get { return _stopUpdate; }
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            onClick.Add(ResourceBtnEvent);
            m_resourceNode.m_addBtn.onClick.Add(ResourceAddEvent);
        }

        public override void Dispose()
        {
            // Without these removals, the timer callbacks would keep firing on a disposed node.
            Timers.inst.Remove(HideRecoverUI);
            Timers.inst.Remove(UpdateRecoverTime);
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public long CurrentCount
        {
            set { _currentCount = value; }
            get { return _currentCount; }
        }

        public string ObjectName
        {
            get { return _objectName; }
            set
            {
                _objectName = value;

                // Clearing both references keeps the title from using the previous object's data
                // until Reload runs.
                _itemData = null;
                _resourceData = null;
                Dictionary<string, object> config = ObjectDataHandler.Instance.GetObjectConfig(_objectName);
                string type = DictionaryConvert.stringValue(config, "type");
                string fid = DictionaryConvert.stringValue(config, "fid");
                // object data
                if (type.Equals("resource"))
                {
                    if (fid.Equals("gold"))
                    {
                        m_resourceNode.m_resource.url = UIPackage.NormalizeURL("ui://Resource_Base/GoldIcon");
                        _addOption = ResourceReloadOption.Gold;
                        _showOption = ResourceReloadOption.GoldShow;
                    }
                    else if (fid.Equals("gem"))
                    {
                        m_resourceNode.m_resource.url = UIPackage.NormalizeURL("ui://Resource_Base/GemIcon");
                        _addOption = ResourceReloadOption.Gem;
                        _showOption = ResourceReloadOption.GemShow;
                    }
                    else if (fid.Equals("energy"))
                    {
                        m_resourceNode.m_resource.url = UIPackage.NormalizeURL("ui://Resource_Base/EnergyIcon");
                        _addOption = ResourceReloadOption.Energy;
                        _showOption = ResourceReloadOption.EnergyShow;
                    }
                    else if (fid.Equals("honour"))
                    {
                        m_resourceNode.m_resource.url = UIPackage.NormalizeURL("ui://Resource_Icon/HonourIcon");
                        _addOption = ResourceReloadOption.Honour;
                        _showOption = ResourceReloadOption.HonourShow;
                    }
                    else if (fid.Equals("uniqueHonour"))
                    {
                        m_resourceNode.m_resource.url = UIPackage.NormalizeURL("ui://Resource_Icon/UniqueHonourIcon");
                        _addOption = ResourceReloadOption.UniqueHonour;
                        _showOption = ResourceReloadOption.UniqueHonourShow;
                    }
                }
                else if (type.Equals("item"))
                {
                    // Item fids are numeric ids compared with ItemId values. Any other item keeps
                    // the previous icon and flags.
                    ItemId item = (ItemId)ObjectConvert.toInt(fid);
                    if (item == ItemId.Revenge)
                    {
                        m_resourceNode.m_resource.url = UIPackage.NormalizeURL("ui://Resource_Icon/RevengeIcon");
                        _addOption = ResourceReloadOption.Revenge;
                        _showOption = ResourceReloadOption.RevengeShow;
                    }
                    else if (item == ItemId.SuperRevenge)
                    {
                        m_resourceNode.m_resource.url = UIPackage.NormalizeURL("ui://Resource_Icon/SuperRevengeIcon");
                        _addOption = ResourceReloadOption.SuperRevenge;
                        _showOption = ResourceReloadOption.SuperRevengeShow;
                    }
                    else if (item == ItemId.Fix)
                    {
                        m_resourceNode.m_resource.url = UIPackage.NormalizeURL("ui://Resource_Icon/FixItemIcon");
                        _addOption = ResourceReloadOption.Fix;
                        _showOption = ResourceReloadOption.FixShow;
                    }
                }
            }
        }

        protected bool ShowRecover
        {
            get { return _showRecover; }
            set
            {
                _showRecover = value;
                // Every set first cancels both timers and resets the page. Repeated taps therefore
                // restart the three-second window instead of stacking timers. Setting false only
                // does this.
                Timers.inst.Remove(HideRecoverUI);
                Timers.inst.Remove(UpdateRecoverTime);
                m_resourceNode.m_recoverStatus.selectedPage = "NoRecover";
                if (_showRecover && _resourceData.Cooldown>0)
                {
                    // Hides after 3 seconds, once. Then shows the per-cooldown gain as "+N" and
                    // copies the main icon. Updates the countdown now and every second (repeat 0
                    // runs until removed).
                    Timers.inst.Add(3, 1, HideRecoverUI);
                    m_resourceNode.m_recoverCountLabel.text = string.Format("+{0}", _resourceData.CooldownCount);
                    m_resourceNode.m_recoverResource.url = m_resourceNode.m_resource.url;
                    UpdateRecoverTime(null);
                    Timers.inst.Add(1.0f, 0, UpdateRecoverTime);
                }
            }
        }

        public void AdvancedReloadView(Dictionary<string, object> dict)
        {
            string key = DictionaryConvert.stringValue(dict, "key");
            int count = DictionaryConvert.intValue(dict, "count");
            // Entries for another key are ignored. Example: stored count 30, limit 100 and count
            // 50 give "80/100". Data is not changed, so the next Reload restores the real value.
            if (key.Equals(ResourceName))
            {
                if (_resourceData != null)
                {
                    if (_resourceData.Limit > 0)
                    {
                        int newNum = _resourceData.Count + count;
                        m_resourceNode.m_title.text = string.Format("{0}/{1}", ObjectConvert.toString(newNum), ObjectConvert.toString(_resourceData.Limit));
                    }
                    else
                    {
                        int newNum = _resourceData.Count + count;
                        m_resourceNode.m_title.text = ObjectConvert.toString(newNum);
                    }
                }
                else if (_itemData != null)
                {
                    int newNum = _itemData.Count + count;
                    m_resourceNode.m_title.text = ObjectConvert.toString(newNum);
                }
            }
        }
        // Data
        public void Reload(bool animated)
        {
            // Skipped entirely, animation included, while StopUpdate is set.
            if (_stopUpdate) { return; }
            Dictionary<string, object> config = ObjectDataHandler.Instance.GetObjectConfig(_objectName);
            string type = DictionaryConvert.stringValue(config, "type");
            string fid = DictionaryConvert.stringValue(config, "fid");
            // The config type selects the data source. Any other type leaves the data references
            // unchanged and reuses the previous CurrentCount.
            if (type.Equals("resource")){
                _resourceData = ResourceDataHandler.Instance.GetResourceData(fid);
                CurrentCount = _resourceData.Count;
            } else if (type.Equals("item")) {
                ItemId itemId = (ItemId)ObjectConvert.toInt(fid);
                _itemData = ItemDataHandler.Instance.GetItemData(itemId);
                CurrentCount = _itemData.Count;
            }
            if (animated)
            {
                ChangeAnimation(CurrentCount);
            }
            else
            {
                ReloadTitle();
            }
        }

       public void ReloadTitle()
        {
            if (_resourceData != null)
            {
                // Shows count/limit when the limit is positive; for example, 45 energy with limit
                // 100 gives "45/100". A limit of 0 or less shows just the count, and with no data
                // held the title is left unchanged.
                if (_resourceData.Limit > 0)
                {
                    m_resourceNode.m_title.text = string.Format("{0}/{1}", ObjectConvert.toString(_resourceData.Count), ObjectConvert.toString(_resourceData.Limit));
                }
                else
                {
                    m_resourceNode.m_title.text = ObjectConvert.toString(_resourceData.Count);
                }
            }
            else if (_itemData != null)
            {
                m_resourceNode.m_title.text = ObjectConvert.toString(_itemData.Count);
            }

        }

        public void ReloadUI(ResourceReloadOption option)
        {
            bool lockedView = true;
            // Only the fix node also needs the fixItem system unlocked; every other node counts as
            // unlocked.
            if (ResourceName.Equals("fix"))
            {
                lockedView = UnlockSystemDataHandler.Instance.IsSystemUnlocked("fixItem");
            }
            // The node is visible when either flag bit is in the option, but the add button needs
            // the add bit. Example: GoldShow without Gold shows the gold counter without its add
            // button.
            this.visible = lockedView && ((option & _addOption) != 0 || (option & _showOption) != 0);
            m_resourceNode.m_addBtn.visible = (option & _addOption) != 0;
        }

        public void ChangeAnimation(long count)
        {
            // The previous title is kept so the pop plays only when the shown string changes, not
            // on every reload.
            string oldStr = m_resourceNode.m_title.text;
            string newStr = string.Empty;
            if (_resourceData != null)
            {
                if (_resourceData.Limit > 0)
                {
                    newStr = string.Format("{0}/{1}", ObjectConvert.toString(count), ObjectConvert.toString(_resourceData.Limit));
                    m_resourceNode.m_title.text = newStr;
                }
                else
                {
                    newStr = ObjectConvert.toString(count);
                    m_resourceNode.m_title.text = newStr;
                }
            }
            else if (_itemData != null)
            {
                newStr = ObjectConvert.toString(count);
                m_resourceNode.m_title.text = newStr;
            }
            if (oldStr != newStr)
            {
                Sequence sequence = DOTween.Sequence();
                sequence.SetTarget(this);
                // The title scales to 1.2 and back, each step taking 1/15 second, in sequence.
                sequence.Append(m_resourceNode.m_title.TweenScale(new Vector2() { x = 1.2f, y = 1.2f }, 0.06666667f).SetEase(Ease.InOutSine));
                sequence.Append(m_resourceNode.m_title.TweenScale(new Vector2() { x = 1, y = 1 }, 0.06666667f).SetEase(Ease.InOutSine));
                PlayResourceIconScale();
            }
        }
        // Event
        public void ResourceBtnEvent()
        {
            // A resource with a cooldown shows the recovery panel on tap. Otherwise a visible add
            // button makes the tap act like pressing it, and with the button hidden the tap does
            // nothing.
            if (_resourceData != null && _resourceData.Cooldown > 0)
            {
                ShowRecover = true;
            }
            else if (m_resourceNode.m_addBtn.visible)
            {
                ResourceAddEvent(null);
            }
        }

        public void ResourceAddEvent(EventContext con)
        {
            if (con != null) {
                // Stops the add button's click from bubbling to this node's own onClick, which
                // would also run ResourceBtnEvent. The context is null when ResourceBtnEvent calls
                // this.
                con.StopPropagation();
            }
            
            Dictionary<string, object> config = ObjectDataHandler.Instance.GetObjectConfig(_objectName);
            string type = DictionaryConvert.stringValue(config, "type");
            // show shop window
            string showBtnMenuType = "onlyShop";
            // The menu type follows the config type; any type other than resource or item keeps
            // "resource".
            string showMenuType = "resource";
            if (type.Equals("resource")) {
                showMenuType = "resource";
            } else if (type.Equals("item")) {
                showMenuType = "item";
            }

            //资源不足 跳转的商店界面
            OnlyShopWindow wnd = new OnlyShopWindow(showBtnMenuType, showMenuType);
            PopupDataHandler.Instance.ShowWindow(wnd);
        }
        //Timer call back
        private void HideRecoverUI(object param)
        {
            ShowRecover = false;
        }

        private void UpdateRecoverTime(object param)
        {
            // Returns when no resource data is held, for example after the ObjectName setter
            // cleared it.
            if (_resourceData == null)
            {
                return;
            }
            // Remaining time is the next recovery moment minus NTP time. Example: NextTime 1000
            // and now 940 give 60, formatted by RemainingTimeHMS while the count is under the
            // limit. When the time is past due or the count is at the limit, the Max page shows.
            int nextTime = _resourceData.NextTime();
            int time = nextTime - NTPManger.Instance.time;
            if (time >= 0 && _resourceData.Count<_resourceData.Limit)
            {
                m_resourceNode.m_recoverStatus.selectedPage = "InRecover";
                m_resourceNode.m_recoverLabel.text = Common.RemainingTimeHMS(time, 2);
            }
            else
            {
                m_resourceNode.m_recoverStatus.selectedPage = "Max";
            }
        }
        public void PlayResourceIconScale()
        {
            Sequence sequence1 = DOTween.Sequence();
            sequence1.SetTarget(m_resourceNode.m_resource);
            sequence1.SetTarget(this);
            // The icon and the add button each pop to 1.5 and back in 1/15-second steps, alongside
            // the title pop.
            sequence1.Append(m_resourceNode.m_resource.TweenScale(new Vector2() { x = 1.5f, y = 1.5f }, 0.06666667f).SetEase(Ease.InOutSine));
            sequence1.Append(m_resourceNode.m_resource.TweenScale(new Vector2() { x = 1, y = 1 }, 0.06666667f).SetEase(Ease.InOutSine));

            Sequence sequence2 = DOTween.Sequence();
            sequence2.SetTarget(m_resourceNode.m_addBtn);
            sequence2.SetTarget(this);
            sequence2.Append(m_resourceNode.m_addBtn.TweenScale(new Vector2() { x = 1.5f, y = 1.5f }, 0.06666667f).SetEase(Ease.InOutSine));
            sequence2.Append(m_resourceNode.m_addBtn.TweenScale(new Vector2() { x = 1, y = 1 }, 0.06666667f).SetEase(Ease.InOutSine));
        }

    }
}
