/*
 * Popup that gets a gift pack into effect and then hands over to the gift pack main window. A
 * nonzero id is requested through WebSellGiftPack unless it is already in effect; id 0 requests
 * any revenge packs that can take effect. GiftPackDataTakeEffectNotification closes this popup and
 * opens GiftPackMainWindow for the stored id; with nothing to request, the popup just closes.
 */
using System.Collections.Generic;
using FairyGUI;

public class CheckGiftPackWindow : PopupWindow
{
    /// <summary>
    /// A value of 0 selects the revenge-gift-pack check instead of checking a single pack.
    /// </summary>
    private int _needCheckGiftPackId;

    public CheckGiftPackWindow(int giftPackId = 0)
    {
        _needCheckGiftPackId = giftPackId;
        UIInitViewData();
    }

    private void UIInitViewData()
    {
        HadGaussianBlur = true;
        HadTopUI = false;
        PackageName = "Desc_Base";
        ResourceName = "BaseCheckGiftPackStatusMainNode";
    }

    protected override void OnInit()
    {
        base.OnInit();
        CheckGiftPackData();
        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("GiftPackDataTakeEffectNotification",
            this,
            _ =>
            {
                CloseBtnEvent();
                GiftPackMainWindow giftPackMainWindow = new GiftPackMainWindow(_needCheckGiftPackId);
                PopupDataHandler.Instance.ShowWindow(giftPackMainWindow);
            }
        );
    }

    private void CheckGiftPackData()
    {
        if (_needCheckGiftPackId != 0)
        {
            GiftPackData giftPackData = GiftPackDataHandler.Instance.GetGiftPackData(_needCheckGiftPackId);
            if (!giftPackData.IsTakeEffect)
            {
                List<object> giftPackIds = new List<object> { _needCheckGiftPackId };
                GiftPackDataHandler.Instance.WebSellGiftPack(giftPackIds);
                return;
            }

            // The pack is already in effect, so the popup closes on a one-shot timer 1/30 s later
            // instead of inside OnInit.
            Timers.inst.Add(1f / 30f, 1, CloseMainEvent);
        }
        else
        {
            List<object> revengeGiftPackIds = GiftPackDataHandler.Instance.CheckCanTakeEffectRevengeGiftPack();
            if (revengeGiftPackIds.Count > 0)
            {
                GiftPackDataHandler.Instance.WebSellGiftPack(revengeGiftPackIds);
            }
            else
            {
                Timers.inst.Add(1f / 30f, 1, CloseMainEvent);
            }
        }
    }

    public override void Dispose()
    {
        // Cancels a pending close so it cannot fire after disposal.
        Timers.inst.Remove(CloseMainEvent);
        base.Dispose();
    }

    private void CloseMainEvent(object param = null)
    {
        CloseBtnEvent();
    }
}
