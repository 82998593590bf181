/*
 * Switches the friend-boss help panel between its two tabs and passes reloads on to its help list
 * node.
 */
namespace Desc_AreaMap
{
using UnityEngine;
using FairyGUI;

public class FriendBossHelpNode : UI_FriendBossHelpNode
{

public override void Dispose()
{
		base.Dispose();
}

public override void ConstructFromResource()
{
		base.ConstructFromResource();

		m_tab1.onClick.Add (Tab1BtnEvent);
		m_tab2.onClick.Add (Tab2BtnEvent);
		m_helpListNode.onClick.Add (HelpListNodeEvent);
}

public void Reload()
{
		var listNode = m_helpListNode as FriendBossHelpListNode;
		listNode.Reload();
}

private void HelpListNodeEvent()
{
		var listNode = (m_helpListNode as FriendBossHelpListNode);
		// Tapping the list while it has no messages switches to the Friends tab instead.
		if (!listNode.status.Equals("NoMessage")) { return; }

		m_tab.selectedPage = "Friends";

		Tab2BtnEvent();
}

private void Tab1BtnEvent()
{
		// The clicked tab is brought above the extra background by swapping it with the other tab,
		// unless it is already above.
		if (this.GetChildIndex(m_tab1) > this.GetChildIndex(m_tabExtraBg)) { return; }

		this.SwapChildren(m_tab1, m_tab2);
}

private void Tab2BtnEvent()
{
		if (this.GetChildIndex(m_tab2) > this.GetChildIndex(m_tabExtraBg)) { return; }

		this.SwapChildren(m_tab1, m_tab2);
}

}

}
