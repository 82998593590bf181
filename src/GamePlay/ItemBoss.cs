/*
 * A minion that reports itself as never assailable.
 */
using UnityEngine;

namespace GamePlay
{
    public class ItemBoss : Minion
    {
        public override bool assailable
        {
            get
            {
                return false;
            }
        }
    }
}
