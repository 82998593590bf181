/*
 * Holds a score object and a list of robot indexes; the constructor sets neither.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class StageScoreObject
    {
        public BossStageScoreObject scoreObj;
        public List<object> robotIndexes;

        public StageScoreObject ()
        {
        }
    }
}
