/*
 * Shows a popup listing the player's revenge records from SpaceShipDataHandler in a virtual
 * FairyGUI list. On init it either asks the server for a fresh record list or renders the one
 * already held by the handler. Three notifications drive it: a list reload, a revenge selection
 * that remembers the selected ship item and sends the revenge request, and a revenge end that
 * merges the rewards and opens the attack result window. Closing queues follow-up popups only when
 * records were shown.
 */
using System.Collections.Generic;
using QuavoLin;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class BattleRevengeWindow : PopupWindow
{
    /// <summary>
    /// Registered in the constructor so its packages load with the window; Dispose removes them
    /// again.
    /// </summary>
    private BattleRevengeUISource _uiSource;
    private Desc_BattleRevenge.UI_BattleRevengeMainNode _mainNode;
    /// <summary>
    /// Starts empty so CloseBtnEvent can read Count even if no reload has happened;
    /// RecordListReload replaces it with the handler's RecordList.
    /// </summary>
    private List<Dictionary<string, object>> _list;
    /// <summary>
    /// Set by the caller to choose whether closing queues map options or popup options.
    /// </summary>
    public bool IsAreaWindow = false;
	/// <summary>
	/// Captured in RevengeSelect before the revenge request so the result popup can be built with
	/// the ship item in use at that moment.
	/// </summary>
	private ItemId _selectedItemId;

	public BattleRevengeWindow(): base()
	{
		_uiSource = new BattleRevengeUISource();
		AddUISource(_uiSource);
		_list = new List<Dictionary<string, object>>();
		this.HadGaussianBlur = true;
		this.PackageName = "Desc_BattleRevenge";
		this.ResourceName = "BattleRevengeMainNode";
	}

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        this._topView.ReloadUI(UIProtocol.ResourceReloadOnlyRevenge);
        this._topView.ReloadLocation(UIProtocol.ResourceLocationTypeLeft);
        this._mainNode = this.contentPane as Desc_BattleRevenge.UI_BattleRevengeMainNode;
        // The renderer must be attached before numItems is assigned in RecordListReload, because
        // the virtual list renders its visible cells through it.
        this._mainNode.m_node.m_node.m_listNode.itemRenderer = this.RenderListItem;
        _mainNode.m_node.m_node.m_listNode.SetVirtual();

        // A server fetch happens only when the current time has reached GetRecordListTime and no
        // request is already running; after a fetch the list is filled when
        // RecordListReloadNotification arrives through the handler registered below.
        if (NTPManger.Instance.time >= DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetRecordListTime && !DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.WebRecordListNow)
        {
            DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.WebGetRecordList(true);
        }
        else
        {
            this.RecordListReload();
        }
        NotificationCenter.Default.Register("RecordListReloadNotification", this, (msg) =>
        {
            this.RecordListReload();
        });
        NotificationCenter.Default.Register("RevengeEndNotification", this, (msg) =>
        {
            this.ShowSpaceShipAttackPopup(msg);
        });
        NotificationCenter.Default.Register("RevengeSelectNotification", this, (msg) =>
        {
            this.RevengeSelect(msg);
        });
    }
    public override void CloseBtnEvent()
    {
        Closeing = true;
        DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.UpdateRecordListIsNewStatus(0);
        // An empty record list closes without queuing the gift pack and attacked reward
        // follow-ups.
        if (_list.Count > 0)
        {
            if (IsAreaWindow)
            {
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddMapOption(PopupMapOption.RevengeGiftPack);
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddMapOption(PopupMapOption.AttackedReward);
            }
            else
            {
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddPopupOption(PopupNodeOption.PopupNodeOptionRevengeGiftPack);
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddPopupOption(PopupNodeOption.PopupNodeOptionAttackedReward);
            }
        }
        base.CloseBtnEvent();
    }
    private void RecordListReload()
    {
        this._list = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.RecordList;
        // Assigning numItems resizes the virtual list; with zero records the list is hidden and
        // the tips label is shown instead.
        _mainNode.m_node.m_node.m_listNode.numItems = _list.Count;
        
        if (_list.Count > 0)
        {
			_mainNode.m_node.m_node.m_listNode.visible = true;
			_mainNode.m_node.m_tipsLabel.visible = false;
        }
        else
        {
			_mainNode.m_node.m_node.m_listNode.visible = false;
			_mainNode.m_node.m_tipsLabel.visible = true;
        }
    }
   
    private void RenderListItem(int index, FairyGUI.GObject obj)
    {
		var cellItem = obj as Desc_BattleRevenge.RevengeCellItem;
        // The index lies between 0 and numItems minus 1, and numItems was set from _list.Count, so
        // the lookup stays in range while _list is unchanged.
        Dictionary<string,object> data = _list[index];
        cellItem.ReloadData(data);
    }

    private void RevengeSelect(NotificationMessage msg)
    {
        // The message UserInfo must carry recordListId and userId; both are sent with
        // WebGetRevenge.
        Dictionary<string, object> msgData = ObjectConvert.toDictionary(msg.UserInfo);
        int recordListId = DictionaryConvert.intValue(msgData, "recordListId");
        int userId = DictionaryConvert.intValue(msgData, "userId");
        _selectedItemId = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetSelectedItem("item.spaceShip");
        DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.WebGetRevenge(userId, recordListId);
    }

    private void ShowSpaceShipAttackPopup(NotificationMessage msg)
    {
        // Surprise rewards are tagged with powerSurprise = true and appended to the normal
        // rewards; for example, 2 rewards and 1 surprise give 3 entries, and only the third is
        // flagged. A missing itemPowerSurpriseReward counts as empty.
        Dictionary<string, object> PVPData = ObjectConvert.toDictionary(msg.UserInfo);
        Dictionary<string, object> opponent = DictionaryConvert.dictionaryValue(PVPData, "opponent");
        List<object> rewards = DictionaryConvert.listValue(PVPData, "reward");
        List<object> surpriseRewards = DictionaryConvert.listValue(PVPData, "itemPowerSurpriseReward");
        if (surpriseRewards == null) surpriseRewards = new List<object>();
        //合并powerSurprise到rewards
        for (int i = 0; i < surpriseRewards.Count; i++)
        {
            Dictionary<string, object> surpriseReward = ListConvert.dictionaryValue(surpriseRewards, i);
            surpriseReward.Add("powerSurprise", true);
            rewards.Add(surpriseReward);
        }
        PVPShipAttackWindow window = new PVPShipAttackWindow("revenge", opponent, rewards, true, _selectedItemId);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
    }

	/// <summary>
	/// Children of a virtual list are only its rendered cells, so child 0 is the first visible
	/// cell; null is returned when nothing is rendered or the child is not a RevengeCellItem.
	/// </summary>
	public Desc_BattleRevenge.RevengeCellItem GetRevengeCellItem(){
		if (this._mainNode.m_node.m_node.m_listNode.numChildren == 0) return null;
		GObject firstCell = this._mainNode.m_node.m_node.m_listNode.GetChildAt(0);//第一个可见的cell
        if (firstCell == null) return null;
		Desc_BattleRevenge.RevengeCellItem cell = firstCell as Desc_BattleRevenge.RevengeCellItem;
		return cell;
	}

	public GList GetRevengeList(){
        return _mainNode.m_node.m_node.m_listNode;
    }
}
