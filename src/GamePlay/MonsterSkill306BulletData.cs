/*
 * Per-stream bullet settings, plus the time since that stream last fired.
 */
using UnityEngine;
using FairyGUI;

namespace GamePlay
{
    internal class MonsterSkill306BulletData
    {
        public float cooldown;// 子弹发射时间间隔
        public float elapsed;

        public float angle;// 子弹发射角度
        public float speed;// 子弹速度
    }
}
