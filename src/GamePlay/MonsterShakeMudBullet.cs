/*
 * Mud bullet whose deletion also plays a weak shake on the battle's shake node.
 */
using UnityEngine;

namespace GamePlay
{
    public class MonsterShakeMudBullet : MonsterMudBullet
    {
		public MonsterShakeMudBullet()
		{
		}
		
		protected override void presolveDelete()
		{
			base.presolveDelete();
			
			INodeAction.runBulletWeakShakeAction(baseNode.shakeNode);
		}
	}
}
