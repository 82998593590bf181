using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// 加载特效的状态
    /// </summary>
    public enum ActivateStatus
    {
        /// <summary>
        /// Members without an explicit value count up from the last explicit one, so None is 0 and
        /// Over is 3 here; this holds for every status list in this file.
        /// </summary>
        None = 0,
        Prepare,        //准备状态
        Animate,        //正常状态
        Over            //结束状态
    }

    /// <summary>
    /// 导弹状态
    /// </summary>
    enum AimMissileStatus
    {
        /// <summary>
        /// None is 0, so a status field that was never assigned reads as None.
        /// </summary>
        None = 0,
        Prepare,        //准备状态
        Animate,        //正常状态
        Cooldown        //冷却时间
    }

    /// <summary>
    /// 箭兔一技能状态
    /// </summary>
    enum ArcherFirstSkillStatus
    {
        /// <summary>
        /// Wait and WaitOver sit between Stay and Over, so code comparing these values by order
        /// sees them as later than Stay.
        /// </summary>
        None = 0,
        Prepare,        //准备状态
        Stay,           //显示状态
        Wait,           //等待
        WaitOver,       //等待结束
        Over            //结束状态
    }

    /// <summary>
    /// 箭兔反弹子弹
    /// </summary>
    enum ArcherReboundBulletStatus
    {
        None = 0,
        Move,           //移动状态
        Over            //结束状态
    }

    /// <summary>
    /// 保加获取吸收类型
    /// </summary>
    public enum AttractType
    {
        /// <summary>
        /// Members are single bits and can be combined with OR, for example Resource | Energy is 5;
        /// there is no Flags attribute, so ToString on a combination prints a number.
        /// </summary>
        None = 0,
        Resource = 1 << 0,
        Monster = 1 << 1,
        Energy = 1 << 2,
    }

    /// <summary>
    /// 枯叶鸟一技能状态
    /// </summary>
    enum BambooHatFirstSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        StayOver,       //保持结束
        Over            //结束状态
    }

    /// <summary>
    /// 枯叶鸟镜像子弹状态
    /// </summary>
    enum BambooHatMirrorBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Show,           //显示状态
        Move,           //移动状态
        Stay,           //保持状态
        Over,           //结束状态
    }

    /// <summary>
    /// 枯叶鸟保护罩状态
    /// </summary>
    enum BambooHatProtectBulletStatus
    {
        None = 0,
        Stay,           //保持状态
        Over            //结束状态
    }

    /// <summary>
    /// 枯叶鸟二技能状态
    /// </summary>
    enum BambooHatSecondSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        StayOver,       //保持结束
        Over            //结束状态
    }

    /// <summary>
    /// 包子三技能状态
    /// </summary>
    enum BambooHatThirdSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        StayOver,       //保持结束
        Over            //结束状态
    }

    /// <summary>
    /// 战斗敌人集体状态
    /// </summary>
    enum BattleEnemyUpdateHealthType
    {
        None = 0,
        Rate,       //比例伤害
        DPS,        //每秒伤害
    }

    /// <summary>
    /// 战斗状态
    /// </summary>
    public enum BattleStatus
    {
        /// <summary>
        /// The phases run in declaration order from Start as 1 to Over as 6; inserting a member
        /// shifts all later values.
        /// </summary>
        None = 0,
        Start,          //开始战斗状态
        Progress,       //战斗过程状态
        PrepareStop,    //停止准备状态
        Stop,           //停止战斗状态
        StopOver,       //停止战斗结束状态
        Over,           //结束战斗状态
    }

    /// <summary>
    /// 导致战斗停止的原因
    /// </summary>
    public enum BattleStopCause
    {
        /// <summary>
        /// None is 1, not 0, so a zeroed BattleStopCause matches no member, and a test for None has
        /// to check bit 0.
        /// </summary>
        None = 1 << 0, 
        Default = 1 << 1,
        /// <summary>
        /// Causes are separate bits, so more than one can be set at once, for example HeroDie |
        /// BossDie is 12.
        /// </summary>
        HeroDie = 1 << 2,
        BossDie = 1 << 3,
    }

    /// <summary>
    /// 北极熊狂怒子弹
    /// </summary>
    enum BearWhiteBulletStatus
    {
        None = 0,
        Move,           //移动状态
        Rotation,       //转动状态
        CreateBomb,     //创建爆炸状态
        Bomb,           //爆炸状态
        Over            //结束状态
    }

    /// <summary>
    /// 北极熊三技能子弹
    /// </summary>
    enum BearWhiteRoarBulletStatus
    {
        None = 0,
        Bomb,           //爆炸状态
        Over            //结束状态
    }

    /// <summary>
    /// 小鸟相关方法
    /// </summary>
    enum BirdLocation
    {
        /// <summary>
        /// Top is 0 and is the default value; there is no None member in this list.
        /// </summary>
        Top,            //上方
        Bottom,         //下方
        Right,          //右方
    }

    /// <summary>
    /// 眨眼追击状态
    /// </summary>
    enum BlinkChaseStatus
    {
        /// <summary>
        /// None is the first member, so it is 0 without an explicit value.
        /// </summary>
        None,
        Disappear,      //消失状态
        Stay,           //保持状态
        Appear,         //出现状态
    }

    /// <summary>
    /// 赛车手一技能状态
    /// </summary>
    enum BoarFirstSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        StayOver,       //保持结束
        Over            //结束状态
    }

    /// <summary>
    /// 赛车手二技能状态
    /// </summary>
    enum BoarSecondSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Wait,           //等待状态
        WaitOver,       //等待结束
        Over            //结束状态
    }

    /// <summary>
    /// 赛车手三技能状态
    /// </summary>
    enum BoarThirdSkillStatus
    {
        /// <summary>
        /// This list ends at Stay, with no StayOver or Over member as in the other skill lists.
        /// </summary>
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
    }


    /// <summary>
    /// Boss追击结束类型
    /// </summary>
    public enum BossChaseOverType
    {
        /// <summary>
        /// Values are explicit, so numbers stored in config keep mapping to the same end type; None
        /// is 0 and is also the default.
        /// </summary>
        None = 0,  //移动距离
        Counter = 1,  //数量统计
        Transform = 2,  //变身保持
        Other = 3,  //自己结束
    }

    /// <summary>
    /// boss追击资源
    /// </summary>
    enum BossResourceDisplayType
    {
        /// <summary>
        /// None is bit 0 with value 1, so the zero value is not a member here either.
        /// </summary>
        None = 1 << 0, 
        Gold = 1 << 1,
    }

    /// <summary>
    /// 宝箱道具技能状态
    /// </summary>
    public enum BoxItemSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Over            //结束状态
    }

    /// <summary>
    /// 兔子二技能状态
    /// </summary>
    enum BuffSkill2Status
    {
        None = 0,
        AttackPrepare,  //攻击准备状态
        Attack,         //攻击状态
        AttackOver,     //攻击结束状态
    }

    /// <summary>
    /// 大蜜五技能状态
    /// </summary>
    enum BuffSkill5Status
    {
        None = 0,
        Stay,           //保持状态
        Over,           //结束状态
    }

    /// <summary>
    /// 角色技能状态
    /// </summary>
    public enum BuffSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Over            //结束状态
    }

    /// <summary>
    /// 爆破炸弹状态
    /// </summary>
    enum BurstBoomStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
    }

    /// <summary>
    /// 技能特效类型
    /// </summary>
    enum CastEffectStatus
    {
        None = 0,
        Prepare,        //准备状态
        Animate,        //正常状态
        Forever,        //永久保持
        Over            //结束保持
    }

    /// <summary>
    /// 改变角色规则状态
    /// </summary>
    public enum ChangeHeroRuleState
    {
        None = 0,
        Ship,           //飞船状态
        Hero,           //角色状态 
    }

    /// <summary>
    /// 改变角色状态2
    /// </summary>
    public enum ChangeHeroRuleStatus
    {
        None = 0,       
        Normal,         //普通状态
        Relay,          //接力状态
    }

    /// <summary>
    /// 转换图块类型
    /// </summary>
    public enum ChangeShapeType
    {
        /// <summary>
        /// All is 0, so an unset shape type means both directions.
        /// </summary>
        All = 0,
        Horizontal = 1,
        Vertical = 2,
    }

    /// <summary>
    /// 公主一技能状态
    /// </summary>
    enum ChefFirstSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        StayOver,       //保持结束
        Over            //结束状态
    }

    /// <summary>
    /// 公主二技能状态
    /// </summary>
    enum ChefSecondSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Wait,           //等待状态
        WaitOver,       //等待结束
        Over            //结束状态
    }

    /// <summary>
    /// 公主阳光子弹
    /// </summary>
    enum ChefSunlightBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Rotate,         //旋转状态
        Over            //改变状态
    }

    /// <summary>
    /// 公主三技能状态
    /// </summary>
    enum ChefThirdSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        StayOver,       //保持结束
        Over            //结束状态
    }

    /// <summary>
    /// 碰撞处理的状态
    /// </summary>
    public enum CombinerOverStatus
    {
        None = 0,
        Prepare,                    //准备状态
        CombinerRetransform,        //获取道具变换
        CombinerHeroEffect,         //角色特效+摇晃
        CombinerDisappear,          //道具消失
        Over,
    }

    /// <summary>
    /// 计算模式
    /// </summary>
    public enum ComputeMode
    {
        /// <summary>
        /// Add is 0, so an unset mode adds.
        /// </summary>
        Add = 0,
        Sub = 1,
        Mul = 2,
        Div = 3,
    }

    /// <summary>
    /// Every option is a separate bit from 1 to 128, so the eight options fit in one byte when
    /// combined, and None is 1 rather than 0.
    /// </summary>
    enum ControlOption
    {
        None = 1 << 0,
        Delay = 1 << 1,
        Health = 1 << 2,
        DelayCount = 1 << 3,
        HitCount = 1 << 4,
        CounterCount = 1 << 5,
        MoveCount = 1 << 6,
        Damage = 1 << 7,
    }

    /// <summary>
    /// 跨环追击的追击协议
    /// </summary>
    public interface CrossCircleLocusProtocol
    : LocusProtocol
    {
        /// <summary>
        /// 追击轨迹状态
        /// </summary>
        void crossCircleLocusUpdateChase(float dt);

        /// <summary>
        /// 快捷方法,追击轨迹
        /// </summary>
        void crossCircleLocusUpdateStatus(CrossCircleLocusStatus status);

        /// <summary>
        /// 快捷方法,追击轨迹
        /// </summary>
        void crossCircleLocusUpdateCount();
    }

    /// <summary>
    /// 跨环追击状态
    /// </summary>
    public enum CrossCircleLocusStatus
    {
        /// <summary>
        /// Stages run from Prepare as 1 to Leave as 8, and code comparing stages by order depends
        /// on this sequence.
        /// </summary>
        None = 0,
        Prepare,        //准备状态
        DecelerateIn,   //前置减速缩小
        Chase,          //正常随机追击状态
        AttackPrepare,  //攻击准备状态
        Attack,         //攻击状态
        AttackOver,     //攻击结束状态
        AccelerateOut,  //加速扩大
        Leave,          //离开状态
    }

    /// <summary>
    /// 跨环追击的状态
    /// </summary>
    enum CrossCirclePath
    {
        /// <summary>
        /// Path stages are kept apart from CrossCircleLocusStatus; the two lists do not line up
        /// value for value.
        /// </summary>
        None = 0,
        In,
        DecelerateIn,
        OutCircle,
        InCircle,
        AccelerateOut,
        Out,
    }


    /// <summary>
    /// 达达鼠怪物的特效播放状态
    /// </summary>
    enum DaddyRatNodeStatus
    {
        None = 0,
        Prepare,        //准备状态
        Animate,        //正常状态
        Effect,          //燃烧状态
        Rotate,         //旋转状态
        Over            //不显示状态
    }

    /// <summary>
    /// 相杀相生移动对象的方向
    /// </summary>
    public enum DailyPVPRuleMoveObjectDirection
    {
        /// <summary>
        /// None is 0, so an unset direction is neither Left nor Right.
        /// </summary>
        None = 0,
        Left,
        Right,
    }

    /// <summary>
    /// 相杀相生移动对象状态
    /// </summary>
    public enum DailyPVPRuleMoveObjectStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Over            //结束状态
    }

    /// <summary>
    /// 相杀相生规则,飘字对象规则
    /// </summary>
    enum DailyPVPRuleShowObjectStatus
    {
        /// <summary>
        /// PausePrepare, Pause and Resume come between Stay and Over, giving values 3 to 5.
        /// </summary>
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        PausePrepare,   //暂停阶段
        Pause,          //暂停状态
        Resume,         //恢复状态
        Over            //结束状态
    }

    /// <summary>
    /// 伤害对象的代理
    /// </summary>
    public interface DamageObjectDelegate
    {
        /// <summary>
        /// Implementations answer canUpdateDamage first, and the contact checks then decide which
        /// units take damage.
        /// </summary>
        bool canUpdateDamage();

        bool checkContact(Contact contact);

        bool checkContactUnit(Unit unit);

        void beginContactBySingle(Contact contact);

        void addDamageUnit(DamageUnitObject parameters);

        void removeDamageUnit(DamageUnitObject parameters);

        void triggerTargetDamage(Unit unit);

        void triggerTargetDamageByParameters(Unit unit, DamageUnitObject parameters);

        void triggerTargetDamageByContact(Unit unit, Contact contact);

        void updateMultipleTimes(float dt);
    }

    /// <summary>
    /// 死神区域子弹
    /// </summary>
    public enum DeathGodAreaBulletStatus
    {
        None = 0,
        Move,           //移动状态
        Stay,           //保持状态
        Split,          //分裂状态
        Back,           //返回状态
    }

    /// <summary>
    /// 死神三技能子弹
    /// </summary>
    enum DeathGodRoarBulletStatus
    {
        None = 0,
        Bomb,           //爆炸状态
        Over            //结束状态
    }

    /// <summary>
    /// 死亡换位标记
    /// </summary>
    enum DeathStatus
    {
        None = 0,
        Prepare,        //准备状态
        Animate,        //正常状态
    }

    /// <summary>
    /// 延迟更新事件
    /// </summary>
    public delegate void DelayUpdateEvent();

    /// <summary>
    /// 刷子针管动画状态
    /// </summary>
    enum DishwasherAimBulletAnimeStatus
    {
        /// <summary>
        /// Animate1 is 1 and Animate2 is 2.
        /// </summary>
        None = 0,
        Animate1,       //移动动画
        Animate2        //变身动画
    }

    /// <summary>
    /// 刷子针管子弹
    /// </summary>
    enum DishwasherAimBulletStatus
    {
        None = 0,
        Move,           //移动状态
        Stay,           //保持状态
    }

    /// <summary>
    /// 刷子一技能状态
    /// </summary>
    enum DishwasherFirstSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //显示状态
        Wait,           //等待
        WaitOver,       //等待结束
        Over            //结束状态
    }

    /// <summary>
    /// 刷子二技能状态
    /// </summary>
    enum DishwasherSecondSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //显示状态
        Wait,           //等待
        WaitOver,       //等待结束
        Over            //结束状态
    }

    /// <summary>
    /// 刷子阳光子弹
    /// </summary>
    enum DishwasherSunlightBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Over            //改变状态
    }

    /// <summary>
    /// 小恐龙动画状态
    /// </summary>
    enum DrumstickDisplayStatus
    {
        None = 0,
        Hold1,          //拿锤子
        Hold2,          //拿苹果
        Hold3,          //拿啃的苹果
        Cure,           //治疗
        Discard,        //丢弃苹果
        Angry,          //愤怒
        Over,           //生气
    }

    /// <summary>
    /// 电球发射物状态
    /// </summary>
    enum ElectricBallStrikeBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Attack,         //攻击状态
        AttackOver,     //攻击结束
        Over,           //结束状态
    }

    /// <summary>
    /// 电球发射器状态
    /// </summary>
    public enum ElectricBallStrikeNodeStatus
    {
        None = 0,
        Prepare,        //准备状态
        Attack,         //攻击状态
        AttackOver,     //攻击结束
        Over,           //结束状态
    }

    /// <summary>
    /// 电光显示动画
    /// </summary>
    enum ElectricDisplayStatus
    {
        None = 0,
        Animate,        //正常状态
        Over            //结束状态
    }

    /// <summary>
    /// 敌人出场规则状态
    /// </summary>
    enum EnemyRuleStatus
    {
        /// <summary>
        /// Each scene has Start, steady and Stop values in that order, three per scene, from Sprint
        /// at 1 to Reward at 9.
        /// </summary>
        None = 0,
        SprintStart,
        Sprint,
        SprintStop,
        NormalStart,
        Normal,
        NormalStop,
        RewardStart,
        Reward,
        RewardStop
    }

    /// <summary>
    /// Values are explicit, so a scene type stored as a number keeps its meaning if members are
    /// reordered.
    /// </summary>
    public enum EnemySceneType
    {
        None = 0,
        Normal = 1,
        Reward = 2,
        Sprint = 3,
    }

    /// <summary>
    /// 能量球的状态
    /// </summary>
    enum EnergyStatus
    {
        None = 0,
        Powerup,        //变身状态
        Change,         //改变状态
        Normal,         //普通状态
    }

    /// <summary>
    /// 交换离开追击状态
    /// </summary>
    enum ExchangeLeaveChaseStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
    }

    /// <summary>
    /// 交换轨迹移动状态
    /// </summary>
    enum ExchangeLocusStatus
    {
        None = 0,
        Move,           //移动状态
        Stay,           //保持状态
    }

    /// <summary>
    /// 游戏失败显示动画
    /// </summary>
    enum FailStatus
    {
        None = 0,
        Prepare,        //准备状态
        Fail,           //正常状态
        Over            //结束状态
    }

    /// <summary>
    /// None is 0, Float is 1 and Move is 2.
    /// </summary>
    enum FlyFollowLocusStatus
    {
        None = 0,
        Float,
        Move,
    }

    /// <summary>
    /// 青蛙激活子弹
    /// </summary>
    enum FrogActivateBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Over            //结束状态
    }

    /// <summary>
    /// 青蛙瞄准子弹
    /// </summary>
    enum FrogAimBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Move,           //移动状态
    }

    /// <summary>
    /// 青蛙一技能状态
    /// </summary>
    enum FrogFirstSkillStatus
    {
        None = 0,
        Stay,           //保持状态
        StayOver,       //保持结束
    }

    /// <summary>
    /// 青蛙二技能状态
    /// </summary>
    enum FrogSecondSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Wait,           //保持状态
        WaitOver,       //等待结束
        Over            //结束状态
    }

    /// <summary>
    /// 青蛙三技能状态
    /// </summary>
    enum FrogThirdSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        StayOver,       //保持结束
        Over            //结束状态
    }

    /// <summary>
    /// A sync move is reported as Start, then any number of move calls, then End; only Start and
    /// move carry a vector.
    /// </summary>
    public interface GCSyncMoveDelegate
    {
        void GCSyncMoveStart(Vector3 vector);

        void GCSyncMove(Vector3 vector);

        void GCSyncMoveEnd();
    }

    public interface GCSyncPauseDelegate
    {
        void GCSyncTouchButtonPause();
    }

    public interface GCSyncTouchDelegate
    {
        void GCSyncTouchButtonA();
        void GCSyncTouchButtonB();
    }

    /// <summary>
    /// 掌机一技能状态
    /// </summary>
    public enum GameBoyFirstSkillStatus
    {
        /// <summary>
        /// Fail is 1 and comes before Prepare, so Prepare here is 2, unlike the other skill lists
        /// where Prepare is 1.
        /// </summary>
        None = 0,
        Fail,           //失败状态（）
        Prepare,        //准备状态
        Stay,           //保持状态
        StayOver,       //保持结束
        Over            //结束状态
    }

    /// <summary>
    /// 礼物盒弹射激活状态
    /// </summary>
    enum GiftBoxActivatePrepareStatus
    {
        None = 0,
        BirdIn,         //小鸟出现
        Drop            //宝箱下降
    }

    /// <summary>
    /// 礼物盒状态描述
    /// </summary>
    enum GiftBoxStatus
    {
        None = 0,
        Open,           //打开
        Drop,           //掉落
        Over            //结束
    }

    /// <summary>
    /// 目标奖励的物体状态描述
    /// </summary>
    public enum GoalRewardStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Over            //结束状态
    }

    /// <summary>
    /// 目标奖励表现
    /// </summary>
    enum GoalShowStatus
    {
        None = 0,
        Stay,
        PausePrepare,   //暂停阶段
        Pause,          //暂停状态
        Resume,         //恢复状态
        Over
    }

    /// <summary>
    /// 触发状态
    /// </summary>
    public enum GoalTriggerStatus
    {
        /// <summary>
        /// Check is the only value besides None.
        /// </summary>
        None = 0,
        Check,          //序列的状态
    }

    /// <summary>
    /// 网格轨迹状态
    /// </summary>
    public enum GridLocusStatus
    {
        None = 0,
        Prepare,        //准备状态
        Check,
        Move,
        Stay,
        Over,
    }

    /// <summary>
    /// 公主阳光子弹
    /// </summary>
    enum HelperSunlightBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Rotate,         //旋转状态
        Over            //改变状态
    }

    /// <summary>
    /// 英雄激活状态
    /// </summary>
    enum HeroActivateStatus
    {
        None = 0,
        Prepare,        //准备状态
        Animate,        //正常状态
        Over            //结束状态
    }

    /// <summary>
    /// Attack has the fixed value 1096, so it does not start at 0 like the other lists.
    /// </summary>
    enum HeroAnimateTag
    {
        Attack = 1096
    }

    /// <summary>
    /// 英雄攻击子弹的代理
    /// </summary>
    public interface HeroAttackManagerDelegate
    {
        /// <summary>
        /// Bullet settings are passed as a string-keyed dictionary, so a misspelled key is only
        /// noticed when the value is looked up.
        /// </summary>
        void createBulletWithConfig(Dictionary<string, object> parameters);

        Dictionary<string, object> getBaseAttackConfig(string key);

        HeroBulletPostionObject getBulletPositionConfig(HeroAttackInstance instance);

        void createGunFire(HeroBulletData bulletData);

        /// <summary>
        /// 获取当前目标
        /// </summary>
        List<Unit> getCurrentTarget(string target);
    }

    /// <summary>
    /// 英雄攻击状态
    /// </summary>
    enum HeroAttackStatus
    {
        None = 0,
        Prepare,        //准备状态
        Attack,         //正常状态
        AttackOver,     //攻击结束
        Over            //结束状态
    }

    /// <summary>
    /// 兔子四技能子弹状态
    /// </summary>
    enum HeroBuffSkill7BombBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Animate,        //正常状态
        AttackOver,     //攻击结束
        Over            //结束状态
    }

    /// <summary>
    /// 英雄子弹相关代理
    /// </summary>
    public interface HeroBulletDataDelegate
    {
        void addAttackInstance(HeroAttackInstance instance);
    }

    /// <summary>
    /// 英雄携带状态
    /// </summary>
    enum HeroCarryStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Over            //结束状态
    }

    /// <summary>
    /// 英雄链条子弹状态
    /// </summary>
    enum HeroChainBulletStatus
    {
        None = 0,
        Attack,         //攻击状态
        Over            //结束状态
    }


    /// <summary>
    /// 英雄清除炸弹状态
    /// </summary>
    enum HeroCleanBulletStatus
    {
        None = 0,
        Bomb,           //爆炸状态
        Over            //结束状态
    }

    /// <summary>
    /// 失败动画状态
    /// </summary>
    enum HeroDefeatedStatus
    {
        None = 0,
        Prepare,        //准备状态
        Anime,          //正常状态
        Over            //结束状态
    }

    /// <summary>
    /// 英雄技能状态
    /// </summary>
    enum HeroDieStatus
    {
        /// <summary>
        /// The death animation runs through four stages, Animate to Animate3, with values 2 to 5.
        /// </summary>
        None = 0,
        Prepare,        //准备状态
        Animate,        //英雄死亡动画
        Animate1,       //英雄死亡动画
        Animate2,       //英雄死亡动画
        Animate3,       //英雄死亡动画
        Over            //结束状态
    }

    /// <summary>
    /// 英雄骰子子弹扫描状态
    /// </summary>
    enum HeroDogBulletScanStatus
    {
        None = 0,
        Prepare,        //准备状态
        Scan,           //保持状态
        Disappear,      //消失状态
        Over            //结束状态
    }

    /// <summary>
    /// 英雄骰子子弹状态
    /// </summary>
    enum HeroDogBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Move,           //正常状态
        Stop,           //停止移动
        Bomb,           //爆炸啊
        BombEffect,     //爆炸特效
        Over            //结束状态
    }

    /// <summary>
    /// 英雄技能收回状态
    /// </summary>
    enum HeroFailStatus
    {
        None = 0,
        Anime,          //动画状态
        Over            //结束状态
    }

    /// <summary>
    /// Steps take the values 0 to 3; FirstStep and LastStep are aliases of Up and DownReverse, so a
    /// loop from FirstStep to LastStep covers all four.
    /// </summary>
    enum HeroFlyFloatStep
    {
        Up = 0,
        UpReverse = 1,
        Down = 2,
        DownReverse = 3,

        /// <summary>
        /// Aliases share values with existing members, so ToString on 0 may give either Up or
        /// FirstStep.
        /// </summary>
        FirstStep = Up,
        LastStep = DownReverse
    }

    /// <summary>
    /// 青蛙一技能状态
    /// </summary>
    enum HeroFrogStatus
    {
        None = 0,
        Prepare,        //准备状态
        Change,         //下降状态
        Animate,        //正常状态
        AnimateOver,    //结束状态
        Over            //结束状态
    }

    /// <summary>
    /// 飞机燃料状态
    /// </summary>
    enum HeroFuelStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        Over            //结束状态
    }

    /// <summary>
    /// 激光子弹状态
    /// </summary>
    public enum HeroLaserBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Attack,         //攻击状态
        Over            //结束状态
    }

    /// <summary>
    /// 英雄叶子技能子弹状态
    /// </summary>
    enum HeroLeafBulletHurtStatus
    {
        None = 0,
        Stay,           //停留状态
        Hurt,           //扣血状态
    }

    /// <summary>
    /// 英雄叶子子弹状态
    /// </summary>
    enum HeroLeafBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Walk,           //行走状态
        WalkToHold,     //停泊状态
        Stay,           //停留状态
        Over            //结束状态
    }

    /// <summary>
    /// 跨屏轰炸子弹状态
    /// </summary>
    enum HeroSatelliteStrikeBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Ready,          //准备降落
        Stay,           //停留状态
        Attack,         //攻击状态
        AttackOver,     //攻击结束
        Over            //结束状态
    }

    /// <summary>
    /// 皮肤一的动画的状态
    /// </summary>
    enum HeroSkin1AnimeStatus
    {
        None = 0,
        Prepare,        //准备状态
        Attack,         //攻击状态
        AttackOver,     //攻击结束
        Over            //结束状态
    }
    /// <summary>
    /// 皮肤二的动画的状态
    /// </summary>
    enum HeroSkin2AnimeStatus
    {
        None = 0,
        Prepare,        //准备状态
        AttackPrepare,  //攻击准备
        Charge,         //蓄力状态
        Attack,         //攻击状态
        AttackOver,     //攻击结束
        Over            //结束状态
    }
    /// <summary>
    /// This list has no AttackPrepare or AttackOver, so its values do not match
    /// HeroSkin2AnimeStatus even where the names agree.
    /// </summary>
    enum HeroSkin2EffectStatus
    {
        None = 0,
        Prepare,        //准备状态
        Charge,         //蓄力状态
        Attack,         //攻击状态
        Over            //结束状态
    }

    /// <summary>
    /// 皮肤激光的状态
    /// </summary>
    enum HeroSkinLaserStatus
    {
        None = 0,
        Prepare,        //准备状态
        Attack,         //攻击状态
        Over            //结束状态
    }

    /// <summary>
    /// 英雄皮肤随机攻击数据的代理
    /// </summary>
    public interface HeroSkinWeapon4ShootDataDelegate
    {
        /// <summary>
        /// The index and the angle are passed separately for each bullet created.
        /// </summary>
        void createBullet(int index, float angle);
    }


    /// <summary>
    /// 皮肤四武器的状态
    /// </summary>
    public enum HeroSkinWeaponStatus
    {
        None = 0,
        Prepare,        //准备状态
        Attack,         //攻击状态
        AttackOver,     //攻击结束
        Stay,           //保持状态
        Over            //结束状态
    }

    /// <summary>
    /// 英雄鸟状态
    /// </summary>
    enum HeroSprintBirdStatus
    {
        None = 0,
        CatchPrepare,   
        CatchChangeBg,
        Catch,
        CatchOver
    }

    /// <summary>
    /// 英雄短跑状态
    /// </summary>
    enum HeroSprintStatus
    {
        /// <summary>
        /// Sprint values run from Follow as 1 to End as 16; each dash has its own Prepare value
        /// just before it.
        /// </summary>
        None = 0,
        Follow,
        CatchPrepare,
        CatchChangeBg,
        Catch,
        CatchOver,
        DashBegin,
        Dash1Prepare,
        Dash1,
        Dash2Prepare,
        Dash2,
        Dash3Prepare,
        Dash3,
        DashOver,
        PrepareEnd,
        DashDie,
        End
    }

    /// <summary>
    /// 打击子弹状态
    /// </summary>
    enum HeroStrikeBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Attack,         //攻击状态
        AttackOver,     //攻击结束
        Over            //结束状态
    }

    /// <summary>
    /// 打击子弹发射器状态
    /// </summary>
    public enum HeroStrikeNodeStatus
    {
        None = 0,
        Prepare,        //准备状态
        Attack,         //攻击状态
        AttackOver,     //攻击结束
        Over            //结束状态
    }

    /// <summary>
    /// 英雄获胜王座状态
    /// </summary>
    enum HeroWinKingStatus
    {
        None = 0,
        Prepare,            //准备状态
        Animate,            //等待状态
        Over,               //结束状态
    }

    /// <summary>
    /// 胜利动画状态
    /// </summary>
    enum HeroWinStatus
    {
        None = 0,
        Prepare,            //准备状态
        Wait,               //等待状态
        AnimePrepare,       //动画准备状态
        Anime,              //正常状态
        Over                //结束状态
    }

    /// <summary>
    /// 受击的动画表现
    /// </summary>
    enum HurtAnimationDisplayStatus
    {
        None = 0,
        Mix,                //正常评论状态
        MixOver,            //完成状态
        Stay,               //留下状态
    }

    /// <summary>
    /// 哈士奇线段子弹状态
    /// </summary>
    public enum HuskyLineBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Attack,         //移动状态
        Over            //结束状态
    }

    public interface IUnitConfigData
    {
        /// <summary>
        /// Each typed getter returns its default when the key is not found; the defaults are null,
        /// 0, 0.0f, false and null.
        /// </summary>
        object getOtherConfig(string key, object defaultValue = null);

        int getIntFromOtherConfig(string key, int defaultValue = 0);

        float getFloatFromOtherConfig(string key, float defaultValue = 0.0f);

        bool getBoolFromOtherConfig(string key, bool defaultValue = false);

        string getStringFromOtherConfig(string key, string defaultValue = null);

        UnitAnimeObject getAnimeConfig(string key1, string key2 = null);

        string getSpliceKey(string name);

        UnitSpliceObject getSpliceObject(string name);

        /// <summary>
        /// With no argument this looks up the box named "normal".
        /// </summary>
        BulletCollisionBoxObject getBulletCollisionBox(string name = "normal");

        UnitOtherDisplaySkillObject[] getDisplaySkills(string key);
    }

    /// <summary>
    /// 物品节点状态
    /// </summary>
    public enum ItemNodeStatus
    {
        None = 0,
        Appear,     //出现状态
        Float,      //浮动状态
    }

    /// <summary>
    /// 离开追击状态
    /// </summary>
    public enum LeaveChaseStatus
    {
        /// <summary>
        /// The enter and exit phases each have Prepare, main and Over values on either side of
        /// Chase.
        /// </summary>
        None = 0,
        EnterPrepare,   //进入准备状态
        Enter,          //进入状态
        EnterOver,      //进入结束状态
        Chase,          //追击状态
        ExitPrepare,    //离开准备状态
        Exit,           //离开状态
        ExitOver,       //离开结束状态
    }

    /// <summary>
    /// 离开突进状态
    /// </summary>
    enum LeaveDashStatus
    {
        None = 0,
        Prepare,        //准备状态
        Dash,           //突进状态
    }

    /// <summary>
    /// 定位轨迹
    /// </summary>
    public interface LocusProtocol
    {
        /// <summary>
        /// 该轨迹结束时进行的方法总结
        /// </summary>
        void arriveTarget(Skill skill);
    }

    /// <summary>
    /// 法师一技能状态
    /// </summary>
    public enum MageFirstSkillStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stay,           //保持状态
        StayOver,       //保持结束
        Over            //结束状态
    }

    /// <summary>
    /// 魔法师旋转子弹
    /// </summary>
    enum MageRotateBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stretch,        //伸展状态
        Stay,           //保持状态
        Over            //改变状态
    }
    /// <summary>
    /// 魔法师分裂子弹
    /// </summary>
    enum MageSplitBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stretch,        //伸展状态
        Move,           //移动状态
        SplitPrepare,   //分裂准备
        Split,          //分裂状态
        Stay,           //保持状态
        Over            //改变状态
    }

    /// <summary>
    /// 魔法师伸展子弹
    /// </summary>
    enum MageStretchBulletStatus
    {
        None = 0,
        Prepare,        //准备状态
        Stretch,        //伸展状态
        Move,           //移动状态
        SplitPrepare,   //分裂准备
        Split,          //分裂状态
        Stay,           //保持状态
        Over            //改变状态
    }
}
