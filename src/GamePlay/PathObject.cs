/*
 * Moves a unit along configured waypoints. Point names in a path's "location" list are looked up
 * in the config's "location" dictionary. start picks the path and notifies the listener.
 * updateNextPath aims the unit's velocity at the next point and sets a timer of distance ÷ speed.
 * update waits for that timer and then goes to the following point, bouncing back and forth at
 * either end of the path. Without loop, update stops after a fixed number of points, clears the
 * path and notifies the listener.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class PathObject
	{

		Dictionary<string, object> _locationObjs;	/// 多个路径点
		Dictionary<string, object> _pathObjs;	/// 一条路径上有多个点
		Dictionary<string, object> _config;

		float _currentDelay;	/// 当前时间
		float _delay;	/// 到达下一点延时
		int _currentCount;	/// 当前追踪次数(无循环有效)
		int _count;	/// 一共追踪次数(无循环有效)
		int _locationIndex;	/// 当前路径中的点索引
		int _locationOffset;	/// 追踪方向: 1:正向; -1:反向;
		float _targetRadian;	/// 目标对象方向
		float _targetSpeed;	/// 移动速度

		public PathObjectDelegate listener;
		public Unit unit;
		public bool loop;	/// 循环
		public bool continuousUpdate;	/// 持续校正移动
		public bool resetBeginLocation;	/// 是否重置起始点

		public PathObject ()
		{
			loop = false;
			resetBeginLocation = false;
		}

		/// <summary>
		/// The config must hold "location" (point name to location data) and "path" (one path
		/// dictionary, or a list of them). Each path needs "location" and "speed".
		/// </summary>
		public PathObject (Dictionary<string, object> parameters):this()
		{
			_config = parameters;
			_locationObjs = _config.dictionaryValue ("location");
		}

		public int locationIndex {
			get {
				return _locationIndex;
			}
		}

		/// 切换路径
		public void start ()
		{
			start (-1);
		}

		public void start (int pathIndex)
		{
			start (pathIndex, 0);
		}

		/// 切换路径
		/// pathIndex 当前路径
		/// locationIndex 从当前路径 num 点开始
		public void start (int pathIndex, int locationIndex)
		{
			start (pathIndex, locationIndex, true);
		}

		public void start (int pathIndex, int locationIndex, bool updateNext)
		{
			object objPath;
			if (!_config.TryGetValue ("path", out objPath)) {
				return;
			}
			// A non-negative index chooses one entry from the "path" list, wrapping by modulo. For
			// example, index 4 with 3 paths picks entry 1. A negative index reads "path" as a
			// single dictionary.
			if (pathIndex >= 0) {
				List<object> lstPath = objPath.toList ();
				int objPathCount = lstPath.Count;
				_pathObjs = lstPath [pathIndex % objPathCount].toDictionary ();
			} else {
				_pathObjs = objPath.toDictionary ();
			}
			_locationIndex = locationIndex;	/// 当前路径中的点
			_locationOffset = 1;	/// 追踪方向: 1:正向; -1:反向;
			List<object> lstLocation = _pathObjs ["location"].toList ();
			_count = lstLocation.Count;
			// The count starts at the start point. For example, with 3 points and a start at 1, a
			// non-loop run heads to points 1 and 2 and then stops.
			_currentCount = _locationIndex;
			if (resetBeginLocation) {
				// 起始点在配置点， 需要移动至点上
				string strLocation = lstLocation[_locationIndex].toString ();
				Dictionary<string,object> dicLocation = _locationObjs [strLocation].toDictionary ();
				Vector3 vecLocation = unit.getRoomLocationVec (dicLocation);
				unit.setBodyPosition (vecLocation);
			}
			if (listener != null) {
				listener.pathStart (_pathObjs);
			}
			// With updateNext false, the timer never expires, so update holds in place until
			// updateNextPath is called.
			_delay = float.MaxValue;
			if (updateNext) {
				updateNextPath ();
			}
		}

		public void update (float dt)
		{
			/// 路径不存在时
			if (_pathObjs == null) {
				return;
			}
			// Reapplies the last speed and direction every frame, so the unit keeps its heading
			// even if something else changes its velocity.
			if (continuousUpdate) {
				unit.updateLinearVelocity (_targetSpeed, _targetRadian);
			}
			/// 无循环, 超过运行次数结束
			if (!loop && _currentCount >= _count) {
				return;
			}
			_currentDelay += dt;
			if (_currentDelay < _delay) {
				return;
			}
			// 跳转到下个路径点
			_currentCount ++;
			if (loop) {
				updateNextPath ();
			} else {
				if (_currentCount < _count) {
					updateNextPath ();
				} else {	// 结束当前途径
					stop ();
				}
			}
		}

		public void stop ()
		{
			_pathObjs = null;
			unit.removeLinearVelocity ();
			if (listener != null) {
				listener.pathStop ();
			}
		}

		public void updateNextPath ()
		{
			_currentDelay = 0;
			// 到达路径点
			List<object> lstLocation = _pathObjs ["location"].toList ();
			string strLocation = lstLocation [_locationIndex].toString ();
			Dictionary<string,object> dicLocation = _locationObjs [strLocation].toDictionary ();
			Vector3 vecLocation = unit.getRoomLocationVec (dicLocation);
			float dis = Vector3.Distance (unit.bodyCenter, vecLocation);
			float speed = _pathObjs ["speed"].toFloat (0);
			// The delay is the travel time to the point (converted distance ÷ "speed"); when it
			// runs out, update moves on to the next point.
			_delay = dis.toDP () / speed;
			unit.updateLinearVelocity (speed, vecLocation);
			_targetRadian = ((Vector3)unit.getBodyVelocity ()).radian ();
			_targetSpeed = speed;

			// 跳转路径点
			_locationIndex += _locationOffset;
			if (_locationIndex >= _count) {	// 终点
				_locationOffset *= -1;
				// For a one-point path, index 1 becomes max(−1, 0) = 0, so the index stays on the
				// only point.
				_locationIndex = Mathf.Max (_locationIndex - 2, 0);
			} else if (_locationIndex < 0) {	// 起点
				_locationOffset *= -1;
				_locationIndex = Mathf.Min (_locationIndex + 2, _count - 1);
			}
			unit.fixAngleByLinearVelocity ();
		}

		/// 是否路径已经完成
		public bool isDone ()
		{
			return _pathObjs == null;
		}
	}
}
