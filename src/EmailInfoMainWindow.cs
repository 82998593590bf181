/*
 * Shows one mail in detail and lets the player claim its attached reward or delete it. OnInit
 * reads the mail fields, expands the first reward id into list entries and fills the labels. It
 * then picks a text, reward or friend-reward layout and calls UpdateMailStatus for the mail. The
 * button sends a claim or delete request unless the mail has expired. The delete or reward
 * notification that follows closes the window, and a reward notification also shows what was
 * received.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class EmailInfoMainWindow: PopupWindow
{
	/// <summary>
	/// Values of the mailType field; a mail with no mailType is treated as a friend reward.
	/// </summary>
	public const string EmailTypeSystem = "system";
	public const string EmailTypeFriendReward = "friendReward";
	private Desc_EmailUI.UI_EmailInfoMainNode _mainNode;
	/// <summary>
	/// Expiry that ButtonEvent compares against NTPManger time.
	/// </summary>
	private int _expireTime;
	/// <summary>
	/// Reward entries from the first reward id's list; it starts empty, so a mail without rewards
	/// gets the text layout.
	/// </summary>
	private List<object> _rewards;
	private Dictionary<string, object> _emailData;

	public EmailInfoMainWindow(Dictionary<string, object> data) : base()
	{
		this._emailData = data;
		Common.Log("_emailData " + JsonParse.SerializeObject(this._emailData));
		this.HadGaussianBlur = true;
		this.HadTopUI = false;
        this.PackageName = "Desc_EmailUI";
        this.ResourceName = "EmailInfoMainNode";
		this._rewards = new List<object>();
	}

	protected override void OnInit()
    {
		base.OnInit();
		this._mainNode = this.contentPane as Desc_EmailUI.UI_EmailInfoMainNode;
		this._mainNode.m_node.m_button.onClick.Add(this.ButtonEvent);

		string mailId = DictionaryConvert.stringValue(this._emailData, "mailId");
		string title = DictionaryConvert.stringValue(this._emailData, "title");
		string content = DictionaryConvert.stringValue(this._emailData, "content");
		string type = DictionaryConvert.stringValue(this._emailData, "mailType", EmailInfoMainWindow.EmailTypeFriendReward);
		int fromId = DictionaryConvert.intValue(this._emailData, "userId");
		string fromName = DictionaryConvert.stringValue(this._emailData, "userName", Common.LocalizedStringForKey("没有名字", true));
		int avatar = DictionaryConvert.intValue(this._emailData, "userAvatar");
		bool hadVIP = DictionaryConvert.boolValue(this._emailData, "hadVIP");
		this._expireTime = DictionaryConvert.intValue(this._emailData, "expireTime");
		string time = DictionaryConvert.stringValue(this._emailData, "time");

		List<object> rewardIds = DictionaryConvert.listValue(this._emailData, "rewards");
		// Only the first reward id is expanded; any further ids are not shown.
		if(rewardIds.Count > 0)
		{
			int rewardId = ListConvert.intValue(rewardIds, 0);
			Dictionary<string, object> reward = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
			this._rewards = DictionaryConvert.listValue(reward, "list");
		}

		this._mainNode.m_node.m_titleLabel.text = Common.LocalizedStringForKey(title, true);
		this._mainNode.m_node.m_textContentNode.m_titleLabel.text = Common.LocalizedStringForKey(content, true);
		this._mainNode.m_node.m_rewardTextLabel.text = Common.LocalizedStringForKey(content, true);
		// Every place the sender name appears in the content is wrapped in a colour tag; when the
		// name is absent the text is left as is.
		string uc = Common.LocalizedStringForKey(content, true);
		int indexf = uc.IndexOf(fromName);
		if(indexf > IC.NotFound)
			uc = uc.Replace(fromName, string.Format("[color=#FF6407]{0}[/color]", fromName));
		this._mainNode.m_node.m_friendText.text = uc;

		DateTime emailOverTime = Common.GetDateTime(time);
        this._mainNode.m_node.m_timeLabel.text = emailOverTime.ToString("yyyy-MM-dd");

		Desc_Base.UI_NewAvatarNode avatarNode = this._mainNode.m_node.m_friendAvatarNode as Desc_Base.UI_NewAvatarNode;
 		if(avatarNode != null)
		{
			avatarNode.m_nameText.text = fromName;
			Desc_Base.AvatarNode aNode = avatarNode.m_avatarNode as Desc_Base.AvatarNode;
			aNode.Reload(fromId, ObjectConvert.toString(avatar, null), hadVIP, false);
		}

		this._mainNode.m_node.m_rewardList.itemRenderer = RenderListItem;
        
		// No rewards gives the text page. Otherwise friendReward mails get their own page and any
		// other type the reward page, and numItems renders each entry through RenderListItem.
		if(this._rewards.Count == 0)
		{
			this._mainNode.m_node.m_status.selectedPage = "text";
		}
		else
		{
			if(type.Equals(EmailTypeFriendReward))
			{
				this._mainNode.m_node.m_status.selectedPage = EmailInfoMainWindow.EmailTypeFriendReward;
			}
			else
			{
				this._mainNode.m_node.m_status.selectedPage = "reward";
			}
			this._mainNode.m_node.m_rewardList.numItems = this._rewards.Count;
		}

		// Called each time the detail opens, updating this mail's status in EmailDataHandler.
		DataHandler<EmailDataHandler, Dictionary<string, object>>.Instance.UpdateMailStatus(mailId);

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register("EmailDataDelNotification", this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg){
			CloseBtnEvent();
		});

		// After a claim this closes the window and shows a RewardWindow built from the first
		// reward id in the payload; a null or empty payload only closes.
		QuavoLin.NotificationCenter.NotificationCenter.Default.Register("EmailDataGetMailRewardNotification", this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg){
			CloseBtnEvent();
			List<object> sentRewardIds = ObjectConvert.toList(msg.UserInfo, null);
			if(sentRewardIds != null && sentRewardIds.Count > 0)
			{
				int rewardId = ListConvert.intValue(sentRewardIds, 0);
				Dictionary<string, object> reward = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
				this._rewards = DictionaryConvert.listValue(reward, "list");

				Dictionary<string, object> rewardGroup = new Dictionary<string, object>();
				List<object> rewardItems = DictionaryConvert.listValue(reward, "list");
				rewardGroup.Add("title", Common.LocalizedStringForKey("获得", true));
				rewardGroup.Add("rewards", rewardItems);

				RewardWindow window = new RewardWindow(new List<object>(){rewardGroup});
            	DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
			}
		});
    }

	private void RenderListItem(int index, GObject obj)
    {
		Desc_Base.UI_NewEmailRewardItemNode rewardItem = obj as Desc_Base.UI_NewEmailRewardItemNode;
		Dictionary<string, object> reward = ListConvert.dictionaryValue(this._rewards, index);
		string key = DictionaryConvert.stringValue(reward, "key");
		int count = DictionaryConvert.intValue(reward, "count");
		Dictionary<string, object> objectInfo = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
		string url = DictionaryConvert.stringValue(objectInfo, "url");
        rewardItem.m_nameLabel.text = Common.LocalizedStringForKey(DictionaryConvert.stringValue(objectInfo, "title"), true);
        rewardItem.m_icon.url = url;
		// Positive counts get a plus sign; zero or negative counts show as the bare number, e.g. 0
		// shows as "0".
		if(count > 0)
		{
        	rewardItem.m_countLabel.text = "+" + count;
		}
		else
		{
        	rewardItem.m_countLabel.text = string.Empty + count;
		}
    }

	/// <summary>
	/// A negative time left means the mail expired: an alert offers only OK, which closes the
	/// window and re-fetches the mailbox. Exactly 0 still counts as valid. Otherwise mails with
	/// reward ids are claimed and mails without are deleted, both by server request.
	/// </summary>
	private void ButtonEvent()
    {
		int time = _expireTime - NTPManger.Instance.time;
		if(time < 0)
		{
			AlertWindow window = new AlertWindow(null, Common.LocalizedStringForKey("已经失效了", true), AlertWindowStatus.OnlyOkBtn, delegate(){
				CloseBtnEvent();
				DataHandler<EmailDataHandler, Dictionary<string, object>>.Instance.WebCheckMailBox(true);
			}, null);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
		}
		else
		{
			List<object> rewardIds = DictionaryConvert.listValue(this._emailData, "rewards");
			string mailId = DictionaryConvert.stringValue(this._emailData, "mailId");
			if(rewardIds.Count > 0)
			{
				DataHandler<EmailDataHandler, Dictionary<string, object>>.Instance.WebGetMailReward(mailId);
			}
			else
			{
				DataHandler<EmailDataHandler, Dictionary<string, object>>.Instance.WebDelMail(mailId);
			}
		}
	}
}
