using System.Linq;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Timed actions of the battle nodes, the INode counterpart of FairyGUI.FairyGUIAction: every
/// action is a DOTween tween whose target is the node, so stopAllActions ends them all, and
/// stopActionByTag ends those whose id equals the tag.
/// </summary>
public static class INodeAction{
	
	/// <summary>
	/// Tag of the shake actions, so a new shake replaces the running one.
	/// </summary>
	private const string ShakeTag = "Shake";
	
	public static void stopActionByTag<T>(this INode node, T tag, bool complete = false){
		var tweens = DOTween.TweensByTarget (node);
		if (tweens == null) {
			return;
		}
		foreach (var t in tweens.Where (t => t != null && t.id != null && t.id.Equals (tag)).ToList ()) {
			t.Kill (complete);
		}
	}
	
	public static void stopAllActions(this INode node, bool complete = false){
		DOTween.Kill (node, complete);
	}
	
	/// <summary>
	/// After duration the node is removed from its parent.
	/// </summary>
	public static Tween runRemoveAction(this INode node, float duration){
		var sequence = DOTween.Sequence ();
		sequence.target = node;
		sequence.AppendInterval (duration);
		sequence.OnComplete (node.removeCallBack ());
		return sequence;
	}
	
	/// <summary>
	/// Fades the node out over duration, then removes it.
	/// </summary>
	public static Tween runRemoveActionByFadeOut(this INode node, float duration){
		var sequence = DOTween.Sequence ();
		sequence.target = node;
		sequence.Append (node.fadeOut (duration));
		sequence.OnComplete (node.removeCallBack ());
		return sequence;
	}
	
	/// <summary>
	/// visible is applied only when the delay ends.
	/// </summary>
	public static Tween runShowActionByDuration(this INode node, float duration, bool visible = true){
		var sequence = DOTween.Sequence ();
		sequence.target = node;
		sequence.AppendInterval (duration);
		sequence.AppendCallback (node.setVisibleCallBack (visible));
		return sequence;
	}
	
	/// <summary>
	/// Calls callback after duration, unless the node's actions are stopped first.
	/// </summary>
	public static Tween runCallbackByDuration(this INode node, float duration, TweenCallback callback){
		var sequence = DOTween.Sequence ();
		sequence.target = node;
		sequence.AppendInterval (duration);
		sequence.AppendCallback (callback);
		return sequence;
	}
	
	public static TweenCallback removeCallBack(this INode node){
		return () => {
			node.removeFromParent ();
		};
	}
	
	public static TweenCallback showCallBack(this INode node){
		return node.setVisibleCallBack (true);
	}
	
	public static TweenCallback hideCallBack(this INode node){
		return node.setVisibleCallBack (false);
	}
	
	private static TweenCallback setVisibleCallBack(this INode node, bool visible){
		return () => {
			node.visible = visible;
		};
	}
	
	public static Tweener fadeTo(this INode node, float opacity, float duration){
		return DOTween.To (() => node.opacity, x => node.opacity = x, opacity, duration).SetTarget (node);
	}
	
	public static Tweener fadeIn(this INode node, float duration){
		return node.fadeTo (1f, duration);
	}
	
	public static Tweener fadeOut(this INode node, float duration){
		return node.fadeTo (0f, duration);
	}
	
	public static Tweener moveTo(this INode node, Vector3 position, float duration){
		return DOTween.To (() => node.position, x => node.position = x, position, duration).SetTarget (node);
	}
	
	public static Tweener moveBy(this INode node, Vector3 delta, float duration){
		return node.moveTo (node.position + delta, duration);
	}
	
	public static Tweener rotateTo(this INode node, float rotation, float duration){
		return DOTween.To (() => node.rotation, x => node.rotation = x, rotation, duration).SetTarget (node);
	}
	
	/// <summary>
	/// Turns by angle from where the node is when the tween starts each loop.
	/// </summary>
	public static Tweener rotateBy(this INode node, float angle, float duration){
		float start = 0f;
		float turned = 0f;
		return DOTween.To (() => turned, x => {
			turned = x;
			node.rotation = start + x;
		}, angle, duration).SetTarget (node).OnStart (() => {
			start = node.rotation;
		}).OnComplete (() => {
			start = node.rotation;
		});
	}
	
	public static Tweener scaleXTo(this INode node, float scaleX, float duration){
		return DOTween.To (() => node.scaleX, x => node.scaleX = x, scaleX, duration).SetTarget (node);
	}
	
	public static Tweener scaleYTo(this INode node, float scaleY, float duration){
		return DOTween.To (() => node.scaleY, x => node.scaleY = x, scaleY, duration).SetTarget (node);
	}
	
	/// <summary>
	/// A heavy shake of the view, as when a big enemy lands.
	/// </summary>
	public static Tween runMuleShakeAction(this INode node){
		return node.runShakeAction (10f, 8, 0.05f);
	}
	
	/// <summary>
	/// A light shake of the view, as when a bullet hits.
	/// </summary>
	public static Tween runBulletWeakShakeAction(this INode node){
		return node.runShakeAction (3f, 4, 0.04f);
	}
	
	/// <summary>
	/// The shake of the view while the ship sprints.
	/// </summary>
	public static Tween runShipSprintShakeAction(this INode node){
		return node.runShakeAction (6f, 6, 0.05f);
	}
	
	/// <summary>
	/// Moves the node count times to a random offset of up to strength around where it is, step
	/// seconds each, then back. A running shake is ended (back in place) first.
	/// </summary>
	private static Tween runShakeAction(this INode node, float strength, int count, float step){
		node.stopActionByTag (ShakeTag, true);
		Vector3 origin = node.position;
		var sequence = DOTween.Sequence ();
		sequence.target = node;
		sequence.id = ShakeTag;
		for (int i = 0; i < count; i++) {
			Vector3 offset = new Vector3 (strength.toWDRandomMINUS11 (), strength.toWDRandomMINUS11 ());
			sequence.Append (node.moveTo (origin + offset, step));
		}
		sequence.Append (node.moveTo (origin, step));
		sequence.OnComplete (() => {
			node.position = origin;
		});
		return sequence;
	}
}
