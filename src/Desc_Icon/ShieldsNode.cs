/*
 * Draws shield slots: one per unit of the shield item's Limit, with the first Count of them shown
 * as filled. The item data is fetched once at construction. Reload runs immediately and again on
 * every "ItemDataReloadNotification", and Dispose drops that registration.
 */
using UnityEngine;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;


namespace Desc_Icon {
	public class ShieldsNode : UI_ShieldsNode {

        private ItemData _itemData;
		
		public ShieldsNode () {
			
		}
		
		public override void Dispose () {
            NotificationCenter.Default.RemoveRegister(this);

			base.Dispose ();
		}
		
		public override void ConstructFromResource () {
			base.ConstructFromResource ();

            // Looked up once; each Reload reads Limit and Count from this same object.
            _itemData = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData(ItemId.Shield);
            Reload();

            NotificationCenter.Default.Register("ItemDataReloadNotification", this, (msg) =>
            {
                Reload();
            });
        }




        public void Reload()
        {
            // Pooled nodes are returned before rebuilding, so slots never pile up across reloads.
            m_shields.RemoveChildrenToPool();

            int total = _itemData.Limit;
            int count = _itemData.Count;

            for (int i = 0; i < total; i++)
            {
                UI_ShieldNode node = m_shields.AddItemFromPool() as UI_ShieldNode;
                // With Limit 3 and Count 1, slot 0 gets page 1 and slots 1 and 2 get page 0.
                if (i < count)
                {
                    node.m_hasShield.selectedIndex = 1;
                }
                else
                {
                    node.m_hasShield.selectedIndex = 0;
                }
            }

            // Resizing uses the slot total, so empty slots stay visible.
            m_shields.ResizeToFit(total);
            SetSize(m_shields.viewWidth, m_shields.viewHeight);
        }
	}
}
