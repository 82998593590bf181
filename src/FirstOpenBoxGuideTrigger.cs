/*
 * Fires while the player holds at least one egg of the configured eggId and that egg's openCount
 * has not passed the configured openBoxCount. The egg id is then left in ExtraData.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirstOpenBoxGuideTrigger : GuideTrigger
{
    public FirstOpenBoxGuideTrigger()
    {
    }

    protected override void CheckTrigger()
    {
        int eggId = DictionaryConvert.intValue<string, object>(this.GuideData.TriggerConfig, "eggId");
        int openCount = DictionaryConvert.intValue<string, object>(this.GuideData.TriggerConfig, "openBoxCount");

        MonsterEggData eggData = DataHandler<MonsterEggDataHandler, Dictionary<string, object>>.Instance.GetMonsterEggData(eggId);

        // An egg count of 0 or less blocks this guide, since there is no egg to open.
        if (eggData.count <= 0)
        {
            Triggered = false;
        }
        else
        {
            // The bound is inclusive: with openBoxCount 1, an openCount of 0 or 1 fires and 2 does
            // not.
            if (eggData.openCount > openCount)
            {
                Triggered = false;
            }
            else
            {
                Triggered = true;

                this.GuideData.ExtraData.Clear();
                this.GuideData.ExtraData.Add("eggId", eggId);
            }
        }
    }
}
