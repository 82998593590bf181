/*
 * Runs the spaceship popup. It binds the ship view, the part list and the side reward button from
 * the loaded package, then reacts to upgrade and fix results posted through NotificationCenter. A
 * successful result locks input and plays the part animations. When they end, it shows a reward
 * window if rewards came back, then either plays the evolve animation or checks for unclaimed ship
 * rewards. That check also runs each time the window is shown, and it can open the reward popup by
 * itself; the side button stays hidden until a popup-hide notification shows it again.
 */
using UnityEngine;
using System;
using FairyGUI;
using System.Collections.Generic;
using QuavoLin;
using QuavoLin.NotificationCenter;

public class SpaceShipWindow : PopupWindow
{

    public const string PartIconOnClick = "PartIconOnClick";                    /// 部件图标点击

    public const string WindowResourceName = "SpaceShipPopupNode";
    private SpaceShipUISource _uiSource;
    private Desc_SpaceShip.UI_SpaceShipPopupNode _mainNode;
    private Desc_SpaceShip.SpaceShipNode _spaceShipNode;
    private Desc_SpaceShip.SpaceShipPartListNode _spaceShipPartListNode;
    private Desc_SpaceShip.SpaceShipSideButton _sideButton;

    /// <summary>
    /// Read in OnInit and handed to both nodes. PlayUpgradeAnimation reassigns it later, but that
    /// reassignment does not reach the nodes, which keep the instance they were given.
    /// </summary>
    private SpaceShipData _currentShipData;

    public SpaceShipWindow()
    {
        // Kept in a field so Dispose can call RemovePackage on the same source that was added
        // here.
        _uiSource = new SpaceShipUISource();
        this.AddUISource(_uiSource);
        this.PackageName = "Desc_SpaceShip";
        this.ResourceName = SpaceShipWindow.WindowResourceName;
    }

    public Desc_SpaceShip.UI_SpaceShipPopupNode MainNode
    {
        get { return _mainNode; }
    }

    public Desc_SpaceShip.SpaceShipNode SpaceShipNode
    {
        get { return _spaceShipNode; }
    }
    public Desc_SpaceShip.SpaceShipPartListNode SpaceShipPartListNode
    {
        get { return _spaceShipPartListNode; }
    }
    public  Desc_SpaceShip.SpaceShipSideButton SideButton
    {
        get { return _sideButton; }
    }

    public override void Dispose()
    {
        // Removes the UI source's package first, then lets the base window dispose.
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnShown()
    {
        base.OnShown();
        // Every show rescans the rewards, so reopening the window while an unlocked, unclaimed
        // reward exists opens the reward popup again straight away.
        CheckHadSpaceShipReward();
    }
    protected override void OnInit()
    {
        base.OnInit();

        // Runs before the nodes below are bound; it touches only the top view inherited from the
        // base window.
        ReloadTopUI();

        // Fetched once here; the ship node and the part list both receive this same reference.
        this._currentShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, System.Object>>.Instance.GetCurrentSpaceShipData();

        // These are "as" casts, so a node of another type yields null, and the member access on
        // the next line throws.
        this._mainNode = this.contentPane as Desc_SpaceShip.UI_SpaceShipPopupNode;
        this._spaceShipNode = this._mainNode.m_spaceShip as Desc_SpaceShip.SpaceShipNode;
        this._spaceShipNode.SpaceShipData = this._currentShipData;
        this._sideButton = this._mainNode.m_sideButton as Desc_SpaceShip.SpaceShipSideButton;
        this._sideButton.onClick.Add(this.SideEvent);
        // Must come after _sideButton is bound, because it starts or stops that button's
        // animation.
        ReloadSpaceShipSide();

        this._spaceShipPartListNode = this._mainNode.m_partList as Desc_SpaceShip.SpaceShipPartListNode;
        this._spaceShipPartListNode.ShipNode = this._mainNode;
        this._spaceShipPartListNode.SpaceShipData = this._currentShipData;

        // Each handler is registered with this window as the observer. The upgrade and fix
        // handlers expect UserInfo to hold request and response entries.
        NotificationCenter.Default.Register("UpgradePartResultNotification", this, msg =>{ UpgradePartResult(msg); });
        NotificationCenter.Default.Register("FixPartResultNotification", this, msg => { FixPartResult(msg); });
        NotificationCenter.Default.Register("ReloadData", this, msg => { ReloadTopUI(); });
        NotificationCenter.Default.Register("SpaceShipRewardReloasStatusNotification", this, msg => { ReloadSpaceShipSide(); });
        // Shows the side button again after SideEvent hid it to open the reward popup.
        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, msg => { _sideButton.visible = true; });

    }

