/*
 * Sacrifice slot that reloads on the open notification and shows either the selected monster or an
 * add prompt, but only while the friend boss mode is closed.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace Desc_AreaMap
{
	public class FriendBossSacrificeNode : UI_FriendBossSacrificeNode
	{
		private int _closeTime;

		private MonsterInstanceData _selectedMonsterData;

		public MonsterInstanceData SelectedMonsterData
		{
			get
			{
				return this._selectedMonsterData;
			}
		}

		public FriendBossSacrificeNode()
		{
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			m_icon.onClick.Add(IconSelectEvent);
			NotificationCenter.Default.Register("FriendBossOpenNotification", this, delegate (NotificationMessage msg)
			{
				Reload();
			});
		}

		public override void Dispose()
		{
			NotificationCenter.Default.RemoveRegister(this);
			base.Dispose();
		}

		private void IconSelectEvent()
		{
		}

		public void Reload()
		{
			// While the mode is open, Reload returns early and the display stays as it was.
			if (!DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData.Closed)
			{
				return;
			}
			// The page and the icon's add state both follow whether a monster is selected.
			m_status.selectedPage = ((this._selectedMonsterData == null) ? "unselected" : "selected");
			// m_icon must be a UnitIconNode; otherwise the cast yields null and the icon lines
			// below throw.
			var unitIconNode = m_icon as Desc_Icon.UnitIconNode;
			if (_selectedMonsterData != null)
			{
				unitIconNode.MonsterData = this._selectedMonsterData;
				unitIconNode.m_isAdd.selectedPage = "NO";
				return;
			}
			unitIconNode.m_isAdd.selectedPage = "Monster";
		}
	}
}
