/*
 * Makes a missile with the same "eft_ammo_18" skeleton and "ammo1" then "ammo2" series as the
 * warrior homing bullet, built on BossMissileSkeletonBullet.
 */
using System;
using _Spine = Spine;
using Spine.Unity;


namespace GamePlay
{
    public class WarriorShotBullet : BossMissileSkeletonBullet
    {
		public WarriorShotBullet() : base()
		{
		}
		
		override protected void prepareCreate()
        {
            base.prepareCreate();
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_ammo_18";
        }

		override protected void createNode()
		{
			base.createNode();

			//动画持续
			string[] seriesAni = new string[] { "ammo1" , "ammo2" };			//创建序列动画
			sa.runSeriesAnimation(seriesAni);
		}
    }
}
