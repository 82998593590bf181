/*
 * Defines integer layer levels for stacking scene, UI and popup content. Most levels are built
 * from BaseFloor as multiples of 10000 plus an offset. Static field initializers run in textual
 * order, so each level that reads an earlier one sees its final value. Moving a line above the
 * field it reads would make it read 0 instead.
 */
using UnityEngine;

public class Floor  
{
    public static int NodeColorFloor = -10;
    public static int UINodeFloor = 20;             //UI
    public static int UIBatchNodeFloor = 21;        //UIBatchNode
    public static int UIExtraNodeFloor = 22;
    public static int BaseFloor = 10000;
    /// <summary>
    /// FirstFloor is 100000 and each following numbered floor adds 1, so ThirteenthFloor is 100012,
    /// DrawFloor 100013 and DebugDrawFloor 100014. BackParticleFloor and ForeParticleFloor share
    /// the values of EighthFloor and ThirteenthFloor rather than taking their own.
    /// </summary>
    public static int FirstFloor = BaseFloor * 10;
    public static int SecondFloor = FirstFloor + 1;
    public static int ThirdFloor = SecondFloor + 1;
    public static int FourthFloor = ThirdFloor + 1;
    public static int FifthFloor = FourthFloor + 1;
    public static int SixthFloor = FifthFloor + 1;
    public static int SeventhFloor = SixthFloor + 1;
    public static int EighthFloor = SeventhFloor + 1;
    public static int BackParticleFloor = EighthFloor;
    public static int NinthFloor = EighthFloor + 1;
    public static int TenthFloor = NinthFloor + 1;
    public static int EleventhFloor = TenthFloor + 1;
    public static int TwelfthFloor = EleventhFloor + 1;
    public static int ThirteenthFloor = TwelfthFloor + 1;
    public static int ForeParticleFloor = ThirteenthFloor;
    public static int DrawFloor = ThirteenthFloor + 1;
    public static int DebugDrawFloor = DrawFloor + 1;
    /// <summary>
    /// Popup levels grow from 128000 here. PopupZorderCommon is 600000, and PopupZorderResource
    /// adds 11000 to it to give 611000.
    /// </summary>
    public static int PopupZorderBase = BaseFloor * 12 + 8000;
    public static int TouchAnimateLowFloor = BaseFloor * 15;  //游戏内坐标体系点击特效层级
    public static int PopupZorderLowAlert = BaseFloor * 20;//在PopupZorderCommon下的loading
    public static int PopupZorderUserInfo = BaseFloor * 25 + 5000;//充值用户信息界面
    public static int PopupZorderGameStore = BaseFloor * 25 + 6000;//游戏内商店
    public static int PopupZorderSceneParticle = BaseFloor * 25 + 8000 ;//场景粒子引导
    public static int PopupZorderFullScreen = BaseFloor * 51 ;//悬浮窗口全屏广告
    public static int TouchAnimateMidFloor = BaseFloor * 51 + 1000;//界面内点击特效，次高点击特效
    public static int TouchStageFloor = BaseFloor * 51 + 4000;//长按选关层级
    public static int PopupZorderBattle = BaseFloor * 53 + 2000;//SS2引导层级
    public static int PopupZorderCommon = BaseFloor * 60;//通用界面（商店、抽奖）
    public static int PopupZorderResource = PopupZorderCommon + 11000;//货币界面
    public static int PopupZorderEvent = BaseFloor * 70;//活动界面
    public static int PopupZorderAlert = BaseFloor * 76 + 8000;//窗口提示
    public static int PopupZorderTop = BaseFloor * 102 + 4000;//选关界面
    public static int PopupZorderGuide = BaseFloor * 409 + 6000;//引导层
    /// <summary>
    /// A literal, not derived from BaseFloor. 5500000 falls between PopupZorderGuide at 4096000 and
    /// FingerFloor at 6000000.
    /// </summary>
    public static int TouchAnimateFloor = 5500000;  //界面内点击特效，最高点击特效
    public static int FingerFloor = BaseFloor * 600;//手指引导特效层级
    public static int WebLoadingFloor = BaseFloor * 700;//web加载进度条层级
    /// <summary>
    /// The top group is 9999000, 9999200, 9999500 and 9999900, then EotificationFloor at 10000000
    /// above them all.
    /// </summary>
    public static int TopFloor = BaseFloor * 999 + 9000;   //错误提示等最上层级
    public static int FloatingFloor = BaseFloor * 999 + 9200; //悬浮窗口层级
    public static int TransitionLoadingFloor = BaseFloor * 999 + 9500; //缩放img的loading层级
    public static int ErrorAlertFloor = BaseFloor * 999 + 9900;//客户端错误提示层级
    public static int EotificationFloor = BaseFloor * 1000;

}
