/*
 * Fills one unit icon (grade row, level text, portrait and rarity page) from a hero instance, a
 * monster instance or a monster config. Each setter writes the display only when its data is
 * valid; otherwise the earlier display stays as it was. m_gradeIconList must be a GradeNode,
 * because setting its Count rebuilds the grade row.
 */
using UnityEngine;

namespace Desc_Icon
{
    public class UnitIconComponent : UI_UnitIconComponent, IUnitIconComponent
    {

        private EduHeroData _heroData;
        private MonsterInstanceData _monsterData;
        private bool _selected;

        public UnitIconComponent()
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
                // A null hero or null config still gets stored, but the visuals are left
                // untouched.
                if (_heroData != null && _heroData.config != null)
                {
                    GradeNode gradeNode = m_gradeIconList as GradeNode;
                    gradeNode.Count = _heroData.grade;
                    m_levelText.text = _heroData.level.ToString();
                    // Portrait file built from skinId, for example skinId 12 gives
                    // "HeroSkin12.png", resolved through FileUtils.
                    m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("HeroSkin{0}.png", _heroData.skinId));
                    m_rarity.selectedPage = _heroData.rarity;
                }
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
                // A monsterId of 0 counts as no monster.
                if (_monsterData != null && _monsterData.monsterId != 0)
                {
                    GradeNode gradeNode = m_gradeIconList as GradeNode;
                    gradeNode.Count = _monsterData.grade;
                    m_levelText.text = _monsterData.level.ToString();
                    m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("MonsterBoxIcon{0}.png", _monsterData.monsterData.skinId));
                    // Monsters always use rarity page "B".
                    m_rarity.selectedPage = "B";
                }
            }
        }

        /// <summary>
        /// Write-only and not stored. It shows the config's default grade and hides the level text
        /// and its background, since a config carries no level. Neither of the other setters turns
        /// them back on.
        /// </summary>
        public MonsterData MonsterConfigData
        {
            set
            {
                MonsterData configData = value;
                if (configData != null && configData.config != null)
                {
                    GradeNode gradeNode = m_gradeIconList as GradeNode;
                    gradeNode.Count = configData.defaultGrade;
                    m_levelText.visible = false;
                    m_levelBackground.visible = false;
                    m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("MonsterBoxIcon{0}.png", configData.skinId));
                    m_rarity.selectedPage = "B";
                }
            }
        }
    }
}