    private void ReloadSpaceShipSide()
    {
        // The side button animates while CanGetReward reports a claimable ship reward, and stops
        // otherwise.
        var hadReward = DataHandler<SpaceShipRewardDataHandler, Dictionary<string, System.Object>>.Instance.CanGetReward();
        if (hadReward)
        {
            _sideButton.PlayAnimation();
        }
        else
        {
            _sideButton.StopAnimation();
        }
    }

    private void ReloadTopUI()
    {
        // With the fix system unlocked, the top bar adds the Fix option to the no-avatar resource
        // set and uses the spaceship layout; otherwise it uses the middle layout without Fix.
        bool fixOpen = DataHandler<UnlockSystemDataHandler, Dictionary<string, System.Object>>.Instance.IsSystemUnlocked("fixItem");
        if (fixOpen)
        {
            _topView.ReloadUI(UIProtocol.ResourceReloadNoAvatar | ResourceReloadOption.Fix);
            _topView.ReloadLocation(UIProtocol.ResourceLocationTypeSpaceShip);
        }
        else
        {
            _topView.ReloadUI(UIProtocol.ResourceReloadNoAvatar);
            _topView.ReloadLocation(UIProtocol.ResourceLocationTypeMiddle);
        }
    }

    private void UpgradePartResult(NotificationMessage msg)
    {
        // UserInfo is read as a dictionary carrying bSuccess, request, response and rewardList;
        // bSuccess falls back to false when absent.
        Dictionary<string, System.Object> userInfo = msg.UserInfo as Dictionary<string, System.Object>;

        bool bSuccess = DictionaryConvert.boolValue(userInfo, "bSuccess", false);
        MiviZo.HTTPRequest request = DictionaryConvert.objectValue(userInfo, "request", null) as MiviZo.HTTPRequest;
        MiviZo.HTTPMessage response = DictionaryConvert.objectValue(userInfo, "response", null) as MiviZo.HTTPMessage;
        // Any nonzero error code drops the result and gives back the input the part's cost button
        // took away.
        if (response.ErrorCode != ServerErrorCode.NoError) { _mainNode.touchable = true; return; }
        // The part and ship ids come from the request's own parameters, not from the response,
        // with 0 as the fallback.
        Dictionary<string, System.Object> parms = request.Params;

        int partId = DictionaryConvert.intValue(parms, "partId", 0);
        int spaceShipId = DictionaryConvert.intValue(parms, "spaceShipId", 0);
        SpaceShipData spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, System.Object>>.Instance.GetSpaceShipDataById(spaceShipId);
        SpaceShipPartData partData = spaceShipData.GetPartData(partId);

        List<System.Object> rewardList = DictionaryConvert.listValue(userInfo, "rewardList", null);
       
        // Input stays locked until one of the two animation callbacks below hands off to
        // PlayUpgradeAnimation.
        _mainNode.touchable = false;

        // Both animations start together. The ship callback continues only when the part is not at
        // max level, and the part list callback only when it is. IsMaxLevel, read as each
        // animation ends, therefore decides which one runs the reward step and unlocks input.
        _spaceShipNode.PlayUpgradeAnimation(partData, bSuccess, () => {

            if (!partData.IsMaxLevel())
            {
                PlayUpgradeAnimation(spaceShipId, rewardList);
                _mainNode.touchable = true;
            }
        });

        Desc_SpaceShip.SpaceShipPartListNode partListNode = _mainNode.m_partList as Desc_SpaceShip.SpaceShipPartListNode;
        partListNode.PlayUpgradeAnimation(partData, () => {
            if (partData.IsMaxLevel())
            {
                PlayUpgradeAnimation(spaceShipId, rewardList);
                _mainNode.touchable = true;
            }

        });
    }

