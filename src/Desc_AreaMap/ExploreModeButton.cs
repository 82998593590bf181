/*
 * Drives the area map's explore-mode button. It loads a looping spaceship Spine animation for the
 * current area and shows or hides three child nodes according to a status string. It also plays
 * short DOTween sequences that spend energy, show the energy cost or move the button along a fixed
 * route. UpdateStatus decides visibility, while the Play methods animate those nodes and report
 * completion through an optional callback. ConstructFromResource must run first, because it
 * records the cost node's start position, builds the idle sway loop and fills the route list the
 * other methods read.
 */
namespace Desc_AreaMap
{
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class ExploreModeButton : UI_ExploreModeButton
{
/// <summary>
/// Callback type shared by all three Play methods, which invoke it, when not null, once their tween
/// completes.
/// </summary>
public delegate void PlayCostEnergyAnimationCallBack();

/// <summary>
/// UpdateStatus compares these strings by value, and MoveStatus or any unlisted string falls
/// through to its last branch.
/// </summary>
public static string StandbyStatus = "standby";
public static string MoveStatus = "move";
public static string PveStandbyStatus = "pveStandby";
public static string NoneStatus = "none";

private Sequence _costEnergyAnimation;
private Sequence _energyStandbyAnimation;
private Sequence _showEnergrAnimation;

/// <summary>
/// Resting position of the cost node, captured once so that each cost animation starts its upward
/// float from the same spot.
/// </summary>
private Vector2 _costNodePoint;
private int _exploreXYIndex;
private List<Vector2> _exploreXYList;
public string _status;

public override void Dispose()
{
		base.Dispose();
}

public override void ConstructFromResource()
{
		base.ConstructFromResource();

		_costNodePoint = m_costNode.xy;

		// Idle sway that rotates the cost node to 2 and then to -2 over 1.5 s each, looping
		// forever as a yoyo; it is created paused so it runs only while UpdateStatus selects
		// standby.
		_energyStandbyAnimation = DOTween.Sequence();
		_energyStandbyAnimation.SetTarget(this);
		_energyStandbyAnimation
				.Append(m_exploreCostNode.TweenRotate(2, 1.5f).SetEase(Ease.InOutSine))
				.Append(m_exploreCostNode.TweenRotate(-2, 1.5f).SetEase(Ease.InOutSine));
		_energyStandbyAnimation.SetLoops(-1, LoopType.Yoyo).Pause();

		// Route points for PlayExploreAnimation, visited cyclically starting from the second
		// entry.
		_exploreXYList = new List<Vector2> {new Vector2(680, 663), new Vector2(460, 876), new Vector2(900, 888), new Vector2(1165, 1012), new Vector2(1165, 670)};
		_exploreXYIndex = 0;
		AreaData currentAreaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
		// The spaceship skeleton is chosen per area, e.g. area id 3 gives "eft_ui_5_3", and it
		// loops its "ui1" animation on track 0.
		string spaceShipMapName = string.Format("eft_ui_5_{0}", currentAreaData.AreaId);

		_spaceShipSa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph(spaceShipMapName, 2f, m_spaceShipNode);
		_spaceShipSa.setAnimationForTrack(0, "ui1", true);
		_spaceShipSa.wrapper.supportStencil = true;
}

public Spine.Unity.SkeletonAnimation SpaceShipSa
{
		get { return _spaceShipSa; }
}

private Spine.Unity.SkeletonAnimation _spaceShipSa;
public void PlayCostEnergyAnimation(PlayCostEnergyAnimationCallBack callback)
{
		// Killing without completing drops the previous sequence's callback, so rapid repeat calls
		// report only once, for the last request.
		if (_costEnergyAnimation != null)
		{
				_costEnergyAnimation.Kill();
				_costEnergyAnimation = null;
		}

		// Every node is reset to its start state so the sequence looks the same wherever an
		// earlier one stopped.
		m_exploreCostNode.alpha = 1;
		m_selectModeNode.scale = new Vector2(0, 0);
		m_costNode.alpha = 1;
		m_costNode.scale = new Vector2(0, 0);
		m_costNode.xy = _costNodePoint;

		// Three parts start together: the explore cost node fades out in 0.1 s; after a 0.5 s wait
		// the select-mode node bounces to 1.1 and back to 1 (0.16 s each, ending at 0.82 s); and
		// the cost node rises 178 units over about 0.67 s while fading in and scaling up over
		// about 0.17 s, then fades out after a delayed start. The callback runs when the whole
		// sequence completes.
		_costEnergyAnimation = DOTween.Sequence();
		_costEnergyAnimation.SetTarget(this);
		_costEnergyAnimation.Join(m_exploreCostNode.TweenFade(0, 0.1f).SetEase(Ease.InOutSine));

		Sequence _showAnimation = DOTween.Sequence();
		_showAnimation.AppendInterval(0.5f)
				.Append(m_selectModeNode.TweenScale(new Vector2(1.1f, 1.1f), 0.16f).SetEase(Ease.InOutSine))
				.Append(m_selectModeNode.TweenScale(new Vector2(1, 1), 0.16f).SetEase(Ease.InOutSine));
		_costEnergyAnimation.Join(_showAnimation);

		Sequence _energyAnimation = DOTween.Sequence();
		_energyAnimation
				.Append(m_costNode.TweenMoveY(_costNodePoint.y - 178, 120f / 180 * 1))
				.Join(m_costNode.TweenFade(1, 30f / 180 * 1).SetEase(Ease.InOutSine))
				.Join(m_costNode.TweenScale(new Vector2(1, 1), 30f / 180 * 1))
				.Join(m_costNode.TweenFade(0, 30f / 180 * 1).SetEase(Ease.InOutSine).SetDelay(60f / 180 * 1));
		_costEnergyAnimation.Join(_energyAnimation);

		_costEnergyAnimation.OnComplete(delegate()
		{
				if (callback != null)
				{
						callback();
				}
		});
}

public void PlayShowEnergrAnimation(PlayCostEnergyAnimationCallBack callback)
{
		// The explore cost node starts from zero scale so it pops up to 1.1 and settles at 1,
		// taking 0.17 s per step.
		m_exploreCostNode.alpha = 1;
		m_exploreCostNode.scale = new Vector2(0, 0);

		// Kill any running show animation first so its OnComplete callback does not fire for an
		// older request.
		if (_showEnergrAnimation != null)
		{
				_showEnergrAnimation.Kill();
				_showEnergrAnimation = null;
		}

		_showEnergrAnimation = DOTween.Sequence();
		_showEnergrAnimation.SetTarget(this);
		_showEnergrAnimation
				.Append(m_exploreCostNode.TweenScale(new Vector2(1.1f, 1.1f), 0.17f).SetEase(Ease.InOutSine))
				.Append(m_exploreCostNode.TweenScale(new Vector2(1, 1), 0.17f).SetEase(Ease.InOutSine));

		_showEnergrAnimation.OnComplete(delegate()
		{
				if (callback != null)
				{
						callback();
				}
		});
}

public void UpdateStatus(string status)
{
		_status = status;

		// PveStandbyStatus shows only the select-mode node and pauses the sway loop.
		if (_status == PveStandbyStatus)
		{
				_energyStandbyAnimation.Pause();
				m_selectModeNode.visible = true;
				m_exploreCostNode.visible = false;
				m_costNode.visible = false;
		}
		else if (_status == StandbyStatus)
		{
				m_exploreCostNode.visible = true;
				m_costNode.visible = true;
				// The cost node is visible but transparent here, and PlayCostEnergyAnimation later
				// fades it in.
				m_costNode.alpha = 0;
				m_selectModeNode.visible = false;
				_energyStandbyAnimation.Play();
		}
		else if (_status == NoneStatus)
		{
				m_selectModeNode.visible = false;
				m_exploreCostNode.visible = false;
				m_costNode.visible = false;
		}
		else
		{
				// MoveStatus and any unrecognised status show all three nodes.
				m_selectModeNode.visible = true;
				m_exploreCostNode.visible = true;
				m_costNode.visible = true;
		}
}

public void PlayExploreAnimation(PlayCostEnergyAnimationCallBack callback)
{
		var count = _exploreXYList.Count;
		// Incrementing before the modulo makes the first call target index 1, and with five points
		// the fifth call wraps to index 0.
		_exploreXYIndex = _exploreXYIndex + 1;
		var index = _exploreXYIndex % count;
		var point = _exploreXYList[index];

		// Moves the whole button to the chosen point over 1 s, then invokes the callback.
		TweenMove(point, 1).SetEase(Ease.InOutSine).OnComplete(delegate()
		{
				if (callback != null)
				{
						callback();
				}
		});
}

}

}
