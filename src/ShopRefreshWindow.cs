/*
 * Shows a blurred popup for a shop product with no top bar, titled from its first reward's object
 * config. If that object is an item, the item's data is kept, and a timer registered on init calls
 * OnUpdating once a second until Dispose removes it. Each tick shows the remaining time of a
 * continuous item and centres the time text and label again; other items hide the label.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Spine;
using Spine.Unity;

public class ShopRefreshWindow : PopupWindow
{
    #region Const Attributes
    #endregion

    #region Private Orivate Attributes
    private ShopProductData _productData;
    /// <summary>
    /// Set only when the first reward is an item; it stays null otherwise, and then each tick does
    /// nothing.
    /// </summary>
    private ItemData _itemData;
    private Desc_Shop.UI_ShopRefreshNode _mainNode;
    private ShopUISource _uiSource;
    #endregion

    #region Constructor
    public ShopRefreshWindow(ShopProductData data)
    {
        _uiSource = new ShopUISource();
        AddUISource(_uiSource);

        _productData = data;

        HadGaussianBlur = true;
        HadTopUI = false;
        PackageName = "Desc_Shop";
        ResourceName = "ShopRefreshNode";
    }
    #endregion

    #region getter setter
    #endregion

    #region Public Methods
    public override void Dispose()
    {
        // The timer is removed first, so OnUpdating cannot touch the node after disposal.
        Timers.inst.Remove(this.OnUpdating);
        base.Dispose();
        _uiSource.RemovePackage();
    }
    #endregion

    #region Private Methods
    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_Shop.UI_ShopRefreshNode;

        Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(_productData.RewardId);
        List<object> rewards = rewardConfig.listValue("list");
        Dictionary<string, object> rewardInfo = rewards.dictionaryValue(0);
        string rewardKey = rewardInfo.stringValue("key");

        Dictionary<string, object> config = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(rewardKey);

        string title = config.stringValue("title");
        _mainNode.m_titleLabel.text = Common.LocalizedStringForKey(title);

        string type = config.stringValue("type");
        string fid = config.stringValue("fid");
        if (type.Equals("item"))
        {
            _itemData = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData((ItemId)fid.toInt());
        }
		// Repeating one-second timer that drives OnUpdating for the life of the window.
		Timers.inst.Add(1, -1, this.OnUpdating);
    }

    private void OnUpdating(object param)
    {
        if (_itemData == null)
        {
            return;
        }

        // Items with no effective time leave the label untouched.
        if (_itemData.EffectiveTime == 0)
        {
            return;
        }
        if (_itemData.IsContinuous)
        {
            _mainNode.m_timeLabel.visible = true;
            // Remaining seconds are clamped at zero, so an expired stamp shows a zero time instead
            // of a negative one.
            int remainTime = Mathf.Max(0, _itemData.EffectiveTimeStamp - NTPManger.Instance.time);
            _mainNode.m_timeLabel.text = Common.RemainingTimeHMS(remainTime, 3);
            // The label's width changes with its text, so the row is laid out again after each
            // update.
            ReloadTitleView();
        }
        else
        {
            _mainNode.m_timeLabel.visible = false;
        }
    }

    private void ReloadTitleView()
    {
        // With node 600, time text 100 and label 80 the width is 230 and start 185, so the text
        // lands at 235 and the label at 375.
        float width = _mainNode.m_timeText.actualWidth + _mainNode.m_timeLabel.actualWidth + 50;
        float startXPos = (_mainNode.actualWidth - width) / 2;
        _mainNode.m_timeText.x = startXPos + _mainNode.m_timeText.actualWidth / 2;
        _mainNode.m_timeLabel.x = _mainNode.m_timeText.x + _mainNode.m_timeText.actualWidth / 2 + _mainNode.m_timeLabel.actualWidth / 2 + 50;
    }

    #endregion
}
