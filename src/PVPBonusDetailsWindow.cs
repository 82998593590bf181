/*
 * Builds the gold breakdown shown after a PvP match. The constructor turns the detail dictionary
 * and buff count into an ordered list of key/count rows and a header total. OnInit then binds
 * those rows to the popup's list component. The item renderer turns each row key into a localized
 * title and a "+count" label. The rows are built before OnInit runs, because the list size is
 * taken from their count there.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Lists each gold source after a PvP match together with the overall total.
/// </summary>
public class PVPBonusDetailsWindow : PopupWindow
{
    /// <summary>
    /// Both node fields are assigned only in OnInit, so they hold nothing usable until the window
    /// has been initialized.
    /// </summary>
    private Desc_GameOver.UI_PVPBonusDetailsNode _mainNode;
    private Desc_GameOver.UI_BounsDrtailsMainNode _node;
    private Dictionary<string, object> _detail;
    /// <summary>
    /// Each row holds a "key" string that names the gold source and an int "count";
    /// RenderRewardListItem reads both back by list index.
    /// </summary>
    private List<Dictionary<string, object>> _list;
    private int _allGold;
    /// <summary>
    /// Kept apart from _allGold, which already has the buff added, so the buff row can show the
    /// buff amount alone.
    /// </summary>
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
            Dictionary<string, object> buffRow = new()
            {
                { "key", "buffGold" },
                { "count", _goldBuffCount }
            };
            _list.Add(buffRow);
        }
        int stealGold = DictionaryConvert.intValue(_detail, "stealGold");
        if (stealGold > 0)
        {
            Dictionary<string, object> stealRow = new()
            {
                { "key", "stealGold" },
                { "count", stealGold }
            };
            _list.Add(stealRow);
        }
        int scoreGold = DictionaryConvert.intValue(_detail, "scoreToGold");
        Dictionary<string, object> scoreRow = new()
        {
            { "key", "scoreToGold" },
            { "count", scoreGold }
        };
        // The score row is added even when scoreGold is 0, so the list always has at least one
        // row, and that row shows "+0".
        _list.Add(scoreRow);
        int shipGold = DictionaryConvert.intValue(_detail, "shipGetGold");
        if (shipGold > 0)
        {
            Dictionary<string, object> shipRow = new()
            {
                { "key", "shipGetGold" },
                { "count", shipGold }
            };
            _list.Add(shipRow);
        }
        int monsterGold = DictionaryConvert.intValue(_detail, "monsterAddGold");
        if (monsterGold > 0)
        {
            Dictionary<string, object> monsterRow = new()
            {
                { "key", "monsterAddGold" },
                { "count", monsterGold }
            };
            _list.Add(monsterRow);
        }
        // Battle gold is the "gold" value minus the ship and monster gold, floored at 0. For
        // example, gold 500 with ship 120 and monster 80 gives 300.
        int battleGold = Mathf.Max(0, DictionaryConvert.intValue(_detail, "gold") - shipGold - monsterGold);
        if (battleGold > 0)
        {
            Dictionary<string, object> battleRow = new()
            {
                { "key", "battleGold" },
                { "count", battleGold }
            };
            _list.Add(battleRow);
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
        // The header shows the total worked out in the constructor rather than a sum of the rows
        // in _list.
        _node.m_countLabel.text = $"+{_allGold}";
        // The renderer is assigned before numItems, because setting numItems makes FairyGUI build
        // and render the items through itemRenderer.
        _node.m_bonusListNode.itemRenderer = RenderRewardListItem;
        _node.m_bonusListNode.numItems = _list.Count;
    }

    /// <summary>
    /// Index runs from 0 to _list.Count - 1 because numItems was set to _list.Count, so the list
    /// lookup stays in range.
    /// </summary>
    private void RenderRewardListItem(int index, GObject listItem)
    {
        // Keys that match no branch keep the item's default title.
        Dictionary<string, object> row = _list[index];
        string key = DictionaryConvert.stringValue(row, "key");
        int count = DictionaryConvert.intValue(row, "count");
        Desc_GameOver.UI_PVPBonusItemNode itemNode =
            listItem as Desc_GameOver.UI_PVPBonusItemNode;
        // The count label is set for every row before the key branches, so even a row with an
        // unmatched key shows its amount.
        itemNode.m_countLabel.text = "+" + ObjectConvert.toString(count);
        if (key.Equals("stealGold"))
        {
            // Each title joins two localized strings, the source label and a separator, with a
            // plain "{0}{1}" format that is not itself localized.
            itemNode.m_titleLabel.text = string.Format("{0}{1}",
                Common.LocalizedStringForKey("掠夺获得"), Common.LocalizedStringForKey("：")
            );
        }
        else if (key.Equals("battleGold"))
        {
            itemNode.m_titleLabel.text = string.Format("{0}{1}",
                Common.LocalizedStringForKey("战斗获得"), Common.LocalizedStringForKey("：")
            );
        }
        else if (key.Equals("scoreToGold"))
        {
            itemNode.m_titleLabel.text = string.Format("{0}{1}",
                Common.LocalizedStringForKey("积分转换"), Common.LocalizedStringForKey("：")
            );
        }
        else if (key.Equals("monsterAddGold"))
        {
            itemNode.m_titleLabel.text = string.Format("{0}{1}",
                Common.LocalizedStringForKey("宠物加成"), Common.LocalizedStringForKey("：")
            );
        }
        else if (key.Equals("shipGetGold"))
        {
            itemNode.m_titleLabel.text = string.Format("{0}{1}",
                Common.LocalizedStringForKey("飞船加成"), Common.LocalizedStringForKey("：")
            );
        }
        else if (key.Equals("buffGold"))
        {
            itemNode.m_titleLabel.text = string.Format("{0}{1}",
                Common.LocalizedStringForKey("Buff加成"), Common.LocalizedStringForKey("：")
            );
        }
    }
}
