/*
 * Line bullet that, after base setup, picks a random entry of the config's deleteAnimate list as
 * its delete animation, reuses that animation as its hit effect and deals single-target damage.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class HeroCriticalBullet : HeroLineBullet
    {
        protected override void createExtraParts()
        {
            base.createExtraParts();
            List<object> deleteAnimateList = DictionaryConvert.listValue(_config, "deleteAnimate");

            // A null or empty list keeps the delete animation already set before this call.
            if (deleteAnimateList != null && deleteAnimateList.Count > 0)
            {
                int objId = deleteAnimateList.Count.toWDRandomIndex();
                _deleteAnimeString = ObjectConvert.toString(deleteAnimateList[objId]);
            }

            _triggerDamageAnimeString = _deleteAnimeString;
            _damageObject.damageType = DamageType.Single;
        }
    }
}
