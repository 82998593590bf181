/*
 * Upper part of a unit info view: name, level, portrait and a star spine animation, for a hero or
 * a monster. InfoType picks the m_status page. ConstructFromResource creates the star animation
 * inside m_starSaNode and must run before Reload. Reload uses the hero when both arguments are
 * given and does nothing when both are null.
 */
using UnityEngine;


namespace Desc_InfoView
{
    public class BodyNode : UI_BodyNode
    {
        
        private string _infoType;
        private Spine.Unity.SkeletonAnimation _starSa;
        public BodyNode()
        {
          
        }
        
        public string InfoType
        {
            get
            {
                return _infoType;
            }
            set
            {
                _infoType = value;

                m_status.selectedPage = _infoType;
            }
        }


        public override void Dispose()
        {

            base.Dispose();
        }

        //重写构造函数
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();



            var name = "eft_ui_155";

            // Created once here; each Reload only switches the animation on track 0.
            _starSa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph(name, 2f, m_starSaNode);



        }

        public void Reload(EduHeroData heroData, MonsterInstanceData monsterData)
        {


            if (heroData != null)
            {
                Debug.LogWarning("英雄Body");


                m_name.text = Common.LocalizedStringForKey(DictionaryConvert.stringValue(heroData.config, "name"));

                // The localized level format is filled with the level, for example "Lv.5" if the
                // translation keeps the placeholder.
                string levelStr = Common.LocalizedStringForKey("Lv.{0}");
                levelStr = string.Format(levelStr, heroData.level);

                //等级
                m_levelText.text = levelStr;


                // Rarity is set only for heroes; the monster branch leaves the previous rarity
                // page.
                m_rarityIcon.selectedPage = heroData.rarity;

                //头像
                m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("HeroBigIcon{0}.png", heroData.skinId));

                // The star animation name follows the grade, for example grade 3 plays "ui3_2".
                var aniName = string.Format("ui{0}_2", heroData.grade);
                _starSa.setAnimationForTrack(0, aniName);

            }
            else if (monsterData != null)
            {

                Debug.LogWarning("宠物Body");





                // The monster's name and skin come from its nested monsterData config.
                m_name.text = Common.LocalizedStringForKey(DictionaryConvert.stringValue(monsterData.monsterData.config, "name"));

                string levelStr = Common.LocalizedStringForKey("Lv.{0}");
                levelStr = string.Format(levelStr, monsterData.level);
                //等级
                m_levelText.text = levelStr;




                //头像
                m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("MonsterBigIcon{0}.png", monsterData.monsterData.skinId));

                var aniName = string.Format("ui{0}_2", monsterData.grade);
                _starSa.setAnimationForTrack(0, aniName);

            }
        }
    }
}
