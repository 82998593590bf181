/*
 * Ship-attack UI node that adds nothing to its generated base.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;

namespace Desc_SpaceShipBattle
{
	public class ShipAttackNode : UI_ShipAttackNode
	{
		public ShipAttackNode ()
		{
		}

	}
}
