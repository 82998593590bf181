/*
 * Shows a monster's attribute list in three fixed child nodes, with a status page chosen by how
 * many attributes there are.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;
using FairyGUI;

namespace Desc_Common
{
	public class AttributeInfoListNode2 : UI_AttributeInfoListNode2
	{
		List<UI_AttributeInfoNode2> _attributeList;

		MonsterInstanceData _monsterData;

		public AttributeInfoListNode2()
		{
			
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			// Holds the three child nodes in order, so attribute i from the monster's list is
			// shown in node i.
			_attributeList = new List<UI_AttributeInfoNode2>();
			_attributeList.Add(m_attributeNode1);
			_attributeList.Add(m_attributeNode2);
			_attributeList.Add(m_attributeNode3);
		}

		public void ReloadView(MonsterInstanceData monsterData)
		{
			_monsterData = monsterData;

			List<Dictionary<String, Object>> list = _monsterData.GetAttributeList();
			// The page is named by the attribute count, e.g. two attributes select page "2".
			m_status.selectedPage = list.Count.toString();
			for(Int32 i=0; i<list.Count; i++)
			{
				Dictionary<String, Object> itemData = list[i];
				UI_AttributeInfoNode2 attributeNode = _attributeList[i];
				// Each node's status page comes from the attribute's "key", and its label from the
				// attribute's "title".
				attributeNode.m_status.selectedPage = itemData.stringValue("key");
				attributeNode.m_valueLabel.text = itemData.stringValue("title");
			}
		}
	}
}
