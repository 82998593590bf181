/*
 * Maps Mage bullet keys to bullet unit classes. "rotate" makes a MageRotateBullet; "splitMiddle",
 * "splitUp" and "splitDown" make the matching Mage split bullets; and "split" makes a
 * MageStretchBullet. Each helper takes bulletObj.copy(), applies updateBulletProperty with
 * "rotate" or "split", and asks unitMgr for a unit in the Bullet group. Keys that match none of
 * these create nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

namespace GamePlay
{
    public class MageSkill : StageCounter
    {
        public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
        {
            if (key == "rotate")
            {
                createRotateBullet(bulletObj);
            }
            else if(key == "splitMiddle")
            {
                createSplitMiddileBullet(bulletObj);
            }
            else if (key == "splitUp")
            {
                createSplitUpBullet(bulletObj);
            }
            else if (key == "splitDown")
            {
                createSplitDownBullet(bulletObj);
            }
            else if (key == "split")
            {
                createSplitBullet(bulletObj);
            }
        }

        void createRotateBullet(Dictionary<string, object> bulletObj)
        {
            // updateBulletProperty edits the dictionary returned by bulletObj.copy() before it is
            // handed to createUnit.
            Dictionary<string, object> parameters = bulletObj.copy();
            updateBulletProperty(parameters, "rotate");

            unitMgr.createUnit(UnitGroup.Bullet, "MageRotateBullet", parameters);
        }
        void createSplitMiddileBullet(Dictionary<string, object> bulletObj)
        {
            Dictionary<string, object> parameters = bulletObj.copy();
            updateBulletProperty(parameters, "split");

            unitMgr.createUnit(UnitGroup.Bullet, "MageSplitMiddleBullet", parameters);
        }
        void createSplitUpBullet(Dictionary<string, object> bulletObj)
        {
            Dictionary<string, object> parameters = bulletObj.copy();
            updateBulletProperty(parameters, "split");

            unitMgr.createUnit(UnitGroup.Bullet, "MageSplitUpBullet", parameters);
        }
        void createSplitDownBullet(Dictionary<string, object> bulletObj)
        {
            Dictionary<string, object> parameters = bulletObj.copy();
            updateBulletProperty(parameters, "split");

            unitMgr.createUnit(UnitGroup.Bullet, "MageSplitDownBullet", parameters);
        }
        void createSplitBullet(Dictionary<string, object> bulletObj)
        {
            Dictionary<string, object> parameters = bulletObj.copy();
            updateBulletProperty(parameters, "split");

            // The split key creates MageStretchBullet rather than one of the split classes, while
            // still taking the split property set.
            unitMgr.createUnit(UnitGroup.Bullet, "MageStretchBullet", parameters);
        }
    }
}