    private void PlayUpgradeAnimation(int spaceShipId, List<System.Object> rewardList)
    {
        // With an empty list, no reward window is shown and the side-reward check runs at once;
        // rewardList is dereferenced here, so it must not be null.
        if (rewardList.Count == 0) {
            CheckHadSpaceShipReward();
            return;
        }

        RewardWindow rewardWindow = new RewardWindow(rewardList);
        DataHandler<PopupDataHandler, Dictionary<string, System.Object>>.Instance.ShowWindow(rewardWindow);

        // Re-read after the upgrade. If the upgraded ship no longer matches the current one (say
        // ship 3 was upgraded and the handler now reports ship 4), closing the reward window plays
        // the evolve animation; otherwise closing it runs the reward check.
        _currentShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, System.Object>>.Instance.GetCurrentSpaceShipData();
        if (spaceShipId != _currentShipData.SpaceShipId)
        {
            rewardWindow.OnClose += PlayEvolveAnimation;
        }
        else {
            rewardWindow.OnClose += CheckHadSpaceShipReward;
        }
    }

    private void FixPartResult(NotificationMessage msg)
    {
        Dictionary<string, System.Object> userInfo = msg.UserInfo as Dictionary<string, System.Object>;

        MiviZo.HTTPRequest request = DictionaryConvert.objectValue(userInfo, "request", null) as MiviZo.HTTPRequest;
        MiviZo.HTTPMessage response = DictionaryConvert.objectValue(userInfo, "response", null) as MiviZo.HTTPMessage;
        // Fix results carry no bSuccess flag; only the error code decides whether the animation
        // plays.
        if (response.ErrorCode != ServerErrorCode.NoError) { return; }

        Dictionary<string, System.Object> parms = request.Params;
        int partId = DictionaryConvert.intValue(parms, "partId", 0);
        int spaceShipId = DictionaryConvert.intValue(parms, "spaceShipId", 0);
        SpaceShipData spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, System.Object>>.Instance.GetSpaceShipDataById(spaceShipId);
        SpaceShipPartData partData = spaceShipData.GetPartData(partId);

        List<System.Object> rewardList = DictionaryConvert.listValue(userInfo, "rewardList", null);

        _mainNode.touchable = false;

        // After the fix animation, the guide is notified first, then input is unlocked, and then
        // the same reward flow as for upgrades runs.
        _spaceShipNode.PlayFixAnimation(partData, () => {

            // 【引导】船上的部件reload
            NotificationCenter.Default.Post("GuideStepInShipFixAnimationNotification", null, null, false);

            _mainNode.touchable = true;

            PlayUpgradeAnimation(spaceShipId, rewardList);

        });

    }

    private void CheckHadSpaceShipReward()
    {
        //如果是引导，看看;
        if (DataHandler<GuideDataHandler, Dictionary<string, System.Object>>.Instance.IsGuiding)
        {
            GuideData currentGuideData = DataHandler<GuideDataHandler, Dictionary<string, System.Object>>.Instance.CurrentGuideData;
            if (currentGuideData == null)
            {
                return;
            }
            GuideStep currentGuideStep = currentGuideData.GuideCurrentStep;
            if (currentGuideStep == null)
            {
                return;
            }
            if (currentGuideStep.StepId != 15)
            {
                return;
            }
        }

        var hadReward = false;
        // Looks for any reward that is unlocked but not yet claimed; the first match is enough.
        var rewardList = DataHandler<SpaceShipRewardDataHandler, Dictionary<string, System.Object>>.Instance.RewardList;
        foreach (SpaceShipRewardData rewardData in rewardList)
        {
            if (rewardData.claimed == false && rewardData.unlock == true)
            {
                hadReward = true;
                break;
            }
        }

        if (hadReward)
        {
            // Reuses the side button handler, so an automatic open also hides the button and posts
            // both guide notifications.
            this.SideEvent();
        }

    }

    public void SideEvent()
    {
        // 【引导】 触发飞船升级引导，点击按钮触发飞船领奖引导
        NotificationCenter.Default.Post("GuideStepInUpgradeSpaceShipGuideNotification", null, null, false);
        NotificationCenter.Default.Post("GuideStepInTouchSpaceShipRewardSideNotification", null, null, false);

        _sideButton.visible = false;
        // A new reward popup instance is created on each call.
        var popup = new SpaceShipRewardPopupWindow();
        DataHandler<PopupDataHandler, Dictionary<string, System.Object>>.Instance.ShowWindow(popup);
    }

    private void PlayEvolveAnimation()
    {
        // Runs only as a reward window's OnClose handler, attached when the upgraded ship is no
        // longer the current one.
        var animeWindow = new SpaceShipEvolveAnimeWindow();
        DataHandler<PopupDataHandler, Dictionary<string, System.Object>>.Instance.ShowWindow(animeWindow);
    }

    public void RecoverUpdateResource()
    {
    }
    public void StopUpdateResource()
    {
    }
}
