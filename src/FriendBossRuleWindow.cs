/*
 * Rules popup that only names its package and component and turns on background blur.
 */
using UnityEngine;

public class FriendBossRuleWindow : PopupWindow {

    public FriendBossRuleWindow() : base() {
        PackageName = "Desc_FriendBoss";
        ResourceName = "FriendBossRuleMainNode";

        HadTopUI = false;
        HadGaussianBlur = true;
    }
}
