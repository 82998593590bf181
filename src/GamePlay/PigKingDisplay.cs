/*
 * Turns damage on a boss into gold coin drops. startWithUnit clears the boss's Gold resource flag
 * and loads a per-stage gold config, where each entry gives the gold per drop, the damage per drop
 * and a stage reward. triggerDamage carries leftover damage forward, and updateStage drops the
 * reward unless the stage equals the recorded bossStartStage. Without a gold config the display
 * reports done at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class PigKingDisplay : SkillInterval
    {
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            var boss = (Boss)this.unit;
            var unitData = (BossUnitData)boss.unitData;
            if ((unitData.resourceType & BossResourceType.Gold) > 0) {
                unitData.resourceType &= ~BossResourceType.Gold;
            }
            _goldConfig = ObjectConvert.toList(unitData.goldConfig);
            if (_goldConfig == null) {
                // 配置不存在，直接结束
                _normalOver = true;
            }
            _currentDamage = 0f;
            _damage = 0f;
            // The first stage parameters load without a reward.
            updateStageParameter(boss.stage);
        }
            
        public override bool isDone()
        {
            return _normalOver;
        }

        public override void updateStage(int stage)
        {
            base.updateStage(stage);
            var bossStartStage = unit.getOtherInfo("bossStartStage");
            // The reward is skipped only when bossStartStage is set and equals this stage; with a
            // start stage of 2, entering stage 2 gives nothing and stage 3 pays out.
            var reward = !(bossStartStage != null && ObjectConvert.toInt(bossStartStage) == stage);
            updateStageParameter(stage, reward);
        }

        public override void triggerDamage(HurtObj obj)
        {
            var suicide = unit.otherData.UnitSuicide;
            if (suicide) {
                return;
            }
            _currentDamage += obj.actualChange;
            // A zero threshold disables drops. Only one threshold is subtracted per hit, so with a
            // threshold of 100 a hit of 250 gives one drop and carries 150 forward.
            if (_currentDamage < _damage || FloatConvert.isZero(this._damage)) {
                return;
            }
            _currentDamage -= _damage;
            dropOutGold(_gold, "damage");
        }

        void dropOutGold(int gold, string type)
        {
            if (gold == 0) {
                return;
            }
            if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & BattleOption.DamageDisplay) > 0) {
                var goldText = new TextDisplayObject();
                goldText.change = gold;
                goldText.mode = ComputeMode.Add;
                goldText.color = "Yellow";
                unit.skillManager.addTextDisplay(goldText);
            }
            int div;
            string soundName;
            if (type == "stage") {
                div = 7 + IntConvert.toWDRandomIndex(3);
                soundName = "impact2";
            } else {
                div = 2 + IntConvert.toWDRandomIndex(1);
                soundName = "impact1";
            }
            // Coins split the gold by div, and when div reaches 1 the remainder goes into the last
            // coin; gold 11 with div 2 gives coins of 5 and 6, and gold 3 with div 7 gives three
            // coins of 1.
            var coinGold = Mathf.Max(gold / div, 1);
            while (gold > 0) {
                var dropGold = div == 1 ? gold : coinGold;
                var coinConfig = new Dictionary<string, object>();
                coinConfig["gold"] = dropGold;
                coinConfig["sourceUnit"] = unit;
                coinConfig["stayTime"] = 0;
                // The locus value cycles from 1 to 6 across all drops of this display.
                coinConfig["locus"] = _locusIndex % 6 + 1;
                coinConfig["point"] = unit.position;
                unit.baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, "PigKingGoldCoin", coinConfig);
                _locusIndex++;
                gold -= dropGold;
                div--;
            }
            var sa = cacheMgr.getSkeletonAnimationForKey("eft_impact_3");
            unit.sa.addChild(sa);
            sa.runRemoveActionByAnimation(soundName);
        }

        void updateStageParameter(int stage, bool reward = false)
        {
            // Stages are 1-based, so stage 1 reads entry 0 of the gold config.
            var config = ListConvert.dictionaryValue(_goldConfig, stage - 1);
            _gold = DictionaryConvert.intValue(config, "count");
            _damage = DictionaryConvert.floatValue(config, "damage");
            if (reward) {
                var rewardGold = DictionaryConvert.intValue(config, "reward");
                dropOutGold(rewardGold, "stage");
            }
        }
        
        List<object> _goldConfig;
        bool _normalOver;
        int _gold;
        float _damage;
        float _currentDamage;
        int _locusIndex;
    }
}
