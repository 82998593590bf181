/*
 * Wraps a UnitIconComponent child (m_iconNode), keeps its own copy of the hero or monster data for
 * the getters, and forwards every assignment, null included. The component ignores invalid data
 * instead of clearing.
 */
using UnityEngine;

namespace Desc_Icon
{
    public class UnitIconNode : UI_UnitIconNode, IUnitIconComponent
    {

        private EduHeroData _heroData;
        private MonsterInstanceData _monsterData;
        private bool _selected;

        public UnitIconNode()
        {

        }

        public EduHeroData HeroData
        {
            get
            {
                return _heroData;
            }
            set
            {
                _heroData = value;
                // m_iconNode must be a UnitIconComponent; the as cast yields null for anything
                // else.
                UnitIconComponent iconComponent = m_iconNode as UnitIconComponent;
                iconComponent.HeroData = _heroData;
            }
        }

        public MonsterInstanceData MonsterData
        {
            get
            {
                return _monsterData;
            }
            set
            {
                _monsterData = value;
                UnitIconComponent iconComponent = m_iconNode as UnitIconComponent;
                iconComponent.MonsterData = _monsterData;
            }
        }
    }
}
