/*
 * Shows a share popup for the current spaceship that either saves a screenshot or shares a link on
 * Facebook, and grants a share reward that can be claimed once. Both buttons show the code page
 * and set isWaited. updateLoad, polled every frame through Timers, then asks a FacebookScreenshots
 * component to grab, and that component's ScreenshotsNotification leads to CanShareFacebook. There
 * the component is destroyed, and the window either closes (save) or calls FB.ShareLink. The share
 * result may lead to EarnFacebookShareRewards and, through FacebookShareNotification, to a reward
 * window whose closing closes this one.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Desc_FacebookShare;
using Desc_Icon;
using Facebook.Unity;
using FairyGUI;
using UnityEngine;
using Desc_Common;
using QuavoLin;

/// <summary>
/// Loads synchronously: both share packages are added, loaded is set and the callback runs at once.
/// </summary>
class FacebookShareUISource : IUISource
{
	bool _loaded;
	public FacebookShareUISource()
	{
	}

	public string fileName { get; set;}

	public bool loaded
	{
		get
		{
			return _loaded;
		}
	}

	public void Load(UILoadCallback callback)
	{
		CacheManager.AddPackage("Desc_FacebookShare", null);
		CacheManager.AddPackage("Resource_FacebookShare", null);
		_loaded = true;
		callback();
	}

	public void RemovePackage()
	{
		CacheManager.RemovePackage("Desc_FacebookShare");
		CacheManager.RemovePackage("Resource_FacebookShare");
	}
}

public class FacebookShareWindow : PopupWindow
{
	/// <summary>
	/// FacebookScreenshots posts this after each capture, and OnInit registers CanShareFacebook for
	/// it.
	/// </summary>
	public const string ScreenshotsNotification = "ScreenshotsNotification";

	FacebookShareUISource _uiSource;
	UI_ShareFacebookNode _mainNode;
	GLoader _shipIcon;
    UI_GradeNode _grade;
    UI_GradeNode _screenshotsGrade;
	UI_FacebookShareButton _shareButton;
	UI_ShareSaveButton _saveButton;

	FacebookScreenshots Screenshots;

	bool isWaited;
	bool isShareFacebook;

	string _destination;
	string _picturePath;

	int _urlIndex;
	/// <summary>
	/// Picked by _urlIndex, which is the spaceship id minus one.
	/// </summary>
	List<string> imageUrl = new List<string>() {"https://s13.postimg.org/o7sdsyvuf/image.png", "https://s13.postimg.org/lqgmlprdj/image.png", "https://s13.postimg.org/sgx3v61on/image.png", "https://s13.postimg.org/bge7mhwd3/image.png", "https://s13.postimg.org/qccqu3ux3/image.png"};

	public FacebookShareWindow()
	{
		_uiSource = new FacebookShareUISource();
		AddUISource(_uiSource);

		HadGaussianBlur = true;
		HadTopUI = false;
		PackageName = "Desc_FacebookShare";
		ResourceName = "ShareFacebookNode";
	}

	public override void Dispose()
	{
		// Stops the per-frame updateLoad poll added in OnInit.
		Timers.inst.Remove(updateLoad);
		base.Dispose();
	}

	protected override void DoShowAnimation()
	{
		Sequence animation = DOTween.Sequence();
		animation.SetTarget(this);
		animation.Append(_mainNode.TweenScale(new Vector2(1.05f, 1.05f), 0.1f).SetEase(Ease.OutQuad));
		animation.Append(_mainNode.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.OutQuad));
		animation.OnComplete(OnShown);
	}

	protected override void OnInit()
	{
		base.OnInit();
		_mainNode = contentPane as UI_ShareFacebookNode;
		_mainNode.SetPivot(0.5f, 0.5f);
		_mainNode.SetScale(0, 0);
		_saveButton = _mainNode.m_saveButton;
        _grade = _mainNode.m_grade as UI_GradeNode;
		_shareButton = _mainNode.m_shareButton as UI_FacebookShareButton;
		_shipIcon = _mainNode.m_shipIcon;

		_saveButton.onClick.Add(SaveBtnEvent);
		_shareButton.onClick.Add(ShareFacebook);

		Timers.inst.AddUpdate(updateLoad);
		SpaceShipData spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string,object> >.Instance.GetCurrentSpaceShipData();

		string iconName = string.Format("SpaceShipIcon{0}.png", spaceShipData.SpaceShipId);
		_shipIcon.url = SingletonData<FileUtils>.Instance.GetFullPath(iconName);
        _grade.m_grades.numItems = spaceShipData.SpaceShipId;
		// Ship id 3 shows three grade items and shares imageUrl[2].
		_urlIndex = spaceShipData.SpaceShipId - 1;

		// The capture component lives on the global controller object, not on this window, and
		// CanShareFacebook removes it.
		Screenshots = GlobalController.Instance.gameObject.AddComponent<FacebookScreenshots>();

		SpaceShipData ssd = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
		// A ship whose share reward is already claimed hides the reward hint.
		if (DictionaryConvert.boolValue(ssd.Data, "shareClaimed"))
		{
			_shareButton.m_showRewardStatus.selectedPage = "NO";
		}

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register("FacebookShareNotification", this, (msg) =>
		{
			FacebookShareEarnRewards();
		});

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register(ScreenshotsNotification, this, (msg) =>
		{
			CanShareFacebook();
		});
	}

	void SaveBtnEvent()
	{
		// The capture is not requested here; it is deferred to the next updateLoad tick, after
		// these page and button changes.
		_mainNode.m_showCodeStatus.selectedPage = "Show";
		isWaited = true;
		isShareFacebook = false;
		_mainNode.m_saveButton.visible = false;
	}

	void updateLoad(object param = null)
	{
		// isWaited is reset after one request, so each press sets grab once.
		if (isWaited)
		{
			TakeScreenshot();
			isWaited = false;
		}
	}

	void ShareFacebook()
	{
		_mainNode.m_showCodeStatus.selectedPage = "Show";
		isShareFacebook = true;
		isWaited = true;
		_mainNode.m_saveButton.visible = false;
	}

	void TakeScreenshot()
	{
		Screenshots.grab = true;
	}


	void CanShareFacebook()
	{
		Screenshots.ClearSelf();
		if(isShareFacebook)
		{
			string url = ListConvert.stringValue(imageUrl, _urlIndex);
			// The same link is passed both as content and as image URI.
			FB.ShareLink(
				new System.Uri(url),
				Common.LocalizedStringForKey("Link Share"),
				Common.LocalizedStringForKey("Look I'm sharing a link"),
				new System.Uri(url),
				ShareCallback);
			Debug.Log("ShipStar" + url);
		}
		else
		{
			CloseWindown();
		}
	}


	void FacebookShareCallBack()
	{
		SpaceShipData ssd = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
		// Rewards are requested only while shareClaimed is false; otherwise the window just
		// closes.
		if (!DictionaryConvert.boolValue(ssd.Data, "shareClaimed"))
		{
			DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.EarnFacebookShareRewards();
		}
		else
		{
			CloseWindown();
		}
	}

	void FacebookShareEarnRewards()
	{
		SpaceShipData ssd = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
		int rewardId = DictionaryConvert.intValue(ssd.Config, "shareRewardId");

		Dictionary<string, object> reward = DataHandler<RewardDataHandler, Dictionary<string,object> >.Instance.GetRewardConfig(rewardId);
		List<object> rewardList = DictionaryConvert.listValue(reward, "list");

		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("title", Common.LocalizedStringForKey("奖励"));
		data.Add("rewards", rewardList);
		RewardWindow rewardWindow = new RewardWindow(new List<object>(){data},false);
		DataHandler<PopupDataHandler, Dictionary<string,object> >.Instance.ShowWindow(rewardWindow);
		// This window closes when the reward window closes.
		rewardWindow.OnClose += CloseWindown;

	}

	void CloseWindown()
	{
		CloseBtnEvent();
	}

	void ShareCallback(IShareResult result)
	{
		// A cancelled or failed share closes without a reward, and so does a result carrying a
		// PostId. Only a result with neither goes on to the reward check.
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
		{
			Debug.Log("ShareLink Error: " + result.Error);
			CloseWindown();
		}
		else if (!String.IsNullOrEmpty(result.PostId))
		{
			Debug.Log(result.PostId);
			CloseWindown();
		}
		else
		{
			Debug.Log("ShareLink success!");
			FacebookShareCallBack();
		}
	}

}
