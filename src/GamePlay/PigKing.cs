/*
 * A hall boss whose skeleton key switches once its stage reaches the blackStage set in the basic
 * config, and whose prepare-chase and transform use their own chase names.
 */
using UnityEngine;

namespace GamePlay
{
    public class PigKing : HallBoss
    {
        public override string spineKey
        {
            get
            {
                var basicObj = DictionaryConvert.dictionaryValue(_config, "basic");
                if (!DictionaryConvert.containsKey(basicObj, "blackStage"))
                {
                    return "Boss58_1";
                }
                int blackStage = ObjectConvert.toInt(basicObj["blackStage"]);
                // Without blackStage the first key is kept; with blackStage 2, stage 1 gives
                // Boss58_1 and stage 2 or later gives Boss58_2.
                return blackStage <= _stage ? "Boss58_2" : "Boss58_1";
            }
        }

        public override void triggerPrepareChase()
        {
            triggerChase("PigKingPrepareChase", false, "prepareChase", CommonDefine.Transform);
        }

        public override void triggerTransform()
        {
            triggerChase("PigKingTransform", false, "transform", CommonDefine.Transform);
        }
    }
}
