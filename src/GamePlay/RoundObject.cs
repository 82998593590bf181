/*
 * Schedules bullet rounds from the "round" config. Each round entry has a "delay" and a "bullet"
 * value. update counts up to that delay, hands the round's bullets to the listener, and moves to
 * the next round. Without loop, update stops after the last round; with loop, the index wraps. The
 * listener gets three events: the start of each round, the creation of bullets, and the stop.
 */
using System.Collections.Generic;

namespace GamePlay
{
	public class RoundObject
	{

		float _currentDelay;	// 当前延时
		float _delay;	// 延时
		int _currentCount;	// 当前索引
		int _count;	// 总数量
		List<object> _bulletObjs;	// 子弹组
		List<object> _roundObjs;	// 回合
		Dictionary<string, object> _config;

		public RoundObjectDelegate listener;
		public bool loop;	// 回合循环

		public bool paused;	// 暂停
		public float appendDelay;	// 外部控制延时

		public RoundObject ()
		{
			loop = false;
			paused = false;
			appendDelay = 0;
		}

		public RoundObject (Dictionary<string, object> parameters):this()
		{
			_config = parameters;
		}

		public Dictionary<string, object> config {
			get {
				return _config;
			}
		}

		public int roundIndex {
			get {
				return _currentCount;
			}
		}

		/// 开始
		public void start ()
		{
			start (-1);
		}

		public void start (int roundIndex)
		{
			// A non-negative index picks one list of rounds from "round", wrapping by modulo. A
			// negative index treats "round" itself as the list of rounds.
			if (roundIndex >= 0) {
				// 默认按配置循环
				List<object> objRounds = _config ["round"].toList ();
				int objRoundCount = objRounds.Count;
				_roundObjs = objRounds [roundIndex % objRoundCount].toList ();
			} else {
				_roundObjs = _config ["round"].toList ();
			}
			_currentCount = 0;
			_count = _roundObjs.Count;
			// 准备就绪
			updateNextRound ();
			// 追加延时
			_delay += appendDelay;
		}

		/// 更新
		public void update (float dt)
		{
			/// 未开始
			if( _roundObjs == null) {
				return;
			}
			/// 暂停
			if (paused) {
				return;
			}
			/// 无循环, 超过运行次数结束
			if (!loop && _currentCount >= _count) {
				return;
			}

			// Example: three rounds with a delay of 0.2 each and no loop create bullets at 0.2,
			// 0.4 and 0.6 seconds, and then stop fires.
			_currentDelay += dt;
			if (_currentDelay < _delay) {
				return;
			}

			if (listener != null) {
				listener.roundCreateBullet (_bulletObjs, this);
			}

			_currentCount++;
			if (loop) {
				updateNextRound ();
			} else {
				if (_currentCount < _count) {
					// 准备就绪
					updateNextRound ();
				} else {
					// 结束
					stop ();
				}
			}
		}

		public void stop ()
		{
			_roundObjs = null;
			if (listener != null) {
				listener.roundStop (this);
			}
		}

		public void updateNextRound ()
		{
			_currentDelay = 0;
			// The modulo makes loop wrap back to round 0 while _currentCount keeps growing.
			Dictionary<string, object> dicRound =  _roundObjs [_currentCount % _count].toDictionary ();
			_delay = dicRound.floatValue ("delay", 0);	// 子弹延时
			// 子弹发射角度
			object objBullet = dicRound.objectValue ("bullet");
			if (objBullet != null) {
				// A single string bullet is wrapped in a one-item list, so the listener always
				// receives a list. It gets an empty list when "bullet" is absent.
				if (objBullet is string) {
					_bulletObjs = new List<object> (){ objBullet };
				} else {
					_bulletObjs = objBullet.toList ();
				}
			} else {
				_bulletObjs = new List<object> ();
			}
			// 响应数据
			if (listener != null) {
				listener.roundNext (dicRound);
			}
		}

		public void resetParams (Dictionary<string, object> parameters)
		{
			// This only replaces the config; the rounds already loaded keep running until the next
			// start.
			_config = parameters;
		}
	}
}
