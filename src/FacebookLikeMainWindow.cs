/*
 * Shows a popup that asks the player to like the game's Facebook page and later lets them claim
 * the bound reward. OnInit shrinks the node to scale 0, fills the reward cells and picks the
 * button page from the like status. DoShowAnimation then pops the node in, and OnShown starts an
 * endless button pulse that a touch pauses. Pressing the button either opens the page or asks
 * UserDataHandler to claim. Two notifications drive what follows: both refresh the button, and
 * after a claim the reward window appears and this one closes.
 */
using DG.Tweening;
using Desc_FacebookGift;
using Desc_Common;
using FairyGUI;
using UnityEngine;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

public class FacebookLikeMainWindow : PopupWindow
{
	FacebookGiftUISource _uiSource;
	UI_FacebookLikeMainNode _mainNode;
	UI_FacebookLikeItemNode _node;
	UI_InviteButton _likeButton;
	FacebookLikeButtonStatus _buttonStatus;

	/// <summary>
	/// Set in OnShown and null until then, which is why the touch handlers check it.
	/// </summary>
	Sequence _buttonSequence;

	public FacebookLikeMainWindow()
	{
		_uiSource = new FacebookGiftUISource();
		AddUISource(_uiSource);

		HadGaussianBlur = true;
		HadTopUI = false;
		PackageName = "Desc_FacebookGift";
		ResourceName = "FacebookLikeMainNode";
	}

	public override void Dispose()
	{
		_uiSource.RemovePackage();
		base.Dispose();
	}


	void ButtonTouchBeginEvent()
	{
		if (_buttonSequence != null)
		{
			_buttonSequence.Pause();
		}
	}

	void ButtonTouchEndEvent()
	{
		if (_buttonSequence != null)
		{
			_buttonSequence.Play();
		}
	}


