/*
 * Lists the player's mails in a virtual list and opens the detail window for a tapped mail. OnInit
 * either asks the server for a fresh mailbox or, while the cached list is current, renders it
 * directly. The EmailDataReloadNotification handler re-renders whenever the data changes.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class EmailMainWindow : PopupWindow
{
	private EmailUISource _uiSource;
	private Desc_EmailUI.UI_EmailMainNode _mainNode;
	private Desc_EmailUI.UI_EmailContentNode _node;
	private List<object> _mailList;

	public EmailMainWindow() : base()
	{
		_uiSource = new EmailUISource();
		AddUISource(this._uiSource);
		HadTopUI = false;
		HadGaussianBlur = true;
        this.PackageName = "Desc_EmailUI";
        this.ResourceName = "EmailMainNode";
	}

	public override void Dispose()
	{
		this._uiSource.RemovePackage();
		base.Dispose();
	}

	protected override void OnInit()
    {
		base.OnInit();

		this._mainNode = this.contentPane as Desc_EmailUI.UI_EmailMainNode;
		this._node = this._mainNode.m_node;
		this._node.m_listNode.itemRenderer = this.RenderListItem;
		this._node.m_listNode.SetVirtual();

		// Once the current time reaches GetMailListTime the cache counts as stale, so the server
		// is checked instead of reloading.
		if(NTPManger.Instance.time >= DataHandler<EmailDataHandler, Dictionary<string, object>>.Instance.GetMailListTime)
		{
			DataHandler<EmailDataHandler, Dictionary<string, object>>.Instance.WebCheckMailBox(true);
		}
		else
		{
			this.MailListReload();
		}

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register("EmailDataReloadNotification", this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg){
			this.MailListReload();
		});
	}

    private void MailListReload()
    {
		this._mailList = DataHandler<EmailDataHandler, Dictionary<string, object>>.Instance.MailList;
		this._node.m_listNode.numItems = _mailList.Count;
		// An empty list hides the list and shows the tips label instead.
		this._node.m_tipsLabel.visible = _mailList.Count == 0;
		this._node.m_listNode.visible = !this._node.m_tipsLabel.visible;
    }

	private void RenderListItem(int index, GObject obj)
    {
		Desc_EmailUI.EmailCellItemNode node = obj as Desc_EmailUI.EmailCellItemNode;
		// Set replaces the click handler, so recycled virtual-list cells don't gather duplicate
		// handlers.
		node.onClick.Set(TouchCellEvent);
		Dictionary<string, object> data = ListConvert.dictionaryValue(_mailList, index);
		node.ReloadData(data);
    }

	private void TouchCellEvent(EventContext context){
		Desc_EmailUI.EmailCellItemNode node = context.sender as Desc_EmailUI.EmailCellItemNode;
		// The data comes from the tapped cell itself, matching what ReloadData gave it.
		Dictionary<string, object> data = node.EmailData;

		EmailInfoMainWindow window = new EmailInfoMainWindow(data);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
	}
}
