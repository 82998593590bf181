using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Lists each gold source after a PvP match together with the overall total.
/// </summary>
public class PVPBonusDetailsWindow : PopupWindow
{
    private Desc_GameOver.UI_PVPBonusDetailsNode _mainNode;
    private Desc_GameOver.UI_BounsDrtailsMainNode _node;
    private Dictionary<string, object> _detail;
    private List<Dictionary<string, object>> _list;
    private int _allGold;
    private int _goldBuffCount;
    private float _attributeNodeW;

    public PVPBonusDetailsWindow(Dictionary<string, object> detail, int allGold, int goldBuffCount)
    {
        // The header total includes the buff gold. For example, 300 plus a buff of 30 shows +330.
        _allGold = allGold + goldBuffCount;
        _goldBuffCount = goldBuffCount;
        _detail = detail;
        _list = new List<Dictionary<string, object>>();
        // Rows are added in a fixed order: buff, steal, score, ship, monster, battle. Zero-value
        // sources are skipped, except the score conversion row, which always shows.
        if (_goldBuffCount > 0)
        {
            Dictionary<string, object> item = new()
            {
                { "key", "buffGold" },
                { "count", _goldBuffCount }
            };
            _list.Add(item);
        }
        int num = DictionaryConvert.intValue(_detail, "stealGold");
        if (num > 0)
        {
            Dictionary<string, object> item2 = new()
            {
                { "key", "stealGold" },
                { "count", num }
            };
            _list.Add(item2);
        }
        int num2 = DictionaryConvert.intValue(_detail, "scoreToGold");
        Dictionary<string, object> item3 = new()
        {
            { "key", "scoreToGold" },
            { "count", num2 }
        };
        _list.Add(item3);
        int num3 = DictionaryConvert.intValue(_detail, "shipGetGold");
        if (num3 > 0)
        {
            Dictionary<string, object> item4 = new()
            {
                { "key", "shipGetGold" },
                { "count", num3 }
            };
            _list.Add(item4);
        }
        int num4 = DictionaryConvert.intValue(_detail, "monsterAddGold");
        if (num4 > 0)
        {
            Dictionary<string, object> item5 = new()
            {
                { "key", "monsterAddGold" },
                { "count", num4 }
            };
            _list.Add(item5);
        }
        // Battle gold is the "gold" value minus the ship and monster gold, floored at 0. For
        // example, gold 500 with ship 120 and monster 80 gives 300.
        int num5 = Mathf.Max(0, DictionaryConvert.intValue(_detail, "gold") - num3 - num4);
        if (num5 > 0)
        {
            Dictionary<string, object> item6 = new()
            {
                { "key", "battleGold" },
                { "count", num5 }
            };
            _list.Add(item6);
        }
        HadTopUI = false;
        HadGaussianBlur = true;
        PackageName = "Desc_GameOver";
        ResourceName = "PVPBonusDetailsNode";
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_GameOver.UI_PVPBonusDetailsNode;
        _node = _mainNode.m_node;
        _node.m_countLabel.text = $"+{_allGold}";
        _node.m_bonusListNode.itemRenderer = RenderRewardListItem;
        _node.m_bonusListNode.numItems = _list.Count;
    }

    private void RenderRewardListItem(int index, GObject obj)
    {
        // Keys that match no branch keep the item's default title.
        Dictionary<string, object> dictionary = _list[index];
        string text = DictionaryConvert.stringValue(dictionary, "key");
        int num = DictionaryConvert.intValue(dictionary, "count");
        Desc_GameOver.UI_PVPBonusItemNode uI_PVPBonusItemNode =
            obj as Desc_GameOver.UI_PVPBonusItemNode;
        uI_PVPBonusItemNode.m_countLabel.text = "+" + ObjectConvert.toString(num);
        if (text.Equals("stealGold"))
        {
            uI_PVPBonusItemNode.m_titleLabel.text = string.Format("{0}{1}",
                Common.LocalizedStringForKey("掠夺获得"), Common.LocalizedStringForKey("：")
            );
        }
        else if (text.Equals("battleGold"))
        {
            uI_PVPBonusItemNode.m_titleLabel.text = string.Format("{0}{1}",
                Common.LocalizedStringForKey("战斗获得"), Common.LocalizedStringForKey("：")
            );
        }
        else if (text.Equals("scoreToGold"))
        {
            uI_PVPBonusItemNode.m_titleLabel.text = string.Format("{0}{1}",
                Common.LocalizedStringForKey("积分转换"), Common.LocalizedStringForKey("：")
            );
        }
        else if (text.Equals("monsterAddGold"))
        {
            uI_PVPBonusItemNode.m_titleLabel.text = string.Format("{0}{1}",
                Common.LocalizedStringForKey("宠物加成"), Common.LocalizedStringForKey("：")
            );
        }
        else if (text.Equals("shipGetGold"))
        {
            uI_PVPBonusItemNode.m_titleLabel.text = string.Format("{0}{1}",
                Common.LocalizedStringForKey("飞船加成"), Common.LocalizedStringForKey("：")
            );
        }
        else if (text.Equals("buffGold"))
        {
            uI_PVPBonusItemNode.m_titleLabel.text = string.Format("{0}{1}",
                Common.LocalizedStringForKey("Buff加成"), Common.LocalizedStringForKey("：")
            );
        }
    }
}
