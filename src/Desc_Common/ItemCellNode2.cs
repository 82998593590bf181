/*
 * Fills a shop item cell from the UI config of the object named by ObjectName. Setting ObjectName
 * runs Reload, which resets the cell and sets its title and icon. Reload then picks an effect page
 * and layout by the config's type: item, monster egg, hero piece pack, hero piece, resource or
 * monster. TitleName, Url and ShopName are read only by Reload, so they must be set before
 * ObjectName to take effect. Desc, HasNew and Background update their widgets directly when set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Desc_Icon;

namespace Desc_Common
{
public class ItemCellNode2 : UI_ItemCellNode2
{
    private string _objectName;
    private string _background = "normal";
    private bool _hasNew = false;
    private string _url;
    private string _titleName;
    private string _desc = "aaa";
    /// <summary>
    /// ShopName is read only for resource objects, where it must be non-null; the value "onlyShop"
    /// enlarges the effect text.
    /// </summary>
    public String ShopName;
    public String ShopSubName;

    public ItemCellNode2()
    {
    }

    public string ObjectName
    {
        get
        {
            return _objectName;
        }
        set
        {
            _objectName = value;
            Reload();
        }
    }

    public bool HasNew
    {
        get
        {
            return _hasNew;
        }
        set
        {
            _hasNew = value;
            m_hasNew.selectedPage = value ? "YES" : "NO";
        }
    }


    public string Background
    {
        get
        {
            return _background;
        }
        set
        {
            _background = value;
            m_background.selectedPage = _background;
        }
    }

    public string Desc
    {
        get
        {
            return _desc;
        }
        set
        {
            _desc = value;
            const string energyIconLabel = "<ENERGY>";
            // Every <ENERGY> token is replaced with an inline 80x80 image tag, and the same text
            // goes to all three description labels.
            int energyIconIndex = _desc.IndexOf(energyIconLabel);
            if (energyIconIndex > -1)
            {
               _desc =  _desc.Replace(energyIconLabel,"<img width=\"80\" height =\"80\" src='ui://n3jjzvw1745im'/>");
            }
            m_effectLabel.text = _desc;
            m_effectLabel1.text = _desc;
            m_descLabel.text = _desc;
        }
    }

    public string Url
    {
        get
        {
            return _url;
        }
        set
        {
            _url = value;
        }
    }
    public string TitleName
    {
        get
        {
            return _titleName;
        }
        set
        {
            _titleName = value;
        }
    }
    public override void ConstructFromResource()
    {
        base.ConstructFromResource();
    }

    private void Reload()
    {
        Dictionary<string, object> config = ObjectDataHandler.Instance.GetObjectUIConfig(_objectName);
        string url = DictionaryConvert.stringValue(config, "url");
        string title = DictionaryConvert.stringValue(config, "title");

        // A TitleName or Url that was set overrides the config's title or url, and either title is
        // localized.
        m_titleLabel.text = _titleName == null ? Common.LocalizedStringForKey(title, true) : Common.LocalizedStringForKey(_titleName, true);

        this.m_productIcon.m_productIcon.url = _url == null ? url : _url;

        // These resets clear whatever a previous object left on a reused cell: rarity, attribute
        // list, font sizes, and the effect and status pages.
        this.m_productIcon.m_rarity.selectedPage = "normal";

        m_attributeList.RemoveChildrenToPool();

        TextFormat format = m_effectLabel.textFormat;
        format.size = 40;
        m_effectLabel.textFormat = format;

        TextFormat format1 = m_effectLabel1.textFormat;
        format1.size = 40;
        m_effectLabel1.textFormat = format1;

        this.m_productIcon.m_productStatus.selectedPage = "normal";

        this.m_effect.selectedPage = "none";
        this.m_productStatus.selectedPage = "normal";
        string t = DictionaryConvert.stringValue(config, "type");
        string fid = DictionaryConvert.stringValue(config, "fid");

        // A type that matches no branch keeps the effect page at "none".
        if (t.Equals("item"))
        {
            ItemData itemData = ItemDataHandler.Instance.GetItemData((ItemId)ObjectConvert.toInt(fid));
            // Slogan items get their own effect page and all other items get plain text; the VIP
            // item also gets the "vip" status page.
            if (itemData.ItemType.Equals("item.slogan"))
            {   
                this.m_effect.selectedPage = "slogan";
            }
            else
            {
                this.m_effect.selectedPage = "text";
            }
            if (itemData.ItemId == (int)ItemId.VIP)
            {
                m_productStatus.selectedPage = "vip";
            }
        }
        else if (t.Equals("monsterEgg"))
        {
            MonsterEggId eggId = (MonsterEggId)ObjectConvert.toInt(fid);
            MonsterEggData monsterEggData = MonsterEggDataHandler.Instance.GetMonsterEggData(ObjectConvert.toInt(eggId));
            // Only the normal egg uses monsterEgg1; every other egg id uses monsterEgg2.
            if (eggId == MonsterEggId.EggIdNormal)
            {
                this.m_effect.selectedPage = "monsterEgg1";
            }
            else
            {
                this.m_effect.selectedPage = "monsterEgg2";
            }
            GradeNode grade1 = this.m_grade1 as GradeNode;
            grade1.Count = monsterEggData.grade1;
            GradeNode grade2 = this.m_grade2 as GradeNode;
            grade2.Count = monsterEggData.grade2;

            // Centers grade1, the "to" label and grade2 in a row with 10-pixel gaps, treating x as
            // each part's center. Example: in a cell 400 wide with parts 60, 40 and 60 wide, the
            // total is 180 and the start is 110, so x = 140, 200 and 260.
            float totalWidth = grade1.actualWidth + this.m_toLabel.actualWidth + grade2.actualWidth + 20;
            float startX1 = (this.actualWidth - totalWidth) / 2f;
            grade1.x = startX1 + grade1.actualWidth/2;
            this.m_toLabel.x = grade1.x + grade1.actualWidth / 2 + this.m_toLabel.actualWidth / 2 + 10;
            grade2.x = this.m_toLabel.x + this.m_toLabel.actualWidth / 2 + grade2.actualWidth / 2 + 10;
        }
        else if (t.Equals("heroPiecePack"))
        {
            // Rarity text uses size 40 in Chinese and 30 otherwise.
            if (Common.IsChineseLanguage()) {
                TextFormat rarityTestFormat = m_rarityText.textFormat;
                rarityTestFormat.size = 40;
                m_rarityText.textFormat = rarityTestFormat;
            } else {
                TextFormat rarityTestFormat = m_rarityText.textFormat;
                rarityTestFormat.size = 30;
                m_rarityText.textFormat = rarityTestFormat;
            }
            this.m_effect.selectedPage = "heroPiecePack";
            HeroPiecePackId packId = (HeroPiecePackId)ObjectConvert.toInt(fid);
            HeroPiecePackData heroPiecePackData = HeroPiecePackDataHandler.Instance.GetHeroPiecePackData(ObjectConvert.toInt(packId));
            // The rarity numbers from the pack data select the icon URLs in the Resource_Icon
            // package.
            string rarityUrl1 = string.Format("ui://Resource_Icon/Rarity{0}Icon", heroPiecePackData.rarity1);
            string rarityUrl2 = string.Format("ui://Resource_Icon/Rarity{0}Icon", heroPiecePackData.rarity2);
            m_rarityIcon1.url = UIPackage.NormalizeURL(rarityUrl1);
            m_rarityIcon2.url = UIPackage.NormalizeURL(rarityUrl2);

            // Unlike the egg row, x is the left edge here, and four parts with three 10-pixel gaps
            // are centered. Example: in a cell 400 wide with widths 50, 20, 50 and 100, the total
            // is 250 and the start is 75, so x = 75, 135, 165 and 225.
            float totalWidth = m_rarityIcon1.actualWidth + m_waveIcon.actualWidth + m_rarityIcon2.actualWidth + m_rarityText.actualWidth + 30;
            float startX1 = (this.actualWidth - totalWidth) / 2f;
            m_rarityIcon1.x = startX1;
            m_waveIcon.x = m_rarityIcon1.x + m_rarityIcon1.actualWidth + 10;
            m_rarityIcon2.x = m_waveIcon.x + m_waveIcon.actualWidth + 10;
            m_rarityText.x = m_rarityIcon2.x + m_rarityIcon2.actualWidth + 10;

        }
        else if (t.Equals("heroPiece"))
        {
            this.m_effect.selectedPage = "text";
            HeroPieceData heroPieceData = HeroPieceDataHandler.Instance.GetHeroPieceData(ObjectConvert.toInt(fid));
            // The piece's relateId names the hero whose rarity selects the icon's rarity page.
            EduHeroData heroData = HeroDataHandler.Instance.GetHeroData(heroPieceData.relateId);


            m_productIcon.m_rarity.selectedPage = heroData.rarity;
        }
        else if (t.Equals("resource"))
        {
            // Resources in "onlyShop" get effect text at size 80 instead of the 40 set above.
            if (ShopName.Equals("onlyShop"))
            {
                TextFormat format1x = m_effectLabel.textFormat;
                format1x.size = 80;
                m_effectLabel.textFormat = format1x;

                TextFormat format1y = m_effectLabel1.textFormat;
                format1y.size = 80;
                m_effectLabel1.textFormat = format1y;
            }
            this.m_effect.selectedPage = "text";
        }
        else if (t.Equals("monster"))
        {
                        this.m_productIcon.m_productStatus.selectedPage = "monster";
                         this.m_effect.selectedPage = "monster";
            MonsterData monsterData = MonsterDataHandler.Instance.GetMonsterData(ObjectConvert.toInt(fid));
            // The monster's config name replaces the title set earlier in Reload.
            m_titleLabel.text = Common.LocalizedStringForKey(DictionaryConvert.stringValue(monsterData.config, "name"), true);
            GradeNode gradeNode = this.m_gradeNode as GradeNode;
            gradeNode.Count = monsterData.defaultGrade;
            string levelStr = Common.LocalizedStringForKey ("Lv.{0}", true);
            m_levelLabel.text = string.Format(levelStr, 1);

            AttributeInfoListNode2 attributeListNode = this.m_attributeListNode as AttributeInfoListNode2;

            // A temporary instance (level 1, zero exp, instanceId -1, default grade) is built only
            // so the attribute list can show the monster's attributes.
            MonsterInstanceData monsterInstance = new MonsterInstanceData();
            monsterInstance.monsterId = monsterData.monsterId;
            monsterInstance.monsterData = monsterData;
            monsterInstance.instanceId = -1;
            monsterInstance.grade = monsterData.defaultGrade;
            monsterInstance.isNew = false;
            monsterInstance.level = 1;
            monsterInstance.exp = 0;
            attributeListNode.ReloadView(monsterInstance);
        }
    }

}
}
