/*
 * Shows one team of a friend request as a hero icon and a monster icon, each opening an info
 * window when clicked. When the data or its config is missing, the setters hide the icon and store
 * null, so the getters return null for anything the icons cannot show. ConstructFromResource
 * caches the two icon nodes that the setters use, so data must be set only after construction.
 */
using FairyGUI;
using QuavoLin.NotificationCenter;
using Desc_Base;
using Desc_Icon;

namespace Desc_FriendRequest
{
    public class TeamNode : UI_TeamNode
    {
        private EduHeroData _heroData;
        private MonsterInstanceData _monsterData;
        private int _teamIndex;

        private UnitIconNode _heroIconNode;
        private UnitIconNode _monsterIconNode;

        public EduHeroData HeroData
        {
            get { return _heroData; }
            set
            {
                if (value == null || value.config == null)
                {
                    _heroData = null;
                    _heroIconNode.visible = false;
                }
                else
                {
                    _heroData = value;
                    _heroIconNode.visible = true;
                    _heroIconNode.HeroData = _heroData;
                }
            }
        }

        public MonsterInstanceData MonsterData
        {
            get { return _monsterData; }
            set
            {
                // A monster needs both its monsterData and that object's config. If either is
                // missing, it is treated as no monster.
                if (value == null || value.monsterData == null || value.monsterData.config == null)
                {
                    _monsterData = null;
                    _monsterIconNode.visible = false;
                }
                else
                {
                    _monsterData = value;
                    _monsterIconNode.visible = true;
                    _monsterIconNode.MonsterData = _monsterData;
                }
            }
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            _heroIconNode = m_heroNode as UnitIconNode;
            _heroIconNode.onClick.Add(HeroBtnEvent);

            _monsterIconNode = m_monsterNode as UnitIconNode;
            _monsterIconNode.onClick.Add(MonsterBtnEvent);
        }

        private void HeroBtnEvent()
        {
            // The window reads the data back from the icon node, which the HeroData setter gave
            // the stored hero.
            var window = new InfoViewMainWindow(_heroIconNode.HeroData, string.Empty);
            PopupDataHandler.Instance.ShowWindow(window);
        }

        private void MonsterBtnEvent()
        {
            var window = new InfoViewMainWindow(_monsterIconNode.MonsterData, string.Empty);
            PopupDataHandler.Instance.ShowWindow(window);
        }
    }
}
