/*
 * Loads the game's JSON config through FileUtils and JsonParse, turns it into GamePlay config
 * objects, and keeps name-keyed caches so a file or a reflected type is usually parsed or resolved
 * only once while its cache lives. OnInit builds every cache in a fixed order: plist setup comes
 * before the sections that read data through getDictionaryData, and type setup comes before the
 * sections that create prototypes by class name. Around each battle, battlePrepare fills the
 * object pools and stages plist data, battleFinishPrepare drops group data and the loaded plist
 * cache, and battleClear empties pools and most caches while logging their sizes. Prototype
 * registries hand out shallowCopy results, and the push/pop pairs recycle lists and arrays instead
 * of allocating new ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using FairyGUI;
using Spine.Unity;

/// <summary>
/// Most sections below follow one pattern: an OnInitX method that creates the containers, getters
/// that fill them lazily on a miss, and an xClear method that logs the current count and empties
/// the container. battleClear runs those clear methods. The init-time tables, such as the skill
/// configs and the prototype registries, are built once in OnInit and are not rebuilt per battle.
/// </summary>
public class DataUtils : SingletonData<DataUtils>
{
    public static readonly string[] bossChaseSpeedStrings = { "moveSpeed", "speed" };
    // 死亡动画
    public static readonly string[] bossDeathTracks = { BossTrack.DiePrepare, BossTrack.Die };
    // Boss根据不同的资源加载不同的动画
    public static readonly HashSet<int> bossResourceIndexes = new HashSet<int> { 2054, 2099, 3025, 3026, 6001, 6002, 6003, 6004, 6005, 6006, 6007, 6008 };
    // Boss使用武器
    public static readonly HashSet<int> bossWeaponIndexes = new HashSet<int> { 3006, 3007, 3011, 3012, 3014, 3015, 3016, 3020, 3021, 3022, 3023, 3024, 3027 };
    // Boss装备远程武器
    public static readonly HashSet<int> bossDistantIndexes = new HashSet<int> { 3017 };
    // Boss武器,使用特殊处理
    public static readonly HashSet<int> bossMissileIndexes = new HashSet<int> { 3011, 3016, 3027 };
    // Boss移除技能Exception标签
    public static readonly HashSet<string> BossRemoveSkillsExceptTags = new HashSet<string>{
        CommonDefine.LivesDisplay, 
        CommonDefine.BloodDisplay, 
        CommonDefine.ParticleDisplay, 
        CommonDefine.StageControl, 
        CommonDefine.ResourceDisplay,
        CommonDefine.Display,
        CommonDefine.SuicideControl,
        CommonDefine.HurtAnimeDisplay
    };
    // Boss死亡后移除技能Exception标签
    public static readonly HashSet<string> BossDeathRemoveSkillsExceptTags = new HashSet<string>{
        CommonDefine.HurtAnimeDisplay
    };
    /// <summary>
    /// Filled by OnInitBossPlist from the "create" list of the BossSkill data, in list order. The
    /// whole array is replaced each time that method runs, not merged.
    /// </summary>
    public GamePlay.BossSkillConfigObject[] createBossSkillConfigObjs;
    /// <summary>
    /// Built from the "loadDisplay" list of the BossSkill data in the same way as
    /// createBossSkillConfigObjs.
    /// </summary>
    public GamePlay.BossSkillConfigObject[] loadDisplayBossSkillConfigObjs;
    /// <summary>
    /// Two-level map. The outer key is a top-level BossCounter entry, the inner key is one of its
    /// child entries, and each child dictionary becomes a BossCounterConfigObject.
    /// </summary>
    public Dictionary<string, Dictionary<string, GamePlay.BossCounterConfigObject>> bossCounters { get; private set; }
    /// <summary>
    /// Same two-level shape as bossCounters, built from the "BossChase" data.
    /// </summary>
    public Dictionary<string, Dictionary<string, GamePlay.BossChaseConfigObject>> bossChases { get; private set; }
    /// <summary>
    /// One level: each top-level BoomAnime entry becomes a BossBoomAnimeObject under the same key.
    /// </summary>
    public Dictionary<string, GamePlay.BossBoomAnimeObject> bossBoomAnimes { get; private set; }
    /// <summary>
    /// Lazy cache from config name to lives-display class name. getBossLivesDisplaySkill fills it
    /// and bossClear empties it at battle end.
    /// </summary>
    public Dictionary<string, string> bossLivesDisplaySkills { get; private set; }

    // boss初始化
    private void OnInitBoss()
    {
        // These four containers have to exist before OnInitBossPlist writes into them.
        // bossLivesDisplaySkills is left empty here and is only filled on demand.
        bossCounters = new Dictionary<string, Dictionary<string, GamePlay.BossCounterConfigObject>>();
        bossChases = new Dictionary<string, Dictionary<string, GamePlay.BossChaseConfigObject>>();
        bossBoomAnimes = new Dictionary<string, GamePlay.BossBoomAnimeObject>();
        bossLivesDisplaySkills = new Dictionary<string, string>();

        OnInitBossPlist();
    }
    // 初始化boss的plist
    private void OnInitBossPlist()
    {
        // BossCounter
        var bossCounterPlist = getDictionaryData(PlistBossCounter);
        // Example: data {"a": {"x": {...}, "y": {...}}} gives bossCounters["a"]["x"] and
        // bossCounters["a"]["y"]. The inner map is registered under its outer key before it is
        // filled, so both stages refer to the same dictionary.
        foreach (var entry in bossCounterPlist)
        {
            var key = entry.Key;
            var sybossCounterObjs = entry.Value.toDictionary();
            var bossCounterObjs = new Dictionary<string, GamePlay.BossCounterConfigObject>();
            bossCounters[key] = bossCounterObjs;
            foreach (var _entry in sybossCounterObjs)
            {
                bossCounterObjs[_entry.Key] = new GamePlay.BossCounterConfigObject(_entry.Value.toDictionary());
            }
        }
        // BossChase
        var bossChasePlist = getDictionaryData("BossChase");
        foreach (var entry in bossChasePlist)
        {
            var key = entry.Key;
            var sybossChasesObjs = entry.Value.toDictionary();
            var bossChasesObjs = new Dictionary<string, GamePlay.BossChaseConfigObject>();
            bossChases[key] = bossChasesObjs;
            foreach (var _entry in sybossChasesObjs)
            {
                bossChasesObjs[_entry.Key] = new GamePlay.BossChaseConfigObject(_entry.Value.toDictionary());
            }
        }
        // BossBoomAnime
        var bossBoomAnimePlist = getDictionaryData(PlistBoomAnime);
        foreach (var entry in bossBoomAnimePlist)
        {
            bossBoomAnimes[entry.Key] = new GamePlay.BossBoomAnimeObject(entry.Value.toDictionary());
        }
        // BossSkill
        var bossSkillPlist = getDictionaryData(PlistBossSkill);
        // The local list has the same name as the field, so the assignment below needs "this." to
        // reach the field. The data must contain a "create" key, because the Dictionary indexer
        // throws KeyNotFoundException when the key is missing.
        var createBossSkillConfigObjs = new List<GamePlay.BossSkillConfigObject>();
        foreach (var entry in bossSkillPlist["create"].toList())
        {
            createBossSkillConfigObjs.Add(new GamePlay.BossSkillConfigObject(entry.toDictionary()));
        }
        this.createBossSkillConfigObjs = createBossSkillConfigObjs.ToArray();
        var loadDisplayBossSkillConfigObjs = new List<GamePlay.BossSkillConfigObject>();
        // Same rule as for "create": "loadDisplay" must be present in the BossSkill data.
        foreach (var entry in bossSkillPlist["loadDisplay"].toList())
        {
            loadDisplayBossSkillConfigObjs.Add(new GamePlay.BossSkillConfigObject(entry.toDictionary()));
        }
        this.loadDisplayBossSkillConfigObjs = loadDisplayBossSkillConfigObjs.ToArray();
    }
    /// <summary>
    /// Resolves which class draws a boss's lives. A cache hit returns at once. A miss loads the
    /// named config, reads the "class" entry of its "livesDisplay" sub-dictionary with
    /// "SimpleLivesDisplay" as the fallback argument, then stores and returns the result.
    /// </summary>
    public string getBossLivesDisplaySkill(string name)
    {
        string className;
        if (bossLivesDisplaySkills.TryGetValue(name, out className))
        {
            return className;
        }
        var config = getDictionaryData(name);
        var livesDisplayConfig = config.dictionaryValue("livesDisplay");
        className = livesDisplayConfig.stringValue("class", "SimpleLivesDisplay");
        bossLivesDisplaySkills[name] = className;
        return className;
    }
    /// <summary>
    /// Only the lazily filled lives-display cache is emptied here. bossCounters, bossChases,
    /// bossBoomAnimes and the skill arrays are built in OnInit and stay across battles.
    /// </summary>
    private void bossClear()
    {
        Debug.Log("bossClear.bossLivesDisplaySkills" + bossLivesDisplaySkills.Count);
        bossLivesDisplaySkills.Clear();
    }

    /// <summary>
    /// Keyed by the top-level entries of the BulletDeleteAnimate data. It is filled once at init
    /// and never cleared in this class.
    /// </summary>
    public Dictionary<string, GamePlay.BulletDeleteAnimateObject> bulletDeleteAnimate { get; private set; }
    // 以下是IC的碰撞框
    public static readonly GamePlay.BulletCollisionBoxObject bulletNormalCollisionBox = new GamePlay.BulletCollisionBoxObject(0, 0, 1f, 1f, IC.Type);
    /// <summary>
    /// Three more shared boxes. They differ from bulletNormalCollisionBox only in the third and
    /// fourth constructor arguments, which are 0.3, 0.6 and 1.5 here instead of 1.
    /// </summary>
    public static readonly GamePlay.BulletCollisionBoxObject bulletNormalCollisionBox1 = new GamePlay.BulletCollisionBoxObject(0, 0, 0.3f, 0.3f, IC.Type);
    public static readonly GamePlay.BulletCollisionBoxObject bulletNormalCollisionBox2 = new GamePlay.BulletCollisionBoxObject(0, 0, 0.6f, 0.6f, IC.Type);
    public static readonly GamePlay.BulletCollisionBoxObject bulletNormalCollisionBox3 = new GamePlay.BulletCollisionBoxObject(0, 0, 1.5f, 1.5f, IC.Type);
    /// <summary>
    /// The outer key is a config name. The inner key is "normal" or the name of an entry that
    /// carries a collisionBox. getBulletCollisionBox fills it and bulletClear empties it.
    /// </summary>
    public Dictionary<string, Dictionary<string, GamePlay.BulletCollisionBoxObject>> _bulletCollisionBoxes;
    /// <summary>
    /// Fixed combinations of side names. The first set holds all four Extra sides, the
    /// single-letter and two-letter sets hold the named subsets, and the Origin set holds the four
    /// plain sides.
    /// </summary>
    public static readonly HashSet<string> bulletCheckContactSpaceStrings = new HashSet<string> { Lowercase.ExtraTop, Lowercase.ExtraBottom, Lowercase.ExtraLeft, Lowercase.ExtraRight };
    public static readonly HashSet<string> bulletCheckContactSpaceBStrings = new HashSet<string> { Lowercase.ExtraBottom };
    public static readonly HashSet<string> bulletCheckContactSpaceTStrings = new HashSet<string> { Lowercase.ExtraTop };
    public static readonly HashSet<string> bulletCheckContactSpaceLRStrings = new HashSet<string> { Lowercase.ExtraLeft, Lowercase.ExtraRight };
    public static readonly HashSet<string> bulletCheckContactSpaceTBStrings = new HashSet<string> { Lowercase.ExtraTop, Lowercase.ExtraBottom };
    public static readonly HashSet<string> bulletCheckContactSpaceLTStrings = new HashSet<string> { Lowercase.ExtraLeft, Lowercase.ExtraTop };
    public static readonly HashSet<string> bulletCheckContactSpaceLBStrings = new HashSet<string> { Lowercase.ExtraLeft, Lowercase.ExtraBottom };
    public static readonly HashSet<string> bulletCheckContactSpaceRTStrings = new HashSet<string> { Lowercase.ExtraRight, Lowercase.ExtraTop };
    public static readonly HashSet<string> bulletCheckContactSpaceRBStrings = new HashSet<string> { Lowercase.ExtraRight, Lowercase.ExtraBottom };
    public static readonly HashSet<string> bulletCheckContactSpaceOriginStrings = new HashSet<string> { Lowercase.Top, Lowercase.Bottom, Lowercase.Left, Lowercase.Right };
    public static readonly List<string> bulletMixHurtAnimationNames = new List<string> { "hurt" };
    // bullet初始化
    private void OnInitBullet()
    {
        // Both containers must exist before OnInitBulletPlist runs and before any call to
        // getBulletCollisionBox.
        bulletDeleteAnimate = new Dictionary<string, GamePlay.BulletDeleteAnimateObject>();
        _bulletCollisionBoxes = new Dictionary<string, Dictionary<string, GamePlay.BulletCollisionBoxObject>>();
        OnInitBulletPlist();
    }
    // bullet初始化
    private void OnInitBulletPlist()
    {
        var bulletDeleteAnimatePlist = getDictionaryData("BulletDeleteAnimate");
        foreach (var entry in bulletDeleteAnimatePlist)
        {
            bulletDeleteAnimate[entry.Key] = new GamePlay.BulletDeleteAnimateObject(entry.Value.toDictionary());
        }
    }
    /// <summary>
    /// Collects every collision box that a bullet config declares and caches the result by config
    /// name. Example: {"bullet": {"collisionBox": A, "big": {"collisionBox": B}}, "shell":
    /// {"collisionBox": C}, "speed": 3} yields normal=A, big=B and shell=C. "speed" is skipped
    /// because it is not a dictionary.
    /// </summary>
    public Dictionary<string, GamePlay.BulletCollisionBoxObject> getBulletCollisionBox(string name)
    {
        Dictionary<string, GamePlay.BulletCollisionBoxObject> objs;
        if (_bulletCollisionBoxes.TryGetValue(name, out objs))
        {
            return objs;
        }
        objs = new Dictionary<string, GamePlay.BulletCollisionBoxObject>();
        var config = getDictionaryData(name);
        foreach (var entry in config)
        {
            // Only dictionary values can hold a box, so numbers, strings and lists at the top
            // level are skipped before any conversion.
            if (!(entry.Value is Dictionary<string, object>))
            {
                continue;
            }
            var entryConfig = entry.Value.toDictionary();
            // Under "bullet", the direct "collisionBox" child becomes the "normal" box. Every
            // other child is searched for its own nested "collisionBox".
            if (entry.Key.equals("bullet"))
            {
                foreach(var childEntry in entryConfig)
                {
                    if (childEntry.Key.equals("collisionBox"))
                    {
                        objs["normal"] = new GamePlay.BulletCollisionBoxObject(childEntry.Value.toDictionary());
                    } else
                    {
                        var collisionBox = childEntry.Value.toDictionary().dictionaryValue("collisionBox");
                        if (collisionBox != null)
                        {
                            objs[childEntry.Key] = new GamePlay.BulletCollisionBoxObject(collisionBox);
                        }
                    }
                }
            } else
            {
                // A top-level entry other than "bullet" contributes a box only if it has a
                // "collisionBox" sub-dictionary. The box is stored under the entry's own key.
                var collisionBox = entry.Value.toDictionary().dictionaryValue("collisionBox");
                if (collisionBox != null)
                {
                    objs[entry.Key] = new GamePlay.BulletCollisionBoxObject(collisionBox);
                }
            }
        }
        // The map is cached even when it is empty, so a config with no boxes is not parsed again
        // before bulletClear.
        _bulletCollisionBoxes[name] = objs;
        return objs;
    }
    private void bulletClear()
    {
        Debug.Log("bulletClear._bulletCollisionBoxes" + _bulletCollisionBoxes.Count);
        _bulletCollisionBoxes.Clear();
    }

    // 碰撞字符串
    private static readonly string beginContactWith = "beginContactWith";
    private static readonly string presolveContactWith = "presolveContactWith";
    private static readonly string endContactWith = "endContactWith";
    /// <summary>
    /// Each of these three caches maps a unit type to its composed contact string for one phase.
    /// They are separate so the same unit type can have different begin, presolve and end names.
    /// </summary>
    private Dictionary<string, string> _beginContacts;
    private Dictionary<string, string> _presolveContacts;
    private Dictionary<string, string> _endContacts;
    // 碰撞初始化
    private void OnInitContact()
    {
        _beginContacts = new Dictionary<string, string>();
        _presolveContacts = new Dictionary<string, string>();
        _endContacts = new Dictionary<string, string>();
    }
    /// <summary>
    /// Thin wrappers that pick the cache and prefix for one contact phase. All three share
    /// getContact.
    /// </summary>
    public string getBeginContact(string unitType)
    {
        return getContact(unitType, _beginContacts, beginContactWith);
    }
    public string getPresolveContact(string unitType)
    {
        return getContact(unitType, _presolveContacts, presolveContactWith);
    }
    public string getEndContact(string unitType)
    {
        return getContact(unitType, _endContacts, endContactWith);
    }
    /// <summary>
    /// Builds the prefix plus unit type once and caches it, so repeated calls return the stored
    /// string instead of concatenating again. Example: unitType "Hero" in the begin phase gives
    /// "beginContactWithHero".
    /// </summary>
    private string getContact(string unitType, Dictionary<string, string> contacts, string contactString)
    {
        string contact;
        if (!contacts.TryGetValue(unitType, out contact))
        {
            contact = contactString + unitType;
            contacts[unitType] = contact;
        }
        return contact;
    }
    /// <summary>
    /// Logs the three cache sizes before emptying them. The next battle rebuilds entries on demand.
    /// </summary>
    private void contactClear()
    {
        Debug.Log("contactClear.beginContacts" + _beginContacts.Count);
        Debug.Log("contactClear.presolveContacts" + _presolveContacts.Count);
        Debug.Log("contactClear.endContacts" + _endContacts.Count);
        _beginContacts.Clear();
        _presolveContacts.Clear();
        _endContacts.Clear();
    }

    // 飞行动画
    public static readonly string[] HeroFlyMovePMAnimates = { HeroTrack.FlyPrepare, HeroTrack.FlyMove };
    /// <summary>
    /// Each array holds two track names in the order listed. The Back arrays mirror the Move
    /// arrays, and both OF arrays end on FlyFloat.
    /// </summary>
    public static readonly string[] HeroFlyBackPBAnimates = { HeroTrack.FlyBackPrepare, HeroTrack.FlyBack };
    public static readonly string[] HeroFlyMoveOFAnimates = { HeroTrack.FlyOver, HeroTrack.FlyFloat };
    public static readonly string[] HeroFlyBackOFAnimates = { HeroTrack.FlyBackOver, HeroTrack.FlyFloat };
    // hero移除技能Exception标签
    public static readonly HashSet<string> HeroRemoveSkillsExceptTags = new HashSet<string>{
        CommonDefine.HeroShield, 
        CommonDefine.DamageJetPack, 
        CommonDefine.HeroWeapon, 
        CommonDefine.HeroAttract, 
        CommonDefine.BloodDisplay, 
        CommonDefine.Display,
        CommonDefine.ShowBodyDisplay,
        CommonDefine.LivesDisplay
    };
    /// <summary>
    /// Prototype registry from a hero bullet type constant to one instance of the matching class.
    /// It is created at init and read through getHeroBulletData.
    /// </summary>
    private Dictionary<string, GamePlay.HeroBulletData> _heroBulletDatas;
    // hero初始化
    private void OnInitHero()
    {
        OnInitHeroBulletData();
    }
    // heroBulletData初始化
    private void OnInitHeroBulletData()
    {
        // Maps each bullet type constant to a class name. If two constants held the same value,
        // the later assignment would win.
        var datas = new Dictionary<string, string>();
        datas[GamePlay.HeroBulletData.HeroBulletTypeBullet] = "HeroBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeDefault] = "HeroDefaultBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeCharge] = "HeroChargeBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeLaser] = "HeroLaserBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeMissile] = "HeroMissileBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeLeaf] = "HeroLeafBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeCritical] = "HeroCriticalBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeDog] = "HeroDogBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeStrike] = "HeroStrikeBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeSatelliteStrike] = "HeroSatelliteStrikeBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeChain] = "HeroChainBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeRotatingChain] = "HeroRotatingChainBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeOnePunch] = "HeroOnePunchBulletData";
        datas[GamePlay.HeroBulletData.HeroBulletTypeParabola] = "HeroParabolaBulletData";

        _heroBulletDatas = new Dictionary<string, GamePlay.HeroBulletData>();
        foreach (var entry in datas)
        {
            // getActivator(string) resolves the name through getTypeByName. OnInitType must
            // therefore run first, as OnInit arranges. A name that Type.GetType cannot find gives
            // a null Type, and Activator.CreateInstance throws ArgumentNullException on it.
            _heroBulletDatas[entry.Key] = getActivator<GamePlay.HeroBulletData>(GamePlay.GamePlayCommon.getClassName(entry.Value));
        }
    }
    /// <summary>
    /// Returns the shallowCopy of the registered prototype, cast with "as". An unknown type name
    /// returns null rather than a default.
    /// </summary>
    public GamePlay.HeroBulletData getHeroBulletData(string name)
    {
        GamePlay.HeroBulletData data;
        if (_heroBulletDatas.TryGetValue(name, out data))
        {
            return data.shallowCopy() as GamePlay.HeroBulletData;
        }
        return null;
    }
    /// <summary>
    /// Only the count is logged. The registry is built at init and is not emptied here, so the
    /// prototypes survive battleClear.
    /// </summary>
    private void heroClear()
    {
        Debug.Log("heroClear.heroBulletDatas" + _heroBulletDatas.Count);
    }

    /// <summary>
    /// Cache of reflected methods. The key is the receiver's type name, then the method name, then
    /// each parameter type name.
    /// </summary>
    private Dictionary<string, MethodInfo> _methods;
    private void OnInitMethod()
    {
        _methods = new Dictionary<string, MethodInfo>();
    }
    /// <summary>
    /// Derives the parameter types from the runtime types of the arguments. Example: os = {3, "a"}
    /// gives [Int32, String]. A null os leaves ts null, but a null element inside os would throw on
    /// GetType.
    /// </summary>
    private MethodInfo getMethodByParameter(System.Object obj, string methodString, object[] os)
    {
        Type[] ts = null;
        if (os != null)
        {
            ts = new Type[os.Length];
            int _i = 0;
            foreach (var o in os)
            {
                ts[_i] = o.GetType();
                _i++;
            }
        }
        return getMethodByParameter(obj, methodString, ts);
    }
    /// <summary>
    /// Example key: an object of type Foo, method "Bar" and types [Int32, String] give
    /// "FooBarInt32String". With no types the key is just "FooBar". The simple flag is not part of
    /// the key, so the first lookup for a key decides the cached result for later calls with any
    /// simple value.
    /// </summary>
    private MethodInfo getMethodByParameter(System.Object obj, string methodString, Type[] ts, bool simple = false)
    {
        var key = obj.GetType().Name + methodString;
        if (ts != null && ts.Length > 0)
        {
            foreach (var t in ts)
            {
                key += t.Name;
            }
        }
        MethodInfo methodInfo;
        if (_methods.TryGetValue(key, out methodInfo))
        {
            return methodInfo;
        }
        // Whatever getMethodInfo returns is stored, null included, so a failed lookup is not
        // retried until methodClear.
        methodInfo = obj.getMethodInfo(methodString, ts, simple);
        _methods[key] = methodInfo;
        return methodInfo;
    }
    /// <summary>
    /// Static entry points that route through the singleton instance, so callers do not need to
    /// reach the cache directly.
    /// </summary>
    public static MethodInfo getMethod(System.Object obj, string methodString, bool simple = false)
    {
        return SingletonData<DataUtils>.Instance.getMethodByParameter(obj, methodString, null, simple);
    }
    public static MethodInfo getMethod(System.Object obj, string methodString, object[] os)
    {
        return SingletonData<DataUtils>.Instance.getMethodByParameter(obj, methodString, os);
    }
    /// <summary>
    /// Emptied at battle end, so the next battle resolves methods again on first use.
    /// </summary>
    private void methodClear()
    {
        Debug.Log("methodClear.methods" + _methods.Count);
        _methods.Clear();
    }

    // monster移除技能Exception标签
    public static readonly HashSet<string> MonsterRemoveSkillsExceptTags = new HashSet<string>{
        CommonDefine.HeroShield, 
        CommonDefine.DamageJetPack, 
        CommonDefine.HeroWeapon, 
        CommonDefine.HeroAttract, 
        CommonDefine.BloodDisplay, 
        CommonDefine.Display,
        CommonDefine.ShowBodyDisplay,
        CommonDefine.LivesDisplay
    };
    // monster Game Over移除技能Exception标签
    public static readonly HashSet<string> MonsterGameOverRemoveSkillsExceptTags = new HashSet<string>{
        CommonDefine.MonsterFollowMaster,
        CommonDefine.Display,
        CommonDefine.MonsterCombiner
    };
    // monster Deactivate移除技能Exception标签
    public static readonly HashSet<string> MonsterDeactivateRemoveSkillsExceptTags = new HashSet<string>{
        CommonDefine.MonsterFollowMaster,
        CommonDefine.Display
    };
    // monster初始化
    private void OnInitMonster()
    {
    }

    /// <summary>
    /// Prototype cache keyed by class name and filled lazily by getObject.
    /// </summary>
    private Dictionary<string, NSObject> _objects;
    private void OnInitObject()
    {
        _objects = new Dictionary<string, NSObject>();
    }
    /// <summary>
    /// On a miss, creates an instance of the named class by reflection and caches it under the
    /// name. Each call returns that prototype's shallowCopy cast to T. The cache key is the name
    /// only, so a later call with the same name and an incompatible T gets null from the cast.
    /// </summary>
    public T getObject<T>(string name) where T : NSObject
    {
        NSObject _object;
        if (!_objects.TryGetValue(name, out _object))
        {
            _object = getActivator<T>(GamePlay.GamePlayCommon.getClassName(name));
            _objects[name] = _object;
        }
        return _object.shallowCopy() as T;
    }
    private void objectClear()
    {
        Debug.Log("objectClear.objects" + _objects.Count);
        _objects.Clear();
    }

    /// <summary>
    /// Data file names without the ".json" suffix, which getPlistData appends when it loads from
    /// file.
    /// </summary>
    public static string PlistSkillEffect = "SkillEffect";
    public static string PlistBossCounter = "BossCounter";
    public static string PlistBossSkill = "BossSkill";
    public static string PlistBossCommunity = "BossCommunity";
    public static string PlistBossActivateLocus = "BossActivateLocus";
    public static string PlistBossOrbit = "BossOrbit";
    public static string PlistBossOrbitJson = "BossOrbitJson";
    public static string PlistSpineAnime = "SpineAnime";
    public static string PlistBoomAnime = "BoomAnime";
    /// <summary>
    /// _plistData is the parse cache. It is emptied by finishPreparePlist and plistClear, after
    /// which data is read from file again. _preparePlistData holds staged data, and no method here
    /// clears it.
    /// </summary>
    private Dictionary<string, System.Object> _plistData;
    private Dictionary<string, System.Object> _preparePlistData;
    /// <summary>
    /// BossOrbit.json holds a list of further file names. Each of those files is parsed as a
    /// dictionary and merged into one orbit dictionary, which is staged under the BossOrbit name.
    /// The file names are passed to LoadFromFile as listed, with no suffix added.
    /// </summary>
    private void OnInitPlist()
    {
        _plistData = new Dictionary<string, System.Object>();
        _preparePlistData = new Dictionary<string, System.Object>();
        var txtString = SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset>(PlistBossOrbit + ".json").text;
        var names = JsonParse.DeserializeObject<List<System.Object>>(txtString);
        var objOrbit = new Dictionary<string, System.Object>();
        // The foreach casts each list element to string, so a non-string entry throws
        // InvalidCastException.
        foreach (string name in names)
        {
            var txtStringOrbit = SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset>(name).text;
            var dicOrbit = JsonParse.DeserializeObject<Dictionary<string, System.Object>>(txtStringOrbit);
            objOrbit.addEntriesFromDictionary(dicOrbit);
        }
        // Add throws on a duplicate key. This is the only insertion into the staging map in this
        // class, so it relies on OnInitPlist running once.
        _preparePlistData.Add(PlistBossOrbit, objOrbit);
    }
    /// <summary>
    /// Copies the staged data into the parse cache at battle start, so the first read in the battle
    /// finds it without a second lookup.
    /// </summary>
    private void preparePlist()
    {
        _plistData.addEntriesFromDictionary(_preparePlistData);
    }
    /// <summary>
    /// Drops everything loaded during preparation. Later getPlistData calls take staged entries
    /// from _preparePlistData again or re-read files.
    /// </summary>
    private void finishPreparePlist()
    {
        Debug.Log("finishPreparePlist._plistData" + _plistData.Count);
        _plistData.Clear();
    }
    private void plistClear()
    {
        Debug.Log("plistClear._plistData" + _plistData.Count);
        _plistData.Clear();
    }
    /// <summary>
    /// Lookup order: the parse cache first, then the staging map (which also promotes the hit into
    /// the cache), then the "&lt;name&gt;.json" file. A file that parses to null returns null and
    /// is not cached, so the next call reads it again.
    /// </summary>
    public System.Object getPlistData(string name)
    {
        System.Object plistData = _plistData.objectValue(name);
        if (plistData != null)
        {
            return plistData;
        }
        plistData = _preparePlistData.objectValue(name);
        if (plistData != null)
        {
            _plistData.Add(name, plistData);
            return plistData;
        }
        var plistString = name + ".json";
        var txtString = SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset>(plistString).text;
        var parsedData = JsonParse.DeserializeObject<System.Object>(txtString);
        if (parsedData == null)
        {
            return null;
        }
        _plistData.Add(name, parsedData);
        return parsedData;
    }
    /// <summary>
    /// Converts whatever getPlistData returns with toDictionary. getListData does the same with
    /// toList.
    /// </summary>
    public Dictionary<string, System.Object> getDictionaryData(string name)
    {
        return getPlistData(name).toDictionary();
    }
    public List<System.Object> getListData(string name)
    {
        return getPlistData(name).toList();
    }

    /// <summary>
    /// The user-defaults key under which userRoomData is saved and loaded.
    /// </summary>
    public static string BattleUserRoomData = "BattleUserRoomData";
    public Dictionary<string, System.Object> userRoomData { get; private set; }
    public List<GamePlay.BossData> teamData { get; private set; }
    public List<GamePlay.BossUnitData> unitDatas { get; private set; }
    /// <summary>
    /// Divisor in reloadWaveObjectWeek. It must not be zero, or the modulo there throws
    /// DivideByZeroException.
    /// </summary>
    public static int LoopWeek = 1;
    // room初始化
    private void OnInitRoom()
    {
        // Also creates _groupDatas and _waveObjects, which are declared further down. They must
        // exist before prepareRoom, getGroupBossConfigs or getWaveObject run.
        userRoomData = new Dictionary<string, System.Object>();
        _groupDatas = new List<GamePlay.BossGroupData>();
        _waveObjects = new Dictionary<string, GamePlay.BattleWaveObject>();
        teamData = new List<GamePlay.BossData>();
        unitDatas = new List<GamePlay.BossUnitData>();
    }
    /// <summary>
    /// Merges the saved room data into memory at battle start. A null conversion result, such as no
    /// saved data, leaves userRoomData unchanged.
    /// </summary>
    private void prepareRoom()
    {
        var valueData = Common.ObjectFromUserDefaults(BattleUserRoomData).toDictionary();
        if (valueData != null)
        {
            userRoomData.addEntriesFromDictionary(valueData);
        }
    }
    /// <summary>
    /// Only group data is dropped here. Wave objects, team data and unit data stay until roomClear.
    /// </summary>
    private void finishPrepareRoom()
    {
        Debug.Log("finishPrepareRoom._groupDatas" + _groupDatas.Count);
        _groupDatas.Clear();
    }

    /// <summary>
    /// Returns the stored entry for the key as a dictionary. On a miss, it stores a new empty
    /// dictionary under the key first, so edits the caller makes to it are saved by the next
    /// saveUserRoomData.
    /// </summary>
    public Dictionary<string, System.Object> getUserRoomData(string key)
    {
        Dictionary<string, System.Object> data = null;
        if (userRoomData.ContainsKey(key))
        {
            return userRoomData[key].toDictionary();
        }
        data = new Dictionary<string, System.Object>();
        userRoomData[key] = data;
        return data;
    }

    /// <summary>
    /// Writes the whole userRoomData map under BattleUserRoomData in a single call.
    /// </summary>
    public void saveUserRoomData()
    {
        Common.SetObjectToUserDefaults(userRoomData, BattleUserRoomData);
    }

    /// <summary>
    /// Empties each inner dictionary but keeps its key, then saves. The foreach casts every value
    /// to Dictionary&lt;string, object&gt;, so a value of any other type throws
    /// InvalidCastException.
    /// </summary>
    private void removeUserRoomData()
    {
        foreach (Dictionary<string, System.Object> obj in userRoomData.Values)
        {
            obj.Clear();
        }
        saveUserRoomData();
    }

    /// <summary>
    /// _groupDatas is searched linearly by groupId. _waveObjects is keyed by waveId.
    /// </summary>
    private List<GamePlay.BossGroupData> _groupDatas;
    private Dictionary<string, GamePlay.BattleWaveObject> _waveObjects;
    /// <summary>
    /// Finds or creates the group data for groupObj's "groupId". The indexer throws if that key is
    /// missing. The call overwrites the group's object and indices, then returns getBossConfigs, so
    /// the most recent call's arguments win.
    /// </summary>
    public Dictionary<int, List<Dictionary<string, System.Object>>> getGroupBossConfigs(Dictionary<string, System.Object> groupObj, int index, string waveId, int waveIndex)
    {
        var groupId = groupObj["groupId"].toString();
        var goupData = _groupDatas.Find(x => x.groupId == groupId);
        if (goupData == null)
        {
            goupData = new GamePlay.BossGroupData(GamePlay.GamePlayCommon.getSpaceSize(), groupId);
            _groupDatas.Add(goupData);
        }
        goupData.groupObj = groupObj;
        goupData.index = index;
        goupData.waveId = waveId;
        goupData.waveIndex = waveIndex;
        return goupData.getBossConfigs();
    }
    /// <summary>
    /// Find-or-create by waveId. A new wave object starts from a dictionary that holds only its
    /// waveId.
    /// </summary>
    public GamePlay.BattleWaveObject getWaveObject(string waveId)
    {
        GamePlay.BattleWaveObject waveObject = null;
        if (_waveObjects.TryGetValue(waveId, out waveObject))
        {
            return waveObject;
        }
        waveObject = new GamePlay.BattleWaveObject(new Dictionary<string, System.Object> { { "waveId", waveId } });
        _waveObjects[waveId] = waveObject;
        return waveObject;
    }
    /// <summary>
    /// Find-or-create by robotIndex. A new BossData is added to teamData, so each robotIndex has
    /// one entry until roomClear.
    /// </summary>
    public GamePlay.BossData getBossData(int robotIndex)
    {
        var teamData = getBossDataForIndex(robotIndex);
        if (teamData == null)
        {
            teamData = new GamePlay.BossData(robotIndex);
            this.teamData.Add(teamData);
        }
        return teamData;
    }
    public GamePlay.BossData getBossDataForIndex(int robotIndex)
    {
        return teamData.Find(x => x.robotIndex == robotIndex);
    }
    /// <summary>
    /// Linear search on all three fields. It returns the earliest match if getUnitData has added
    /// duplicates.
    /// </summary>
    public GamePlay.BossUnitData getBossUnitData(int robotIndex, string bossIndex, int customIndex)
    {
        return unitDatas.Find(x => x.robotIndex == robotIndex && x.bossIndex == bossIndex && x.customIndex == customIndex);
    }
    /// <summary>
    /// Always creates and appends a new entry, with no check for an existing one. Look up with
    /// getBossUnitData first to reuse an entry.
    /// </summary>
    public GamePlay.BossUnitData getUnitData(Dictionary<string, System.Object> bossConfig, string bossIndex, int robotIndex, int customIndex)
    {
        var data = new GamePlay.BossUnitData(bossConfig, bossIndex, robotIndex, customIndex);
        unitDatas.Add(data);
        return data;
    }
    /// <summary>
    /// Trace: week starts at 1, Mathf.Max(1, 1) - 1 gives 0, and 0 % LoopWeek + 1 gives 1. That
    /// value is written to every cached wave object.
    /// </summary>
    public void reloadWaveObjectWeek()
    {
        var week = 1;
        week = Mathf.Max(week, 1) - 1;
        week = week % LoopWeek + 1;
        foreach (var waveObject in _waveObjects.Values)
        {
            waveObject.week = week;
        }
    }
    /// <summary>
    /// userRoomData is cleared in memory only, without saving, so prepareRoom reloads the saved
    /// copy next battle.
    /// </summary>
    private void roomClear()
    {
        Debug.Log("roomClear._waveObjects" + _waveObjects.Count);
        Debug.Log("roomClear._groupDatas" + _groupDatas.Count);
        Debug.Log("roomClear.teamData" + teamData.Count);
        Debug.Log("roomClear.unitDatas" + unitDatas.Count);
        _waveObjects.Clear();
        _groupDatas.Clear();
        teamData.Clear();
        unitDatas.Clear();
        userRoomData.Clear();
    }

    // ship移除技能Exception标签
    public static readonly HashSet<string> ShipRemoveSkillsExceptTags = new HashSet<string>{
        CommonDefine.HeroShield, 
        CommonDefine.DamageJetPack, 
        CommonDefine.HeroWeapon, 
        CommonDefine.HeroAttract, 
        CommonDefine.BloodDisplay, 
        CommonDefine.Display,
        CommonDefine.ShowBodyDisplay,
        CommonDefine.LivesDisplay
    };
    // 飞行动画
    public static readonly string[] ShipFlyMovePMAnimates = { ShipTrack.FlyPrepare, ShipTrack.FlyMove };
    public static readonly string[] ShipFlyBackPBAnimates = { ShipTrack.FlyBackPrepare, ShipTrack.FlyBack };
    public static readonly string[] ShipFlyMoveOFAnimates = { ShipTrack.FlyOver, ShipTrack.FlyFloat };
    public static readonly string[] ShipFlyBackOFAnimates = { ShipTrack.FlyBackOver, ShipTrack.FlyFloat };
    // ship初始化
    private void OnInitShip()
    {
    }

    /// <summary>
    /// One config map per unit kind. Each is keyed by the top-level entries of its skill config
    /// file and built once in OnInitSkill.
    /// </summary>
    public Dictionary<string, SkillConfigObject> bossSkillConfig { get; private set; }
    public Dictionary<string, SkillConfigObject> heroSkillConfig { get; private set; }
    public Dictionary<string, SkillConfigObject> monsterSkillConfig { get; private set; }
    public Dictionary<string, SkillConfigObject> unitSkillConfig { get; private set; }
    public Dictionary<string, SkillConfigObject> shipSkillConfig { get; private set; }
    /// <summary>
    /// A config built in code rather than from a file. Its only entry is canPreventBy with "Death",
    /// "Win" and "Fail".
    /// </summary>
    public SkillConfigObject bossNormalSkillInfo;
    private Dictionary<string, GamePlay.SkillTarget> _skillTargets;
    private Dictionary<string, GamePlay.SkillTrigger> _skillTriggers;
    private Dictionary<string, GamePlay.SkillStop> _skillStops;
    /// <summary>
    /// Loads the five skill config files, builds bossNormalSkillInfo, then fills the target,
    /// trigger and stop prototype registries. The registries rely on OnInitType having run.
    /// </summary>
    private void OnInitSkill()
    {
        bossSkillConfig = new Dictionary<string, SkillConfigObject>();
        heroSkillConfig = new Dictionary<string, SkillConfigObject>();
        monsterSkillConfig = new Dictionary<string, SkillConfigObject>();
        unitSkillConfig = new Dictionary<string, SkillConfigObject>();
        shipSkillConfig = new Dictionary<string, SkillConfigObject>();
        OnInitSkillConfig(bossSkillConfig, "BossSkillConfig");
        OnInitSkillConfig(heroSkillConfig, "HeroSkillConfig");
        OnInitSkillConfig(monsterSkillConfig, "MonsterSkillConfig");
        OnInitSkillConfig(unitSkillConfig, "UnitSkillConfig");
        OnInitSkillConfig(shipSkillConfig, "ShipSkillConfig");

        var ds = new Dictionary<string, System.Object>();
        ds["canPreventBy"] = new List<System.Object> { "Death", "Win", "Fail" };
        bossNormalSkillInfo = new SkillConfigObject(ds);

        OnInitSkillTargets();
        OnInitSkillTriggers();
        OnInitSkillStops();
    }
    /// <summary>
    /// Wraps each top-level entry of the named file in a SkillConfigObject. The caller's dictionary
    /// is filled in place.
    /// </summary>
    private void OnInitSkillConfig(Dictionary<string, SkillConfigObject> skillConfig, string skillConfigPlist)
    {
        var config = getDictionaryData(skillConfigPlist);
        foreach (var entry in config)
        {
            skillConfig[entry.Key] = new SkillConfigObject(entry.Value.toDictionary());
        }
    }
    /// <summary>
    /// Twenty-four target constants, each mapped to a class name and instantiated once as a
    /// prototype.
    /// </summary>
    private void OnInitSkillTargets()
    {
        var datas = new Dictionary<string, string>();
        datas[GamePlay.SkillTarget.TargetHero] = "SkillHeroTarget";
        datas[GamePlay.SkillTarget.TargetSelf] = "SkillSelfTarget";
        datas[GamePlay.SkillTarget.TargetPathCollision] = "SkillPathTarget";
        datas[GamePlay.SkillTarget.TargetAreaCollision] = "SkillAreaTarget";
        datas[GamePlay.SkillTarget.TargetFullArea] = "SkillFullAreaTarget";
        datas[GamePlay.SkillTarget.TargetBoss] = "SkillBossTarget";
        datas[GamePlay.SkillTarget.TargetMonster] = "SkillMonsterTarget";
        datas[GamePlay.SkillTarget.TargetEnemy] = "SkillEnemyTarget";
        datas[GamePlay.SkillTarget.TargetMultiEnemy] = "SkillMultiEnemyTarget";
        datas[GamePlay.SkillTarget.TargetLowHPBoss] = "SkillLowHPBossTarget";
        datas[GamePlay.SkillTarget.TargetHighHPBoss] = "SkillHighHPBossTarget";
        datas[GamePlay.SkillTarget.TargetLastAttackEnemy] = "SkillLastAttackEnemyTarget";
        datas[GamePlay.SkillTarget.TargetNearestBoss] = "SkillNearestBossTarget";
        datas[GamePlay.SkillTarget.TargetPartner] = "SkillPartnerTarget";
        datas[GamePlay.SkillTarget.TargetPartnerFamily] = "SkillPartnerFamilyTarget";
        datas[GamePlay.SkillTarget.TargetFarthestBoss] = "SkillFarthestBossTarget";
        datas[GamePlay.SkillTarget.TargetHighScore] = "SkillHighScoreTarget";
        datas[GamePlay.SkillTarget.TargetHighGold] = "SkillHighGoldTarget";
        datas[GamePlay.SkillTarget.TargetStealthBoss] = "SkillStealthBossTarget";
        datas[GamePlay.SkillTarget.TargetFarthestToHero] = "SkillFarthestToHeroTarget";
        datas[GamePlay.SkillTarget.TargetNearestToHero] = "SkillNearestToHeroTarget";
        datas[GamePlay.SkillTarget.TargetMaxHealthBoss] = "SkillMaxHealthBossTarget";
        datas[GamePlay.SkillTarget.TargetNearestHeightToHero] = "SkillNearestHeightToHeroTarget";
        datas[GamePlay.SkillTarget.TargetNearestEnemyToHero] = "SkillNearestEnemyToHeroTarget";

        _skillTargets = new Dictionary<string, GamePlay.SkillTarget>();
        foreach (var entry in datas)
        {
            _skillTargets[entry.Key] = getActivator<GamePlay.SkillTarget>(GamePlay.GamePlayCommon.getClassName(entry.Value));
        }
    }
    /// <summary>
    /// Twelve trigger conditions, registered in the same way as the targets.
    /// </summary>
    private void OnInitSkillTriggers()
    {
        var datas = new Dictionary<string, string>();
        datas[GamePlay.SkillTrigger.ConditionTouchButton] = "TouchButtonTrigger";
        datas[GamePlay.SkillTrigger.ConditionRandom] = "RandomTrigger";
        datas[GamePlay.SkillTrigger.ConditionInterval] = "IntervalTrigger";
        datas[GamePlay.SkillTrigger.ConditionDelay] = "DelayTrigger";
        datas[GamePlay.SkillTrigger.ConditionOnAttack] = "OnAttackTrigger";
        datas[GamePlay.SkillTrigger.ConditionUnderAttack] = "UnderAttackTrigger";
        datas[GamePlay.SkillTrigger.ConditionReplacePrevious] = "ReplacePreviousTrigger";
        datas[GamePlay.SkillTrigger.ConditionPreviousTrigger] = "PreviousTriggerTrigger";
        datas[GamePlay.SkillTrigger.ConditionTakeOff] = "TakeOffTrigger";
        datas[GamePlay.SkillTrigger.ConditionBossDeath] = "BossDeathTrigger";
        datas[GamePlay.SkillTrigger.ConditionQualityPrepare] = "QualityPrepareTrigger";
        datas[GamePlay.SkillTrigger.ConditionQualityRelease] = "QualityReleaseTrigger";

        _skillTriggers = new Dictionary<string, GamePlay.SkillTrigger>();
        foreach (var entry in datas)
        {
            _skillTriggers[entry.Key] = getActivator<GamePlay.SkillTrigger>(GamePlay.GamePlayCommon.getClassName(entry.Value));
        }
    }
    /// <summary>
    /// Five stop conditions, registered in the same way as the targets and triggers.
    /// </summary>
    private void OnInitSkillStops()
    {
        var datas = new Dictionary<string, string>();
        datas[GamePlay.SkillStop.StopAtOnce] = "SkillAtOnceStop";
        datas[GamePlay.SkillStop.StopOverTime] = "SkillOverTimeStop";
        datas[GamePlay.SkillStop.StopUnderAttack] = "SkillUnderAttackStop";
        datas[GamePlay.SkillStop.StopEnemyDie] = "SkillEnemyDieStop";
        datas[GamePlay.SkillStop.StopTakeOff] = "SkillTakeOffStop";

        _skillStops = new Dictionary<string, GamePlay.SkillStop>();
        foreach (var entry in datas)
        {
            _skillStops[entry.Key] = getActivator<GamePlay.SkillStop>(GamePlay.GamePlayCommon.getClassName(entry.Value));
        }
    }
    /// <summary>
    /// getSkillTarget, getSkillTrigger and getSkillStop each return a shallowCopy of the prototype
    /// cast with "as", or null for an unregistered name.
    /// </summary>
    public GamePlay.SkillTarget getSkillTarget(string name)
    {
        GamePlay.SkillTarget target;
        if (_skillTargets.TryGetValue(name, out target))
        {
            return target.shallowCopy() as GamePlay.SkillTarget;
        }
        return null;
    }
    public GamePlay.SkillTrigger getSkillTrigger(string name)
    {
        GamePlay.SkillTrigger trigger;
        if (_skillTriggers.TryGetValue(name, out trigger))
        {
            return trigger.shallowCopy() as GamePlay.SkillTrigger;
        }
        return null;
    }
    public GamePlay.SkillStop getSkillStop(string name)
    {
        GamePlay.SkillStop stop;
        if (_skillStops.TryGetValue(name, out stop))
        {
            return stop.shallowCopy() as GamePlay.SkillStop;
        }
        return null;
    }
    /// <summary>
    /// Prototype registry for sound data, built at init. Its "normal" entry is the fallback for a
    /// null name.
    /// </summary>
    private Dictionary<string, GamePlay.SoundData> _soundDatas;
    private void OnInitSound()
    {
        OnInitSoundData();
    }
    private void OnInitSoundData()
    {
        var datas = new Dictionary<string, string>();
        datas[GamePlay.Sound.SoundDataTypeEffectOnce] = "SoundDataEffectOnce";
        datas[GamePlay.Sound.SoundDataTypeEffectLoop] = "SoundDataEffectLoop";
        datas[GamePlay.Sound.SoundDataTypeEffectInterval] = "SoundDataEffectInterval";
        datas[GamePlay.Sound.SoundDataTypeBGMOnce] = "SoundDataBGMOnce";
        datas[GamePlay.Sound.SoundDataTypeBGMLoop] = "SoundDataBGMLoop";
        datas["normal"] = "SoundData";

        _soundDatas = new Dictionary<string, GamePlay.SoundData>();
        foreach (var entry in datas)
        {
            _soundDatas[entry.Key] = getActivator<GamePlay.SoundData>(GamePlay.GamePlayCommon.getClassName(entry.Value));
        }
    }
    /// <summary>
    /// A null name falls back to "normal", that is the SoundData class. An unknown non-null name
    /// returns null, not the fallback.
    /// </summary>
    public GamePlay.SoundData getSoundData(string name)
    {
        if (name == null)
        {
            name = "normal";
        }
        GamePlay.SoundData data;
        if (_soundDatas.TryGetValue(name, out data))
        {
            return data.shallowCopy() as GamePlay.SoundData;
        }
        return null;
    }

    /// <summary>
    /// Object pools for reusable lists and arrays, one stack per element type. Pop returns a fresh
    /// instance when a stack is empty, so a pool never runs dry.
    /// </summary>
    private Stack<ExtendList<GamePlay.UnitFunc>> _unitFuncStack;
    private Stack<ExtendList<Collider2D>> _collider2DStack;
    private Stack<ExtendList<GamePlay.Skill>> _skillStack;
    private Stack<ExtendList<GamePlay.CommonSkill>> _commonSkillStack;
    private Stack<ExtendList<GamePlay.MutableSkill>> _mutableSkillStack;
    private Stack<ExtendList<GamePlay.SkillTrigger>> _skillTriggerStack;
    private Stack<ExtendList<GamePlay.SkillStop>> _skillStopStack;
    private Stack<ExtendList<INode>> _iNodeStack;
    private Stack<ExtendList<GObject>> _gObjectStack;
    private Stack<ExtendList<SkeletonAnimation>> _saStack;
    private Stack<ExtendList<GamePlay.SkeletonPartGroup>> _saPartGroupStack;
    private Stack<ExtendList<GamePlay.SkeletonPartFixture>> _saPartFixtureStack;
    private Stack<List<GamePlay.TextDisplayObject>> _textDisplayObjectStack;
    private Stack<ContactPoint2D[]> _contactPoint2DStack;
    private Stack<float[]> _skeletonVertsStack;
    private Stack<Vector2[]> _skeletonVectorsStack;
    private void OnInitStack()
    {
        _unitFuncStack = new Stack<ExtendList<GamePlay.UnitFunc>>();
        _collider2DStack = new Stack<ExtendList<Collider2D>>();
        _skillStack = new Stack<ExtendList<GamePlay.Skill>>();
        _commonSkillStack = new Stack<ExtendList<GamePlay.CommonSkill>>();
        _mutableSkillStack = new Stack<ExtendList<GamePlay.MutableSkill>>();
        _skillTriggerStack = new Stack<ExtendList<GamePlay.SkillTrigger>>();
        _skillStopStack = new Stack<ExtendList<GamePlay.SkillStop>>();
        _iNodeStack = new Stack<ExtendList<INode>>();
        _gObjectStack = new Stack<ExtendList<GObject>>();
        _saStack = new Stack<ExtendList<SkeletonAnimation>>();
        _saPartGroupStack = new Stack<ExtendList<GamePlay.SkeletonPartGroup>>();
        _saPartFixtureStack = new Stack<ExtendList<GamePlay.SkeletonPartFixture>>();
        _textDisplayObjectStack = new Stack<List<GamePlay.TextDisplayObject>>();
        _contactPoint2DStack = new Stack<ContactPoint2D[]>();
        _skeletonVertsStack = new Stack<float[]>();
        _skeletonVectorsStack = new Stack<Vector2[]>();
    }
    /// <summary>
    /// Adds 20 fresh items to 15 of the 16 pools. _skeletonVectorsStack gets none, so
    /// popSkeletonVertors allocates until arrays are pushed back. The recycle flag is false for the
    /// new lists, and true for the empty text list, where clearing changes nothing. Contact arrays
    /// have length 4 and vertex arrays length 8.
    /// </summary>
    private void preallocStack()
    {
        var poolSize = 20;
        for (var i = 0; i < poolSize; i ++)
        {
            pushUnitFunc(new ExtendList<GamePlay.UnitFunc>(), false);
            pushCollider2D(new ExtendList<Collider2D>(), false);
            pushSkill(new ExtendList<GamePlay.Skill>(), false);
            pushCommonSkill(new ExtendList<GamePlay.CommonSkill>(), false);
            pushMutableSkill(new ExtendList<GamePlay.MutableSkill>(), false);
            pushSkillTrigger(new ExtendList<GamePlay.SkillTrigger>(), false);
            pushSkillStop(new ExtendList<GamePlay.SkillStop>(), false);
            pushINode(new ExtendList<INode>(), false);
            pushGObject(new ExtendList<GObject>(), false);
            pushSa(new ExtendList<SkeletonAnimation>(), false);
            pushSaPartGroup(new ExtendList<GamePlay.SkeletonPartGroup>(), false);
            pushSaPartFixture(new ExtendList<GamePlay.SkeletonPartFixture>(), false);
            pushTextDisplayObject(new List<GamePlay.TextDisplayObject>(4), true);
            pushContactPoint2D(new ContactPoint2D[4], false);
            pushSkeletonVerts(new float[8], false);
        }
    }
    /// <summary>
    /// Drops every pooled item, so the next battlePrepare starts again from 20 per pool.
    /// </summary>
    private void deallocStack()
    {
        _unitFuncStack.Clear();
        _collider2DStack.Clear();
        _skillStack.Clear();
        _commonSkillStack.Clear();
        _mutableSkillStack.Clear();
        _skillTriggerStack.Clear();
        _skillStopStack.Clear();
        _iNodeStack.Clear();
        _gObjectStack.Clear();
        _saStack.Clear();
        _saPartGroupStack.Clear();
        _saPartFixtureStack.Clear();
        _textDisplayObjectStack.Clear();
        _contactPoint2DStack.Clear();
        _skeletonVertsStack.Clear();
        _skeletonVectorsStack.Clear();
    }
    /// <summary>
    /// Every push method follows this form. With recycle at its default of true, the list is reset
    /// before it is stored, so a later pop does not get stale items.
    /// </summary>
    public void pushUnitFunc(ExtendList<GamePlay.UnitFunc> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Recycle();
        }
        pushExtendList<GamePlay.UnitFunc>(_unitFuncStack, list);
    }
    /// <summary>
    /// Every pop method follows this form: it returns a pooled list, or a new one when the pool is
    /// empty.
    /// </summary>
    public ExtendList<GamePlay.UnitFunc> popUnitFunc()
    {
        return popExtendList<GamePlay.UnitFunc>(_unitFuncStack);
    }
    public void pushCollider2D(ExtendList<Collider2D> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Recycle();
        }
        pushExtendList<Collider2D>(_collider2DStack, list);
    }
    public ExtendList<Collider2D> popCollider2D()
    {
        return popExtendList<Collider2D>(_collider2DStack);
    }
    public void pushSkill(ExtendList<GamePlay.Skill> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Recycle();
        }
        pushExtendList<GamePlay.Skill>(_skillStack, list);
    }
    public ExtendList<GamePlay.Skill> popSkill()
    {
        return popExtendList<GamePlay.Skill>(_skillStack);
    }
    public void pushCommonSkill(ExtendList<GamePlay.CommonSkill> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Recycle();
        }
        pushExtendList<GamePlay.CommonSkill>(_commonSkillStack, list);
    }
    public ExtendList<GamePlay.CommonSkill> popCommonSkill()
    {
        return popExtendList<GamePlay.CommonSkill>(_commonSkillStack);
    }
    public void pushMutableSkill(ExtendList<GamePlay.MutableSkill> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Recycle();
        }
        pushExtendList<GamePlay.MutableSkill>(_mutableSkillStack, list);
    }
    public ExtendList<GamePlay.MutableSkill> popMutableSkill()
    {
        return popExtendList<GamePlay.MutableSkill>(_mutableSkillStack);
    }
    public void pushSkillTrigger(ExtendList<GamePlay.SkillTrigger> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Recycle();
        }
        pushExtendList<GamePlay.SkillTrigger>(_skillTriggerStack, list);
    }
    public ExtendList<GamePlay.SkillTrigger> popSkillTrigger()
    {
        return popExtendList<GamePlay.SkillTrigger>(_skillTriggerStack);
    }
    public void pushSkillStop(ExtendList<GamePlay.SkillStop> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Recycle();
        }
        pushExtendList<GamePlay.SkillStop>(_skillStopStack, list);
    }
    public ExtendList<GamePlay.SkillStop> popSkillStop()
    {
        return popExtendList<GamePlay.SkillStop>(_skillStopStack);
    }
    public void pushINode(ExtendList<INode> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Recycle();
        }
        pushExtendList<INode>(_iNodeStack, list);
    }
    public ExtendList<INode> popINode()
    {
        return popExtendList<INode>(_iNodeStack);
    }
    public void pushGObject(ExtendList<GObject> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Recycle();
        }
        pushExtendList<GObject>(_gObjectStack, list);
    }
    public ExtendList<GObject> popGObject()
    {
        return popExtendList<GObject>(_gObjectStack);
    }
    public void pushSa(ExtendList<SkeletonAnimation> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Recycle();
        }
        pushExtendList<SkeletonAnimation>(_saStack, list);
    }
    public ExtendList<SkeletonAnimation> popSa()
    {
        return popExtendList<SkeletonAnimation>(_saStack);
    }
    public void pushSaPartGroup(ExtendList<GamePlay.SkeletonPartGroup> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Recycle();
        }
        pushExtendList<GamePlay.SkeletonPartGroup>(_saPartGroupStack, list);
    }
    public ExtendList<GamePlay.SkeletonPartGroup> popSaPartGroup()
    {
        return popExtendList<GamePlay.SkeletonPartGroup>(_saPartGroupStack);
    }
    public void pushSaPartFixture(ExtendList<GamePlay.SkeletonPartFixture> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Recycle();
        }
        pushExtendList<GamePlay.SkeletonPartFixture>(_saPartFixtureStack, list);
    }
    public ExtendList<GamePlay.SkeletonPartFixture> popSaPartFixture()
    {
        return popExtendList<GamePlay.SkeletonPartFixture>(_saPartFixtureStack);
    }
    
    /// <summary>
    /// No checks are made. Pushing the same list twice makes two later pops return the same
    /// instance, and a caller must stop using a list once it has pushed it.
    /// </summary>
    private void pushExtendList<T>(Stack<ExtendList<T>> stack, ExtendList<T> list) where T : class
    {
        stack.Push(list);
    }
    /// <summary>
    /// An empty stack gives a new list instead of an exception, so callers need no count check.
    /// </summary>
    private ExtendList<T> popExtendList<T>(Stack<ExtendList<T>> stack) where T : class
    {
        if (stack.Count == 0)
        {
            return new ExtendList<T>();
        }
        return stack.Pop();
    }

    /// <summary>
    /// Text lists are plain List objects, so recycling clears them with List.Clear instead of
    /// Recycle.
    /// </summary>
    public void pushTextDisplayObject(List<GamePlay.TextDisplayObject> list, bool recycle = true)
    {
        if (recycle)
        {
            list.Clear();
        }
        pushList<GamePlay.TextDisplayObject>(_textDisplayObjectStack, list);
    }
    public List<GamePlay.TextDisplayObject> popTextDisplayObject()
    {
        return popList<GamePlay.TextDisplayObject>(_textDisplayObjectStack);
    }

    private void pushList<T>(Stack<List<T>> stack, List<T> list) where T : class
    {
        stack.Push(list);
    }
    /// <summary>
    /// An empty pool gives a new list with capacity 4.
    /// </summary>
    private List<T> popList<T>(Stack<List<T>> stack) where T : class
    {
        if (stack.Count == 0)
        {
            return new List<T>(4);
        }
        return stack.Pop();
    }

    /// <summary>
    /// Array.Clear sets each element to its default value and keeps the length. Push accepts an
    /// array of any length, so a popped array can be longer or shorter than the size of a freshly
    /// allocated one.
    /// </summary>
    public void pushContactPoint2D(ContactPoint2D[] list, bool recycle = true)
    {
        if (recycle)
        {
            Array.Clear(list, 0, list.Length);
        }
        pushArray<ContactPoint2D>(_contactPoint2DStack, list);
    }
    public ContactPoint2D[] popContactPoint2D()
    {
        return popArray<ContactPoint2D>(_contactPoint2DStack);
    }
    public void pushSkeletonVerts(float[] list, bool recycle = true)
    {
        if (recycle)
        {
            Array.Clear(list, 0, list.Length);
        }
        pushArray<float>(_skeletonVertsStack, list);
    }
    /// <summary>
    /// Fresh vertex arrays have length 8, the same as the preallocated ones.
    /// </summary>
    public float[] popSkeletonVerts()
    {
        return popArray<float>(_skeletonVertsStack, 8);
    }
    public void pushSkeletonVertors(Vector2[] list, bool recycle = true)
    {
        if (recycle)
        {
            Array.Clear(list, 0, list.Length);
        }
        pushArray<Vector2>(_skeletonVectorsStack, list);
    }
    /// <summary>
    /// Fresh vector arrays use popArray's default length of 4.
    /// </summary>
    public Vector2[] popSkeletonVertors()
    {
        return popArray<Vector2>(_skeletonVectorsStack);
    }
    private void pushArray<T>(Stack<T[]> stack, T[] list)
    {
        stack.Push(list);
    }
    /// <summary>
    /// count only sizes a newly allocated array. A pooled array keeps the length it was pushed
    /// with.
    /// </summary>
    private T[] popArray<T>(Stack<T[]> stack, int count = 4)
    {
        if (stack.Count == 0)
        {
            return new T[count];
        }
        return stack.Pop();
    }

    /// <summary>
    /// Backing counters for the three index properties. OnInitStage sets them to 1.
    /// </summary>
    private int _customIndex;
    private int _groupIndex;
    private int _waveIndex;
    /// <summary>
    /// Each read increments the counter and returns it, so reading has a side effect. After
    /// OnInitStage sets it to 1, the first read returns 2 and the next returns 3. stageClear and
    /// battleClear do not reset it. groupIndex and waveIndex work the same way.
    /// </summary>
    public int customIndex
    {
        get
        {
            _customIndex ++;
            return _customIndex;
        }
    }
    public int groupIndex
    {
        get
        {
            _groupIndex ++;
            return _groupIndex;
        }
    }
    public int waveIndex
    {
        get
        {
            _waveIndex ++;
            return _waveIndex;
        }
    }
    /// <summary>
    /// Set from outside this class. stageRefresh and stageClear reset it to null.
    /// </summary>
    public Dictionary<string, System.Object> stageConfig;
    /// <summary>
    /// Recomputed on every read rather than stored.
    /// </summary>
    public Vector2 groupSize
    {
        get
        {
            return GamePlay.GamePlayCommon.getSpaceSize();
        }
    }
    /// <summary>
    /// Both lists are created in OnInitStage and emptied by stageClear.
    /// </summary>
    public List<string> appearMinionWaves { get; private set; }
    public List<string> appearBossWaves { get; private set; }
    /// <summary>
    /// Creates the wave lists and restarts the three index counters. This is the only method here
    /// that resets those counters.
    /// </summary>
    public void OnInitStage()
    {
        appearMinionWaves = new List<string>();
        appearBossWaves = new List<string>();
        _customIndex = 1;
        _groupIndex = 1;
        _waveIndex = 1;
    }
    public void stageRefresh()
    {
        stageConfig = null;
    }
    private void stageClear()
    {
        appearMinionWaves.Clear();
        appearBossWaves.Clear();
        stageConfig = null;
    }

    /// <summary>
    /// Cache from type name to Type, filled by getTypeByName and emptied by typeClear.
    /// </summary>
    private Dictionary<string, Type> _types;
    private void OnInitType()
    {
        _types = new Dictionary<string, Type>();
    }
    /// <summary>
    /// On a miss, calls Type.GetType. For a name without an assembly qualifier, that searches only
    /// the calling assembly and the core library. A null result is returned without caching, so an
    /// unknown name is looked up again on every call.
    /// </summary>
    private Type getTypeByName(string name)
    {
        Type t;
        if (_types.TryGetValue(name, out t))
        {
            return t;
        }
        t = Type.GetType(name);
        if (t == null)
        {
            return null;
        }
        _types[name] = t;
        return t;
    }
    public static Type getType(string name)
    {
        return SingletonData<DataUtils>.Instance.getTypeByName(name);
    }
    /// <summary>
    /// Passes parameters as the only constructor argument. The constructor is therefore chosen by
    /// the runtime type of that object.
    /// </summary>
    public T getSkillActivator<T>(Type t, System.Object parameters) where T : class
    {
        return getActivator<T>(t, new Type[] { typeof(Dictionary<string, System.Object>) }, new System.Object[] { parameters });
    }
    public T getActivator<T>(string key) where T : class
    {
        return getActivator<T>(getTypeByName(key));
    }
    public T getActivator<T>(Type t) where T : class
    {
        return getActivator<T>(t, null, null);
    }
    /// <summary>
    /// Activator.CreateInstance picks the constructor that matches os, or the parameterless one
    /// when os is null. It throws ArgumentNullException for a null t. The "as" cast turns an
    /// instance of another type into null.
    /// </summary>
    public T getActivator<T>(Type t, Type[] pts, System.Object[] os) where T : class
    {
        return Activator.CreateInstance(t, os) as T;
    }
    private void typeClear()
    {
        Debug.Log("typeClear.types" + _types.Count);
        _types.Clear();
    }

    public static readonly Dictionary<string, int> UnitLivesSorts = new Dictionary<string, int>
    {
        { GamePlay.UnitLivesObject.SkillNumberConstant, 1 },
        { GamePlay.UnitLivesObject.SkillNumberAttackAttribute, 1 },
        { GamePlay.UnitLivesObject.SkillNumberIgnoreAttribute, 1 },
        { GamePlay.UnitLivesObject.SkillNumberScaleOnAttribute, 1 }
    };
    public static readonly float[] UnitGradesDefense = { 333.3f, 333.3f, 333.3f, 333.3f, 333.3f, 333.3f };
    /// <summary>
    /// The value type depends on the anime name; see getUnitAnimes. Callers receive object and must
    /// cast it.
    /// </summary>
    private Dictionary<string, System.Object> _unitAnimes;
    public Dictionary<string, GamePlay.SkillEffectAnimeObject> skillEffectAnimes;
    public Dictionary<string, Dictionary<string, GamePlay.UnitSpliceObject>> unitAnimeSpliceKeys;
    // key->animeName valueClass->[otherDisplaySkillName]valueClassData
    private Dictionary<string, Dictionary<string, GamePlay.UnitOtherDisplaySkillObject[]>> _unitOtherDisplaySkillObjects;
    /// <summary>
    /// Cache from config name to the spine key read by getSpineKey.
    /// </summary>
    private Dictionary<string, string> _unitSpineKeys;
    // unit初始化
    private void OnInitUnit()
    {
        // All unit caches are created here. Only skillEffectAnimes is filled at once; the others
        // fill lazily.
        _unitAnimes = new Dictionary<string, System.Object>();
        skillEffectAnimes = new Dictionary<string, GamePlay.SkillEffectAnimeObject>();
        unitAnimeSpliceKeys = new Dictionary<string, Dictionary<string, GamePlay.UnitSpliceObject>>();
        _unitOtherDisplaySkillObjects = new Dictionary<string, Dictionary<string, GamePlay.UnitOtherDisplaySkillObject[]>>();
        _unitSpineKeys = new Dictionary<string, string>();
        OnInitUnitPlist();
    }
    // unit初始化
    private void OnInitUnitPlist()
    {
        // The SkillEffect data must have an "effect" key, or the indexer throws
        // KeyNotFoundException. Each entry under it becomes a SkillEffectAnimeObject.
        var skillEffectPlist = getDictionaryData(PlistSkillEffect)["effect"].toDictionary();
        foreach (var entry in skillEffectPlist)
        {
            skillEffectAnimes[entry.Key] = new GamePlay.SkillEffectAnimeObject(entry.Value.toDictionary());
        }
    }

    /// <summary>
    /// Builds the anime table for a config name and caches it. Names that contain "Boss" or
    /// "Monster" produce a two-level map of UnitAnimeObject. Other names produce a one-level map.
    /// The return type is object, so the caller has to know which shape applies.
    /// </summary>
    public System.Object getUnitAnimes(string animeName)
    {
        System.Object unitAnimes;
        if (_unitAnimes.TryGetValue(animeName, out unitAnimes))
        {
            return unitAnimes;
        }
        var animeKeys = getDictionaryData(animeName);
        // string.Contains is case-sensitive, so a name spelled "boss" takes the one-level branch.
        if (animeName.Contains("Boss") || animeName.Contains("Monster"))
        {
            var __unitAnimes = new Dictionary<string, Dictionary<string, GamePlay.UnitAnimeObject>>();
            foreach (var entry in animeKeys)
            {
                var key1 = entry.Key;
                var _animeKeys = entry.Value.toDictionary();
                var _unitAnimes = new Dictionary<string, GamePlay.UnitAnimeObject>();
                __unitAnimes[key1] = _unitAnimes;
                foreach (var _entry in _animeKeys)
                {
                    var key = _entry.Key;
                    var animeKey = _entry.Value.toDictionary();
                    _unitAnimes[key] = new GamePlay.UnitAnimeObject(animeKey);
                }
            }
            unitAnimes = __unitAnimes;
        } else
        {
            var _unitAnimes = new Dictionary<string, GamePlay.UnitAnimeObject>();
            foreach (var entry in animeKeys)
            {
                var key = entry.Key;
                var animeKey = entry.Value.toDictionary();
                _unitAnimes[key] = new GamePlay.UnitAnimeObject(animeKey);
            }
            unitAnimes = _unitAnimes;
        }
        this._unitAnimes[animeName] = unitAnimes;
        return unitAnimes;
    }

    /// <summary>
    /// Keeps only the entries that are dictionaries with a "splice" sub-dictionary and wraps each
    /// one in a UnitSpliceObject. Example: {"run": {"splice": {...}}, "idle": {}, "scale": 2}
    /// yields only "run". The result is cached even when empty.
    /// </summary>
    public Dictionary<string, GamePlay.UnitSpliceObject> getAnimeSpliceKeys(string name)
    {
        Dictionary<string, GamePlay.UnitSpliceObject> keys;
        if (unitAnimeSpliceKeys.TryGetValue(name, out keys))
        {
            return keys;
        }
        keys = new Dictionary<string, GamePlay.UnitSpliceObject>();
        var spliceKeys = getDictionaryData(name);
        foreach (var entry in spliceKeys)
        {
            if (!(entry.Value is Dictionary<string, System.Object>))
            {
                continue;
            }
            var splice = entry.Value.toDictionary().dictionaryValue("splice");
            if (splice == null)
            {
                continue;
            }
            keys[entry.Key] = new GamePlay.UnitSpliceObject(splice);
        }
        unitAnimeSpliceKeys[name] = keys;
        return keys;
    }

    /// <summary>
    /// Collects display-skill descriptions from four fixed tags plus "particle". Each tag that is
    /// present becomes an array under the same key. Missing tags are skipped, not stored as empty
    /// arrays. The result is cached per config name.
    /// </summary>
    public Dictionary<string, GamePlay.UnitOtherDisplaySkillObject[]> getOtherDisplaySkillObjects(string name)
    {
        Dictionary<string, GamePlay.UnitOtherDisplaySkillObject[]> objs;
        if (_unitOtherDisplaySkillObjects.TryGetValue(name, out objs))
        {
            return objs;
        }
        objs = new Dictionary<string, GamePlay.UnitOtherDisplaySkillObject[]>();
        var config = getDictionaryData(name);
        var tags = new string[] { "display", "loadDisplay", "smallDisplay", "monsterDisplay" };
        foreach (var tag in tags)
        {
            System.Object data;
            if (!config.TryGetValue(tag, out data))
            {
                continue;
            }
            var datas = new List<GamePlay.UnitOtherDisplaySkillObject>();
            // The foreach casts each list element to Dictionary<string, object>, so any other
            // element type throws InvalidCastException.
            foreach (Dictionary<string, System.Object> _data in data.toList())
            {
                datas.Add(new GamePlay.UnitOtherDisplaySkillObject(_data));
            }
            objs[tag] = datas.ToArray();
        }
        // Particle entries have no class of their own in the data. Each one is built with class
        // name "ParticleDisplay" and the ParticleDisplay tag, and its raw dictionary becomes the
        // parameters.
        System.Object particleData;
        if (config.TryGetValue("particle", out particleData))
        {
            var datas = new List<GamePlay.UnitOtherDisplaySkillObject>();
            foreach (Dictionary<string, System.Object> _data in particleData.toList())
            {
                var _obj = new GamePlay.UnitOtherDisplaySkillObject();
                _obj.className = "ParticleDisplay";
                _obj.parameters = _data;
                _obj.tag = CommonDefine.ParticleDisplay;
                datas.Add(_obj);
            }
            objs["particle"] = datas.ToArray();
        }
        _unitOtherDisplaySkillObjects[name] = objs;
        return objs;
    }
    /// <summary>
    /// Reads the first element of the first list under "spine", then that element's "key" entry,
    /// and caches the result. A missing "spine" entry throws KeyNotFoundException, and an empty
    /// list throws on the [0] index.
    /// </summary>
    public string getSpineKey(string name)
    {
        string key;
        if (_unitSpineKeys.TryGetValue(name, out key))
        {
            return key;
        }
        var config = getDictionaryData(name);
        var parameters = config["spine"].toList()[0].toList()[0].toDictionary();
        key = parameters.stringValue("key");
        _unitSpineKeys[name] = key;
        return key;
    }
    /// <summary>
    /// skillEffectAnimes is built at init and is not cleared here; the four lazily filled caches
    /// are.
    /// </summary>
    private void unitClear()
    {
        Debug.Log("unitClear._unitAnimes" + _unitAnimes.Count);
        Debug.Log("unitClear.unitAnimeSpliceKeys" + unitAnimeSpliceKeys.Count);
        Debug.Log("unitClear._unitOtherDisplaySkillObjects" + _unitOtherDisplaySkillObjects.Count);
        Debug.Log("unitClear._unitSpineKeys" + _unitSpineKeys.Count);
        _unitAnimes.Clear();
        unitAnimeSpliceKeys.Clear();
        _unitOtherDisplaySkillObjects.Clear();
        _unitSpineKeys.Clear();
    }

    // 初始化
    protected override void OnInit()
    {
        OnInitStack();
        OnInitPlist();
        OnInitRoom();
        OnInitStage();
        OnInitType();
        OnInitMethod();
        OnInitObject();
        OnInitUnit();
        OnInitBoss();
        OnInitBullet();
        OnInitSkill();
        OnInitHero();
        OnInitMonster();
        OnInitShip();
        OnInitSound();
        OnInitContact();
    }
    // 战斗准备之前
    public void battlePrepare()
    {
        // Fills the pools, loads saved room data, then copies the staged plist data into the parse
        // cache.
        preallocStack();
        prepareRoom();
        preparePlist();
    }
    // 战斗准备之后开始前刚初始化的
    public void battleFinishPrepare()
    {
        // Drops the group data and the loaded plist cache once preparation is done. Data needed
        // later is read from the staging map or from file again.
        finishPrepareRoom();
        finishPreparePlist();
    }
    // 战斗结束
    public void battleClear()
    {
        // Empties the pools and every lazily filled cache, stage data and room data. Items built
        // in OnInit, such as the skill configs and the prototype registries, stay for the next
        // battle.
        deallocStack();
        roomClear();
        stageClear();
        contactClear();
        heroClear();
        methodClear();
        objectClear();
        typeClear();
        unitClear();
        bossClear();
        bulletClear();
        plistClear();
        Debug.Log("dataUtils.battleClear-----------");
    }
}
