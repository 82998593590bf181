/*
 * Line bullet whose hit effect is the same animation as its delete effect, picked at random from
 * the deleteAnimate list when the list has entries.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class HeroArrowBullet : HeroLineBullet
    {
        protected override void createExtraParts()
        {
            base.createExtraParts();
            List<object> deleteAnimateList = DictionaryConvert.listValue(_config, "deleteAnimate");

            if (deleteAnimateList != null && deleteAnimateList.Count > 0)
            {
                int objId = deleteAnimateList.Count.toWDRandomIndex();
                _deleteAnimeString = ObjectConvert.toString(deleteAnimateList[objId]);
            }

            // If the list is missing or empty, the hit effect uses whatever delete animation is
            // already set.
            _triggerDamageAnimeString = _deleteAnimeString;
            _damageObject.damageType = DamageType.Single;
        }
    }
}
