/*
 * A non-assailable minion that reports its unit type as Prop and its origin layer as the Boss
 * layer.
 */
using UnityEngine;

namespace GamePlay
{
    public class PropBoss : Minion
    {
        public override string unitType
        {
            get
            {
                return "Prop";
            }
        }

        public override UnitLayer originLayer
        {
            get
            {
                return UnitLayer.Boss;
            }
        }

        public override bool assailable
        {
            get
            {
                return false;
            }
        }
    }
}
