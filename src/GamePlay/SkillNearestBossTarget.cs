/*
 * Picks the bosses nearest to the caster. It copies the boss list, sorts the copy with the virtual
 * sortEnemys, then walks it keeping active bosses within the configured range until the configured
 * count is reached. Subclasses change only the sort order.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;

namespace GamePlay
{
    public class SkillNearestBossTarget : SkillTarget
    {
        /// <summary>
        /// Maximum number of targets; 0 or less means no limit.
        /// </summary>
        private int _count;
        /// <summary>
        /// Maximum ray-cast distance; zero turns the range check off.
        /// </summary>
        private float _range;
        
        public SkillNearestBossTarget()
        {
        }

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);
            
            Dictionary<string, object> targetConfig = config.dictionaryValue("target",null);
            
            _count = targetConfig.intValue("count");
            _range = targetConfig.floatValue("range");
        }

        public override List<Unit> getTargets()
        {
            Unit unit = dataSource.skillTargetGetUnit();
            List<Unit> enemys = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
            //过滤不可攻击的敌人
            List<Unit> targets = new List<Unit>();
            // Sorting a separate list keeps the manager's boss list in its original order.
            targets.AddRange(enemys);
            
            //按距离排序
            sortEnemys(targets, unit);

            Vector3 center = unit.damageCenter;
            List<Unit> result = new List<Unit>();
            
            foreach (Boss unitItem in targets)
            {
                if (!unitItem.activeTarget())
                    continue;
                
                if (!_range.isZero())
                {
                    // The distance comes from a ray cast from the caster's damage center to the
                    // boss's game object, not from center to center.
                    float rayDis = GeometryHelper.rayCast(center, unitItem.gameObject);
                    
                    if (rayDis > _range)
                        continue;
                }

                result.Add(unitItem);
                
                // With count 2 and four bosses in range, the loop stops after the first two in
                // sorted order. Null is returned when nothing qualifies.
                if (_count > 0 && result.Count == _count)
                    break;
            }
            if (result.Count > 0)
                return result;
            return null;
        }

        protected virtual void sortEnemys(List<Unit> enemys, Unit sUnit)
        {
            Vector3 points = sUnit.damageCenter;
            enemys.Sort( (u1, u2)=>
            {
                float d1 = Vector3.Distance(u1.damageCenter, points);
                float d2 = Vector3.Distance(u2.damageCenter, points);
                return d1.CompareTo(d2);
            });
        }
    }
}
