/*
 * Picks targets from the boss side, with rules that depend on the caster's side. For a boss
 * caster, the configured limit and the caster's own basic type choose between the caster itself,
 * the minion bosses and the non-minion bosses. Any other caster gets the only boss, or else the
 * nearest active one.
 */
using System.Collections.Generic;
using GameLib;
using UnityEngine;
using QuavoLin;

namespace GamePlay
{
    public class SkillBossTarget : SkillTarget
    {
        /// <summary>
        /// Read from the "target" sub-dictionary. The code compares it only with "minion", and any
        /// other non-null value selects the minion bosses.
        /// </summary>
        private string _limit; //限制Boss类型
        public SkillBossTarget()
        {
        }

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);
            
            Dictionary<string, object> targetConfig = config.dictionaryValue("target", null);
            
            //类型：minion-喽啰;boss
            _limit = targetConfig.stringValue("limit");
        }

        public override List<Unit> getTargets()
        {
            Unit unit = dataSource.skillTargetGetUnit();
            // A unit marked for deletion or without a body yields no targets.
            if (unit.deleteLater || !unit.body)
                return null;

            if (unit.sourceGroup == UnitGroup.Boss)
            {
                if (unit.group == UnitGroup.Boss)
                {
                    Boss boss = unit as Boss;
                    BossType bossType = boss.getBasicType();
                    List<Unit> bosses = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
                    List<Unit> targets = new List<Unit>();
                
                    // A minion caster with limit "minion" targets every non-minion boss; with any
                    // other limit, or none, it targets only itself.
                    if (bossType == BossType.Minion)
                    {
                        if (_limit == "minion")
                        {
                            foreach (Boss u in bosses)
                            {
                                if (u.getBasicType() != BossType.Minion)
                                    targets.Add(u);
                            }
                            return targets;
                        }
                        return new List<Unit>() { unit };
                    }
                    // For a non-minion caster, limit "minion" gives only itself, and any other
                    // non-null limit gives all minions.
                    if (_limit != null)
                    {
                        if (_limit == "minion")
                            return new List<Unit>() { unit };
                        
                        foreach (Boss u in bosses)
                        {
                            if (u.getBasicType() == BossType.Minion)
                                targets.Add(u);
                        }
                        return targets;
                    }
                    foreach (Boss u in bosses)
                    {
                        if (u.getBasicType() == BossType.Minion)
                            targets.Add(u);
                    }
                    // With no limit, minions come first; only when there are none does the list
                    // fall back to the non-minion bosses.
                    if (targets.Count == 0)
                    {
                        foreach (Boss u in bosses)
                        {
                            if (u.getBasicType() != BossType.Minion)
                                targets.Add(u);
                        }
                    }
                    return targets;
                }
                // A unit from the boss side whose own group is not Boss gets the whole boss list,
                // unfiltered.
                return unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
            }

            List<Unit> eBosses = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
            int count = eBosses.Count;
            // A single boss is returned without the active check. With several, the active one
            // whose damage center is nearest wins, and the result is null when none is active or
            // no boss exists.
            if (1 == count) return eBosses;
            else if (count > 1)
            {
                Unit temp = null;
                Vector3 itemCenter = unit.damageCenter;
                float distance = float.MaxValue;
                foreach (Unit u in eBosses)
                {
                    if (!u.activeTarget()) continue;
                    float newDistance = Vector3.Distance(u.damageCenter, itemCenter);
                    if (newDistance < distance)
                    {
                        distance = newDistance;
                        temp = u;
                    }
                }
                if (temp != null) return new List<Unit>{temp};
            }
            return null;
        }
    }
}
