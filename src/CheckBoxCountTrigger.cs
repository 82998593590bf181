/*
 * Checks whether the player holds enough boxes of one kind: monster eggs when boxType is
 * "monster", and hero piece packs for any other value, including a missing one. The constructor
 * registers no notification. The combined count of types 1 and 2 is compared with the configured
 * count, and one held id is left in ExtraData for the guide step.
 */
using QuavoLin.NotificationCenter;

/// <summary>
/// 检查箱子数量触发器
/// </summary>
public class CheckBoxCountTrigger : GuideTrigger
{

    public const string CheckBoxCountTriggerTypeMonster = "monster";
    public const string CheckBoxCountTriggerTypeHero = "hero";


    public CheckBoxCountTrigger() {
    }

    protected override void CheckTrigger()
    {
        // Counts types 1 and 2 together; for example 1 and 2 held give 3, which passes count 3.
        string boxType = DictionaryConvert.stringValue(GuideData.TriggerConfig, "boxType", null);
        int count = DictionaryConvert.intValue(GuideData.TriggerConfig, "count", 0);
        int totalCount = 0;
        if (boxType == CheckBoxCountTriggerTypeMonster) {
            MonsterEggData firstData = MonsterEggDataHandler.Instance.GetMonsterEggData(1);
            MonsterEggData secData = MonsterEggDataHandler.Instance.GetMonsterEggData(2);
            totalCount = totalCount + firstData.count + secData.count;
            // ExtraData is cleared first, so stale ids never remain; type 1 wins when both are
            // held.
            GuideData.ExtraData.Clear();
            if (firstData.count > 0) {
                GuideData.ExtraData.Add("eggId", firstData.eggId);
            }
            else if (secData.count > 0) {
                GuideData.ExtraData.Add("eggId", secData.eggId);
            }
        }
        else {
            HeroPiecePackData firstData = HeroPiecePackDataHandler.Instance.GetHeroPiecePackData(1);
            HeroPiecePackData secData = HeroPiecePackDataHandler.Instance.GetHeroPiecePackData(2);
            totalCount = totalCount + firstData.count + secData.count;
            GuideData.ExtraData.Clear();
            if (firstData.count > 0) {
                GuideData.ExtraData.Add("packId", firstData.packId);
            }
            else if (secData.count > 0) {
                GuideData.ExtraData.Add("packId", secData.packId);
            }
        }
        Triggered = totalCount >= count;
    }
}
