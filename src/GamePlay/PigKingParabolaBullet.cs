/*
 * Builds a declining-parabola path for the pig king bullet. The landing point lies length ×
 * space-box width ahead of the source unit's body, in the direction its scaleX points, at the
 * source's height. The vertex sits halfway across horizontally and distance × space-box height
 * above the start.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using GameLib;

namespace GamePlay
{
  public class PigKingParabolaBullet: PigKingBullet 
  {


        public PigKingParabolaBullet()
        {
            

        }

        protected override void setMoveAction()
        {

            float temp = sourceUnit.node.scaleX / Mathf.Abs(sourceUnit.node.scaleX);
            BattleData bd = baseNode.baseData as BattleData;
            Rect rect = bd.spaceBox;
            Vector3 startVec = bodyCenter;
            Vector3 targetVec1 = sourceUnit.bodyCenter;

            float width = DictionaryConvert.floatValue(_config, "length") * rect.width;
            float height = DictionaryConvert.floatValue(_config, "distance") * rect.height;
            // Example: source at x 0 with positive scaleX, length 0.5 and box width 20 gives
            // landing x 10, and a start x of 0 gives vertex x 5.
            float x = targetVec1.x + temp * width;
            float y = targetVec1.y;
            float vertexX = (startVec.x + x) * 0.5f;
            float vertexY = startVec.y + height;
            _config["radian"] = FC.PI_2;
            _config["startVec"] = startVec;
            _config["vertex"] = new Vector3(vertexX, vertexY);
            _config["targetVec"] = new Vector3(x, y);

            triggerLocus(_config, LocusType.DecliningParabolaLocus);
        }
  }

}
