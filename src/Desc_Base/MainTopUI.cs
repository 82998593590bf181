/*
 * Builds and drives the main screen's top bar: a horizontal list of resource and item counters, a
 * shop button, an honour shop button, and the player's avatar with name. ConstructFromResource
 * binds each counter to its object name, loads all data once and registers notification handlers.
 * Those handlers route into ReloadData for counter values, ReloadUI for visibility flags, and the
 * avatar and honour-button refreshes. ReloadUI stores the last option in _option so a later
 * "ReloadData" notification can apply it again. Each visibility change ends with
 * ReloadButtonLocation, which packs the visible buttons to the right of the list.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;

namespace Desc_Base
{
    public class MainTopUI : UI_MainTopUI
    {
        /// <summary>
        /// Last visibility option applied. It starts as UIProtocol.ResourceReloadDefault and
        /// UnlockReload applies it again.
        /// </summary>
        ResourceReloadOption _option;
        /// <summary>
        /// Counter nodes in the order ConstructFromResource adds them. Lookups by object name or by
        /// resource name walk this list.
        /// </summary>
        List<ResourceUI> _resourceNodes;
        /// <summary>
        /// Gap between list columns and before each button, set by ReloadButtonLocation: 35 on the
        /// area map or spaceship layouts, otherwise 60.
        /// </summary>
        int _spacing;
        UI_UserAvatarNode _avatarNode;
        TopHonourButton _honourShopButton;

        public MainTopUI() : base() { }

        public override void Dispose()
        {
            // Drops the handlers registered with this instance as owner, so the lambdas from
            // ConstructFromResource stop calling into a disposed view.
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            _option = UIProtocol.ResourceReloadDefault;
            // shop button
            _honourShopButton = m_honourShopButton as TopHonourButton;
            m_shopButton.onClick.Add(ShopBtnEvent);
            _honourShopButton.onClick.Add(HonourShopBtnEvent);

            _avatarNode = m_avatarNode;
            _avatarNode.m_avatar.onClick.Add(AvatarBtnEvent);

            // resource nodes
            _resourceNodes = new List<ResourceUI>();
            GList resource = m_resource.m_resource;
            // Hidden counters fold out of the list layout, so ResizeToFit and the button positions
            // only account for visible ones.
            resource.foldInvisibleItems = true;

            ResourceUI r1 = resource.GetChild("energy") as ResourceUI;
            // Setting ObjectName also picks the icon and option flags inside ResourceUI, so it
            // must come before any ReloadUI call. Resources are looked up by name, while items use
            // numeric ids converted to strings.
            r1.ObjectName = ObjectDataHandler.Instance.GetObjectName("resource", "energy");
            // ResourceName is the key that StopUpdateResourceNodes and AdvancedReloadResourceNodes
            // match on. It is separate from ObjectName.
            r1.ResourceName = "energy";
            _resourceNodes.Add(r1);

            ResourceUI r2 = resource.GetChild("gold") as ResourceUI;
            r2.ObjectName = ObjectDataHandler.Instance.GetObjectName("resource", "gold");
            r2.ResourceName = "gold";
            _resourceNodes.Add(r2);

            ResourceUI r3 = resource.GetChild("gem") as ResourceUI;
            r3.ObjectName = ObjectDataHandler.Instance.GetObjectName("resource", "gem");
            r3.ResourceName = "gem";
            _resourceNodes.Add(r3);

            ResourceUI r6 = resource.GetChild("revenge") as ResourceUI;
            r6.ObjectName = ObjectDataHandler.Instance.GetObjectName("item", ObjectConvert.toString(2));
            r6.ResourceName = "revenge";
            _resourceNodes.Add(r6);

            ResourceUI r7 = resource.GetChild("superRevenge") as ResourceUI;
            r7.ObjectName = ObjectDataHandler.Instance.GetObjectName("item", ObjectConvert.toString(6));
            r7.ResourceName = "superRevenge";
            _resourceNodes.Add(r7);

            ResourceUI honour = resource.GetChild("honour") as ResourceUI;
            honour.ObjectName = ObjectDataHandler.Instance.GetObjectName("resource", "honour");
            honour.ResourceName = "honour";
            _resourceNodes.Add(honour);

            ResourceUI uniqueHonour = resource.GetChild("uniqueHonour") as ResourceUI;
            uniqueHonour.ObjectName = ObjectDataHandler.Instance.GetObjectName("resource", "uniqueHonour");
            uniqueHonour.ResourceName = "uniqueHonour";
            _resourceNodes.Add(uniqueHonour);


            ResourceUI r8 = resource.GetChild("fix") as ResourceUI;
            r8.ObjectName = ObjectDataHandler.Instance.GetObjectName("item", ObjectConvert.toString(17));
            r8.ResourceName = "fix";
            _resourceNodes.Add(r8);

            // Initial fill: a null name reloads every counter without animation, so this must
            // follow the adding of all nodes.
            ReloadData(null, false);
            ReloadAvatarData();
            ReloadAvatarNode();
            ReloadHonourButtonView();

            // "ReloadData" gets two handlers here. This one applies the stored option again, and
            // the one registered below refreshes avatar data, so both run on that notification.
            NotificationCenter.Default.Register("ReloadData", this, (NotificationMessage msg) => { UnlockReload(msg); });

            // This notification must carry a ResourceReloadOption as UserInfo (see
            // ReloadUI(NotificationMessage)).
            NotificationCenter.Default.Register("ResourcesUIReloadNotification", this, (NotificationMessage msg) => { ReloadUI(msg); });
            NotificationCenter.Default.Register("ResourcesDataReloadNotification", this, (NotificationMessage msg) => { ResourceDataReload(msg); });
            NotificationCenter.Default.Register("ItemDataReloadNotification", this, (NotificationMessage msg) => { ItemDataReload(msg); });

            NotificationCenter.Default.Register(GlobalNotification.GlobalUpdateAvatarCompleteNotification, this, (NotificationMessage msg) => { ReloadAvatarNode(); });
            NotificationCenter.Default.Register("ReloadData", this, (NotificationMessage a) => { ReloadAvatarData(); });

            NotificationCenter.Default.Register("ReloadMainTopUIHonourButtonViewNotification", this, (NotificationMessage a) => { ReloadHonourButtonView(); });

        }

        void ReloadHonourButtonView()
        {
            // Until guide 7 is complete, the button keeps whatever new-badge state it already had.
            bool guideComplete = GuideDataHandler.Instance.GetGuideComplete(7);
            if (guideComplete)
            {
                int hadHonourNewView = ShopDataHandler.Instance.GetHadHonourNewView();
                // Zero clears the new badge and stops the button animation. Any other value shows
                // the badge and plays the animation.
                if (hadHonourNewView == 0) {
                    _honourShopButton.m_isNew.selectedPage = "NO";
                    _honourShopButton.StopAnimation();
                }
                else
                {
                    _honourShopButton.m_isNew.selectedPage = "YES";
                    _honourShopButton.PlayAnimation();
                }
            }
        }

        void ReloadAvatarNode()
        {
            string userAvatar = UserDataHandler.Instance.GetAvatar();
            AvatarNode avatarUI = _avatarNode.m_avatar as AvatarNode;
            bool vip = UserDataHandler.Instance.GetVIP();
            // Rebuilt from UserDataHandler on every call, including after item reloads and
            // avatar-update notifications.
            avatarUI.Reload(UserDataHandler.Instance.GetUserId(), userAvatar, vip, false);
        }

        void ReloadAvatarData()
        {
            AvatarNode avatarUI = _avatarNode.m_avatar as AvatarNode;
            Dictionary<string, object> fosterageMessage = MessageDataHandler.Instance.GetMessageData("fosterageMessage", "fosterSlot", false);
            // The new badge shows unless the fosterage slot message is marked viewed. A missing
            // message or key counts as not viewed, so the badge shows.
            avatarUI.m_hasNew.selectedPage = DictionaryConvert.boolValue(fosterageMessage, "viewed", false) ? "NO" : "YES";
            string userName = UserDataHandler.Instance.GetUserName();
            string defaultName = Common.LocalizedStringForKey("没有名字", true);
            // A null user name falls back to a localized default. An empty name is shown as is.
            _avatarNode.m_name.text = userName == null ? defaultName : userName;
        }

        // Event
        void AvatarBtnEvent()
        {
            // Marks the message viewed before reloading, so the badge flips to NO on this same
            // tap.
            MessageDataHandler.Instance.ViewMessage("fosterageMessage", "fosterSlot");
            ReloadAvatarData();
        }

        void ShopBtnEvent()
        {
            OnlyShopWindow onlyShopWindow = new OnlyShopWindow();
            PopupDataHandler.Instance.ShowWindow(onlyShopWindow);
        }

        void HonourShopBtnEvent()
        {
            string showType = "normal";
            // While guide 14 is the active guide, the honour shop opens in unique mode; otherwise
            // it opens in normal mode.
            if (GuideDataHandler.Instance.CurrentGuideData != null && GuideDataHandler.Instance.CurrentGuideData.GuideId == 14)
            {
                showType = "unique";
            }
            HonourShopWindow honourShopWindow = new HonourShopWindow("Honour", showType);
            PopupDataHandler.Instance.ShowWindow(honourShopWindow);
        }

        ResourceUI GetResourceUI(string objectName)
        {
            // Returns the first node whose ObjectName matches, or null. ReloadData ignores the
            // null case, so unknown names reload nothing.
            ResourceUI ret = null;
            foreach(ResourceUI ui in _resourceNodes) {
                if (ui.ObjectName.Equals(objectName))
                {
                    ret = ui;
                    break;
                }
            }
            return ret;
        }

        void UnlockReload(NotificationMessage msg)
        {
            // Ignores the message and applies the last stored option again, restoring visibility
            // after a data refresh.
            ReloadUI(_option);
        }

        void ReloadUI(NotificationMessage msg)
        {
            // UserInfo is unboxed straight into the enum, so senders must pass a
            // ResourceReloadOption.
            ResourceReloadOption option = (ResourceReloadOption)msg.UserInfo;
            ReloadUI(option);
        }

        /// <summary>
        /// The default shows the Resource, Gold and Diamond bits. None hides the whole bar.
        /// Otherwise each counter, the avatar and both shop buttons take visibility from their own
        /// bit. For example, an option without ShopButton hides the shop button, and the honour
        /// button moves left into its place.
        /// </summary>
        public void ReloadUI(ResourceReloadOption option = ResourceReloadOption.Resource | ResourceReloadOption.Gold | ResourceReloadOption.Diamond)
        {
            _option = option;
            this.visible = option != ResourceReloadOption.None;
            foreach(ResourceUI ui in _resourceNodes)
            {
                ui.ReloadUI(option);
            }
            m_avatarNode.visible = (option & ResourceReloadOption.Avatar) != 0;
            m_shopButton.visible = (option & ResourceReloadOption.ShopButton) != 0;
            _honourShopButton.visible = (option & ResourceReloadOption.HonourShopButton) != 0;

            // Layout must follow visibility, because hidden buttons are skipped when positioning.
            ReloadButtonLocation();


        }

        public void ReloadLocation(string locationType)
        {
            // Spacing depends on this page, so positions are recomputed after switching it.
            m_status.selectedPage = locationType;
            ReloadButtonLocation();
        }

        void ReloadButtonLocation()
        {
            GList resource = m_resource.m_resource;
            if (m_status.selectedPage.Equals(UIProtocol.ResourceLocationTypeAreaMap) || m_status.selectedPage.Equals(UIProtocol.ResourceLocationTypeSpaceShip))
            {
                _spacing = 35;
            }
            else
            {
                _spacing = 60;
            }

            resource.columnGap = _spacing;
            // Sizes the list for the node count; folded invisible items take no room. The list and
            // its outer component are then set to the list's view size.
            resource.ResizeToFit(_resourceNodes.Count);
            resource.SetSize(resource.viewWidth, resource.viewHeight);
            m_resource.SetSize(resource.viewWidth, resource.viewHeight);
            // Buttons are placed left to right after the list. Example with spacing 60, list at x
            // 10 and width 300: the shop button lands at 370. If it is 80 wide, the honour button
            // lands at 450 + 60 = 510. If the shop button is hidden, the honour button takes 370.
            float x = m_resource.x + m_resource.width;
            if (m_shopButton.visible)
            {
                m_shopButton.x = x + _spacing;
                x = m_shopButton.x + m_shopButton.actualWidth;
            }
            if (_honourShopButton.visible)
            {
                _honourShopButton.x = x + _spacing;
                x = _honourShopButton.x + _honourShopButton.actualWidth;
            }
        }

        void ResourceDataReload(NotificationMessage msg)
        {
            // When the payload converts to no dictionary, every counter reloads without animation.
            // Otherwise only the listed resource keys reload, using the payload's hadAnimation
            // flag.
            Dictionary<string, object> resourceKeyMap = ObjectConvert.toDictionary(msg.UserInfo);
            if (resourceKeyMap == null)
            {
                ReloadData(null, false);
            }
            else
            {
                List<object> resourceKeys = DictionaryConvert.listValue(resourceKeyMap, "resourceKeys");
                bool hadAnimation = DictionaryConvert.boolValue(resourceKeyMap, "hadAnimation", false);
                // A dictionary without resourceKeys reloads nothing.
                if (resourceKeys != null)
                {
                    foreach (object key in resourceKeys)
                    {
                        string keyString = ObjectConvert.toString(key);
                        ReloadData(ObjectDataHandler.Instance.GetObjectName("resource", keyString), hadAnimation);
                    }
                }
            }
        }

        void ItemDataReload(NotificationMessage msg)
        {
            // An item id in the payload reloads that one counter; no id reloads all counters. The
            // avatar is refreshed either way.
            string fid = ObjectConvert.toString(msg.UserInfo);
            if (fid == null)
            {
                ReloadData(null, false);
            }
            else
            {
                ReloadData(ObjectDataHandler.Instance.GetObjectName("item", fid), false);
            }
            ReloadAvatarNode();
        }

        void ReloadData(string objectName, bool hadAnimation)
        {
            if (objectName != null)
            {
                ResourceUI resourceUI = GetResourceUI(objectName);
                if (resourceUI != null)
                {
                    resourceUI.Reload(hadAnimation);
                }
            }
            else
            {
                foreach(ResourceUI resourceUI in _resourceNodes)
                {
                    resourceUI.Reload(hadAnimation);
                }
            }
        }

        /// <summary>
        /// Order is the honour button, the shop button, the avatar, then for each counter the node
        /// followed by its add button.
        /// </summary>
        public List<GObject> GetAllButton()
        {
            List<GObject> ret = new List<GObject>();
            ret.Add(_honourShopButton);
            ret.Add(m_shopButton);
            ret.Add(_avatarNode.m_avatar);
            foreach(ResourceUI ui in _resourceNodes)
            {
                ret.Add(ui);
                ret.Add(ui.m_resourceNode.m_addBtn);
            }
            return ret;
        }



        public void StopUpdateResourceNodes(bool stopUpdate, List<object> resources)
        {
            // Matches by ResourceName, not ObjectName. Every matching node is set and unmatched
            // keys are ignored. A stopped node skips Reload until cleared, so its title can keep a
            // previewed value.
            for (int i = 0; i < resources.Count; i++)
            {
                string key = ListConvert.stringValue(resources, i);
                for(int j = 0; j < _resourceNodes.Count; j++)
                {
                    ResourceUI ui = _resourceNodes[j];
                    if (ui.ResourceName.Equals(key))
                    {
                        ui.StopUpdate = stopUpdate;
                    }
                }
            }
        }

        public void AdvancedReloadResourceNodes(List<object> updateData)
        {
            // Each entry is a dictionary whose key names a ResourceName. The whole entry goes to
            // AdvancedReloadView, which shows the stored count plus the entry's count without
            // changing data.
            for(int i = 0; i < updateData.Count; i++)
            {
                Dictionary<string, object> data = ListConvert.dictionaryValue(updateData, i);
                string key = DictionaryConvert.stringValue(data, "key");
                for(int j = 0; j < _resourceNodes.Count; j++)
                {
                    ResourceUI ui = _resourceNodes[j];
                    if (ui.ResourceName.Equals(key))
                    {
                        ui.AdvancedReloadView(data);
                    }
                }
            }
        }
    }
}
