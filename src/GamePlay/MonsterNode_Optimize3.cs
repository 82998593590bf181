/*
 * Declares callback interfaces for number configuration, operation input, skill triggering, state
 * display, rebounds, rounds and paths, plus a sprite-and-bone score struct and one more bullet
 * phase enum.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public interface NumberObjectDelegate
	{
		Dictionary<string, object> getNumberConfig();
	}
	
	public interface OperationNodeDelegate
	{
		void operationMoveStart(Vector3 startPoint, Vector3 vector);
		void operationMove(Vector3 movePoint, Vector3 vector);
		void operationMoveEnd();
		void operationSingleTap(Vector3 worldPoint);
	}

	public struct ScoreNodeObject
	{
		public CCSprite sprite;

		public Spine.Bone bone;
	}
	
	
	/// <summary>
	/// skillTriggered returns a bool, while the other callbacks here return void, apart from
	/// getNumberConfig's dictionary.
	/// </summary>
	public interface SkillTriggerDelegate
	{
		bool skillTriggered();
	}
	
	public interface StateDisplayDelegate
	{
		void updateByDelay(StateDisplayObj obj);
	}
	
	
	public interface ReboundObjectDelegate
	{
		void reboundSucc();
	}
	
	
	public interface RoundObjectDelegate
	{
		/// <summary>
		/// Bullets arrive as List&lt;object&gt; and round data as Dictionary&lt;string, object&gt;,
		/// so implementers must cast each element.
		/// </summary>
		void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject);
		void roundStop(RoundObject roundObject);
		void roundNext(Dictionary<string, object> roundObj);
	}
	
	public interface PathObjectDelegate
	{
		void pathStart(Dictionary<string, object> pathObj);
		void pathStop();
	}
	
	internal enum MudMaskBulletStatus
	{
		None,
		Prepare,
		Stay,
		Over
	}
}
