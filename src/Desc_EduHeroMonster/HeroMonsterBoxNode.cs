/*
 * Drives one box tile that holds either a monster egg or a hero piece pack. The matching Update
 * method stores the data, fills title, icon, owned count and the grade or rarity markers from the
 * object UI config, clears the data's new flag and centres the markers. Clicking the button opens
 * the box and clicking the icon opens an info window. Both handlers hide the parent item's new
 * label and act on whichever data field is non-null, checking the egg first. Opening with none
 * owned shows a shop prompt instead, and an egg is also refused when the monster slots are full.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using QuavoLin;
using QuavoLin.NotificationCenter;

namespace Desc_EduHeroMonster
{
    ///<summary>
    ///英雄\宠物扭蛋机盒子
    ///</summary>
    public class HeroMonsterBoxNode : UI_HeroMonsterBoxNode
    {
        /// <summary>
        /// Whichever of these two is non-null decides what the click handlers open; if both are
        /// set, the egg wins.
        /// </summary>
        private MonsterEggData _monsterEggData;
        private HeroPiecePackData _heroPiecePackData;
        /**
        * 构造函数
        **/
        public HeroMonsterBoxNode() : base()
        {
        }

        ///<summary>
        ///释放方法
        ///<summary>
        public override void Dispose()
        {
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        /// <summary>
        /// constructor completed.
        /// Run after the GCom is constructed from XML file.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // The button opens the box, and the icon shows box details.
            m_button.onClick.Add(OpenBoxEvent);
            m_iconNode.onClick.Add(InfoEvent);
        }

        /// <summary>
        /// 更新怪物蛋数据
        /// </summary>
        public void UpdateMonsterEggData(MonsterEggData monsterEggData)
        {
            _monsterEggData = monsterEggData;

            // Null data only clears the field; the tile keeps its previous display.
            if (_monsterEggData != null)
            {
                m_infoStatus.selectedPage = "monsterEgg";
                var eggConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig("monsterEgg", ObjectConvert.toString(_monsterEggData.eggId));
                string titleKey = DictionaryConvert.stringValue(eggConfig, "title");
                string url = DictionaryConvert.stringValue(eggConfig, "url");
                m_titleLabel.text = Common.LocalizedStringForKey(titleKey);
                // The status page is named from the egg id, e.g. egg 2 selects page eggId2.
                m_status.selectedPage = string.Format("eggId{0}", _monsterEggData.eggId);

                m_iconNode.m_icon.url = url;
                // Displaying the egg marks it as no longer new.
                _monsterEggData.isNew = false;

                m_countLabel.text = string.Format(Common.LocalizedStringForKey("已拥有 [color=#7051af]{0}[/color] 个"), _monsterEggData.count);

                Desc_Icon.GradeNode grade1 = m_gradeNode1 as Desc_Icon.GradeNode;
                Desc_Icon.GradeNode grade2 = m_gradeNode2 as Desc_Icon.GradeNode;
                grade1.Count = _monsterEggData.grade1;
                grade2.Count = _monsterEggData.grade2;
                // The button title turns red when none are owned, matching the shop prompt that
                // OpenBoxWithMonsterEgg shows in that case.
                m_button.titleColor = _monsterEggData.count > 0 ? Color.white : Color.red;

                // Stars, wave icon and stars are centred as a group with 10-pixel gaps, e.g. width
                // 400 with 100, 20 and 100 give startX 80 and x values 130, 200 and 270.
                float containWidth = grade1.actualWidth + m_waveIcon.actualWidth + grade2.actualWidth + 20;
                float startX = (actualWidth - containWidth) * 0.5f;
                grade1.x = startX + grade1.actualWidth * 0.5f;
                m_waveIcon.x = grade1.x + grade1.actualWidth * 0.5f + m_waveIcon.actualWidth * 0.5f + 10;
                grade2.x = m_waveIcon.x + m_waveIcon.actualWidth * 0.5f + grade2.actualWidth * 0.5f + 10;
                m_waveIcon.y = grade1.y;
            }
        }

        /// <summary>
        /// 更新英雄碎片数据
        /// </summary>
        public void UpdateHeroPiecePackData(HeroPiecePackData heroPiecePackData)
        {
            _heroPiecePackData = heroPiecePackData;

            if (_heroPiecePackData != null)
            {
                // Chinese text uses size 40 and other languages 30, set before the layout below
                // reads the text's width.
                if (Common.IsChineseLanguage() == true)
                {
                    var format = m_rarityText.textFormat;
                    format.size = 40;
                    m_rarityText.textFormat = format;
                }
                else
                {
                    var format = m_rarityText.textFormat;
                    format.size = 30;
                    m_rarityText.textFormat = format;
                }


                m_infoStatus.selectedPage = "heroPiecePack";
                var eggConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig("heroPiecePack", ObjectConvert.toString(_heroPiecePackData.packId));
                string titleKey = DictionaryConvert.stringValue(eggConfig, "title");
                string url = DictionaryConvert.stringValue(eggConfig, "url");
                m_titleLabel.text = Common.LocalizedStringForKey(titleKey);
                // The page is named from the pack id, e.g. pack 3 selects heroPiecePack3.
                m_status.selectedPage = string.Format("heroPiecePack{0}", _heroPiecePackData.packId);

                m_iconNode.m_icon.url = url;
                _heroPiecePackData.isNew = false;

                m_countLabel.text = string.Format(Common.LocalizedStringForKey("已拥有 [color=#7051af]{0}[/color] 个"), _heroPiecePackData.count);

                m_button.titleColor = _heroPiecePackData.count > 0 ? Color.white : Color.red;

                // The rarity icon URLs are built from each rarity number and normalized by
                // FairyGUI.
                string rarityUrl1 = string.Format("ui://Resource_Icon/Rarity{0}Icon", heroPiecePackData.rarity1);
                string rarityUrl2 = string.Format("ui://Resource_Icon/Rarity{0}Icon", heroPiecePackData.rarity2);
                m_rarityIcon1.url = UIPackage.NormalizeURL(rarityUrl1);
                m_rarityIcon2.url = UIPackage.NormalizeURL(rarityUrl2);

                // Icons are placed by left edge with three 10-pixel gaps, e.g. width 400 with
                // widths 40, 20, 40 and 100 give startX 85 and x values 85, 135, 165 and 215.
                float containWidth = m_rarityIcon1.actualWidth + m_waveIcon1.actualWidth + m_rarityIcon2.actualWidth + m_rarityText.actualWidth + 30;
                float startX = (actualWidth - containWidth) * 0.5f;
                m_rarityIcon1.x = startX;
                m_waveIcon1.x = m_rarityIcon1.x + m_rarityIcon1.actualWidth + 10;
                m_rarityIcon2.x = m_waveIcon1.x + m_waveIcon1.actualWidth + 10;
                m_rarityText.x = m_rarityIcon2.x + m_rarityIcon2.actualWidth + 10;
            }
        }

        //开启
        void OpenBoxEvent()
        {
            // Opening the box hides the parent item's new label when the tile sits inside a
            // HeroMonsterItemNode.
            var nextNode = this.parent as HeroMonsterItemNode;
            if (nextNode != null)
            {
                nextNode.m_newLabel.visible = false;
            }

            if (_monsterEggData != null)
            {
                OpenBoxWithMonsterEgg();
            }
            else if (_heroPiecePackData != null)
            {
                OpenBoxWithHeroPiecePack();
            }

        }

        /// <summary>
        /// 通过怪物蛋打开盒子
        /// </summary>
        void OpenBoxWithMonsterEgg()
        {

            // With no eggs a shop prompt opens instead; egg id 1 points only to the honour shop.
            if (_monsterEggData.count <= 0)
            {
                var eggConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig("monsterEgg", ObjectConvert.toString(_monsterEggData.eggId));
                string titleKey = DictionaryConvert.stringValue(eggConfig, "title");
                titleKey = string.Format(Common.LocalizedStringForKey("{0}{1}"), Common.LocalizedStringForKey("没有"), Common.LocalizedStringForKey(titleKey));

                string buttonTitleKey = BoxGotoShopMainWindow.BoxGotoStatusTwoShop;
                string windowType = "chests";
                string windowStatus = "normal";

                string desckKey = Common.LocalizedStringForKey("可在[color=#7051af]商店[/color]和[color=#7051af]荣誉商店[/color]中购买！");
                if (_monsterEggData.eggId == 1)
                {
                    buttonTitleKey = BoxGotoShopMainWindow.BoxGotoStatusOnlyHonour;
                    desckKey = Common.LocalizedStringForKey("可在[color=#7051af]荣誉商店[/color]中购买！");
                }
                var window = new BoxGotoShopMainWindow(titleKey, desckKey, buttonTitleKey, windowType, windowStatus);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
                return;
            }

            // The slot check runs only after the stock check, so an empty stock always shows the
            // shop prompt first.
            bool limit = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.CheckSlotMax();
            if (limit == true)
            {
                var buttonTitleKey = Common.LocalizedStringForKey("宠物栏已经满了，不能打开宠物宝箱。");
                var window = new AlertWindow(Common.LocalizedStringForKey("宠物栏已满"), buttonTitleKey, AlertWindowStatus.OkTitle);

                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
                return;
            }

            // Only with stock and a free slot does the open-box window receive the egg.
            var openBoxWindow = new OpenBoxWindow(_monsterEggData);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(openBoxWindow);
        }

        /// <summary>
        /// 打开英雄碎片盒子
        /// </summary>
        void OpenBoxWithHeroPiecePack()
        {
            // With no packs the prompt points only to the normal shop; there is no slot check for
            // packs.
            if (_heroPiecePackData.count <= 0)
            {
                var eggConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig("heroPiecePack", ObjectConvert.toString(_heroPiecePackData.packId));
                string titleKey = DictionaryConvert.stringValue(eggConfig, "title");
                titleKey = string.Format(Common.LocalizedStringForKey("{0}{1}"), Common.LocalizedStringForKey("没有"), Common.LocalizedStringForKey(titleKey));

                string buttonTitleKey = Common.LocalizedStringForKey("可在[color=#7051af]商店[/color]中购买！");
                string windowType = "chests";
                string windowStatus = "normal";
                var window = new BoxGotoShopMainWindow(titleKey, buttonTitleKey, BoxGotoShopMainWindow.BoxGotoStatusOnlyShop, windowType, windowStatus);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);

                return;
            }

            var openBoxWindow = new OpenBoxWindow(_heroPiecePackData);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(openBoxWindow);
        }

        /// <summary>
        /// 查看详情
        /// </summary>
        void InfoEvent()
        {
            // Same dispatch as OpenBoxEvent, but it opens the info window for whichever data is
            // set.
            var nextNode = this.parent as HeroMonsterItemNode;
            if (nextNode != null)
            {
                nextNode.m_newLabel.visible = false;
            }

            if (_monsterEggData != null)
            {
                var window = new BoxInfoMianWindow(_monsterEggData);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
            }
            else if (_heroPiecePackData != null)
            {
                var window = new BoxInfoMianWindow(_heroPiecePackData);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
            }

        }

    }
}
