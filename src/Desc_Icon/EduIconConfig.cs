/*
 * Declares two internal interfaces that each expose settable hero and monster data; the node
 * interface also carries a settable team index.
 */
using UnityEngine;
using GamePlay;

namespace Desc_Icon
{
    internal interface IUnitIconComponent
    {
        EduHeroData HeroData { get; set; }
        MonsterInstanceData MonsterData { get; set; }
    }

    internal interface IUnitIconNode
    {
        EduHeroData HeroData { get; set; }
        MonsterInstanceData MonsterData { get; set; }
        int TeamIndex { get; set; }
    }
}
