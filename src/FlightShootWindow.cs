/*
 * The main flight-shoot popup sets up three things: an entry button priced from the current area's
 * enter-cost config, an energy display, and a reward list headed by a marker entry. It then
 * listens for resource reloads and for the start result. Pressing the button checks the cost
 * locally, asks the battle handler to start, and blocks touch. The start-result notification then
 * either restores touch, or plays a cost animation and opens FlightShootStartWindow with the stage
 * id from the result. OnShown may also open a ship upgrade story once per ship.
 */
using DG.Tweening;
using FairyGUI;
using FlightShootUI;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;

public class FlightShootWindow : PopupWindow
{
    private FlightShootUISource _uiSource;
    private UI_FlightShootMainNode _mainNode;
    private Desc_Base.ResourceUI _resourceNode;
    private Desc_CommonDashAndFriend.UI_GameJionButton _openButton;
    /// <summary>
    /// Index 0 holds a header marker whose "key" is "flightShoot", followed by the rewards from the
    /// battle handler. Entries with a non-null "key" use the header item and all others use reward
    /// cells.
    /// </summary>
    private List<Dictionary<string, object>> _killBossRewardList;

    public FlightShootWindow() : base()
    {
        _uiSource = new FlightShootUISource();
        AddUISource(_uiSource);
        PackageName = "FlightShootUI";
        ResourceName = "FlightShootMainNode";
        HadTopUI = false;
    }

    public UI_FlightShootMainNode MainNode
    {
        get { return _mainNode; }
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as UI_FlightShootMainNode;

        _openButton = _mainNode.m_myChallengeNode.m_openBtn as Desc_CommonDashAndFriend.UI_GameJionButton;
        _openButton.onClick.Add(OpenBtnEvent);
        Dictionary<string, object> config = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaDataModeEnterCostConfig("flightShoot");
        // The enter-cost config's "key" names an object whose UI config supplies the "fid" used as
        // the button's resource type. The whole cost config is also handed to the button, which
        // later supplies CostCount for the spend animation.
        string key = DictionaryConvert.stringValue(config, "key");
        Dictionary<string, object> objectConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
        Common.Log("objectConfig " + JsonParse.SerializeObject(objectConfig));
        string resourceType = DictionaryConvert.stringValue(objectConfig, "fid");
        _openButton.ResourceType = resourceType;
        _openButton.CostConfig = config;
        _openButton.m_status.selectedPage = "Opened";

        _resourceNode = _mainNode.m_resourceNode as Desc_Base.ResourceUI;
        _resourceNode.ObjectName = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectName("resource", "energy");
        _resourceNode.ResourceName = "energy";
        // Called once here so the energy display is filled before any
        // ResourcesDataReloadNotification arrives.
        ResourceDataReload();

        // Assigning numItems below builds the list items through these callbacks, so both are set
        // first.
        _mainNode.m_myChallengeNode.m_rewardList.itemRenderer = RenderListItem;
        _mainNode.m_myChallengeNode.m_rewardList.itemProvider = ItemProvider;
        _killBossRewardList = new List<Dictionary<string, object>>();
        Dictionary<string, object> headerMarker = new Dictionary<string, object> { { "key", "flightShoot" } };
        // The header takes index 0, so reward i from the handler sits at index i + 1, and the list
        // has one more item than there are rewards.
        _killBossRewardList.Add(headerMarker);
        List<Dictionary<string, object>> shootRewards = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.GetFlightShootRewardList();
        _killBossRewardList.AddRange(shootRewards);
        _mainNode.m_myChallengeNode.m_rewardList.numItems = _killBossRewardList.Count;

        NotificationCenter.Default.Register("ResourcesDataReloadNotification", this, (msg) =>
        {
            ResourceDataReload();
        });
        NotificationCenter.Default.Register("FlightShootStartNotification", this, (msg) =>
        {
            FlightShootStartResult(msg);
        });
    }

    override protected void OnShown()
    {
        base.OnShown();
        CanShowStory();
    }

    private void CanShowStory()
    {
        // No story is shown while a guide is running.
        if (DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.IsGuiding == true)
        {
            return;
        }
        SpaceShipData shipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
        List<object> config = DataHandler<UpgradeShipStoryDataHandler, Dictionary<string, object>>.Instance.GetStoryConfig(shipData.SpaceShipId);
        if (config != null)
        {
            // A per-ship user-defaults flag, e.g. ship 3 uses "StoryUpgradeShipRecordShow3". The
            // story opens only when the flag is true and the flag is cleared right after, so each
            // set flag shows the story once.
            string key = "StoryUpgradeShipRecordShow" + shipData.SpaceShipId;
            bool create = Common.BoolFromUserDefaults(key);
            if (create == true)
            {
                UpgradeShipStoryWindow window = new UpgradeShipStoryWindow(config);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
                Common.SetBoolToUserDefaults(false, key);
            }
        }
    }

