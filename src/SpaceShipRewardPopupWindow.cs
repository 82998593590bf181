/*
 * Shows the space ship reward track as a horizontal virtual list and drives the claim sequence
 * around it. Showing and closing slide the back button and the list with DOTween, and each stays
 * untouchable until its tween ends. Notifications fill shared state: a finished claim stores the
 * reward ids and opens a reward window, and a hero unlock stores the hero id. When those windows
 * hide, PlayClaimedAnimation starts. That chain scrolls to the claimed cell, plays the cell's
 * animations and rescrolls. CompleteAllAnimation then clears the ids and restores touch.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

using FairyGUI;

using DG.Tweening;

using QuavoLin.NotificationCenter;

public class SpaceShipRewardPopupWindow : PopupWindow
{


	public SpaceShipRewardPopupWindow()
	{
		this.HadTopUI = false;

		this.HadGaussianBlur = true;

		this.PackageName = "Desc_SpaceShip";
		this.ResourceName = "SpaceShipRewardPopupNode";
	}

	Desc_SpaceShip.UI_SpaceShipRewardPopupNode _mainNode;

	public Desc_SpaceShip.UI_SpaceShipRewardPopupNode MainNode
	{
		get
		{
			return _mainNode;
		}
	}


	/// <summary>
	/// The back button slides to the x of the temp back node and switches to its left page. The
	/// list moves to 39 and then to -80 in one sequence. When that sequence ends, the list becomes
	/// touchable again and OnShown is called.
	/// </summary>
	protected override void DoShowAnimation ()
	{
		_mainNode.m_rewardNode.m_backButoun.touchable = false;

		_mainNode.m_rewardNode.m_listNode.touchable = false;

		_mainNode.m_rewardNode.m_backButoun.TweenMoveX (_mainNode.m_rewardNode.m_tempBackNode.x, 0.266666675f).OnUpdate (() => {
			this.InvalidateBatchingState();
		}).OnComplete (() => {

			_mainNode.m_rewardNode.m_backButoun.m_status.selectedPage = "left";

			_mainNode.m_rewardNode.m_backButoun.touchable = true;

		});

		Sequence sequence = DOTween.Sequence ();

		sequence.SetTarget (this);

		sequence.Append (_mainNode.m_rewardNode.m_listNode.TweenMoveX (39f, 0.266666675f))
			.Append (_mainNode.m_rewardNode.m_listNode.TweenMoveX (-80f, 0.16666667f)).OnUpdate (() => {
				this.InvalidateBatchingState();
			}).OnComplete (() => {

				_mainNode.m_rewardNode.m_listNode.touchable = true;

				OnShown();
			});
	}

	/// <summary>
	/// Reverses the show animation. The list nudges to 20. Once that tween ends, the back button
	/// returns to its starting x and flips to the right page while the list slides back to its
	/// starting x. CloseBtnEvent runs only after the whole sequence ends.
	/// </summary>
	void CloseEvent()
	{
		_mainNode.m_rewardNode.m_backButoun.touchable = false;

		NotificationCenter.Default.Post ("GuideStepInUpgradeSpaceShipGuideNotification");

		this.Closeing = true;

		Sequence sequence = DOTween.Sequence ();

		sequence.SetTarget (this);

		sequence.Append (
			_mainNode.m_rewardNode.m_listNode.TweenMoveX (20f, 0.16666667f).OnComplete (()=>{
				_mainNode.m_rewardNode.m_backButoun.TweenMoveX (_sideX, 0.16666667f).OnComplete (()=>
				{
					_mainNode.m_rewardNode.m_backButoun.m_status.selectedPage = "right";
				});
			}))
		.Append (_mainNode.m_rewardNode.m_listNode.TweenMoveX (_listX, 0.26666668f)).OnUpdate (() => {
			this.InvalidateBatchingState();
		}).OnComplete (() => {

			CloseBtnEvent();
		});
	}

	/// <summary>
	/// _sideX and _listX are captured in OnInit, before any show tween moves the nodes, so
	/// CloseEvent can return both nodes there.
	/// </summary>
	float _sideX;

	float _listX;


	List<SpaceShipRewardData> _list;

	/// <summary>
	/// Id of the reward whose claim animation is pending. A nonzero value blocks list reloads from
	/// notifications and gates each step of the claim chain.
	/// </summary>
	int _playSpaceShipRewardId;

	/// <summary>
	/// Set only when the reported hero is unlocked, otherwise 0. It is cleared once the hero piece
	/// window opens.
	/// </summary>
	int _unlockHeroId;

	int _getRewardId;

	GList _listNode;

	protected override void OnInit ()
	{
		base.OnInit ();

		_mainNode = this.contentPane as Desc_SpaceShip.UI_SpaceShipRewardPopupNode;

		_mainNode.m_rewardNode.m_backButoun.onClick.Add (CloseEvent);

		_mainNode.m_rewardNode.m_backButoun.touchable = false;

		_sideX = _mainNode.m_rewardNode.m_backButoun.x;
		_listX = _mainNode.m_rewardNode.m_listNode.x;

		this._listNode = _mainNode.m_rewardNode.m_rewardListNode.m_list;

		_listNode.scrollPane.onScrollEnd.Add (GuideRewardListScrollEnd);

		_listNode.scrollPane.onScroll.Add (GuideScrollOn);

		// RenderListItem indexes _list, so ReloadListItem fills _list before it assigns numItems.
		_listNode.itemRenderer = RenderListItem;

		_listNode.SetVirtual ();

		// The first fill jumps without animation to the first unclaimed reward, or to the current
		// one if none is unclaimed.
		this.ReloadListItemData (false);

		NotificationCenter.Default.Register ("HeroUnlockNotification", this,  (NotificationMessage msg)=>{
			this.CheckUpdateHeroId(msg);
		});

		NotificationCenter.Default.Register ("SpaceShipRewardGetFinishNotification", this,  (NotificationMessage msg)=>{
			this.CheckSpaceShipRewardGetFinish(msg);
		});

		NotificationCenter.Default.Register ("PopupWindowOnHideNotification", this,  (NotificationMessage msg)=>{
			this.CheckWindowOnHide(msg);
		});

		NotificationCenter.Default.Register ("SpaceShipRewardReloasStatusNotification", this,  (NotificationMessage msg)=>{
			// Skipped while a claim animation is pending, so cells are not rebound in the middle
			// of the sequence.
			if(_playSpaceShipRewardId == 0)
			{
				ReloadListItemData ();
			}
		});
	}

	/// <summary>
	/// The message carries the space ship reward id. An id of 0 or an unknown id only clears
	/// _getRewardId. Otherwise both ids are recorded, and the first entry of the reward list picks
	/// the window: a monster key opens a monster reveal with a level 1 instance at the default
	/// grade, and anything else opens a reward window listing every reward.
	/// </summary>
	void CheckSpaceShipRewardGetFinish(NotificationMessage msg)
	{

		NotificationCenter.Default.Post ("GuideEndShipRewardGetGuideNotification");

		var spaceShipRewardId = ObjectConvert.toInt (msg.UserInfo, 0);

		_getRewardId = 0;

		if (spaceShipRewardId != 0) 
		{
			var spaceShipRewardData = SpaceShipRewardDataHandler.Instance.GetSpaceShipRewardData (spaceShipRewardId);

			if (spaceShipRewardData != null) 
			{
				_playSpaceShipRewardId = spaceShipRewardId;

				_getRewardId = spaceShipRewardData.rewardId;

				var rewardConfig = RewardDataHandler.Instance.GetRewardConfig (spaceShipRewardData.rewardId);

				var rewardList = DictionaryConvert.listValue (rewardConfig, "list");

				var firstReward =  ListConvert.dictionaryValue (rewardList, 0);

				var key = DictionaryConvert.stringValue (firstReward, "key");

				var dicUIConfig  = ObjectDataHandler.Instance.GetObjectUIConfig (key);

				var fid =  DictionaryConvert.stringValue (dicUIConfig, "fid");

				var type =  DictionaryConvert.stringValue (dicUIConfig, "type");

				if (type == "monster") 
				{
					var monsterData = MonsterDataHandler.Instance.GetMonsterData(ObjectConvert.toInt (fid, 0));

					var monsterInstanceData = new MonsterInstanceData(){monsterId=monsterData.monsterId,monsterData=monsterData,grade=monsterData.defaultGrade,instanceId=-1,isNew=false,level=1,exp=0};

					var openBoxToMonsterWindow = new OpenBoxToMonsterWindow (monsterInstanceData, PlayAnimationStatus.None);

					PopupDataHandler.Instance.ShowWindow (openBoxToMonsterWindow);

				} 
				else 
				{
					var rewardSection = new Dictionary<string, object> (){ { "title", Common.LocalizedStringForKey("获得")}, {"rewards", rewardList } };

					List<object> windowDatas = new List<object> (){ rewardSection };

					var windowData = new RewardWindow (windowDatas, false);

					PopupDataHandler.Instance.ShowWindow (windowData);
				}


			}
		}

	}

	void CheckUpdateHeroId(NotificationMessage msg)
	{
		var unlockHeroId = ObjectConvert.toInt (msg.UserInfo, 0);

		var heroData = HeroDataHandler.Instance.GetHeroData (unlockHeroId);

		if (heroData.isUnlock) 
		{
			_unlockHeroId = unlockHeroId;
		}
		else
		{
			_unlockHeroId = 0;
		}
	}

	/// <summary>
	/// Continues the chain by the resource name of the hidden popup. After the reward window hides,
	/// with both ids set and this window on top again, a hero piece window opens if the reward has
	/// a hero piece; otherwise the claim animation plays. If either id is 0, the claim animation
	/// plays directly. Hiding a hero piece or monster window also plays it.
	/// </summary>
	void CheckWindowOnHide(NotificationMessage msg)
	{
		var resourceName = ObjectConvert.toString (msg.UserInfo);

		if (resourceName == "RewardPopupNode") 
		{
			if (_unlockHeroId != 0 && _getRewardId != 0) 
			{
				var topWindow = GRoot.inst.GetTopWindow () as PopupWindow;

				// If another window is on top, nothing happens and _unlockHeroId is kept.
				if (topWindow != null && topWindow.ResourceName.Equals (this.ResourceName)) {

					var heroData = HeroDataHandler.Instance.GetHeroData (_unlockHeroId);

					_unlockHeroId = 0;

					var heroPiece = RewardDataHandler.Instance.GetRewardHeroPice (_getRewardId);

					if (heroPiece.Count > 0) 
					{
						var fid = DictionaryConvert.intValue (heroPiece, "fid");

						var count = DictionaryConvert.intValue (heroPiece, "count");

						var unlockSlotRewardWindow = new OpenBoxToHeroPieceWindow (fid, count, heroData.heroId, PlayAnimationStatus.RewardToPieceHero);

						PopupDataHandler.Instance.ShowWindow (unlockSlotRewardWindow);

					} 
					else 
					{
						PlayClaimedAnimation ();
					}
				}
			} else {
				PlayClaimedAnimation ();
			}
		}
		else if(resourceName.Equals("OpenBoxToHeroPieceMainNode") || resourceName=="OpenBoxToMonsterMainNode")
		{
			
			PlayClaimedAnimation ();
		}
	}

	/// <summary>
	/// Locks touch and scrolls to the claimed cell. If GotoNode reports an actual scroll, the next
	/// step waits for scroll end; otherwise it runs at once.
	/// </summary>
	void PlayClaimedAnimation()
	{
		if (_playSpaceShipRewardId == 0) 
		{
			return;
		}

		var spaceShipRewardCellNode = this.GetSpaceShipRewardCellNode (_playSpaceShipRewardId);

		if (spaceShipRewardCellNode == null) 
		{
			return;
		}

		_mainNode.m_rewardNode.m_backButoun.touchable = false;

		this._listNode.scrollPane.touchEffect = false;

		var spaceShipRewardIndex = SpaceShipRewardDataHandler.Instance.GetSpaceShipRewardIndex (_playSpaceShipRewardId);

		if (this.GotoNode (spaceShipRewardIndex, true)) {
			this._listNode.scrollPane.onScrollEnd.Add (RewardListScrollEnd);
		} else {
			PlayLockRewardAnimation ();
		}
	}

	/// <summary>
	/// Removes itself so that it fires only once per claim, unlike the guide scroll end handler.
	/// </summary>
	void RewardListScrollEnd()
	{
		PlayLockRewardAnimation ();

		this._listNode.scrollPane.onScrollEnd.Remove (RewardListScrollEnd);
	}

	void GuideRewardListScrollEnd()
	{
		NotificationCenter.Default.Post ("SpaceShipRewardMoveAnimationEndNotification");
	}

	void GuideScrollOn()
	{
		NotificationCenter.Default.Post ("GuideStepInUpgradeSpaceShipGuideNotification");
	}

	/// <summary>
	/// When the cell's currentIndex equals its index, the lock animation is followed by the line
	/// animations; otherwise it goes straight to CompleteAllAnimation.
	/// </summary>
	void PlayLockRewardAnimation()
	{
		if (_playSpaceShipRewardId == 0) 
		{
			return;
		}

		var spaceShipRewardCellNode = this.GetSpaceShipRewardCellNode (_playSpaceShipRewardId);

		if (spaceShipRewardCellNode == null) 
		{
			return;
		}

		if (spaceShipRewardCellNode.RewardData.currentIndex == spaceShipRewardCellNode.RewardData.index) 
		{
			spaceShipRewardCellNode.PlayLockRewardAnimation (PlayMoveNextAnimation);
		} else 
		{
			spaceShipRewardCellNode.PlayLockRewardAnimation (CompleteAllAnimation);
		}
	}

	void PlayMoveNextAnimation()
	{
		if (_playSpaceShipRewardId == 0) 
		{
			return;
		}

		var spaceShipRewardCellNode = this.GetSpaceShipRewardCellNode (_playSpaceShipRewardId);

		if (spaceShipRewardCellNode == null) 
		{
			return;
		}

		spaceShipRewardCellNode.PlayLineNextAnimation (PlayMoveCurrentAnimation);
	}

	/// <summary>
	/// If the handler's current index equals the claimed cell's index, the sequence finishes here.
	/// Otherwise the line-current animation plays on the cell at the current index before
	/// finishing.
	/// </summary>
	void PlayMoveCurrentAnimation()
	{
		if (_playSpaceShipRewardId == 0) 
		{
			return;
		}

		var spaceShipRewardCellNode = this.GetSpaceShipRewardCellNode (_playSpaceShipRewardId);

		if (spaceShipRewardCellNode == null) 
		{
			return;
		}

		var currentSpaceShipRewardIndex = SpaceShipRewardDataHandler.Instance.GetCurrentSpaceShipRewardIndex();

		if(currentSpaceShipRewardIndex == spaceShipRewardCellNode.RewardData.index)
		{
			CompleteRewardAnimation ();
		}
		else
		{
			var data = SpaceShipRewardDataHandler.Instance.GetSpaceShipRewardDataByIndex(currentSpaceShipRewardIndex);

			spaceShipRewardCellNode = this.GetSpaceShipRewardCellNode (data.id);

			spaceShipRewardCellNode.PlayLineCurrentAnimation(CompleteRewardAnimation);
		}

	}

	/// <summary>
	/// Rebuilds the list, scrolls with animation to the current reward, and waits 0.25 s before the
	/// final cleanup.
	/// </summary>
	void CompleteRewardAnimation()
	{
		this.ReloadGotoNextRewardItem (true);

		Sequence sequence = DOTween.Sequence ();

		sequence.SetTarget (this);

		sequence.AppendInterval (0.25f).OnComplete (CompleteAllAnimation);
	}

	/// <summary>
	/// Rebuilds the list, restores scrolling and the back button, clears both ids so that reloads
	/// resume, and then notifies listeners.
	/// </summary>
	void CompleteAllAnimation()
	{
		this.ReloadListItem ();

		this._listNode.scrollPane.touchEffect = true;

		_mainNode.m_rewardNode.m_backButoun.touchable = true;

		_playSpaceShipRewardId = 0;

		_getRewardId = 0;

		NotificationCenter.Default.Post ("SpaceShipRewardAnimationEndNotification");
	}

	void RenderListItem(int index, GObject item)
	{
		var data = _list [index];

		var node = item as Desc_SpaceShip.SpaceShipRewardCellNode;

		node.ReloadRewardData (data);
	}

	void ReloadListItem()
	{
		_list = SpaceShipRewardDataHandler.Instance.RewardList;

		_listNode.numItems = _list.Count;
	}

	void ReloadListItemData(bool ani = false)
	{
		this.ReloadListItem ();

		this.GotoUnlockRewardItem (ani);
	}

	void ReloadGotoNextRewardItem(bool ani = false)
	{
		_list = SpaceShipRewardDataHandler.Instance.RewardList;
		_listNode.numItems = _list.Count;

		this.GotoRewardItem (ani);
	}

	void GotoUnlockRewardItem(bool ani = false)
	{
		var index = SpaceShipRewardDataHandler.Instance.GetUnClaimedSpaceShipRewardIndex ();

		if(index == IC.NotFound)
		{
			index = SpaceShipRewardDataHandler.Instance.GetCurrentSpaceShipRewardIndex ();
		}


		this.GotoNode (index, ani);
	}

	void GotoRewardItem(bool ani = false)
	{
		var index = SpaceShipRewardDataHandler.Instance.GetCurrentSpaceShipRewardIndex ();

		this.GotoNode (index, ani);
	}


	/// <summary>
	/// Centres the cell at index, taking the first child's width as every cell's width, so the list
	/// must already hold a child. Example: width 200, gap 20, view 800 and index 5 give 5*220 - 400
	/// + 100 = 800. endPos measures from that cell's centre to the content end; with 8 items it is
	/// 2*220 + 100 = 540, which is above 400, so the scroll goes ahead.
	/// </summary>
	public bool GotoNode(int index, bool ani = false)
	{
		var rewardCellNode = _listNode.GetChildAt (0) as Desc_SpaceShip.SpaceShipRewardCellNode;

		float toXPos = rewardCellNode.actualWidth * index + _listNode.columnGap * index - this._listNode.size.x / 2.0f + rewardCellNode.actualWidth/2.0f;

		// Cells near the start would give a negative offset, so the offset is clamped to 0.
		toXPos = Mathf.Max (0, toXPos);

		var endPos = (_listNode.numItems - index - 1) * (rewardCellNode.actualWidth + _listNode.columnGap) + rewardCellNode.actualWidth / 2.0f;

		// The cell is too near the end to be centred, so the list jumps without animation and
		// reports no scroll.
		if(endPos<=this._listNode.size.x/2)
		{
			this._listNode.scrollPane.SetPosX (toXPos);
			return false;
		}

		// The list is already at the target; returning false lets PlayClaimedAnimation proceed
		// without waiting for scroll end.
		if (toXPos == this._listNode.scrollPane.posX) 
		{
			this._listNode.scrollPane.SetPosX (toXPos);
			return false;
		}

		this._listNode.scrollPane.SetPosX (toXPos, ani);

		this._listNode.SetBoundsChangedFlag();

		return true;
	}


	/// <summary>
	/// Used by the guide. Scrolls with animation to the reward and returns hadGo, plus cellNode if
	/// that cell is among the current children.
	/// </summary>
	public Dictionary<string, object> GuideGotoNode(int spaceShipRewardId)
	{
		var index =  SpaceShipRewardDataHandler.Instance.GetSpaceShipRewardIndex (spaceShipRewardId);

		var hadGo = this.GotoNode (index, true);

		var node = this.GetSpaceShipRewardCellNode (spaceShipRewardId);

		var gotoResult = new Dictionary<string, object> () { {"hadGo", hadGo } };

		if (node != null) {
			gotoResult.Add ("cellNode", node);
		}

		return gotoResult;
	}

	/// <summary>
	/// Searches only the list's current child objects, which in a virtual list are the recycled
	/// cells in view. A reward out of view yields null.
	/// </summary>
	public Desc_SpaceShip.SpaceShipRewardCellNode GetSpaceShipRewardCellNode(int spaceShipRewardId)
	{
		var count = _listNode.numChildren;
		for (int i = 0; i < count; i++) {

			var node = _listNode.GetChildAt (i) as Desc_SpaceShip.SpaceShipRewardCellNode;

			if (node.RewardData != null && node.RewardData.id == spaceShipRewardId) {

				return node;
			}
		}
		return null;
	}

	public Desc_SpaceShip.SpaceShipRewardCellNode GetCanSpaceShipRewardCellNode()
	{
		var count = _listNode.numChildren;
		for (int i = 0; i < count; i++) {

			var node = _listNode.GetChildAt (i) as Desc_SpaceShip.SpaceShipRewardCellNode;

			if (node.RewardData != null && node.RewardData.unlock && !node.RewardData.claimed) {

				return node;
			}
		}
		return null;
	}

}
