/*
 * Adds extras to a straight-flying hero missile: an optional smoke effect drawn one z step behind
 * it, a delete animation picked at random from "deleteAnimate", and a launch sound. Unlike the
 * charge bullet, it copies the smoke "name" straight from the config instead of choosing by index.
 */
using UnityEngine;
using Spine;
using System.Collections.Generic;

namespace GamePlay
{
    public class HeroMissileBullet : HeroLineBullet
    {
        public HeroMissileBullet ()
        {
        }

        protected override void createExtraParts ()
        {
            base.createExtraParts ();

            Dictionary<string, object> smokeObj = DictionaryConvert.dictionaryValue (_config, "smoke");
            if (smokeObj != null) {
                // A copy is used so the per-bullet keys do not change the shared smoke config.
                Dictionary<string, object> _smokeObj = DictionaryConvert.copy (smokeObj);
                _smokeObj ["skeletonAnimation"] = sa;
                _smokeObj ["name"] = smokeObj ["name"];
                _smokeObj ["stopParticleWhenDealloc"] = true;
                _smokeObj ["parent"] = node.parent.title;
                _smokeObj ["zOrder"] = node.zOrder - 1;
                triggerSkillInterval ("SmokeDisplay", CommonDefine.Smoke, false, _smokeObj);
            }
            List<object> deleteAnimeKeys = DictionaryConvert.listValue (_config,"deleteAnimate");
            if (deleteAnimeKeys != null && deleteAnimeKeys.Count > 0) {
                int index = IntConvert.toWDRandomIndex(deleteAnimeKeys.Count);
                _deleteAnimeString = ObjectConvert.toString (deleteAnimeKeys[index]);
            }

            soundManager.addSound ("HeroSkillMissile");
        }
    }
}
