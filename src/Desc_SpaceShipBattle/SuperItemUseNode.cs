/*
 * Looks up an item's data and UI config, puts the item's icon and localized description text into
 * the row, then lays the pair out from their measured widths. ReloadItemData takes the id as an
 * argument, and ReloadRevengeView reads RevengeItemId, so that field must be set before the call.
 * Neither method changes visibility.
 */
using FairyGUI;

namespace Desc_SpaceShipBattle
{

    /// <summary>
    /// Row showing an item icon and its localized description, centred in the node as a pair.
    /// </summary>
    public class SuperItemUseNode : UI_SuperItemUseNode
    {
        ItemData _itemData;
        public bool IsRevenge;
        public ItemId RevengeItemId;

        public SuperItemUseNode()
        {
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // The node stays hidden after loading until some other code shows it, because neither
            // reload method sets visible.
            visible = false;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public void ReloadItemData(ItemId itemId = ItemId.None)
        {
            // For ItemId.None or an unknown item, nothing is changed, so the row keeps its earlier
            // icon, text and layout.
            if (itemId != ItemId.None)
            {
                var itemData = ItemDataHandler.Instance.GetItemData(itemId);
                if (itemData != null)
                {
                    _itemData = itemData;
                    string itemIdStr = _itemData.ItemId.ToString();
                    var uiconfig = ObjectDataHandler.Instance.GetObjectUIConfig("item", itemIdStr);
                    string url = uiconfig.stringValue("url");
                    string desc = uiconfig.stringValue("desc");
                    m_icon.url = url;
                    m_title.text = Common.LocalizedStringForKey(desc);

                    // The 20 is the gap between icon and title. The title's x adds half-widths,
                    // which suggests centre-based positions.
                    float width = m_icon.actualWidth + m_title.actualWidth + 20;
                    // Example: node 300 wide, icon 40, title 100 gives width 160 and start 70. The
                    // icon x becomes 90, and the title x becomes 90 + 20 + 50 + 20 = 180.
                    float CenterPointX = (this.actualWidth - width) / 2;

                    m_icon.x = CenterPointX + m_icon.actualWidth / 2;
                    m_title.x = m_icon.x + m_icon.actualWidth / 2 + m_title.actualWidth / 2 + 20;
                }
            }
        }

        public void ReloadRevengeView()
        {
            // There is no ItemId.None check here. An unknown item leaves the row unchanged.
            var itemData = ItemDataHandler.Instance.GetItemData(RevengeItemId);
            if (itemData != null)
            {
                _itemData = itemData;

                string itemIdStr = _itemData.ItemId.ToString();
                var uiconfig = ObjectDataHandler.Instance.GetObjectUIConfig("item", itemIdStr);
                string url = uiconfig.stringValue("url");
                string desc = uiconfig.stringValue("desc");
                m_icon.url = url;
                m_title.text = Common.LocalizedStringForKey(desc);

                float width = m_icon.actualWidth + m_title.actualWidth + 20;
                float CenterPointX = (this.actualWidth - width) / 2;

                m_icon.x = CenterPointX + m_icon.actualWidth / 2;
                m_title.x = m_icon.x + m_icon.actualWidth / 2 + m_title.actualWidth / 2 + 20;

            }
        }


    }
}
