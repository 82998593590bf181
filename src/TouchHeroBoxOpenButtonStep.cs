/*
 * Points the gesture at the open button of a hero pack box, chosen by the packId in ExtraData, and
 * freezes scrolling of the hero list in the meantime. MainView is set only once a gesture is
 * placed, so StepComplete and StepEnd re-enable the list's touch effect only when it was turned
 * off.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class TouchHeroBoxOpenButtonStep : NPCGuideStep {
    private HeroMonsterComponentWindow MainView;

    public TouchHeroBoxOpenButtonStep() : base() {

    }

    public override void StepProcess() {
        base.StepProcess();
        HeroMonsterComponentWindow window = this.GetTopWindow<HeroMonsterComponentWindow>();
        int packId = this.GuideData.ExtraData.intValue("packId",0);
        // The ternary skips the pack lookup when the window is null. A null window, a packId of 0
        // or no matching node all end the step.
        Desc_EduHeroMonster.HeroMonsterItemNode node = window != null ? window.GetHeroPackItem(packId) : null;
        if(window == null || packId == 0 || node == null) {
            this.StepEnd();
            return;
        }
        GObject btn = node.BoxNode.m_button;

        this.SetGestures(btn, btn, null);

        this.MainView = window;
        GList glist = window.MainNode.m_heroMainNode.m_listNode;
        if(this.CheckListHadScrollPane(glist) ) {
            glist.scrollPane.touchEffect = false;
        }
    }

    private void RestListTouchEffect() {
        if(this.MainView != null) {
            GList glist = this.MainView.MainNode.m_heroMainNode.m_listNode;
            if(this.CheckListHadScrollPane(glist) ) {
                glist.scrollPane.touchEffect = true;
            }
        }
    }

    public override void StepComplete() {
        RestListTouchEffect();
        base.StepComplete();
    }

    public override void StepEnd() {
        RestListTouchEffect();

        base.StepEnd();
    }
}
