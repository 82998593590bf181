/*
 * Holds the game's shared string keys and a few numeric defaults as static fields of a sealed
 * class, so other code uses one spelling of each key instead of repeating literals. Every field is
 * static but neither const nor readonly, so any code can reassign it at run time. For the same
 * reason none of them can serve as a case label in a switch, which needs compile-time constants.
 * Almost every string key holds the same text as its own field name.
 */
using UnityEngine;

public sealed class CommonDefine {
    /// <summary>
    /// Reference sizes for screen adaptation. The base is 480 by 320. The wide width of 569 over
    /// the same 320 height gives about the same 1.78 ratio as the 667 by 375 pair below.
    /// </summary>
    public static float DEVICE_ADAPT_WIDTH = 480f;
    public static float DEVICE_ADAPT_WIDE_WIDTH = 569f;
    public static float DEVICE_ADAPT_HEIGHT = 320f;
    public static float DEVICE_ADAPT_IPHONE6_WIDTH = 667f;
    public static float DEVICE_ADAPT_IPHONE6_HEIGHT = 375f;

    /// <summary>
    /// Keys are compared by their text, not their field, so two fields holding the same text stand
    /// for the same key even under different names.
    /// </summary>
    public static string Activate = "Activate";
    public static string Deactivate = "Deactivate";
        //怪物
    public static string Dull = "Dull";
    public static string BloodDisplay = "BloodDisplay";
    public static string HurtAnimeDisplay = "HurtAnimeDisplay";
    public static string Death = "Death";
    public static string Chase = "Chase"; 
    public static string Transform = "Transform";
    public static string ParticleDisplay = "ParticleDisplay"; 
    public static string StageControl = "StageControl"; 
    public static string Attacked = "Attacked"; 
    public static string SlimeDash = "SlimeDash"; 
    public static string TheSingerDisplay = "TheSingerDisplay"; 
    public static string DamageJetPack= "DamageJetPack"; 
    
    //Shark
    public static string JetPack = "JetPack"; 
    public static string JetPackFloat = "JetPackFloat"; 
    public static string JetPackMove = "JetPackMove"; 
    public static string Skill = "Skill"; 

    //skill
    public static string HeroSprint = "HeroSprint";
    public static string HeroAttract = "HeroAttract"; 
    public static string HeroWeapon = "HeroWeapon"; 
    public static string HeroSkinWeapon = "HeroSkinWeapon";
    public static string HeroShield = "HeroShield"; 
    public static string HeroDecelerate = "HeroDecelerate";   
    public static string HeroFrog = "HeroFrog"; 
    public static string HeroCarry = "HeroCarry"; 
    public static string HeroFuel = "HeroFuel"; 

    //特效
    public static string FrogParticle = "FrogParticle"; 
    public static string RotateToRadian = "RotateToRadian";  
    public static string RotateToEnemy = "RotateToEnemy";  
    public static string Smoke = "Smoke"; 
    public static string Locus = "Locus"; 
    public static string CombineLocus = "CombineLocus";
    public static string ChangeShape = "ChangeShape"; 

    //SurgeSmash
    public static string ResourceDisplay = "ResourceDisplay";
    public static string Display = "Display";

    //乌鸦子弹
    public static string SuicideControl = "SuicideControl"; 
    //忍者
    public static string NinjaSmokeDisplay = "NinjaSmokeDisplay";
    //小蜂怪
    public static string LivesDisplay = "LivesDisplay"; 
    //小黑
    public static string ShowBodyDisplay = "ShowBodyDisplay";
    //缝合
    public static string CombinerOver = "CombinerOver"; 
    //碎片
    public static string PlayBackgroundMusic = "PlayBackgroundMusic";

    //动画
    public static string Animate = "Animate"; 
    public static string ShakeAnimate = "ShakeAnimate";

    //tag
    public static string HeroAttackedAnimateTag = "HeroAttackedAnimateTag";
    public static string AttackedAnimateTag = "AttackedAnimateTag";

    //id
    public static string HeroFlyParticle = "HeroFlyParticle";
    public static string HeroDie = "HeroDie";
    public static string HeroWin = "HeroWin";
    public static string HeroFail = "HeroFail";
    public static string HeroDefeated = "HeroDefeated";
    public static string HeroActivate = "HeroActivate";

    //镭射相关动画
    //英雄射出子弹的火
    public static string HeroShootFire = "HeroShootFire";
    /// <summary>
    /// Both LaserSlot fields hold the same text, so one string serves as the skeleton animation
    /// name and as its action. Changing only one of them makes the two differ.
    /// </summary>
    public static string SkeletonAnimationName_LaserSlot = "LaserSlot";
    public static string SkeletonAnimationAction_LaserSlot = "LaserSlot";
    public static float HeroLaserFrequency = 0.1f;

    //小怪
    public static string MonsterFollowMaster = "MonsterFollowMaster";
    public static string MonsterCombiner = "MonsterCombiner";
    public static string MonsterChicken = "MonsterChicken";
    public static string MonsterGameOver = "MonsterGameOver";
    public static string MonsterQualitySkill = "MonsterQualitySkill";
    public static string MonsterFollowAttack = "MonsterFollowAttack";
    public static string MonsterPropSkill = "MonsterPropSkill";

    // skill parameter keys
    public static string className = "className";
    /// <summary>
    /// These four name parameters rather than behaviours. Their text is lowercase to match the
    /// field names, unlike the PascalCase keys above.
    /// </summary>
    public static string tag = "tag";
    public static string isCommonSkill = "isCommonSkill";
    public static string trigger = "trigger";

    public static string Survive = "Survive";
    public static string Dot = "Dot";
    public static string DotDisplay = "DotDisplay";

    /// <summary>
    /// Setting keys, as the inline comments mark: app language, a device id, left or right hand
    /// control, and a switch plus a volume for both background music and sound effects. Only
    /// kDeviceUUID keeps the k prefix in its text.
    /// </summary>
    public static string kAppLanguage = "AppLanguage";//语言
    public static string kDeviceUUID = "kDeviceUUID";
    public static string kGameControlRightHand = "GameControlRightHand";//左右手习惯
    public static string kGameBGMSwitch = "GameBGMSwitch";//游戏背景音乐
    public static string kGameBGMVolume = "GameBGMVolume";//游戏背景音乐音量
    public static string kGameSoundEffectSwitch = "GameSoundEffectSwitch";//游戏音效
    public static string kGameSoundEffectVolume = "GameSoundEffectVolume";//游戏音效音量

    /// <summary>
    /// Both defaults start at 1.0, one for music and one for sound effects, pairing with the two
    /// volume keys above.
    /// </summary>
    public static float kDefaultMusicVolume = 1.0f;
    public static float kDefaultSfxVolume = 1.0f;


}
