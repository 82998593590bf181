/*
 * Drives layered groups of moving nodes for the ship sprint background in response to
 * notifications on the battle node. When baseNode is set to a BattleNode, handlers for init,
 * begin, next and end are registered. Init loads the area's extra data and creates a group for
 * every key, then end removes all groups whose name starts with the sprint prefix. Begin and next
 * step an index that replaces the active group and adds a transit group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using QuavoLin.NotificationCenter;

using Random = System.Random;

using StringDictionary = System.Collections.Generic.Dictionary<string, object>;
using TransversalList = System.Collections.Generic.List<GamePlay.SpaceFlyMoveGroup>;
using TransversalDictionary = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<GamePlay.SpaceFlyMoveGroup>>;

namespace GamePlay
{
    // 背景掠过特效节点
    public class SpaceShipSprintExtraNode : SpaceSprintExtraNode
    {
        private StringDictionary _shipSprintExtraData;
        private int _index;

        private String ShipSprintString = "shipSprint";

        public SpaceShipSprintExtraNode()
        {
        }
		
		public override BaseNode baseNode
		{
			get
			{
				return base.baseNode;
			}
			set
			{
				base.baseNode = value;
				if (this.baseNode is BattleNode)
				{
					BattleNode battleNode = (BattleNode)this.baseNode;
					battleNode.noticeCenter
					.Register
					(
						Ship.ShipBgInitNotification,
						this,
						msg => shipBgInit(msg.Source.toInt()) 
					);

					battleNode.noticeCenter
							  .Register(
									Ship.ShipBgBeginNotification,
									this,
									msg => shipBgBegin()
                               );

					battleNode.noticeCenter
					          .Register(
						          Ship.ShipBgEndNotification,
						          this,
						          msg => shipBgEnd()
					          );

					battleNode.noticeCenter
					          .Register(
						          Ship.ShipBgNextNotification,
						          this,
						          msg => shipBgNext()
					          );
				}
			}
		}

	    private int index
	    {
		    get { return this._index; }
		    set
			{
				// Setting the current value does nothing, so a next call already at the cap
				// creates nothing new.
				if (this._index == value)
				{
					return;
				}

				// The group for the index being left stops updating; index 0 has no group.
				if (this._index > 0)
				{
					String transName = this.ShipSprintString + this._index;
					this.stopUpdateOtherMoveNodes(transName);
				}

				this._index = value;

				if (this._index > 0)
				{
					String k = this._index.ToString();
					String transName = this.ShipSprintString + this._index;
					this.createOtherMoveNodes(k, false, this._shipSprintExtraData, transName);
				}

				if (this._index > 1)
				{
					// From the second step on, a transit group named with the prefix plus
					// "transit" and the index is created and immediately stopped.
					String k = "transit" + this._index;
					String transName = this.ShipSprintString + k;
					this.createOtherMoveNodes(k, false, this._shipSprintExtraData, transName);
					this.stopUpdateOtherMoveNodes(transName);
				}
			}
	    }

	    private void shipBgInit(int areaId)
		{
			this._shipSprintExtraData = SingletonData<DataUtils>.Instance.getDictionaryData($"CloseSpaceShipSprint{areaId}ExtraData");
			foreach (KeyValuePair<string, object> kvp in this._shipSprintExtraData)
			{
				String k = kvp.Key;
				String transName = this.ShipSprintString + k;
				this.createOtherMoveNodes(k, false, this._shipSprintExtraData, transName);
			}
			
			this.shipBgEnd();
		}
	    
		private void shipBgBegin()
		{
			this.index = 1;
		}

		private void shipBgNext()
		{
			// Integer division caps the index: with 5 keys the cap is (5 - 1) / 2 + 1 = 3, so the
			// index climbs 1, 2, 3 and then stays at 3.
			this.index = Mathf.Min((this._shipSprintExtraData.Count - 1) / 2 + 1, this.index + 1);
		}

		private void shipBgEnd()
		{
			String[] keys = this._otherMoveNodes.getKeys();
			foreach (String k in keys)
			{
				// Only groups created under the sprint prefix are removed; other moving nodes
				// stay.
				if (!k.StartsWith(this.ShipSprintString))
				{
					continue;
				}
				this.removeOtherMoveNodes(k, false);
			}
			// Writing the field directly skips the setter, so no group is stopped or created on
			// reset.
			this._index = 0;
		}
    }
}
