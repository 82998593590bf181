/*
 * Transform that detects a skin change by comparing the boss's spineKey before and after
 * base.startWithUnit. Only on a change does it play "BlackTransform" for that track's length. When
 * it is done, it reloads the skeleton for the new key and flags the next prepare chase to play its
 * track.
 */
using UnityEngine;

namespace GamePlay
{
	public class PigKingTransform : Transform 
    {
	    private bool _needChange;

		public PigKingTransform()
        {

        }

		public override void startWithUnit(Unit unit)
        {
            Boss boss = (Boss)unit;

            string nowKey = boss.spineKey;
		    base.startWithUnit(unit);
            string changeKey = boss.spineKey;
            // An unchanged key means no skin change, and the base transform runs unaltered.
            if(nowKey == changeKey)
            {
                return;
            }

		    _needChange = true;
		    _normalOver = false;
		    _duration = boss.setTrack("BlackTransform");
        }
		
		public override void update(float dt)
        {
            base.update(dt);

            // Runs on every update once the transform is done, for as long as _needChange stays
            // set.
            if(_normalOver && _needChange)
            {
                Boss boss = (Boss)unit;
                boss.resetSkeletonAnimationBySpineKey(boss.spineKey);
                boss.setOtherInfo("prepareChaseTrack", true);
            }
        }
	}

}
