/*
 * Sets up a charged hero bullet that homes in on its target. It plays one track animation chosen
 * by the config "index" and can trail a smoke effect drawn behind it. When a skeleton name is set
 * but the config gives no "zOrder", the index also decides whether the bullet sorts in front of or
 * behind other "eft_ammo_79" nodes in the same parent.
 */
using UnityEngine;
using Spine;
using System.Collections.Generic;

namespace GamePlay
{
    public class HeroChargeBullet : HeroAttackBullet
    {
        public HeroChargeBullet ()
        {
        }

        /// <summary>
        /// Config "zOrder" wins when present. Otherwise, with a skeleton set, the order comes from
        /// the animation manager relative to "eft_ammo_79" siblings: ascending for index 0 or 1,
        /// descending for any other index. With neither, the result is 0.
        /// </summary>
        protected override int sortingOrder {
            get {
                int value = 0;
                if (_config.ContainsKey ("zOrder")) {
                    value = ObjectConvert.toInt (_config ["zOrder"]);
                } else if (_animeSkeletonName != null) {
                    if (needForeZorder()) {
                        return animeMgr.getTempZOrder (parentName, "eft_ammo_79", ComparisonResult.Ascending);
                    }
                    return animeMgr.getTempZOrder (parentName, "eft_ammo_79", ComparisonResult.Descending);
                }
                return value;
            }
        }

        protected override void createNode ()
        {
            base.createNode ();
        }

        protected override void createExtraParts ()
        {
            base.createExtraParts ();

            // A delete animation is picked at random from "deleteAnimate" when that list is
            // non-empty; with no list, the inherited delete animation stays.
            List<object> deleteAnimeKeys = DictionaryConvert.listValue (_config,"deleteAnimate");
            if (deleteAnimeKeys != null && deleteAnimeKeys.Count > 0) {
                int index = IntConvert.toWDRandomIndex(deleteAnimeKeys.Count);
                _deleteAnimeString = ObjectConvert.toString (deleteAnimeKeys[index]);
            }

            triggerLocus (attackInstance.locusConfig, LocusType.HomingFollow);

            // "index" defaults to 0 and selects the same slot in both the "track" list and the
            // smoke "name" list, so both lists must be at least index+1 long. For example, index 2
            // plays track[2] and smoke name[2], and sorts in descending order.
            int index0 = DictionaryConvert.intValue (_config, "index", 0);

            Dictionary<string, object> smokeObj = DictionaryConvert.dictionaryValue (_config, "smoke");

            List<object> animations = DictionaryConvert.listValue (_config, "track");

            sa.setAnimationForTrack (0, ObjectConvert.toString (animations [index0]), DictionaryConvert.boolValue (_config, "loop", false));

            if (smokeObj != null) {
                // The smoke settings are copied so the per-bullet keys set below do not write into
                // the shared config. The smoke is bound to this bullet's skeleton and placed one z
                // step below the node so it draws behind.
                Dictionary<string, object> _smokeObj = DictionaryConvert.copy (smokeObj);
                _smokeObj ["skeletonAnimation"] = sa;
                _smokeObj ["name"] = DictionaryConvert.listValue (smokeObj, "name") [index0];
                _smokeObj ["stopParticleWhenDealloc"] = true;
                _smokeObj ["parent"] = node.parent.title;
                _smokeObj ["zOrder"] = node.zOrder - 1;
                triggerSkillInterval ("SmokeDisplay", CommonDefine.Smoke, false, _smokeObj);
            }

            soundManager.addSound ("HeroSkillMissile");
        }

        /// <summary>
        /// True only when "index" is present and equals 0 or 1; a missing key gives false.
        /// </summary>
        bool needForeZorder ()
        {
            if (DictionaryConvert.containsKey (_config, "index")) {
                int index = ObjectConvert.toInt (_config ["index"]);
                if (index == 0 || index == 1) {
                    return true;
                }
            }
            return false;
        }
    }
}
