/*
 * Lower part of a unit info view. A hero shows fuel and attack; a monster shows an attribute list.
 * Both show skill name, cooldown and description. Reload prefers the hero when both are given. For
 * a monster it replaces _attrubuteList and sets numItems, which makes the list call
 * RenderMonsterAttributeListItem once per row.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;


namespace Desc_InfoView
{
    public class InfoNode : UI_InfoNode
    {

        private string _infoType;


        /// <summary>
        /// Backing rows for m_attrList. The renderer indexes into it, so it must be replaced before
        /// numItems changes.
        /// </summary>
        private List<Dictionary<string, object>> _attrubuteList;

        public InfoNode()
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

            _attrubuteList = new List<Dictionary<string, object>>();


            // The renderer must be set before any numItems assignment. touchEffect false stops the
            // list reacting to touch scrolling.
            m_attrList.itemRenderer = RenderMonsterAttributeListItem;
            m_attrList.scrollPane.touchEffect = false;



        }

        public void Reload(EduHeroData heroData, MonsterInstanceData monsterData )
        {
            

            if (heroData != null)
            {
                Debug.LogWarning("英雄Info");


                //燃料
                m_heroFuel.m_infoCount.text = Common.FuelTOIntValue(heroData.fuel).ToString();

                //攻击
                m_heroAttack.m_infoCount.text = heroData.attack.ToString();

                //技能名称
                string name = Common.LocalizedStringForKey(string.Format("英雄技能名称:{0}", heroData.heroId));
                m_skillNameLabel.text = name;

                //技能冷却时间
                float coodTimes = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroSkillCoolDown(heroData.heroId, heroData.skillLevel);
                // Cooldown is looked up by hero id and skill level and shown with an "S" suffix,
                // for example 2.5 becomes "2.5S".
                m_cdInfoItem.m_cdCount.text = string.Format("{0}S", coodTimes);

                //技能描述
                string desc = Common.LocalizedStringForKey(string.Format("英雄技能描述:{0}", heroData.heroId));
                m_descText.text = desc;


            }
            else if (monsterData != null)
            {
                Debug.LogWarning("宠物Info");

                //属性更新
                _attrubuteList = monsterData.GetAttributeList();
                m_attrList.numItems = _attrubuteList.Count;


                //技能名称
                string name = Common.LocalizedStringForKey(string.Format("宠物技能名称:{0}", monsterData.monsterId));
                m_skillNameLabel.text = name;

                //技能冷却时间
                float coodTimes = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterSkillCoolDown(monsterData.monsterData.skillId, monsterData.skillLevel);
                m_cdInfoItem.m_cdCount.text = string.Format("{0}S", coodTimes);

                //技能描述
                string desc = Common.LocalizedStringForKey(string.Format("宠物技能描述:{0}", monsterData.monsterId));
                m_descText.text = desc;
            }
        }
        //重载条目渲染方法
        private void RenderMonsterAttributeListItem(int index, GObject obj)
        {
            UI_InfoItemNode node = obj as UI_InfoItemNode;
           
            Dictionary<string, object> dic = _attrubuteList[index];
            string key = DictionaryConvert.stringValue(dic, "key");
            string title = DictionaryConvert.stringValue(dic, "title");
            string value = DictionaryConvert.stringValue(dic, "value");
           
            // Each row's status page is chosen by its "key" entry.
            node.m_status.selectedPage = key;

            // A row with a value and a "color" entry shows the title followed by the value in
            // color markup. A row with a value but no color leaves m_infoCount as it was. A row
            // with an empty value shows only the title.
            if (value != null && !value.Equals(string.Empty))
            {

                if (DictionaryConvert.containsKey(dic, "color"))
                {
                    // The entry must hold a boxed Color. Pure red, for example, becomes "#FF0000"
                    // in the markup.
                    Color color = (Color)dic["color"];
                    string changecolor = ColorUtility.ToHtmlStringRGB(color);
                    string infoText = string.Format("{0}[color={1}{2}]{3}[/color]", title, "#", changecolor, value);
                    node.m_infoCount.text = infoText;
                }
            }
            else
            {
                node.m_infoCount.text = title;
            }


        }


    }
}
