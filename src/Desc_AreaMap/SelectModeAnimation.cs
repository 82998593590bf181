/*
 * States of the mode-select spin animation, from idle to finished.
 */
namespace Desc_AreaMap
{
    public enum SelectModeAnimation
    {
        playNone = 0,
        playing,        //转动中
        playskiping,    //跳过中
        stoping,        //停止中
        playEnd,        //结束
    }
}
