/*
 * Adds DOTween helpers to FairyGUI objects, treating tweens as actions that are found or stopped
 * through the node they target. The sequences built here set their target to the node, so
 * stopAllActions and the tag lookups can reach them later. The helpers cover delayed removal,
 * delayed visibility changes, colour tweens, scale pulses and menu pop-in and pop-out. Each uses
 * CurveEase for its easing.
 */
using System.Linq;
using System;
using DG.Tweening;
using UnityEngine;
using FairyGUI;

namespace FairyGUI
{
	public static class FairyGUIAction
	{
		/// <summary>
		/// Builds a new CurveEase on each call; the defaults give control points (0.25,0) and
		/// (0.75,1).
		/// </summary>
		public static Tween setCurveEase(this Tween tween, float cx1 = 0.25f, float cy1 = 0f, float cx2 = 0.75f, float cy2 = 1f){
			return tween.SetEase (new CurveEase (cx1, cy1, cx2, cy2).EaseFunction);
		}

		/// <summary>
		/// Returns the first tween on node whose id equals tag. It returns null when there are no
		/// tweens or no match.
		/// </summary>
		public static Tween getActionByTag<T>(this GObject node, T tag){
			var tweens = DOTween.TweensByTarget (node);
			if (tweens == null) {
				return null;
			}
			var matches = tweens.Where (t => t != null && t.id != null && t.id.Equals (tag));
			foreach (var t in matches) {
				return t;
			}
			return null;
		}
		
		/// <summary>
		/// Kills every tween on node whose id equals tag, not only the first one.
		/// </summary>
		public static void stopActionByTag<T>(this GObject node, T tag, bool complete = false){
			var tweens = DOTween.TweensByTarget (node);
			if (tweens == null) {
				return;
			}
			var matches = tweens.Where (t => t != null && t.id != null && t.id.Equals (tag));
			foreach (var t in matches) {
				t.Kill (complete);
			}
		}
		
		public static void stopAllActions(this GObject node, bool complete = false){
			// Only tweens whose target is node itself are killed; children are left alone.
			DOTween.Kill (node, complete);
		}
		
		/// <summary>
		/// Stops the component and its direct children only; deeper descendants are not visited.
		/// </summary>
		public static void stopAllChildActions(this GComponent com, bool complete = false){
			com.stopAllActions (complete);
			var children = com.GetChildren ();
			foreach (var child in children) {
				child.stopAllActions (complete);
			}
		}
		
		public static Tween runRemoveAction(this GObject node, float duration){
			var sequence = DOTween.Sequence ();
			// Targeting the node lets stopAllActions cancel the pending removal.
			sequence.target = node;
			sequence.AppendInterval (duration);
			// After the interval the node is disposed through removeFromParent.
			sequence.OnComplete (node.removeCallBack ());
			return sequence;
		}
		
		//removeFromParent
		public static TweenCallback removeCallBack(this GObject node){
			return () => {
				node.removeFromParent();
			}; 
		}
		
		public static Tween runShowActionByDuration(this GObject node, float duration, bool visible = true){
			var sequence = DOTween.Sequence ();
			sequence.target = node;
			sequence.AppendInterval (duration);
			// The visibility change runs as a step after the interval rather than as a completion
			// handler.
			sequence.AppendCallback (node.setVisibleCallBack (visible));
			return sequence;
		}
		
		//show
		public static TweenCallback showCallBack(this GObject node){
			return node.setVisibleCallBack (true);
		}
		
		//hide
		public static TweenCallback hideCallBack(this GObject node){
			return node.setVisibleCallBack (false);
		}
		
		//visible
		private static TweenCallback setVisibleCallBack(this GObject node, bool visible = true){
			return () => {
				node.visible = visible;
			}; 
		}
		
		public static Tweener TweenColor(this IColorGear node, Color endValue, float duration){
			return DOTween.To (() => node.color, x => node.color = x, endValue, duration)
				.SetUpdate (true)
				.SetTarget (node);
		}
		
		/// <summary>
		/// Scales up to 1.2 and back to 1, each step taking 1/6 s. The sequence is not returned, so
		/// callers cannot hold it.
		/// </summary>
		public static void runSkillBoxCompleteAction(this GObject node){
			var seq = DOTween.Sequence ();
			seq.target = node;
			seq.Append (node.TweenScale (new Vector2(1.2f, 1.2f), 1f/6f));
			seq.Append (node.TweenScale (new Vector2(1f, 1f), 1f/6f));
		}
		
		public static void ShowMenu(this GObject node){
			// Starts from zero, grows to 1.05, then settles to 1 over 0.2 s in total.
			node.SetScale (0f, 0f);
			var seq = DOTween.Sequence ();
			seq.SetTarget (node)
				.Append (node.TweenScale (new Vector2(1.05f, 1.05f), 0.1f).setCurveEase(0.25f, 0f, 0.75f, 1f))
				.Append (node.TweenScale (new Vector2(1f, 1f), 0.1f).setCurveEase(0.25f, 0f, 0.75f, 1f));
		}
		
		/// <summary>
		/// Shrinks to zero in 0.1 s, then disposes the node.
		/// </summary>
		public static void HideMenu(this GObject node){
			var seq = DOTween.Sequence ();
			seq.SetTarget (node)
				.Append (node.TweenScale (new Vector2(0f, 0f), 0.1f).setCurveEase(0.25f, 0f, 0.75f, 1f))
				.AppendCallback(node.removeCallBack());
		}
	}
}
