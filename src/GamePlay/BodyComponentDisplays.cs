/*
 * Per-unit display components that run as SkillInterval steps: health bars for ordinary units and
 * monsters, a repeating smoke burst, a timed scale animation, and a node that plays a chain of
 * Spine effects. The display classes read their settings from the parameter dictionary given to
 * initialize, attach to a unit in startWithUnit, and then advance each frame in update. isDone
 * tells the owner when a step has finished, and the lives displays never finish. Lives data
 * arrives as the UnitLivesDisplayObject stored under "obj": it is applied once at start and again
 * on every resetElapsed call. Each lives display copies its lives and max lives into the unit, and
 * its updatePosition returns the point just above what it placed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {

	/// <summary>
	/// Base health bar whose fill is _totalPercentage * currentLives / maxLives + _startPercentage
	/// + _extraPercentage; subclasses choose the bar node class and how a lives change is animated.
	/// With all three values at zero the fill stays at zero, so subclasses set _totalPercentage to
	/// 100 after calling base.initialize, which resets them. Worked: total 100, lives 30 and max
	/// 120 give 25 percent.
	/// </summary>
	public class LivesDisplay : SkillInterval {
		private Dictionary<string, object> _config;
		protected float _currentLives;
		protected float _maxLives;
		protected ProgressNodeObject _livesProgressNodeObj;
		/// <summary>
		/// One wrapper per progress node of the bar. The list is filled in startWithUnit after the
		/// first refreshLives, so a change in that first object animates no wrappers.
		/// </summary>
		protected ExtendList<LivesDisplayProgressNodeObject> _bloodProgress;
		protected float _startPercentage;
		protected float _totalPercentage;
		/// <summary>
		/// Extra lives as a share of the bar, extraLives / maxLives scaled by _totalPercentage; for
		/// example, 60 extra on a max of 120 with a total of 100 adds 50 percent.
		/// </summary>
		protected float _extraPercentage;
		protected FairyGUI.GTextField _label;
		protected float currentLives {
			get {
				return _currentLives;
			}
			// Equal values are skipped; a new value is copied into the unit, so the unit must
			// already be assigned when this runs.
			set {
				if (_currentLives == value) {
					return;
				}
				_currentLives = value;
				unit.currentLives = _currentLives;
			}
		}
		protected float maxLives {
			get {
				return _maxLives;
			}
			set {
				if (_maxLives == value) {
					return;
				}
				_maxLives = value;
				unit.maxLives = _maxLives;
			}
		}
		/// <summary>
		/// Zeroes the three percentages; subclasses that use other values must set them after this
		/// call.
		/// </summary>
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_startPercentage = 0f;
			_extraPercentage = 0f;
			_totalPercentage = 0f;
			_config = parameters;
			_bloodProgress = new ExtendList<LivesDisplayProgressNodeObject>();
		}
		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			// Applies the initial lives data from the "obj" entry. This runs before the bar node
			// is built, so only the stored numbers and the unit fields take effect here.
			refreshLives((UnitLivesDisplayObject)DictionaryConvert.objectValue(_config, "obj", null));
			string progressNodeObject = getProgressNodeObject();
			if (progressNodeObject != null) {
				// The class name comes from getProgressNodeObject and is resolved and created by
				// reflection; a null name from a subclass means no bar at all.
				Type type = DataUtils.getType(GamePlayCommon.getClassName(progressNodeObject));
				_livesProgressNodeObj = DataUtils.Instance.getActivator<ProgressNodeObject>(type);
				_livesProgressNodeObj.baseNode = this.unit.baseNode;
				_livesProgressNodeObj.visible = true;
				// Each progress node of the bar gets its own animation wrapper, which holds the
				// current start and total percentages.
				for (int i = 0; i < _livesProgressNodeObj.progressNodes.Count; i++) {
					LivesDisplayProgressNodeObject livesDisplayProgressNodeObject = new LivesDisplayProgressNodeObject();
					livesDisplayProgressNodeObject.bar = _livesProgressNodeObj.progressNodes[i].asProgress;
					livesDisplayProgressNodeObject.startPercentage = _startPercentage;
					livesDisplayProgressNodeObject.totalPercentage = _totalPercentage;
					_bloodProgress.Add(livesDisplayProgressNodeObject);
				}
				// Sets the initial fill from the lives stored by the first refreshLives.
				_livesProgressNodeObj.percentage = _totalPercentage * _currentLives / maxLives + _startPercentage + _extraPercentage;
			}
			// The numeric label exists only when the LivesDisplay battle option bit is set; it shows the
			// current lives truncated to an int.
			if ((BattleDataHandler.Instance.option & BattleOption.LivesDisplay) > 0) {
				FairyGUI.GTextField label = new FairyGUI.GTextField();
				label.singleLine = true;
				label.textFormat.size = 60;
				label.color = Color.white;
				ui.AddChild(label);
				_label = label;
			}
		}
		/// <summary>
		/// Removes the label from its parent and releases the bar node before the base stop runs.
		/// </summary>
		public override void stop() {
			FairyGUI.FairyGUIChild.removeFromParent(ref _label);
			if (_livesProgressNodeObj != null) {
				_livesProgressNodeObj.clean();
			}
			base.stop();
		}
		public override bool isDone() {
			return false;
		}
		/// <summary>
		/// Runs from startWithUnit before the bar node exists, so a visible flag in that first
		/// object is skipped while _livesProgressNodeObj is null.
		/// </summary>
		public override void refreshLives(UnitLivesDisplayObject obj) {
			base.refreshLives(obj);
			// Order matters: maxLives is applied first so that the extra-lives share and the clamp
			// below use the new maximum.
			if (obj.maxLivesExist) {
				maxLives = obj.maxLives;
			}
			if (obj.extraLivesExist) {
				_extraPercentage = _totalPercentage * obj.extraLives / maxLives;
			}
			if (obj.livesExist) {
				updateLives(obj.lives);
			}
			if (obj.changeExist) {
				float change = obj.change;
				// Worked: with lives 50 and max 100, a change of -70 clamps to 0 and a change of
				// +80 clamps to 100.
				float lives = _currentLives + change;
				currentLives = Mathf.Clamp(lives, 0, maxLives);
				// Called after the clamp with the raw change, so subclass animation uses the
				// requested delta, not the clamped one.
				updateChange(change);
			}
			if (obj.visibleExist && _livesProgressNodeObj != null) {
				_livesProgressNodeObj.visible = obj.visible;
			}
		}
		/// <summary>
		/// Setting absolute lives jumps the bar to the new fill and clears any change animation
		/// still running on each node.
		/// </summary>
		private void updateLives(float lives) {
			currentLives = lives;
			if (_livesProgressNodeObj != null) {
				_livesProgressNodeObj.percentage = _totalPercentage * _currentLives / maxLives + _startPercentage + _extraPercentage;
				foreach (LivesDisplayProgressNodeObject progress in _bloodProgress.ToArray) {
					progress.clear();
				}
			}
		}
		/// <summary>
		/// No animation in the base class; subclasses queue per-node change animations here.
		/// </summary>
		protected virtual void updateChange(float change) {
		}
		/// <summary>
		/// Replaces the stored parameters and applies the new "obj" entry as a lives update on the
		/// running display.
		/// </summary>
		public override void resetElapsed(Dictionary<string, object> parameters) {
			base.resetElapsed(parameters);
			_config = parameters;
			refreshLives((UnitLivesDisplayObject)DictionaryConvert.objectValue(_config, "obj", null));
		}

		/// <summary>
		/// Advances each per-node animation first, then refreshes the label text, then advances the
		/// bar node.
		/// </summary>
		public override void update(float dt) {
			base.update(dt);
			if (_bloodProgress.Count > 0) {
				foreach (LivesDisplayProgressNodeObject progress in _bloodProgress.ToArray) {
					progress.update(dt);
				}
			}
			if (_label != null) {
				_label.text = ObjectConvert.toString(ObjectConvert.toInt(currentLives), null);
			}
			if (_livesProgressNodeObj != null) {
				_livesProgressNodeObj.update(dt);
			}
		}
		protected virtual string getProgressNodeObject() {
			return "ProgressNodeObject";
		}
		/// <summary>
		/// The bar is placed one content height above the input point, and the result is one more
		/// height above it; the label then adds its own height, with its centre halfway up. Worked:
		/// a bar height of 0.4 puts the bar at point + 0.4 and returns point + 0.8 before the
		/// label.
		/// </summary>
		public override Vector3 updatePosition(Vector3 point) {
			Vector3 position = point;
			if (_livesProgressNodeObj != null) {
				position += new Vector3(0f, _livesProgressNodeObj.contentSize.y);
				_livesProgressNodeObj.position = position;
				position += new Vector3(0f, _livesProgressNodeObj.contentSize.y);
			}
			if (_label != null) {
				float labelHeight = _label.size.y;
				position += new Vector3(0f, labelHeight * 0.5f);
				// The label is in the UI tree, so the unit-local point goes to world space through
				// the unit's base node and then into the ui node's space.
				_label.position = FairyGUI.FairyGUIConvert.convertToNodeSpace(ui, unit.baseNode.convertToWorldSpace(position));
				position += new Vector3(0f, labelHeight * 0.5f);
			}
			return position;
		}
		public override void updateOpacity(float opacity) {
			if (_livesProgressNodeObj != null) {
				_livesProgressNodeObj.opacity = opacity;
			}
		}
		public override void updateVisible(bool visible) {
			if (_livesProgressNodeObj != null) {
				_livesProgressNodeObj.visible = visible;
			}
		}
	}
	/// <summary>
	/// Animates each change over 0.5 seconds: the change becomes a share of the bar and a speed per
	/// second. Worked: change -20, max 100 and total 100 give -20 percent at -40 per second.
	/// </summary>
	public class ContinuousUpdateLivesDisplay : LivesDisplay {
		protected override void updateChange(float change) {
			float percentage = change / maxLives * _totalPercentage;
			float changeDuration = 0.5f;
			float speed = percentage / changeDuration;
			foreach (LivesDisplayProgressNodeObject progress in _bloodProgress) {
				UnitBloodProgressObject unitBloodProgressObject = new UnitBloodProgressObject();
				unitBloodProgressObject.percentage = percentage;
				unitBloodProgressObject.duration = changeDuration;
				unitBloodProgressObject.speed = speed;
				unitBloodProgressObject.start = true;
				progress.add(unitBloodProgressObject);
			}
		}
	}
	/// <summary>
	/// Bar that is shown on each change and hidden again after _showDelay seconds without a new
	/// change. The delay defaults to 0.3 and is replaced by a showDelay value when the lives data
	/// carries one.
	/// </summary>
	public class ContinuousShowLivesDisplay : LivesDisplay {
		private float _currentShowDelay;
		private float _showDelay;
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_showDelay = 0.3f;
			_startPercentage = 0f;
			_extraPercentage = 0f;
			_totalPercentage = 100f;
		}
		public override void refreshLives(UnitLivesDisplayObject obj) {
			base.refreshLives(obj);
			if (obj.showDelayExist) {
				_showDelay = obj.showDelay;
			}
		}
		protected override void updateChange(float change) {
			float percentage = change / maxLives * _totalPercentage;
			float changeDuration = 0.5f;
			float speed = percentage / changeDuration;
			foreach (LivesDisplayProgressNodeObject progress in _bloodProgress) {
				UnitBloodProgressObject unitBloodProgressObject = new UnitBloodProgressObject();
				unitBloodProgressObject.percentage = percentage;
				// A zero duration is queued here, unlike the 0.5 second duration of
				// ContinuousUpdateLivesDisplay.
				unitBloodProgressObject.duration = 0;
				unitBloodProgressObject.speed = speed;
				unitBloodProgressObject.start = true;
				progress.add(unitBloodProgressObject);
			}
			if (_livesProgressNodeObj != null) {
				_livesProgressNodeObj.visible = true;
			}
			// Restarting the timer on each change keeps the bar up while changes keep coming.
			_currentShowDelay = 0f;
		}
		public override void update(float dt) {
			base.update(dt);
			// The timer runs only while the bar is shown, so a hidden bar stays hidden until the
			// next change.
			if (_livesProgressNodeObj == null || !_livesProgressNodeObj.visible) {
				return;
			}
			_currentShowDelay += dt;
			if (_currentShowDelay >= _showDelay) {
				_livesProgressNodeObj.visible = false;
			}
		}
		protected override string getProgressNodeObject() {
			return "BossProgressNodeObject";
		}
	}
	/// <summary>
	/// Queues each change with zero duration on every bar node.
	/// </summary>
	public class DirectUpdateLivesDisplay : LivesDisplay {
		protected override void updateChange(float change) {
			float percentage = change / maxLives * _totalPercentage;
			float changeDuration = 0.5f;
			float speed = percentage / changeDuration;
			foreach (LivesDisplayProgressNodeObject progress in _bloodProgress) {
				UnitBloodProgressObject unitBloodProgressObject = new UnitBloodProgressObject();
				unitBloodProgressObject.percentage = percentage;
				unitBloodProgressObject.duration = 0;
				unitBloodProgressObject.speed = speed;
				unitBloodProgressObject.start = true;
				progress.add(unitBloodProgressObject);
			}
		}
	}
	/// <summary>
	/// No bar node and no change animation; only the stored lives, the unit fields and the optional
	/// label remain.
	/// </summary>
	public class SimpleLivesDisplay : DirectUpdateLivesDisplay {
		protected override void updateChange(float change) {
		}
		protected override string getProgressNodeObject() {
			return null;
		}
	}
	/// <summary>
	/// Uses the full 0 to 100 range with the BossProgressNodeObject node class.
	/// </summary>
	public class BossLivesDisplay : ContinuousUpdateLivesDisplay {
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_startPercentage = 0f;
			_extraPercentage = 0f;
			_totalPercentage = 100f;
		}
		protected override string getProgressNodeObject() {
			return "BossProgressNodeObject";
		}
	}
	/// <summary>
	/// Uses the full 0 to 100 range with the EliteMinionProgressNodeObject node class.
	/// </summary>
	public class EliteMinionLivesDisplay : ContinuousUpdateLivesDisplay {
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_startPercentage = 0f;
			_extraPercentage = 0f;
			_totalPercentage = 100f;
		}
		protected override string getProgressNodeObject() {
			return "EliteMinionProgressNodeObject";
		}
	}
	/// <summary>
	/// Uses the full 0 to 100 range with the MiniBossProgressNodeObject node class.
	/// </summary>
	public class MiniBossLivesDisplay : ContinuousUpdateLivesDisplay {
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_startPercentage = 0f;
			_extraPercentage = 0f;
			_totalPercentage = 100f;
		}
		protected override string getProgressNodeObject() {
			return "MiniBossProgressNodeObject";
		}
	}
	/// <summary>
	/// Monster health bar with a countdown time bar. Visibility is counted: hide requests from
	/// updateVisible, from the lives data and from leaving follow each add one to invisibleCount,
	/// show requests take one away, and the bar shows only while the count is zero or less. The
	/// node exists while maxLives is at least 1 and is rebuilt from the stored state when it
	/// returns.
	/// </summary>
	public class MonsterLivesDisplay : SkillInterval {
		public float currentTime {
			get;
			private set;
		}
		public float maxTime {
			get;
			private set;
		}

		/// <summary>
		/// Leaving follow adds one hide request and returning removes it, except when the unit's
		/// FollowAttack skill data is a combiner skill; then follow state never affects visibility.
		/// The field starts true in initialize, so startWithUnit adds a hide request only when the
		/// monster starts out not following.
		/// </summary>
		public bool isFollow {
			get {
				return _isFollow;
			}
			set {
				if (_isFollow == value) {
					return;
				}
				_isFollow = value;
				Monster monster = (Monster)unit;
				MonsterSkillData skillData = monster.monsterData.getSkillDataByName(UnitSkill.FollowAttack);
				if (skillData != null && skillData.combinerSkill) {
					return;
				}
				if (_isFollow) {
					invisibleCount--;
				} else {
					invisibleCount++;
				}
			}
		}

		private Dictionary<string, object> _config;
		private bool _isFollow;
		private float _currentLives;
		private float _maxLives;
		private ProgressNodeObject _livesProgressNodeObj;
		private float currentLives {
			get {
				return _currentLives;
			}
			set {
				if (_currentLives == value) {
					return;
				}
				_currentLives = value;
				if (unit != null) {
					unit.currentLives = _currentLives;
				}
			}
		}
		private float maxLives {
			get {
				return _maxLives;
			}
			set {
				if (_maxLives == value) {
					return;
				}
				_maxLives = value;
				if (unit != null) {
					unit.maxLives = _maxLives;
				}
				// Worked: a max of 0.5 removes the node; a later max of 10 creates a fresh node
				// with the stored lives.
				if (_maxLives >= 1f) {
					createProgressNodeObject();
				} else {
					removeProgressNodeObject();
				}
			}
		}
		private int _invisibleCount;
		private int invisibleCount {
			get {
				return _invisibleCount;
			}
			set {
				if (_invisibleCount == value) {
					return;
				}
				_invisibleCount = value;
				// Worked: two hide requests and one show leave the count at 1, so the bar stays
				// hidden until another show arrives.
				displayVisible = _invisibleCount <= 0;
			}
		}
		private bool _visible;
		private bool visible {
			get {
				return _visible;
			}
			set {
				if (_visible == value) {
					return;
				}
				// Only changes of the flag are counted, so repeated calls with the same value add
				// no extra requests.
				_visible = value;
				if (_visible) {
					invisibleCount--;
				} else {
					invisibleCount++;
				}
			}
		}
		private bool _displayVisible;
		private bool displayVisible {
			get {
				return _displayVisible;
			}
			// The value is always stored; the node is updated only while _livesProgressNodeObj
			// exists, and a later createProgressNodeObject picks up the stored value.
			set {
				if (_displayVisible == value) {
					return;
				}
				_displayVisible = value;
				if (_livesProgressNodeObj != null) {
					_livesProgressNodeObj.visible = _displayVisible;
				}
			}
		}
		/// <summary>
		/// Starts with nothing hidden and following assumed, so the isFollow assignment in
		/// startWithUnit counts only a real non-follow state.
		/// </summary>
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_config = parameters;
			_invisibleCount = 0;
			_displayVisible = true;
			_visible = true;
			_isFollow = true;
		}
		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			refreshLives((UnitLivesDisplayObject)DictionaryConvert.objectValue(_config, "obj", null));
			// Creates the node even when the first lives data left maxLives below 1; if
			// refreshLives already made one, this only refreshes its lives.
			createProgressNodeObject();
			Monster monster = (Monster)this.unit;
			isFollow = monster.isFollow;
		}
		public override void stop() {
			removeProgressNodeObject();
			base.stop();
		}
		public override bool isDone() {
			return false;
		}
		public override void update(float dt) {
			base.update(dt);
			updateTime(dt);
		}
		/// <summary>
		/// Assumes the node is a MonsterProgressNodeObject and does nothing while it is absent. The countdown runs
		/// only while the time bar is visible and is shown as 0 to 100 percent of maxTime.
		/// </summary>
		private void updateTime(float dt) {
			MonsterProgressNodeObject monsterProgressNodeObject = (MonsterProgressNodeObject)_livesProgressNodeObj;
			if (monsterProgressNodeObject == null || !monsterProgressNodeObject.timeVisible) {
				return;
			}
			// Worked: maxTime 10 after 2.5 seconds leaves 7.5 and a 75 percent time bar; past zero
			// the bar stays at 0.
			currentTime -= dt;
			float timePercentage = Mathf.Clamp(currentTime / maxTime, 0f, 1f) * 100f;
			monsterProgressNodeObject.timePercentage = timePercentage;
		}
		public override void refreshLives(UnitLivesDisplayObject obj) {
			base.refreshLives(obj);
			if (obj.maxLivesExist) {
				maxLives = obj.maxLives;
			}
			if (obj.livesExist) {
				updateLives(obj.lives);
			}
			if (obj.changeExist) {
				float change = obj.change;
				float lives = _currentLives + change;
				currentLives = Mathf.Clamp(lives, 0, maxLives);
				updateChange(change);
			}
			// Each visible entry here is counted without comparing it to an earlier value, so
			// every hidden entry needs a matching shown entry before the bar returns.
			if (obj.visibleExist) {
				if (obj.visible) {
					invisibleCount--;
				} else {
					invisibleCount++;
				}
			}
			// A new maxTime restarts the countdown at full; a value of float.MaxValue means no
			// time limit and hides the time bar.
			if (obj.maxTimeExist) {
				maxTime = obj.maxTime;
				currentTime = maxTime;
				if (_livesProgressNodeObj != null) {
					MonsterProgressNodeObject monsterProgressNodeObject = (MonsterProgressNodeObject)_livesProgressNodeObj;
					monsterProgressNodeObject.timePercentage = 100f;
					if (FloatConvert.isAbsZero(maxTime - float.MaxValue)) {
						monsterProgressNodeObject.timeVisible = false;
					} else {
						monsterProgressNodeObject.timeVisible = true;
					}
				}
			}
		}
		private void updateLives(float lives) {
			currentLives = lives;
			if (_livesProgressNodeObj != null) {
				MonsterProgressNodeObject monsterProgressNodeObject = (MonsterProgressNodeObject)_livesProgressNodeObj;
				monsterProgressNodeObject.currentLives = currentLives;
			}
		}
		/// <summary>
		/// A change only pushes the already clamped lives to the node; monsters get no change
		/// animation.
		/// </summary>
		private void updateChange(float change) {
			if (_livesProgressNodeObj != null) {
				MonsterProgressNodeObject monsterProgressNodeObject = (MonsterProgressNodeObject)_livesProgressNodeObj;
				monsterProgressNodeObject.currentLives = currentLives;
			}
		}
		public override void resetElapsed(Dictionary<string, object> parameters) {
			base.resetElapsed(parameters);
			_config = parameters;
			refreshLives((UnitLivesDisplayObject)DictionaryConvert.objectValue(_config, "obj", null));
		}
		/// <summary>
		/// Builds the node from the stored max lives, lives and visibility, or refreshes the lives
		/// on the existing one; the node is cast to MonsterProgressNodeObject throughout this
		/// class.
		/// </summary>
		private void createProgressNodeObject() {
			if (_livesProgressNodeObj == null) {
				MonsterProgressNodeObject monsterProgressNodeObject = new MonsterProgressNodeObject();
				monsterProgressNodeObject.baseNode = unit.baseNode;
				monsterProgressNodeObject.maxLives = maxLives;
				monsterProgressNodeObject.currentLives = currentLives;
				monsterProgressNodeObject.visible = displayVisible;
				_livesProgressNodeObj = monsterProgressNodeObject;
			} else {
				MonsterProgressNodeObject monsterProgressNodeObject = (MonsterProgressNodeObject)_livesProgressNodeObj;
				monsterProgressNodeObject.maxLives = maxLives;
				monsterProgressNodeObject.currentLives = currentLives;
			}
		}
		/// <summary>
		/// Detaches the node from the unit's base node and drops the reference, so later updates
		/// skip the bar until createProgressNodeObject runs again.
		/// </summary>
		private void removeProgressNodeObject() {
			if (_livesProgressNodeObj != null) {
				_livesProgressNodeObj.baseNode = null;
				_livesProgressNodeObj = null;
			}
		}
		/// <summary>
		/// Places the bar centred half its height above the point and returns half a height plus
		/// 0.5 above the bar. Worked: a height of 2 puts the bar at point + 1 and returns point +
		/// 2.5.
		/// </summary>
		public override Vector3 updatePosition(Vector3 point) {
			if (_livesProgressNodeObj == null) {
				return point;
			}
			Vector3 position = point;
			position += new Vector3(0f, _livesProgressNodeObj.contentSize.y / 2f);
			_livesProgressNodeObj.position = position;
			position += new Vector3(0f, _livesProgressNodeObj.contentSize.y / 2f + 0.5f);
			return position;
		}
		public override void updateOpacity(float opacity) {
			if (_livesProgressNodeObj != null) {
				_livesProgressNodeObj.opacity = opacity;
			}
		}
		/// <summary>
		/// Routed through the visible flag, so this call adds at most one hide request.
		/// </summary>
		public override void updateVisible(bool visible) {
			this.visible = visible;
		}
	}
	/// <summary>
	/// Smoke bursts at random bones: the display waits prepareTime in Prepare, then in Smoke emits
	/// a burst of up to boneCount smokes on distinct bones every delay seconds. It finishes when a
	/// nonzero duration has elapsed or when a boss unit reaches the configured track; otherwise it
	/// runs until stopped.
	/// </summary>
	public class MultipleSmokeDisplay : SkillInterval {
		private float _currentDelay;
		private float _delay;
		private List<string> _boneNames;
		private int _boneCount;
		private bool _normalOver;
		private Dictionary<string, object> _config;
		private MultipleSmokeDisplayStatus _status;
		private MultipleSmokeDisplayStatus status {
			get {
				return _status;
			}
			// Every assignment, even of the same status, restarts the timer and reloads that
			// phase's delay from the config.
			set {
				_status = value;
				_currentDelay = 0f;
				if (_status == MultipleSmokeDisplayStatus.Prepare) {
					_delay = DictionaryConvert.floatValue(_config, "prepareTime", 0f);
				} else if (_status == MultipleSmokeDisplayStatus.Smoke) {
					_delay = DictionaryConvert.floatValue(_config, "delay", 0f);
				}
			}
		}
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_config = parameters;
			int boneNameMax = DictionaryConvert.intValue(parameters, "boneNameMaxNum", 0);
			int boneNameMin = DictionaryConvert.intValue(parameters, "boneNameMinNum", 0);
			_boneNames = new List<string>();
			// Bone names cover the inclusive range, so min 2 and max 4 give bone2, bone3 and
			// bone4.
			for (int i = boneNameMin; i <= boneNameMax; i++) {
				_boneNames.Add("bone" + i);
			}
			_boneCount = DictionaryConvert.intValue(parameters, "boneCount", 0);
			_duration = DictionaryConvert.floatValue(parameters, "duration", 0f);
			_normalOver = false;
		}
		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			status = MultipleSmokeDisplayStatus.Prepare;
		}
		public override void update(float dt) {
			base.update(dt);
			if (_status == MultipleSmokeDisplayStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MultipleSmokeDisplayStatus.Smoke;
				}
			} else if (_status == MultipleSmokeDisplayStatus.Smoke) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					createSmoke();
					// Resets the timer after each burst, and any time beyond the delay is dropped.
					_currentDelay = 0f;
				}
			}
			// A zero duration means no time limit.
			if (!FloatConvert.isZero(_duration) && _elapsed >= _duration) {
				_normalOver = true;
			}
		}
		public override void stop() {
			base.stop();
		}
		public override bool isDone() {
			return _normalOver;
		}
		private void createSmoke() {
			string spineKey = DictionaryConvert.stringValue(_config, "spineKey", null);
			string parent = DictionaryConvert.stringValue(_config, "parent", ShowTag.BattleForeAnimateNode);
			int zOrder = DictionaryConvert.intValue(_config, "zOrder", 0);
			string type = DictionaryConvert.stringValue(_config, "type", null);
			// Works on a copy so each burst can remove the bones it picks without changing the
			// full list.
			List<string> remainingBones = ListConvert.copy(_boneNames);
			int smokeCount = 0;
			while (true) {
				int boneIndex = IntConvert.toWDRandomIndex(remainingBones.Count);
				INode smoke = null;
				if (type == null) {
					Spine.Unity.SkeletonAnimation smokeSa = cacheMgr.getSkeletonAnimationForKey(spineKey, false);
					unit.baseNode.getChild(parent).addChild(smokeSa, zOrder);
					// Spine smoke removes itself when its animation ends. A returned duration of
					// zero means nothing to play, so the smoke is removed at once and not
					// positioned.
					float duration = smokeSa.runRemoveActionByAnimation(DictionaryConvert.stringValue(_config, "animationName", null));
					if (!FloatConvert.isZero(duration)) {
						smoke = smokeSa;
					} else {
						smokeSa.removeFromParent();
					}
				} else if (type == "sprite") {
					CCSprite sprite = CCSprite.sprite(spineKey);
					unit.baseNode.getChild(parent).addChild(sprite, zOrder);
					smoke = sprite;
				}
				Vector3 smokePoint = unit.position;
				// The dictionary indexer needs a "skeletonAnimation" key, though its value may be
				// null; without a skeleton or bone name the smoke sits at the unit position.
				Spine.Unity.SkeletonAnimation skeletonAnimation = _config["skeletonAnimation"] as Spine.Unity.SkeletonAnimation;
				string boneName = remainingBones[boneIndex];
				if (boneName != null && skeletonAnimation != null) {
					smokePoint = skeletonAnimation.getBonePosition(unit.baseNode, boneName);
				}
				if (smoke != null) {
					smoke.position = smokePoint;
					smoke.rotation = unit.node.rotation;
					if (_config.ContainsKey("scaleNode")) {
						CCNode scaleNode = _config["scaleNode"] as CCNode;
						smoke.scaleX = scaleNode.scaleX;
						smoke.scaleY = scaleNode.scaleY;
					}
					if (_config.ContainsKey("opactiy")) {
						smoke.opacity = ObjectConvert.toFloat(_config["opactiy"]);
					}
					if (_config.ContainsKey("fadeTime")) {
						float duration = ObjectConvert.toFloat(_config["fadeTime"]);
						INodeAction.runRemoveActionByFadeOut(smoke, duration);
					}
				}
				smokeCount++;
				remainingBones.RemoveAt(boneIndex);
				// The check runs after each smoke, so a boneCount of 0 or 1 still emits one smoke,
				// and a boneCount of 5 with three bones emits three.
				if (remainingBones.Count == 0 || smokeCount >= _boneCount) {
					break;
				}
			}
		}
		/// <summary>
		/// Only boss units react to tracks: reaching the track named in the config ends the
		/// display.
		/// </summary>
		public override void updateTrack(string track) {
			base.updateTrack(track);
			if (unit.group != UnitGroup.Boss) {
				return;
			}
			string trackName = DictionaryConvert.stringValue(_config, "track", null);
			if (trackName == track) {
				_normalOver = true;
			}
		}
	}
	/// <summary>
	/// Scales the unit linearly from minScale to maxScale over scaleTime seconds, which defaults to
	/// 1.6. Without needLoop it finishes after one pass; with needLoop the ends swap and it runs
	/// back and forth without finishing.
	/// </summary>
	public class ScaleDisplay : SkillInterval {
		private float _minScale;
		private float _maxScale;
		private float _currentDelay;
		private float _delay;
		private bool _needLoop;
		private Dictionary<string, object> _config;
		private bool _normalOver;
		private ScaleDisplayStatus _status;
		private ScaleDisplayStatus status {
			get {
				return _status;
			}
			set {
				_status = value;
				_currentDelay = 0f;
				if (_status == ScaleDisplayStatus.Scale) {
					_delay = DictionaryConvert.floatValue(_config, "scaleTime", 1.6f);
				} else if (_status == ScaleDisplayStatus.Stay) {
					_normalOver = true;
				}
			}
		}
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_config = parameters;
		}
		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			_minScale = DictionaryConvert.floatValue(_config, "minScale", 0f);
			_maxScale = DictionaryConvert.floatValue(_config, "maxScale", 0f);
			_needLoop = DictionaryConvert.boolValue(_config, "needLoop", false);
			this.unit.updateScaleByScale(_minScale);
			status = ScaleDisplayStatus.Scale;
		}
		public override void update(float dt) {
			base.update(dt);
			if (_status == ScaleDisplayStatus.Scale) {
				_currentDelay += dt;
				// Worked: min 1, max 2 and a delay of 1.6 give a scale of 1.5 at 0.8 seconds.
				float scale = (_maxScale - _minScale) * _currentDelay / _delay + _minScale;
				unit.updateScaleByScale(scale);
				if (_currentDelay >= _delay) {
					if (_needLoop) {
						// Swapping and then reassigning Scale resets the timer, so the next pass
						// runs from the old max back to the old min.
						ObjectConvert.Swap(ref _minScale, ref _maxScale);
						status = ScaleDisplayStatus.Scale;
					} else {
						status = ScaleDisplayStatus.Stay;
					}
				}
			}
		}
		public override bool isDone() {
			return _normalOver;
		}
	}
	/// <summary>
	/// Node that plays the entries of the "effects" config list one after another as Spine
	/// animations that follow a unit, copying the opacity of the unit's "buff1" slot. Setting
	/// config starts the chain. Each entry plays for its delay, then Prepare moves to the next
	/// entry or ends in Over. A looping entry with no duration stays in Forever.
	/// </summary>
	internal class EffectSkeletonAnimation : CCNode {
		private List<object> _effects;

		private int _currentCount;

		private float _currentDelay;

		private float _delay;

		/// <summary>
		/// Time left for the whole chain: looping entries use it as their delay, and non-looping
		/// entries subtract their animation length from it.
		/// </summary>
		private float _duration;

		private Vector3 _offset;

		private Spine.Slot _opacitySlot;

		private Spine.Unity.SkeletonAnimation _effectNode;

		private Dictionary<string, object> _config;

		private string _spineKey;

		private CastEffectStatus _status;

		internal float baseScale;
		internal Unit unit;
		internal string posType;
		internal string key;

		/// <summary>
		/// Reads the list, duration and offset, takes key from the first entry (so the list needs
		/// at least one entry), then starts the chain at Prepare.
		/// </summary>
		internal Dictionary<string, object> config {
			get {
				return _config;
			}
			set {
				if (_config == value) {
					return;
				}
				_config = value;
				this._effects = DictionaryConvert.listValue(_config, "effects", null);
				this._duration = DictionaryConvert.floatValue(_config, "duration", 0f);
				this._offset = DictionaryConvert.vector3Value(_config, "offset", default(Vector3));
				Dictionary<string, object> firstEffect = ObjectConvert.toDictionary(_effects[0]);
				this.key = DictionaryConvert.stringValue(firstEffect, "key", null);
				this.status = CastEffectStatus.Prepare;
			}
		}

		internal string spineKey {
			get {
				return _spineKey;
			}

			// Builds a new Spine node for the key, replacing the previous one. An equal key
			// returns early, so a new baseScale for the same spine is not applied.
			set {
				if (_spineKey == value) {
					return;
				}
				_spineKey = value;
				// Factor by unit group: a hero uses its skeleton scale, a boss of basic type Boss
				// uses 1.5 times it and other bosses 1 times, combiner monsters use 1.5 times and
				// other monsters 0.5 times, and any other group gets a flat 0.5.
				float unitFactor = 0.5f;
				if (unit.group == UnitGroup.Hero) {
					Hero hero = (Hero)unit;
					unitFactor = hero.data.skeletonScale;
					_opacitySlot = hero.sa.Skeleton.FindSlot("buff1");
				} else if (unit.group == UnitGroup.Boss) {
					Boss boss = (Boss)unit;
					BossType basicType = boss.getBasicType();
					if (basicType == BossType.Boss) {
						unitFactor = boss.data.skeletonScale * 1.5f;
					} else {
						unitFactor = boss.data.skeletonScale;
					}
					_opacitySlot = boss.sa.Skeleton.FindSlot("buff1");
				} else if (unit.group == UnitGroup.Monster) {
					Monster monster = (Monster)unit;
					string monsterBasicType = monster.getBasicType();
					if (monsterBasicType == MonsterType.Combiner) {
						unitFactor = monster.data.skeletonScale * 1.5f;
					} else {
						unitFactor = monster.data.skeletonScale * 0.5f;
					}
					_opacitySlot = monster.sa.Skeleton.FindSlot("buff1");
				}
				INodeChild.removeFromParent(ref _effectNode);
				Spine.Unity.SkeletonAnimation skeletonAnimation = unit.cacheMgr.getSkeletonAnimationForKey(_spineKey);
				// Worked: baseScale 2, factor 0.8 and asset scale 0.5 give a node scale of 3.2.
				skeletonAnimation.scale = baseScale * unitFactor / skeletonAnimation.SkeletonDataAsset.scale;
				base.addChild(skeletonAnimation);
				skeletonAnimation.Skeleton.SetSkin("default");
				this._effectNode = skeletonAnimation;
			}
		}

		internal CastEffectStatus status {
			get {
				return _status;
			}

			// Equal values return early. Prepare never rests: it moves straight to Animate or
			// Over. Animate plays the entry at _currentCount and advances the count even when the
			// key is not found, in which case the previous _delay is kept.
			set {
				if (_status == value) {
					return;
				}
				_status = value;
				_currentDelay = 0f;
				if (_status == CastEffectStatus.Prepare) {
					if (_currentCount >= _effects.Count) {
						status = CastEffectStatus.Over;
						return;
					}
					status = CastEffectStatus.Animate;
					return;
				}
				if (_status == CastEffectStatus.Animate) {
					Dictionary<string, object> effectConfig = ObjectConvert.toDictionary(_effects[_currentCount]);
					float rotation = DictionaryConvert.floatValue(effectConfig, "rotation", 0f);
					string effectKey = DictionaryConvert.stringValue(effectConfig, "key", null);
					float effectScale = DictionaryConvert.floatValue(effectConfig, "scale", 1f);
					SkillEffectAnimeObject spineConfig;
					if (DataUtils.Instance.skillEffectAnimes.TryGetValue(effectKey, out spineConfig)) {
						addSpineWithKey(spineConfig, rotation, effectScale);
					}
					_currentCount++;
				}
			}
		}
		public override void update(float dt) {
			// Only Animate counts time, so Forever and Over hold until the node is removed.
			if (_status == CastEffectStatus.Animate) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = CastEffectStatus.Prepare;
				}
			}
			locateEffect();
		}

		/// <summary>
		/// Sets baseScale before spineKey because the spineKey setter uses it to size the node.
		/// </summary>
		private void addSpineWithKey(SkillEffectAnimeObject spineConfig, float rotation, float effectScale) {
				string key = spineConfig.key;
			if (key == null) {
				return;
			}
			string spine = spineConfig.spine;
			float scale = spineConfig.scale;
			baseScale = scale * effectScale;
			spineKey = spine;
			this.rotation = rotation;
			posType = spineConfig.position;
			locateEffect();
			bool loop = spineConfig.loop;
			Spine.TrackEntry trackEntry = _effectNode.setAnimationForTrack(0, key, loop);
			// A loop with zero duration stays in Forever; any other loop plays for the remaining
			// duration.
			if (loop) {
				if (FloatConvert.isZero(_duration)) {
					status = CastEffectStatus.Forever;
					return;
				}
				_delay = _duration;
				return;
			} else {
				// Worked: a duration of 3 and an animation of 1.2 seconds give a 1.2 second delay
				// and leave 1.8 for later entries.
				_delay = trackEntry.Animation.Duration;
				_duration = Mathf.Max(0f, _duration - _delay);
				return;
			}
		}
		/// <summary>
		/// Positions by posType: "head" at the unit's body head, "offset" at the unit position plus
		/// the configured offset, and anything else at the body centre; the effect's opacity
		/// follows the slot's alpha.
		/// </summary>
		private void locateEffect() {
			if (unit == null) {
				return;
			}
			if (posType == "head") {
				position = unit.getAnimateBodyHead();
			} else if (posType == "offset") {
				position = unit.position + _offset;
			} else {
				position = unit.getAnimateBodyCenter();
			}
			if (_opacitySlot != null) {
				_effectNode.opacity = _opacitySlot.A;
			}
		}
		/// <summary>
		/// Clearing unit first stops locateEffect from moving the node.
		/// </summary>
		public override void removeFromParent() {
			unit = null;
			base.removeFromParent();
		}
	}
}
