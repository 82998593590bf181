/*
 * Runs the spaceship dash start popup: a hint label, a reward progress list and a play button. The
 * list data has a header row marked with a "key" entry, followed by the dash reward rows, and the
 * list's item provider and renderer use that mark to pick and fill each row's resource. Pressing
 * play posts a guide notification and sends the dash enter request; when
 * "EnterSpaceShipDashNotification" arrives with a stage id, the battle data is set for a dash
 * stage and the game scene is loaded.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine;
using Spine.Unity;
using QuavoLin.NotificationCenter;

public class ShipDashWindow : PopupWindow
{
    #region Private Orivate Attributes
    private ShipDashUISource _uiSource;
    private Desc_ShipDash.UI_ShipDashStartMainNode _mainNode;
    /// <summary>
    /// Rows behind the progress list: index 0 is the header, the rest are reward rows in the order
    /// GetDashRewardList returns them.
    /// </summary>
    private List<Dictionary<string, object>> _spaceShipDashRewardList;
    #endregion

    #region Constructor
    public ShipDashWindow()
    {
        _uiSource = new ShipDashUISource();
        AddUISource(_uiSource);
        HadTopUI = false;
        PackageName = "Desc_ShipDash";
        ResourceName = "ShipDashStartMainNode";
    }
    #endregion

    #region getter setter
    public Desc_ShipDash.UI_ShipDashStartMainNode MainNode
    {
        get { return _mainNode; }
    }
    #endregion

    #region Public Methods
    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }
    #endregion

    #region Private Methods
    protected override void OnInit()
    {
        base.OnInit();

        _mainNode = contentPane as Desc_ShipDash.UI_ShipDashStartMainNode;

        _mainNode.m_playButton.onClick.Add(this.ShipDashStartEvent);

        // The localized hint carries a "<FUEL>" marker that is swapped for an inline image tag, so
        // the fuel icon appears inside the text.
        string message = Common.LocalizedStringForKey("GET HIGHER SCORE UNTIL OUT OF FUEL <FUEL>", true);

        int index = message.IndexOf("<FUEL>");
        if (index > IC.NotFound)
        {
            message = message.Replace("<FUEL>", "<img width=\"110\" height =\"110\" src='ui://xmomsnm7glq6u'/>");
        }
        _mainNode.m_tipsLabel.text = message;

        // Provider and renderer must be set before numItems, because setting numItems builds the
        // rows.
        _mainNode.m_progressList.m_list.itemRenderer = this.RenderListItem;
        _mainNode.m_progressList.m_list.itemProvider = this.ItemProvider;

        _spaceShipDashRewardList = new List<Dictionary<string, object>>();
        {
            Dictionary<string, object> headerRow = new Dictionary<string, object>()
            {
                {"key", "spaceShip"},
            };
            _spaceShipDashRewardList.Add(headerRow);
        }
        var spaceShipDashRewardList = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.GetDashRewardList();
        _spaceShipDashRewardList.AddRange(spaceShipDashRewardList);
        // With three reward rows from the data handler there are four items: the header at index 0
        // and rewards at 1 to 3.
        _mainNode.m_progressList.m_list.numItems = _spaceShipDashRewardList.Count;

        NotificationCenter.Default.Register("EnterSpaceShipDashNotification", this, (msg) =>
        {
            StartResult(msg);
        });
    }

    private void ShipDashStartEvent()
    {
        NotificationCenter.Default.Post("GuideStepInTouchSpaceShipDashOpenButtonNotification");

        // The result comes back asynchronously through "EnterSpaceShipDashNotification", handled
        // by StartResult.
        DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.WebDashEnter();
    }

    private void RenderListItem(int index, GObject item)
    {
        var rowConfig = _spaceShipDashRewardList.dictionaryValue(index);
        var key = rowConfig.stringValue("key");
        // Only reward rows, which have no "key", are filled; the header row needs no data.
        if (key == null)
        {
            var itemNode = item as Desc_ShipDash.DashRewardItemNode;
            itemNode.Config = rowConfig;

            var isEnd = false;
            // The last row is flagged, e.g. index 3 of four rows, so the item node can draw it as
            // the end of the progress.
            if (index == _spaceShipDashRewardList.Count-1)
            {
                isEnd = true;
            }
                
            itemNode.IsEnd = isEnd;
        }
    }

    private string ItemProvider(int index)
    {
        var rowConfig = _spaceShipDashRewardList.dictionaryValue(index);
        var key = rowConfig.stringValue("key");
        // The header row uses one resource and every reward row the other, matching the check in
        // RenderListItem.
        if (key != null)
        {
            return "ui://k59k2n8m9a984";//图片
        }
        return "ui://k59k2n8m9a983";//组件
    }

    private void StartResult(NotificationMessage msg)
    {
        // The play button is made touchable again before the payload check, so it is usable even
        // when the reply carries no data.
        _mainNode.m_playButton.touchable = true;

        Dictionary<string, object> dashInfo = msg.UserInfo.toDictionary();
        if (dashInfo == null) return;
        var stageId = dashInfo.intValue("stageId", 0);

        // Stage type and id are stored on the battle data before the scene change, so the game
        // scene can read them on load.
        DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType = "spaceShipDash";
        DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageId = stageId;

        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.HideAllWindow();
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.Game);
    }
    #endregion
}
