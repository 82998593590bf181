/*
 * Shows a horizontally scrolling strip of area cards, one for each entry from
 * AreaMapUnlockDataHandler, and can play an unlock animation for the current area. The constructor
 * reads the current area id and the animation flag. OnInit builds the list through RenderListItem
 * and scrolls to the matching card with GotoIndex. In animated mode, DoShowAnimation fades the
 * mask, unlocks the new card, flies the ship graphic off the previous card and scrolls to the new
 * card. PlayAnimationEnd then fades the mask and closes, and CloseBtnEvent opens the
 * AreaMapWindow. Touch and the close button are turned off in animated mode.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;
using Desc_Base;
using Desc_SpaceShip;
using AreaMapUI;

public class AreaMapUnlockWindow : PopupWindow
{
    private UI_AreaMapUnlockMain _mainNode;
    private BaseUISource _uiSource;
    private AreaMapUnlockData[] _areaDatas;
    /// <summary>
    /// One-based area id, so the card for it sits at list index _spaceShipId - 1.
    /// </summary>
    private int _spaceShipId;
    private bool _playAnimation;
    
    public AreaMapUnlockWindow(bool playAnimation = false) : base()
    {
        BaseInit();
        _spaceShipId = AreaDataHandler.Instance.AreaId;
        _playAnimation = playAnimation;
        
        // Only a plain open fires guide triggers on show and close; the animated run fires none.
        ClosePopupTriggerGuide = !_playAnimation;
        OnShowPopupTriggerGuide = !_playAnimation;
    }
    
    public UI_AreaMapUnlockMain MainNode { get { return _mainNode; } }
    
    private void BaseInit()
    {
        string[] subPackageNames = new string[] { "AreaMapUI" };
        
        _uiSource = new BaseUISource(true, subPackageNames);
        AddUISource(_uiSource);
        
        PackageName = "AreaMapUI";
        ResourceName = "AreaMapUnlockMain";
    }
    
    public override void Dispose()
    {
        _uiSource.RemovePackage();
        
        base.Dispose();
    }
    
    protected override void OnInit()
    {
        base.OnInit();
        
        _mainNode = contentPane as UI_AreaMapUnlockMain;

        // With no close button, the animated run ends only through PlayAnimationEnd.
        _mainNode.m_closeButton.visible = !_playAnimation;
        
        _areaDatas = AreaMapUnlockDataHandler.Instance.GetAreaMapUnlockDatas();
        
        _mainNode.m_listNode.m_list.itemRenderer = RenderListItem;
        _mainNode.m_listNode.m_list.scrollItemToViewOnClick = false;
        _mainNode.m_listNode.m_list.numItems = _areaDatas.Length;
        
        // Area id 3 gives index 2; when animating, the list starts one card earlier at index 1, so
        // the previous card is in view before the scroll to the new one.
        int index = _spaceShipId - 1;
        if (_playAnimation) {
            index--;
        }
        GotoIndex(index, false);
        
        _mainNode.touchable = !_playAnimation;
    }
    
    public void GotoIndex(int index, bool playAnimation)
    {
        // The first child's width stands in for every card, so the offset only holds when all
        // cards share one width and the list has at least one item.
        UI_AreaMapCellNode cellNode = _mainNode.m_listNode.m_list.GetChildAt(0) as UI_AreaMapCellNode;
        // Shifts back a quarter card so part of the card before shows; with index 2, width 400 and
        // gap 20, x = 800 + 20 - 100 = 720.
        float x = cellNode.actualWidth * index + (index - 1) * _mainNode.m_listNode.m_list.columnGap - cellNode.actualWidth * 0.25f;
        _mainNode.m_listNode.m_list.scrollPane.SetPosX(x, playAnimation);
        // Marks the list bounds as changed so the new scroll position is laid out again.
        _mainNode.m_listNode.m_list.SetBoundsChangedFlag();
    }
    
    protected override void DoShowAnimation()
    {
        // Without animation the window counts as shown at once, and no tween runs.
        if (!_playAnimation) {
            OnShown();
            return;
        }
        
        int index = _spaceShipId - 1;
        int preIndex = index - 1;
        
        // The new card starts locked with its ship hidden, while the previous card shows the ship
        // that will fly off; preIndex is index - 1, so this path needs an area id of at least 2.
        UI_AreaMapCellNode newCellNode = _mainNode.m_listNode.m_list.GetChildAt(index) as UI_AreaMapCellNode;
        newCellNode.m_spaceSaGGraph.visible = false;
        newCellNode.LockView();
        
        UI_AreaMapCellNode preCellNode = _mainNode.m_listNode.m_list.GetChildAt(preIndex) as UI_AreaMapCellNode;
        preCellNode.m_spaceSaGGraph.visible = true;
        // Both ship moves are measured from this start position.
        Vector2 originXY = preCellNode.m_spaceSaGGraph.xy;
        
        _mainNode.m_maskNode.visible = true;
        _mainNode.m_maskNode.alpha = 1f;
        
        // Timeline: a 1/6 s mask fade, a 1/6 s wait, the unlock call, a 0.5 s wait, a 0.5 s pull
        // back, then a 2/3 s flight. The window is set as target so its tweens can be found by it.
        Sequence sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        
        sequence.Append(FairyGUIAction.setCurveEase(_mainNode.m_maskNode.TweenFade(0f, 1f/6f), 0.23f, 0f, 0.75f, 1f));
        sequence.AppendInterval(1f/6f);
        sequence.AppendCallback(() => {
            newCellNode.UnlockAnimation();
        });
        sequence.AppendInterval(0.5f);
        // The ship first draws back 222 px left of its origin, then flies to 1200 px right of that
        // same origin.
        sequence.Append(FairyGUIAction.setCurveEase(preCellNode.m_spaceSaGGraph.TweenMoveX(originXY.x - 222f, 0.5f), 0.23f, 0f, 0.27f, 1f));
        sequence.Append(FairyGUIAction.setCurveEase(preCellNode.m_spaceSaGGraph.TweenMoveX(originXY.x + 1200f, 2f/3f), 0.061f, 0.83f, 0.38f, 1f));
        sequence.OnComplete(() => {
            // 完成动画；并设置到正确位置
            OnShown();
            newCellNode.UnlockView();
            GotoIndex(index, true);
            PlayAnimationEnd();
        });
    }
    
    private void PlayAnimationEnd()
    {
        // 播放结束动画
        Sequence sequence = DOTween.Sequence();
        sequence.SetTarget(this);
        
        // Holds about 1.17 s (3.5/3) on the new card, then fades the mask over 1/6 s before
        // closing.
        sequence.AppendInterval(3.5f/3f);
        sequence.Append(FairyGUIAction.setCurveEase(_mainNode.m_maskNode.TweenFade(0f, 1f/6f), 0.23f, 0f, 0.75f, 1f));
        sequence.OnComplete(() => {
            CloseBtnEvent();
        });
    }
    
    private void RenderListItem(int index, GObject obj)
    {
        // Called by the list for each index from 0 to numItems - 1; only the last card gets true
        // as its third argument.
        AreaMapUnlockData areaData = _areaDatas[index];
        
        UI_AreaMapCellNode cellNode = obj as UI_AreaMapCellNode;
        
        cellNode.ReloadView(_spaceShipId, areaData, (index == _areaDatas.Length - 1));
    }
    
    public override void CloseBtnEvent()
    {
        base.CloseBtnEvent();
        
        // Only the animated run hands over to the full area map after closing.
        if (_playAnimation) {
            AreaMapWindow areaMapWindow = new AreaMapWindow();
            PopupDataHandler.Instance.ShowWindow(areaMapWindow);
        }
    }
}
