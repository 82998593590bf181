/*
 * Points the guide gesture at the explore button on the area map and freezes scrolling of the
 * map's area list while the gesture is shown. The window is kept in MainView so StepComplete and
 * StepEnd can turn the list's touch effect back on. If the window was missing, MainView stays null
 * and the reset is skipped.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class SelectShipExploreButtonStep : NPCGuideStep {
    private AreaMapWindow MainView;

    public SelectShipExploreButtonStep() : base() {

    }

    public override void StepProcess() {
        base.StepProcess();
        AreaMapWindow window = this.GetTopWindow<AreaMapWindow>();
        if(window == null) {
            this.StepEnd();
            return;
        }

        Desc_AreaMap.AreaMapNode node = window.GetAreaMapNode();
        GObject btn = node.m_exploreButton;

        this.SetGestures(btn,btn,null);

        this.MainView = window;
        GList glist = window.AreasList;
        if(this.CheckListHadScrollPane(glist) ) {
            glist.scrollPane.touchEffect = false;
        }
    }

    private void RestListTouchEffect() {
        if(this.MainView != null) {
            GList glist = this.MainView.AreasList;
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