	protected override void DoShowAnimation()
	{
		Sequence animation = DOTween.Sequence();
		animation.SetTarget(this);
		// Grows from the scale 0 set in OnInit around the centre pivot: 0.1 s up to 1.05, then 0.1
		// s back to 1, so OnShown fires after 0.2 s.
		animation.Append(_mainNode.TweenScale(new Vector2(1.05f, 1.05f), 0.1f).SetEase(Ease.OutQuad));
		animation.Append(_mainNode.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.OutQuad));
		animation.OnComplete(OnShown);
	}

	protected override void OnShown()
	{
		base.OnShown();

		_buttonSequence = DOTween.Sequence();
		_buttonSequence.SetTarget(this);
		_buttonSequence.Append(_node.m_inviteButton.TweenScale(new Vector2(0.90f, 0.90f), 0.33333334f).SetEase(Ease.InOutSine));
		_buttonSequence.Append(_node.m_inviteButton.TweenScale(new Vector2(1f, 1f), 0.33333334f).SetEase(Ease.InOutSine));
		// -1 loops with Yoyo repeats the 0.9-to-1 pulse, each leg a third of a second, until
		// paused or killed.
		_buttonSequence.SetLoops(-1, LoopType.Yoyo);
	}

	protected override void OnInit()
	{
		base.OnInit();

		_mainNode = contentPane as UI_FacebookLikeMainNode;
		_mainNode.SetPivot(0.5f, 0.5f);
		_mainNode.scale = new Vector2(0, 0);
		_node = _mainNode.m_node;

		_likeButton = _node.m_inviteButton as UI_InviteButton;

		_likeButton.onClick.Add(LikeButtonEvent);
		// Touching the button pauses the pulse, and releasing it resumes the pulse.
		_likeButton.onTouchBegin.Add(ButtonTouchBeginEvent);
		_likeButton.onTouchEnd.Add(ButtonTouchEndEvent);

		ReloadButtonStatus();
		ReloadReward();

		NotificationCenter.Default.Register("UserLikeFacebookNotification", this, (message) =>
		{
			ReloadButtonStatus();
		});

		// After a claim the button is refreshed and the bound reward, if its id is positive, is
		// shown in a RewardWindow. This window closes whether or not a reward was shown.
		NotificationCenter.Default.Register("UserGetLikeFacebookRewardNotification", this, (message) =>
		{
			ReloadButtonStatus();
			// 领取奖励

			int bindRewardId = DataHandler<UserDataHandler, Dictionary<string,object> >.Instance.GetBindFacebookRewardId("facebookLikeRewardId");
			if (bindRewardId > 0)
			{
				Dictionary<string, object> reward = DataHandler<RewardDataHandler, Dictionary<string,object> >.Instance.GetRewardConfig(bindRewardId);
				List<object> rewardList = DictionaryConvert.listValue(reward, "list");
				Dictionary<string, object> data = new Dictionary<string, object>();
				data.Add("title", Common.LocalizedStringForKey("获得"));
				data.Add("rewards", rewardList);
				RewardWindow rewardWindow = new RewardWindow(new List<object>(){data}, false);
				DataHandler<PopupDataHandler, Dictionary<string,object> >.Instance.ShowWindow(rewardWindow);
			}

			CloseBtnEvent();
		});
	}

	public override void CloseBtnEvent()
	{
		// The flag is stored before the base close, so every close path records it, including the
		// one after a claim.
		Common.SetBoolToUserDefaults(true, "LoackSaveFacebookLikeCloseStatus");
		base.CloseBtnEvent();
	}


	void ReloadButtonStatus()
	{
		int status = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetFacebookLikeRewardStatus();

		_likeButton.visible = true;

		// Status 1 shows the like page, and 2 shows the claim page and re-enables touch; any other
		// value hides the button. Visibility is reset first so that a hidden button reappears for
		// 1 or 2.
		if (status == 1)
		{
			// 未点赞
			_likeButton.m_status.selectedPage = "like";
		}
		else if (status == 2)
		{
			// 可领取
			_likeButton.m_status.selectedPage = "Claim";
			_likeButton.touchable = true;
		}
		else
		{
			_likeButton.visible = false;
		}
	}

	void ReloadReward()
	{
		GList reward = _node.m_likeNode.m_bindRewards;
		// Old cells go back to the pool, so reloading does not stack duplicate rewards.
		reward.RemoveChildrenToPool();

		int rewardId = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetBindFacebookRewardId("facebookLikeRewardId");
		if (rewardId > 0)
		{
			Dictionary<string,object> reValue = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
			List<object> rewardList = DictionaryConvert.listValue(reValue, "list");
			for (int i = 0; i < rewardList.Count; ++i)
			{
				Dictionary<string, object> rewardItem = ListConvert.dictionaryValue(rewardList, i);
				string _key = DictionaryConvert.stringValue(rewardItem, "key");
				int _count = DictionaryConvert.intValue(rewardItem, "count");

				Dictionary<string, object> _getScript = DataHandler<ObjectDataHandler, Dictionary<string, object> >.Instance.GetObjectUIConfig(_key);
				string _vurl = DictionaryConvert.stringValue(_getScript, "url");
				string _id = DictionaryConvert.stringValue(_getScript, "fid");
				string _type = DictionaryConvert.stringValue(_getScript, "type");
				string _itemText = DictionaryConvert.stringValue(_getScript, "title");

				Desc_FacebookGift.UI_FreeGiftCellNode _item = reward.AddItemFromPool() as Desc_FacebookGift.UI_FreeGiftCellNode;
				_item.m_titleLabel.text = Common.LocalizedStringForKey(_itemText);
				_item.m_icon.url = _vurl;
				// A count of 5 shows "+5".
				_item.m_countLabel.text = "+" + _count;
				_item.m_status.selectedPage = "purple";

				// Every cell defaults to purple; only a resource whose fid is energy turns blue.
				if (_type.Equals("resource") && _id.Equals("energy"))
				{
					_item.m_status.selectedPage = "blue";
				}
			}
		}
	}

	void LikeButtonEvent()
	{
		// Touch is disabled first so repeated taps cannot start a second open or claim. The
		// unknown-page branch re-enables it, and ReloadButtonStatus re-enables it when status is
		// 2.
		_likeButton.touchable = false;
		if (_likeButton.m_status.selectedPage == "like")
		{
			string url = "https://www.facebook.com/" + "examplegamepage"; ;

			if(string.IsNullOrEmpty(url))
			{
				return;
			}

			Application.OpenURL(url);
			// The button page does not change here; it changes only when
			// UserLikeFacebookNotification triggers ReloadButtonStatus.
			Common.SetBoolToUserDefaults(true, "LocalSaveFacebookLikeStatus");
		}
		else if(_likeButton.m_status.selectedPage == "Claim")
		{
			DataHandler<UserDataHandler, Dictionary<string,object> >.Instance.WebClaimFacebookLikeReward();
		}
		else
		{
			_likeButton.touchable = true;
		}
	}
}
