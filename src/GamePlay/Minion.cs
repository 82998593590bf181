/*
 * A hall boss that turns off blood UI updates after the base Awake has run.
 */
using UnityEngine;

namespace GamePlay
{
    public class Minion : HallBoss
    {
        protected override void Awake()
        {
            base.Awake();
            _needUpdateBloodUI = false;
        }
    }
}
