/*
 * Popup window that plays a staged daily rank report built from Spine clips and DOTween sequences.
 * DoShowAnimation plays the intro clip and waits its full duration. DoShowEnd then reveals the
 * report node with a small bounce and calls OnShown. OnShown branches on _rank: zero pulses the
 * "not changed" label, while any other value starts several sequences at the same moment, each
 * firing after its own delay. The sign of _rank picks between the "ui1" and "ui2" clip variants.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;
using QuavoLin.NotificationCenter;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

public class DayRankingReportWindow:PopupWindow
{
	private RankUISource _uiSource;

	private Desc_Rank.UI_RankDayReportMainNode _mainNode;

	private Desc_Rank.UI_RankDayReportNode _node;

	private Desc_Rank.UI_DayReportCellNode _myCellNode;

	/// <summary>
	/// Zero means no change; a positive value selects the "ui1" clips and a negative one the "ui2"
	/// clips.
	/// </summary>
	private int _rank;

	private SkeletonAnimation _showInSaNode;

	private SkeletonAnimation _cellUpSaNode;
	private SkeletonAnimation _cellDownSaNode;

	private SkeletonAnimation _showSaNode;

	private SkeletonAnimation _arrowSaNode;

	public DayRankingReportWindow()
	{
		this._uiSource = new RankUISource ();
		this.AddUISource (_uiSource);
		this.HadTopUI = false;
		this.HadGaussianBlur = true;
		this.PackageName = "Desc_Rank";
		this.ResourceName = "RankDayReportMainNode";
	}

	public Desc_Rank.UI_RankDayReportMainNode MainNode
	{ 
		get{ return this._mainNode; }
	}

	public override void Dispose()
	{
		base.Dispose ();
		// Releases the packages loaded by _uiSource after the base window has been disposed.
		this._uiSource.RemovePackage ();
	}

	protected override void DoShowAnimation()
	{
		TrackEntry trackEntry = this._showInSaNode.setAnimationForTrack(0, "ui1", false, 0f);
		// Duration is in seconds, so the interval below ends exactly when the intro clip finishes.
		float time = trackEntry.Animation.Duration;
		Sequence s = DOTween.Sequence();
		// Tagging the sequence with this window as target lets DOTween find or kill the window's
		// tweens by target.
		s.SetTarget(this);
		s.AppendInterval(time);
		s.OnComplete(this.DoShowEnd);
	}

	private void DoShowEnd()
	{
		this._node.visible = true;
		// The intro Spine node is hidden once the report node has taken its place.
		this._mainNode.m_saNode.visible = false;
		Sequence mySeq = DOTween.Sequence();
		mySeq.SetTarget (this);
		mySeq.Append (_node.TweenScale (new Vector2 (0.95f, 0.95f), 0.1f).SetEase (Ease.Linear));
		mySeq.Append (_node.TweenScale (new Vector2 (1f, 1f), 0.1f).SetEase (Ease.Linear));
		// From reveal to OnShown takes 0.1 + 0.1 + 0.7 = 0.9 s.
		mySeq.AppendInterval (0.7f);
		mySeq.OnComplete (this.OnShown);
	}

	protected override void OnShown ()
	{
		base.OnShown ();
		if(this._rank == 0)
		{
			this._node.m_notchangeLabel.visible = true;
			Sequence mySeq = DOTween.Sequence();
			mySeq.SetTarget (this);
			mySeq.Append (_node.m_notchangeLabel.TweenScale (new Vector2 (1.16f, 1.16f), 0.1f).SetEase (Ease.InOutSine));
			mySeq.Append (_node.m_notchangeLabel.TweenScale (new Vector2 (1f, 1f), 0.1f).SetEase (Ease.InOutSine));
		}
		else
		{
			// Cell pulse timing: 1/6 s (about 0.167) down to 0.95, 0.1 s back, a 0.5 s pause,
			// about 0.233 s up to 1.25, then 0.1 s to 0.95 and 0.1 s to 1, about 1.2 s in total.
			Sequence mySeq = DOTween.Sequence();
			mySeq.SetTarget (this);
			mySeq.Append (_myCellNode.TweenScale (new Vector2 (0.95f, 0.95f), 1f / 6f).SetEase (Ease.InOutSine));
			mySeq.Append (_myCellNode.TweenScale (new Vector2 (1f, 1f), 0.1f).SetEase (Ease.InOutSine));
			mySeq.AppendInterval (1f / 60f * 30f);
			mySeq.Append (_myCellNode.TweenScale (new Vector2 (1.25f, 1.25f), 0.1f + 0.1f/3f * 4f).SetEase (Ease.InOutSine));
			mySeq.Append (_myCellNode.TweenScale (new Vector2 (0.95f, 0.95f), 0.1f).SetEase (Ease.InOutSine));
			mySeq.Append (_myCellNode.TweenScale (new Vector2 (1f, 1f), 0.1f).SetEase (Ease.InOutSine));

			Sequence tweenSeq = DOTween.Sequence();
			tweenSeq.SetTarget (this);
			tweenSeq.AppendInterval (1f / 6f);
			// Yoyo loops run the same steps forward and then backward, seven runs in all.
			tweenSeq.SetLoops (7, LoopType.Yoyo);
			// Reads y at the moment the sequence is built, so the cell moves up 3 units from its
			// current spot and back, 1/30 s per move.
			tweenSeq.Append (_myCellNode.TweenMoveY (_myCellNode.y - 3, 0.1f/3f).SetEase (Ease.InOutSine));
			tweenSeq.Append (_myCellNode.TweenMoveY (_myCellNode.y, 0.1f/3f).SetEase (Ease.InOutSine));

			Sequence playAnimationSeq = DOTween.Sequence();
			playAnimationSeq.SetTarget (this);
			// Starts the cell background clips at 1/6 s, as the pulse reaches its 0.95 scale.
			playAnimationSeq.AppendInterval (1f / 6f);
			playAnimationSeq.AppendCallback (PlayMyCellAnimation);

			Sequence bangSeq = DOTween.Sequence();
			bangSeq.SetTarget (this);
			// The rank rolling clip starts 0.1 s after OnShown.
			bangSeq.AppendInterval (0.1f);
			bangSeq.AppendCallback (PlayCellRolling);

			Sequence upSeq = DOTween.Sequence();
			upSeq.SetTarget (this);
			// 4/30 + 1.3 is about 1.43 s, after the roughly 1.2 s cell pulse has ended.
			upSeq.AppendInterval (0.1f/3f* 4f + 0.1f * 13f);
			upSeq.AppendCallback (PlayCellUpAnimation);
		}
	}

	private void PlayCellRolling()
	{
		this._node.m_rankSaNode.visible = true;

		if(this._rank > 0)
		{
			_showSaNode.setAnimationForTrack(0, "ui1", false, 0f);
		}
		else
		{
			_showSaNode.setAnimationForTrack(0, "ui2", false, 0f);
		}
	}

	private void PlayMyCellAnimation()
	{
		// Both halves of the background must be visible before their paired up and down clips
		// start.
		_myCellNode.m_bgUpSaNode.visible = true;
		_myCellNode.m_bgDownSaNode.visible = true;
		if(this._rank > 0)
		{
			_cellUpSaNode.setAnimationForTrack(0, "ui1up", false, 0f);
			_cellDownSaNode.setAnimationForTrack(0, "ui1down", false, 0f);
		}
		else
		{
			_cellUpSaNode.setAnimationForTrack(0, "ui2up", false, 0f);
			_cellDownSaNode.setAnimationForTrack(0, "ui2down", false, 0f);
		}
	}

	private void PlayCellUpAnimation()
	{
		this._myCellNode.m_UpSaNode.visible = true;
		if(this._rank > 0)
		{
			_arrowSaNode.setAnimationForTrack(0, "ui1", false, 0f);
		}
		else
		{
			_arrowSaNode.setAnimationForTrack(0, "ui2", false, 0f);
		}

		// The rank title pops to 1.2 and back over 0.2 s, together with the arrow clip.
		Sequence upSeq = DOTween.Sequence();
		upSeq.SetTarget (this);
		upSeq.Append (_myCellNode.m_rankTitleNode.TweenScale (new Vector2 (1.2f, 1.2f), 0.1f).SetEase (Ease.InOutSine));
		upSeq.Append (_myCellNode.m_rankTitleNode.TweenScale (new Vector2 (1f, 1f), 0.1f).SetEase (Ease.InOutSine));

	}

	protected override void OnInit()
	{
		base.OnInit ();
	}

	/// <summary>
	/// Takes the index-th entry as a dictionary through dictionaryValue and gives it to the cell as
	/// RankData. The cell is hidden when the list is null or the entry is null or empty.
	/// </summary>
	private void UpdateRankInfo(Desc_Rank.RankDayReportCellNode rankNode, List<object> list, int index)
	{
		if(list == null)
		{
			rankNode.visible = false;
		}
		Dictionary<string, object> _reportData = list.dictionaryValue (index);
		if(_reportData == null || _reportData.Count == 0)
		{
			rankNode.visible = false;
		}
		rankNode.RankData = _reportData;
	}

	private void RankEvent()
	{
		// Opens the full ranking window through the popup data handler.
		RankWindow window = new RankWindow ();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
	}
}
