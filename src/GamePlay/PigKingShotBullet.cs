/*
 * Sends the pig king bullet along a straight Line locus from its body center to a point in the
 * targetRadian direction, at the config distance converted by FloatConvert.toMP. The point is
 * written into _config as targetVec.
 */
using UnityEngine;


namespace GamePlay
{
  public class PigKingShotBullet : PigKingBullet 
  {


        public PigKingShotBullet()
        {
            

        }

        protected override void setMoveAction()
        {
            Vector3 vec = bodyCenter;
            float radian = DictionaryConvert.floatValue(_config, "targetRadian");
            float distance = DictionaryConvert.floatValue(_config, "distance");
            Vector3 targetVec = vec + FloatConvert.toV3(radian) * FloatConvert.toMP(distance);
            _config["targetVec"] = targetVec;
            triggerLocus(_config, LocusType.Line);
        }
  }
}
