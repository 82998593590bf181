/*
 * Base for skill target selectors. A dataSource supplies the caster through skillTargetGetUnit,
 * getTargets returns the chosen units, and getFirstTarget takes the first of them. Instances are
 * looked up by target name, and the string constants below are those names. loadConfig does
 * nothing here and getTargets returns null, so subclasses override them.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using QuavoLin;
using GameLib;

namespace GamePlay
{
    public class SkillTarget : NSObject
    {
        /// <summary>
        /// Must be set before getTargets runs in any subclass, because they all call
        /// skillTargetGetUnit on it.
        /// </summary>
        public SkillTargetDataSource dataSource;

        public SkillTarget()
        {
        }

        /// <summary>
        /// Lookup is handed to the DataUtils singleton, which decides which selector a name gives.
        /// </summary>
        public static SkillTarget getSkillTarget(string target)
        {
            return SingletonData<DataUtils>.Instance.getSkillTarget(target);
        }
        
        ~SkillTarget()
        {
            dataSource = null;
        }

        public virtual void loadConfig(Dictionary<string, object> config)
        {
        }
 
        public virtual List<Unit> getTargets()
        {
            return null;
        }

        /// <summary>
        /// A null list and an empty list both give null, so callers only have to check for null.
        /// </summary>
        public virtual Unit getFirstTarget()
        {
            List<Unit> targets = getTargets();
            
            return targets != null && targets.Count > 0 ? targets[0] : null;
        }

        public static string TargetSelf = "self"; //自身
        public static string TargetHero = "hero"; //英雄
        public static string TargetPathCollision = "pathCollision"; //线路方向上碰撞到的第一个目标
        public static string TargetAreaCollision = "areaCollision"; //扇形区域内碰撞到的目标
        public static string TargetFullArea = "fullArea"; //全屏
        public static string TargetBoss = "boss"; //随机Boss
        public static string TargetMonster = "monster"; //随机鸡
        public static string TargetMultiEnemy = "multiEnemy"; //多个敌之间随机切换
        public static string TargetEnemy = "enemy"; //随机鸡和Boss
        public static string TargetLowHPBoss = "lowHPBoss"; //生命值较低的Boss
        public static string TargetHighHPBoss = "highHPBoss"; //生命值较高的Boss
        public static string TargetAttackMonsterBoss = "attackMonsterBoss"; //进攻英雄的Boss
        public static string TargetAttackHeroBoss = "attackHeroBoss"; //进攻鸡的Boss
        public static string TargetLastAttackEnemy = "lastAttackEnemy"; //最后一个受到攻击的敌人
        public static string TargetNearestBoss = "nearestBoss"; //最近的Boss
        public static string TargetPartner = "partner"; //伙伴
        public static string TargetPartnerFamily = "partnerFamily"; //伙伴家族
        public static string TargetFarthestBoss = "farthestBoss"; //最远的Boss
        public static string TargetHighScore = "highScore"; //高得分
        public static string TargetHighGold = "highGold"; //高金币
        public static string TargetStealthBoss = "stealthBoss"; //优先隐身的boss
        public static string TargetFarthestToHero = "farthestToHero"; //距离英雄最远
        public static string TargetNearestToHero = "nearestToHero"; //距离英雄最近
        public static string TargetMaxHealthBoss = "maxHealthBoss"; //生命最多的boss
        public static string TargetNearestHeightToHero = "nearestHeightToHero"; //距离英雄最近的,如果相同,选择最近的.
        public static string TargetNearestEnemyToHero = "nearestEnemyToHero"; //距离英雄最近的敌人
    }
}