    private void ResourceDataReload()
    {
        _resourceNode.Reload(false);
    }

    private void RenderListItem(int index, GObject obj)
    {
        Dictionary<string, object> rewardDic = ListConvert.dictionaryValue<Dictionary<string, object>>(_killBossRewardList, index);
        string key = DictionaryConvert.stringValue(rewardDic, "key");
        // Only entries without "key" are reward cells; the header item gets no data here.
        if (key == null)
        {
            UI_BossRewardItemCell cell = obj as UI_BossRewardItemCell;
            cell.Config = rewardDic;
            bool end = false;
            // IsEnd is true only for the final entry: with 3 rewards the list has 4 entries, and
            // only the cell at index 3 is marked.
            if (index == _killBossRewardList.Count - 1)
            {
                end = true;
            }
            cell.IsEnd = end;
        }
    }

    private string ItemProvider(int index)
    {
        Dictionary<string, object> rewardDic = ListConvert.dictionaryValue<Dictionary<string, object>>(_killBossRewardList, index);
        string key = DictionaryConvert.stringValue(rewardDic, "key");
        // This uses the same key test as RenderListItem, so the header gets one item resource and
        // rewards the other. The two must agree, or the cast to UI_BossRewardItemCell gives null.
        if (key != null)
        {
            return "ui://1qgszcx7ovq5d";
        }
        else
        {
            return "ui://1qgszcx7ovq5a";
        }
    }

    private void OpenBtnEvent()
    {
        NotificationCenter.Default.Post("GuideStepInTouchFlightShootButtonNotification");
        NotificationCenter.Default.Post("GuideInHideGesturesNotification");
        AreaData currentAreaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
        Dictionary<string, object> modeConfig = currentAreaData.GetModeConfig("flightShoot");
        // The enterCost list is checked locally first, so an unaffordable start only shows a
        // localized alert and WebFlightShootStart is never called.
        List<object> costList = DictionaryConvert.listValue(modeConfig, "enterCost");
        ServerErrorCode code = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough(costList);
        if (code != ServerErrorCode.NoError)
        {
            AlertWindow alert = new AlertWindow(null, Common.LocalizedStringForKey(ObjectConvert.toString(code)), AlertWindowStatus.OkTitle);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
            return;
        }
        code = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.WebFlightShootStart();
        if (code != ServerErrorCode.NoError)
        {
            AlertWindow alert = new AlertWindow(null, Common.LocalizedStringForKey(ObjectConvert.toString(code)), AlertWindowStatus.OkTitle);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
            return;
        }
        // Touch stays off until FlightShootStartNotification arrives; FlightShootStartResult turns
        // it back on along both of its paths.
        _mainNode.touchable = false;
    }

    private void FlightShootStartResult(NotificationMessage msg)
    {
        Dictionary<string, object> data = ObjectConvert.toDictionary(msg.UserInfo);
        // A result without a dictionary payload only restores touch and shows no animation.
        if (data == null)
        {
            _mainNode.touchable = true;
            return;
        }
        UI_CostJoinNode node = UI_CostJoinNode.CreateInstance();
        // The button's CostCount is shown negated, e.g. a cost of 5 reads "-5".
        node.m_costLabel.text = "-" + _openButton.CostCount;
        _mainNode.AddChild(node);
        // The node starts invisible at the placeholder node's position and fades in as it rises.
        node.alpha = 0;
        node.xy = _mainNode.m_costGroupTempNode.xy;
        Sequence sequence = DOTween.Sequence();
        // Tying the sequence to this window lets DOTween calls that work by target find it.
        sequence.SetTarget(this);
        // Durations are scaled by 1/0.6. The rise lasts about 0.67s, and the joined fade-in lasts
        // about 0.17s from the start. The fade-out starts after a 0.5s delay and ends near 0.67s,
        // together with the rise.
        sequence.Append(node.TweenMoveY(node.y - 300, 0.4f / 0.6f));
        sequence.Join(node.TweenFade(1.0f, 0.1f / 0.6f));
        sequence.Join(node.TweenFade(0f, 0.1f / 0.6f).SetDelay(0.5f));
        // The callback runs only after the joined tweens, so the start window opens once the cost
        // animation has played; touch is restored before it opens.
        sequence.AppendCallback(() =>
        {
            _mainNode.touchable = true;
            int flightShootStageId = DictionaryConvert.intValue(data, "stageId");
            FlightShootStartWindow window = new FlightShootStartWindow(flightShootStageId);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
        });
        sequence.OnComplete(FairyGUIAction.removeCallBack(node));
    }
}
