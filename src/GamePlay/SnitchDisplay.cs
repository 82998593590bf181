/*
 * Makes a boss drop gold as it takes damage and when it dies. startWithUnit clears the boss's Gold
 * resource flag and reads a snitchDisplay config; without one the display is done at once. Each
 * full _getLives of accumulated damage drops _getGold at a random point around the boss, and
 * prepareDeleteUnit spreads the config's death drops in a ring. Both paths are skipped when the
 * unit is marked as a suicide.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class SnitchDisplay : SkillInterval
    {
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            
            var boss = (Boss)this.unit;
            var data = (BossUnitData)boss.unitData;
            if ((data.resourceType & BossResourceType.Gold) > 0) {
                data.resourceType &= ~BossResourceType.Gold;
            }
            var config = DictionaryConvert.dictionaryValue(this.unit.config, "snitchDisplay");
            if (config == null) {
                _normalOver = true;
                return;
            }
            _getGold = DictionaryConvert.intValue(config, "gold");
            // _getLives is healthRate times maxLives, at least 1; 0.05 * 2000 gives 100, and a
            // rate small enough to convert to 0 becomes 1.
            _getLives = ObjectConvert.toInt(DictionaryConvert.floatValue(config, "healthRate") * this.unit.maxLives);
            _getLives = Mathf.Max(_getLives, 1);
            _config = config;
        }

        public override void stop()
        {
            base.stop();
        }

        public override bool isDone()
        {
            return _normalOver;
        }

        public override void triggerDamage(HurtObj obj)
        {
            var suicide = unit.otherData.UnitSuicide;
            if (suicide) {
                return;
            }
            _remainDamage += obj.actualChange;
            // The loop lets one large hit produce several drops: with _getLives 100, a hit of 250
            // gives two drops and carries 50 forward.
            while (_remainDamage >= _getLives) {
                _remainDamage -= _getLives;
                var boss = (Boss)unit;
                var bossPos = boss.position;
                var radius = FloatConvert.toMP(3f);
                var radian = FloatConvert.toWDRandom01(FC.PIX2);
                var dropX = bossPos.x + radius * FloatConvert.toWDRandom01(Mathf.Cos(radian));
                var dropY = bossPos.y + radius * FloatConvert.toWDRandom01(Mathf.Sin(radian));
                // The drop point is written to otherData just before each dropOutGold call.
                boss.otherData.UnitDropResourcePoint = new Vector3(dropX, dropY);
                boss.dropOutGold(_getGold, 0f);
            }
        }

        public override bool prepareDeleteUnit()
        {
            if (unit.otherData.UnitSuicide) {
                return false;
            }
            var death = DictionaryConvert.dictionaryValue(_config, "death");
            if (death == null) {
                return false;
            }
            var count = DictionaryConvert.intValue(death, "count");
            var gold = DictionaryConvert.intValue(death, "gold");
            var duration = DictionaryConvert.floatValue(death, "duration");
            var boss = (Boss)unit;
            var bossPos = boss.position;
            // With count 1 the radius is 0, so the single drop lands on the boss. Otherwise drops
            // are spaced evenly by angle 2π/count times i; with count 4 they fall at 0, 90, 180
            // and 270 degrees.
            var radius = count == 1 ? 0f : FloatConvert.toMP(3f);
            for (var i = 0; i < count; i++) {
                var dropX = bossPos.x + radius * FloatConvert.toWDRandom01(Mathf.Cos(FC.PIX2 / count * i));
                var dropY = bossPos.y + radius * FloatConvert.toWDRandom01(Mathf.Sin(FC.PIX2 / count * i));
                boss.otherData.UnitDropResourcePoint = new Vector3(dropX, dropY);
                boss.dropOutGold(gold, duration);
            }
            // The drop point is reset after the loop; a death config with count 0 drops nothing
            // but still returns true.
            boss.otherData.UnitDropResourcePoint = Vector3.zero;
            return true;
        }

        int _getGold;
        int _getLives;
        float _remainDamage;
        // 是否完全结束，只是主体结束，其他部分会延时结束
        bool _normalOver;
        Dictionary<string, object> _config;
    }
}
