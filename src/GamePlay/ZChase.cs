/*
 * Sends the unit along a Z locus from the config with its angle list mirrored to match the
 * activate flip, adding suicide control and per-frame counter checks.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class ZChase : StageChase
    {
        public override void update(float dt)
        {
            base.update(dt);
            checkCounter(dt);
        }
        protected override void updateChaseParamsFirstTime()
        {
            base.updateChaseParamsFirstTime();
            Dictionary<string, object> copy = _config.copy();
            List<object> angles = _config.objectValue("angle").toList();
            bool flipX = unit.otherData.activateFlipX;
            bool flipY = unit.otherData.activateFlipY;
            List<object> angles_1 = angles;
            // A horizontal flip mirrors each angle as 180 minus it (30 becomes 150); only without
            // it does a vertical flip use 360 minus it (30 becomes 330).
            if (flipX)
            {
                List<object> template_1 = new List<object>();
                foreach (float i in angles)
                {
                    template_1.Add(180.0f - i);
                }
                angles_1 = template_1;
            }else if (flipY)
            {
                List<object> template_1 = new List<object>();
                foreach (float i in angles)
                {
                    template_1.Add(360.0f - i);
                }
                angles_1 = template_1;
            }
            copy["angle"] = angles_1;
            copy["speed"] = _speed;
            copy["continuousUpdate"] = true;
            unit.triggerFixNextFuncLocus(copy, LocusType.Z, false);
            unit.triggerSuicideControl(null);
        }
    }
}
