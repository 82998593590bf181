/*
 * Declares parameterless delegates for the start and end of an area map unlock, and delegates
 * taking a mode string for unlocking a mode and its star, plus a three-value status for the mode
 * button animation.
 */
using UnityEngine;
using Desc_Ads;

namespace Desc_AreaMap
{
    public delegate void AreaMapUnlockBegin();
    public delegate void AreaMapUnlockEnd();
    public delegate void AreaMapUnlockMode(string mode);
    public delegate void AreaMapUnlockModeStar(string mode);

    public enum ModeButtonAnimationStatus
    {
        None = 0,
        CooldownEnd,//CD结束，开始动画
        CanOpen,//动画结束，显示开始
    }
}
