/*
 * Animates four nodes as a looping carousel through fixed slots. The node entering the third slot
 * grows, and the title shows that node's number. The node leaving the first slot wraps to the last
 * slot. A paused DOTween that yoyos forever serves as a tick, and each tick calls Move, or
 * MoveSlow once slow mode is set. The _play flag blocks a new step until the current one finishes.
 * The buttons start the tick, reset everything, or switch to slow mode, which stops after its
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using DG.Tweening;
using QuavoLin;
using UnityEngine;

public class TestAnimationNodeWindow : PopupWindow
{
	TestUISource _uiSource;
	Desc_TestUI.UI_TestAnimationNode _mainNode;
	/// <summary>
	/// Nodes in their current slot order; node i moves to _posList[i], and PlayComplete re-sorts
	/// the list by data.x after each step.
	/// </summary>
	List<GGraph> _list;
	List<Vector2> _posList;
	List<Vector2> _sizeList;
	/// <summary>
	/// True while a step's tweens run; Move and MoveSlow return at once while it is set.
	/// </summary>
	bool _play;
	bool _stop;
	int _number;
	Tween _tween;

	public TestAnimationNodeWindow ()
	{
		_uiSource = new TestUISource ();
		AddUISource (_uiSource);
		this.HadTopUI = false;

		this.PackageName = "Desc_TestUI";
		this.ResourceName = "TestAnimationNode";

	}

	public override void Dispose ()
	{
		// Killed before teardown so its setter cannot run Move against the disposed view.
		if (_tween != null) {
			_tween.Kill ();
			_tween = null;
		}
		base.Dispose ();
		_uiSource.RemovePackage ();
	}

	protected override void OnInit ()
	{
		base.OnInit ();

		_mainNode = this.contentPane as Desc_TestUI.UI_TestAnimationNode;
		_mainNode.m_startButton1.onClick.Add (StartEvent);
		_mainNode.m_startButton2.onClick.Add (RestStartEvent);
		_mainNode.m_startButton3.onClick.Add (SlowEvent);

		_posList = new List<Vector2> ();
		_posList.Add (new Vector2 (-104f, 85f));
		_posList.Add (new Vector2 (50f, 85f));
		_posList.Add (new Vector2 (204f, 85f));
		_posList.Add (new Vector2 (358f, 85f));
		_posList.Add (new Vector2 (512f, 85f));

		_sizeList = new List<Vector2> ();
		_sizeList.Add (new Vector2 (100f, 100f));
		_sizeList.Add (new Vector2 (150f, 150f));

		_list = new List<GGraph> ();

		// data.x is each node's order key; data.y is the number the title shows when the node
		// reaches the third slot.
		_mainNode.m_node.m_node1.data = new Vector2 (1f, 1f);
		_mainNode.m_node.m_node2.data = new Vector2 (2f, 2f);
		_mainNode.m_node.m_node3.data = new Vector2 (3f, 3f);
		_mainNode.m_node.m_node4.data = new Vector2 (4f, 4f);

		_list.Add (_mainNode.m_node.m_node1);
		_list.Add (_mainNode.m_node.m_node2);
		_list.Add (_mainNode.m_node.m_node3);
		_list.Add (_mainNode.m_node.m_node4);

		_play = false;
		_stop = false;
		_number = 0;

		// The setter runs on every tween update, so the 0-to-36 value over 1.2s only serves as a
		// tick; the _play guard turns ticks into no-ops while a step runs.
		_tween = DOTween.To (() => _number, x => {
			if (_stop) {
				MoveSlow ();
			} else {
				Move ();
			}
			_number = x;
		} , 36, 1.2f).SetEase (Ease.Linear).SetLoops (-1, LoopType.Yoyo).Pause ();

		_mainNode.m_title.text = "2";
	}

	void StartEvent ()
	{
		_tween.Play ();
	}

	void Move ()
	{
		if (_play)
			return;

		_play = true;
		Vector2 s1 = _sizeList [0];
		Vector2 s2 = _sizeList [1];

		for (int i = 0; i < _list.Count; i++) {
			GGraph node = _list [i];
			Vector2 data = ObjectConvert.toVector2 (node.data);
			Vector2 pos = _posList [i];
			// The node going to the first slot snaps to _posList[4] when it arrives, and that
			// completion ends the step.
			if (pos.x == -104f) {
				node.TweenMove (pos, 0.3f).SetEase (Ease.Linear).Play ().OnComplete (()=>{
					Vector2 pos1 = _posList [4];
					node.x = pos1.x;
					node.y = pos1.y;
					PlayComplete ();
				});
			} else {
				node.TweenMove (pos, 0.3f).SetEase (Ease.Linear).Play ();
			}
			if (pos.x == 204f) {
				node.TweenResize (s2, 0.3f).SetEase (Ease.InOutSine).Play ();

				var seq = DOTween.Sequence();
				seq.SetTarget(this);
				// The title scales out for 0.1s after a 0.1s delay, swaps its text while hidden,
				// then scales back in 0.1s, 0.3s in total to match the move.
				var s = _mainNode.m_title.TweenScale(new Vector2(0, 0), 0.1f).SetDelay(0.1f).SetEase(Ease.InOutSine).OnComplete(()=>{
					_mainNode.m_title.text = ObjectConvert.toString(data.y);
				});
				seq.Append(s);

				var s0 = _mainNode.m_title.TweenScale(new Vector2(1, 1), 0.1f).SetEase(Ease.InOutSine);
				seq.Append(s0);
				seq.Play();
			} else {
				node.TweenResize (s1, 0.3f).SetEase (Ease.InOutSine).Play ();
			}
			// The key counts down and wraps: 1 becomes 0, is reset to 4, and this node then sorts
			// last.
			data.x -= 1;
			if (data.x == 0) {
				data.x = 4;
			}
			node.data = data;
		}
	}

	/// <summary>
	/// Runs the same step at double duration: 0.6s moves and 0.2s title phases. Its completion
	/// pauses the tick and leaves _play set, so only RestStartEvent clears the guard.
	/// </summary>
	void MoveSlow ()
	{
		if (_play)
			return;
		
		_play = true;
		Vector2 s1 = _sizeList [0];
		Vector2 s2 = _sizeList [1];

		for (int i = 0; i < _list.Count; i++) {
			GGraph node = _list [i];
			Vector2 data = ObjectConvert.toVector2 (node.data);
			Vector2 pos = _posList [i];
			if (pos.x == -104f) {
				node.TweenMove (pos, 0.6f).SetEase (Ease.Linear).Play ().OnComplete (()=>{
					Vector2 pos1 = _posList [4];
					node.x = pos1.x;
					node.y = pos1.y;
					StopConplete();
				});
			} else {
				node.TweenMove (pos, 0.6f).SetEase (Ease.Linear).Play ();
			}

			if (pos.x == 204f) {
				node.TweenResize (s2, 0.6f).SetEase (Ease.InOutSine).Play ();

				var seq = DOTween.Sequence();
				seq.SetTarget(this);
				var s = _mainNode.m_title.TweenScale(new Vector2(0, 0), 0.2f).SetDelay(0.2f).SetEase(Ease.InOutSine).OnComplete(()=>{
					_mainNode.m_title.text = ObjectConvert.toString(data.y);
				});
				seq.Append(s);

				var s0 = _mainNode.m_title.TweenScale(new Vector2(1, 1), 0.2f).SetEase(Ease.InOutSine);
				seq.Append(s0);
				seq.Play();
			} else {
				node.TweenResize (s1, 0.6f).SetEase (Ease.InOutSine).Play ();
			}
			data.x -= 1;
			if (data.x == 0) {
				data.x = 4;
			}
			node.data = data;
		}
	}

	void RestStartEvent ()
	{
		_tween.Pause ();
		_mainNode.m_title.text = "2";
		// Plays the m_t1 transition on the node container while keys, flags and list order go back
		// to their OnInit values.
		_mainNode.m_node.m_t1.Play ();
		_play = false;
		_stop = false;
		_number = 0;

		_mainNode.m_node.m_node1.data = new Vector2 (1f, 1f);
		_mainNode.m_node.m_node2.data = new Vector2 (2f, 2f);
		_mainNode.m_node.m_node3.data = new Vector2 (3f, 3f);
		_mainNode.m_node.m_node4.data = new Vector2 (4f, 4f);

		_list.Clear ();

		_list.Add (_mainNode.m_node.m_node1);
		_list.Add (_mainNode.m_node.m_node2);
		_list.Add (_mainNode.m_node.m_node3);
		_list.Add (_mainNode.m_node.m_node4);
	}

	void SlowEvent ()
	{
		_stop = true;
	}

	void StopConplete ()
	{
		_tween.Pause ();
	}

	void PlayComplete ()
	{
		// Sorts ascending by data.x; for example, keys 4,1,2,3 after the first step give the order
		// node2, node3, node4, node1.
		_list.Sort (new System.Comparison<GGraph> ((GGraph x, GGraph y) => {
			Vector2 data1 = ObjectConvert.toVector2 (x.data);
			Vector2 data2 = ObjectConvert.toVector2 (y.data);
			if (data1.x > data2.x) {
				return 1;
			} else if (data1.x < data2.x) {
				return -1;
			}
			return 0; 
		}));

		_play = false;
	}


}
