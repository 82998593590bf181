/*
 * Unit wraps a UnitNode scene object, an optional Rigidbody2D and a table of colliders, and routes
 * physics contacts, queued calls and Spine animation events to its own methods, looked up by name
 * through reflection and cached as delegates. getUnit builds a unit in a fixed order: create()
 * makes the node and runs Awake, which allocates the skill manager, the pooled function queues and
 * the dictionaries, and createNow then runs prepareCreate, createNode, createBody and
 * createExtraParts. Each frame, update runs the _nextFuncs queue, then skillManager.update, then
 * the _fixNextFuncs queue; midUpdate and lateUpdate follow. deleteNow tears the unit down as extra
 * parts, body, node, and finally OnDestory, which returns the pooled lists. Most transform
 * accessors forward to node and fall back to defaults once nodeExist is false, and the manager
 * accessors cast baseNode to BattleNode, BattleScene, BattleUI or BattleData, so they need a
 * battle context.
 */
using UnityEngine;
using System;
using QuavoLin.NotificationCenter;
using System.Collections.Generic;
using FairyGUI;

namespace GamePlay
{
	/// <summary>
	/// skillTargetGetUnit returns this instance, so skill targeting resolves to the unit itself
	/// unless a subclass overrides it.
	/// </summary>
	public class Unit : NSObject, SkillTargetDataSource, LocusProtocol
	{
		/// <summary>
		/// Stored unscaled. The velocity setter sends _velocity * _speedMutiple to the node, so
		/// changing speedMutiple keeps the base speed.
		/// </summary>
		private Vector2 _velocity = Vector2.zero;
		private float _opacity = 1.0f;
		private float _speedMutiple = 1.0f;
		
		/// <summary>
		/// These three caches map a method name to a bound delegate. A null value is also cached,
		/// so a name that failed to resolve is never looked up again.
		/// </summary>
		private Dictionary<string, Action> _delegates0;
		private Dictionary<string, Action<object>> _delegates1;
		private Dictionary<string, Action<Contact>> _contactDelegates;
		
		protected Vector2 _collisionSize = new Vector2();
		
		private Rigidbody2D _body;
		
		protected UnitAnimeType _animeType;
		
		public Spine.Unity.SkeletonAnimation sa;
		public CCSprite sr;
		
		/// <summary>
		/// The currentLives setter clamps writes to [0, maxLives]. Awake zeroes both fields.
		/// </summary>
		protected float _currentLives = 0f;
		protected float _maxLives = 0f;
		
		protected Dictionary<string, object> _config;

		/// <summary>
		/// This factor multiplies _opacity. The effective opacity sent to the node and to the
		/// skills is the product of the two.
		/// </summary>
		private float _opacityRate;
		
		protected FixAngleType _fixAngleType = FixAngleType.None;
		
		/// <summary>
		/// When true, lateUpdateFixture calls _skeletonBody.update each frame. Set it through the
		/// needUpdateFixture property so the skeleton parts get built or removed.
		/// </summary>
		protected bool _needUpdateFixture = false;

		protected UnitSkeletonBody _skeletonBody;
		
		/// <summary>
		/// _nextFuncs runs before skillManager.update and _fixNextFuncs runs after it (see update).
		/// Both lists come from a DataUtils pool in Awake and go back to it in OnDestory.
		/// </summary>
		private ExtendList<UnitFunc> _nextFuncs;
		private ExtendList<UnitFunc> _fixNextFuncs;
		
		/// <summary>
		/// Free-form per-unit storage behind the OtherInfo accessors. deleteExtraParts clears it.
		/// </summary>
		private Dictionary<string, object> _otherInfo;
		
		public UnitOtherData otherData;
		public UnitNode node;
		public BaseNode baseNode;
		
		public UnitGroup group;
		public UnitGroup sourceGroup;
		
		/// <summary>
		/// waitingDelete is true if either flag is set. presolveDelete sets prepareDelete.
		/// </summary>
		public bool prepareDelete = false;
		public bool deleteLater = false;
		
		/// <summary>
		/// While true, the next updateLayer resets currentLayer to originLayer once and then clears
		/// the flag.
		/// </summary>
		protected bool _currentLayerDirty;
		private UnitLayer _currentLayer;
		
		private float _angularVelocity = 0f;
		
		protected bool _visible;
		protected bool _needDeleteNode;
		
		/// <summary>
		/// Kept in step with _body by the body setter.
		/// </summary>
		public bool bodyExist = false;
		
		/// <summary>
		/// Caches the leaveBox getter. Setting leaveBoxExist to false makes the next read recompute
		/// it through getLeaveBox.
		/// </summary>
		public	bool leaveBoxExist = false;
		private Rect _leaveBox;
		
		/// <summary>
		/// Each addChild overload passes straight to node, so it needs node to be set.
		/// </summary>
		public void addChild (INode child)
		{
			node.addChild(child);
		}
		
		public void addChild (INode child, int z)
		{
			node.addChild(child, z);
		}
		
		public void addChild(INode child, string layer, int z)
		{
			node.addChild(child, layer, z);
		}
		
		public void addChild(INode child, int z, string name)
		{
			node.addChild(child, z, name);
		}
		
		public void addChild(INode child, string layer, int z, string name)
		{
			node.addChild(child, layer, z, name);
		}
		
		/// <summary>
		/// The trigger and collision callbacks both wrap their argument in a Contact and share the
		/// same begin, presolve and end handlers, so sensor and solid colliders reach the same
		/// methods.
		/// </summary>
		public void OnTriggerEnter2D(Collider2D other)
		{
			OnBeginContact(new Contact(this, other));
		}
		public void OnTriggerStay2D(Collider2D other)
		{
			OnPresolveContact(new Contact(this, other));
		}
		public void OnTriggerExit2D(Collider2D other)
		{
			OnEndContact(new Contact(this, other));
		}
		public void OnCollisionEnter2D(Collision2D coll)
		{
			OnBeginContact(new Contact(this, coll) );
		}
		public void OnCollisionStay2D(Collision2D coll)
		{
			OnPresolveContact(new Contact(this, coll) );
		}
		public void OnCollisionExit2D(Collision2D coll)
		{
			OnEndContact(new Contact(this, coll) );
		}
		/// <summary>
		/// DataUtils picks the handler name from the other unit's unitType, so one unit can react
		/// differently to each unit type. contact.otherUnit must resolve to a Unit.
		/// </summary>
		private void OnBeginContact(Contact contact)
		{
			OnContact(SingletonData<DataUtils>.Instance.getBeginContact(contact.otherUnit.unitType), contact);
		}
		private void OnPresolveContact(Contact contact)
		{
			OnContact(SingletonData<DataUtils>.Instance.getPresolveContact(contact.otherUnit.unitType), contact);
		}
		private void OnEndContact(Contact contact)
		{
			OnContact(SingletonData<DataUtils>.Instance.getEndContact(contact.otherUnit.unitType), contact);
		}
		
		private void OnContact(string methodString, Contact contact)
		{
			invokeContact(methodString, contact);
		}
		public Vector3 convertToNodeSpace(float x, float y)
		{
			return convertToNodeSpace(new Vector3(x, y));
		}
		public Vector3 convertToNodeSpace(Vector3 vector)
		{
			return node.convertToNodeSpace(vector);
		}
		public Vector3 convertToWorldSpace(float x, float y)
		{
			return convertToWorldSpace(new Vector3(x, y));
		}
		public Vector3 convertToWorldSpace(Vector3 vector)
		{
			return node.convertToWorldSpace(vector);
		}
		
		public static string CompleteCreateUnitNodeNotification = "CompleteCreateUnitNodeNotification";
		
		private void OnInitDelegate()
		{
			_delegates0 = new Dictionary<string,Action> ();
			_delegates1 = new Dictionary<string,Action<object>> ();
			_contactDelegates = new Dictionary<string,Action<Contact>> ();
		}
		
		/// <summary>
		/// On a cache miss, DataUtils.getMethod resolves the name against this instance, and the
		/// method is bound as Action&lt;Contact&gt;. The result is cached even when null, so an
		/// unknown name is skipped quietly from then on.
		/// </summary>
		public void	invokeContact(string func, Contact contact)
		{
			Action<Contact> d = null;
			if (_contactDelegates.TryGetValue(func, out d) == false)
			{
				var method = DataUtils.getMethod (this, func, true);
				if (method != null)
				{
					d = (Action<Contact> )Delegate.CreateDelegate(typeof(Action<Contact>), this, method);
				}
				_contactDelegates[func] = d;
			}
			if (d == null)
			{
				return ;
			}
			d(contact);
		}
		
		/// <summary>
		/// Dispatches by argument count. Null or empty ps calls a parameterless method, and exactly
		/// one argument calls an Action&lt;object&gt; method. With two or more arguments nothing is
		/// called and the result is false. True means a method was found and invoked.
		/// </summary>
		public bool invokeMethod(string func, object[] ps = null)
		{
			bool result = false;
			if (ps == null || ps.Length == 0)
			{
				Action d = getDelegate0 (func, ps);
				if (d != null)
				{
					d ();
					result = true;
				}
			}
			else if (ps.Length == 1)
			{
				Action<object> d = getDelegate1 (func, ps);
				if (d != null)
				{
					d (ps[0]);
					result = true;
				}
			}
			
			return result;
		}
		
		Action getDelegate0(string func, object[] ps)
		{
			return getDelegate<Action> (func, ps, _delegates0);
		}
		
		Action<object> getDelegate1(string func, object[] ps)
		{
			return getDelegate<Action<object>> (func, ps, _delegates1);
		}
		
		/// <summary>
		/// The cache is keyed only by name. The ps passed on the first lookup decides which method
		/// is resolved and cached for that name, and later calls with other arguments reuse it.
		/// </summary>
		T getDelegate<T>(string func, object[] ps, Dictionary<string, T> delegates) where T : class
		{
			T d = null;
			if (delegates.TryGetValue(func, out d) == false)
			{
				var method = DataUtils.getMethod (this, func, ps);
				if (method != null)
				{
					d = Delegate.CreateDelegate(typeof(T), this, method) as T;
				}
				delegates[func] = d;
			}
			return d;
		}
		
		/// <summary>
		/// The event name is split on '.'. If the first part equals SpineEventType.Sfx, the last
		/// part chooses the action: play sends the second part to addSound, loop goes to
		/// skillManager, and any other value is dropped. Events that are not sfx always go to
		/// skillManager. For a three-part sfx name, the middle part is the sound key.
		/// </summary>
		public virtual void runAnimationEvent(Spine.Event eventObject)
		{
			var key = eventObject.Data.Name;
			var values = key.Split('.');
			var eventName = values[0];
			if (eventName == SpineEventType.Sfx)
			{
				var actionType = values[values.Length - 1];
				if (actionType == SpineEventType.SfxActionPlay)
				{
					soundManager.addSound(values[1]);
					return ;
				}
				else if (actionType == SpineEventType.SfxActionLoop)
				{
					skillManager.runAnimationEvent(eventObject);
					return ;
				}
				return ;
			}
			skillManager.runAnimationEvent(eventObject);
		}

		public void addNextFunc(string func, object parameters = null, bool force = false, int priority = 0)
		{
			addFunc(func, parameters, force, priority, _nextFuncs);
		}
		
		public void addFixNextFunc(string func, object parameters = null, bool force = false, int priority = 0)
		{
			addFunc(func, parameters, force, priority, _fixNextFuncs);
		}
		
		/// <summary>
		/// Returns with no effect when funcs is null, which is the case after OnDestory. A
		/// dictionary argument is wrapped in a list so it becomes a single parameter instead of
		/// being converted as a collection. With force, entries of the same name pile up. Without
		/// it, an existing entry of that name is replaced, parameters and priority included.
		/// </summary>
		public void addFunc(string func, object parameters, bool force, int priority, ExtendList<UnitFunc> funcs)
		{
			if (funcs == null)
			{
				return;
			}
			if (parameters != null && parameters is Dictionary<string, object>)
			{
				parameters = new List<object>() { parameters };
			}
			var unitFunc = new UnitFunc();
			unitFunc.func = func;
			if (parameters != null)
			{
				unitFunc.parameters = ObjectConvert.toList(parameters);
			}
			unitFunc.priority = priority;
			if (force)
			{
				funcs.Add(unitFunc);
				sortFuncs(funcs);
				return ;
			}
			var index = funcs.FindIndex(s => s.func == func);
			if (IntConvert.isNotFound(index))
			{
				funcs.Add(unitFunc);
			}
			else
			{
				funcs[index] = unitFunc;
			}
			sortFuncs(funcs);
		}
		
		/// <summary>
		/// Sorts by ascending priority, so lower numbers run first. Equal priorities compare as 0,
		/// so their relative order depends on the sort that ExtendList uses.
		/// </summary>
		public void sortFuncs(ExtendList<UnitFunc> funcs)
		{
			if (funcs.Count < 2)
			{
				return;
			}
			funcs.Sort((x, y) => {
				var xPriority = x.priority;
				var yPriority = y.priority;
				if (xPriority == yPriority)
				{
					return 0;
				}
				return xPriority.CompareTo(yPriority);
			});
		}
		
		public void runNextFuncs()
		{
			runFuncs(_nextFuncs);
		}
		
		public void runFixNextFuncs()
		{
			runFuncs(_fixNextFuncs);
		}
		
		/// <summary>
		/// Iterates over a ToArray snapshot, so calls made during the run can add to funcs safely.
		/// runFunc marks every snapshot entry, and RemoveAll then drops them. Entries added or
		/// replaced during the run are not marked, so they wait for the next run.
		/// </summary>
		public void runFuncs(ExtendList<UnitFunc> funcs)
		{
			if (funcs.Count == 0)
			{
				return;
			}
			foreach (var unitFunc in funcs.ToArray)
			{
				runFunc(unitFunc);
			}
			funcs.RemoveAll(x => x.deleteLater);
		}
		
		/// <summary>
		/// The entry is marked before it is invoked, so it is removed even if no method matches.
		/// invokeMethod only calls methods for zero or one parameter, so an entry with more
		/// parameters is dropped without running.
		/// </summary>
		public void runFunc(UnitFunc unitFunc)
		{
			unitFunc.deleteLater = true;
			//必须赋值父类类型的数组，直接赋值子类型会有问题
			object [] ps = null;
			var funcParams = unitFunc.parameters;
			if (funcParams != null)
			{
				ps = new object[funcParams.Count];
				for (int i = 0; i < funcParams.Count; ++i)
				{
					ps[i] = funcParams[i];
				}
			}
			
			invokeMethod(unitFunc.func, ps);
		}
		
		/// <summary>
		/// Computes 90 - angle * rate. For angle 30 this gives 60 with rate 1 and 120 with rate -1.
		/// The overloads below take rate from the sign of scaleX, so mirrored units get mirrored
		/// angles.
		/// </summary>
		public float getAngleByStraightUp(float angle, float rate)
		{
			return angle * rate * (-1.0f) + 90.0f;
		}
		
		public float getAngleByStraightUp(float angle)
		{
			var scaleX = this.scaleX;
			return getAngleByStraightUp(angle, Mathf.Abs(scaleX) / scaleX);
		}
		
		/// <summary>
		/// Same angle as getAngleByStraightUp, converted with toRadian.
		/// </summary>
		public float getRadianByStraightUp(float angle, float rate)
		{
			var upAngle = getAngleByStraightUp(angle, rate);
			return upAngle.toRadian();
		}
		
		public float getRadianByStraightUp(float angle)
		{
			var scaleX = this.scaleX;
			return getRadianByStraightUp(angle, Mathf.Abs(scaleX) / scaleX);
		}
		
		public float getAngleByEnemy(Unit enemy)
		{
			return getAngleByEnemyCenter(enemy.damageCenter);
		}
		
		/// <summary>
		/// Measures the angle from the straight-up direction at bodyCenter to pVec, then converts
		/// it with the same 90 - angle form as getAngleByStraightUp.
		/// </summary>
		public float getAngleByEnemyCenter(Vector3 pVec)
		{
			var scaleX = this.scaleX;

			var point = bodyCenter;
			var radian = Vector3Convert.radian (point, Mathf.Cos (FC.PI_2), Mathf.Sin (FC.PI_2), pVec);
			var angle = radian.toAngle ();

			// The result is flipped by the sign of scaleX, so mirrored units get mirrored angles.
			var result = (90.0f - angle) * (-1.0f) * (scaleX / Mathf.Abs(scaleX));

			return result;
		}

		/// <summary>
		/// valueType defaults to IC.Type. Only FC.Type treats x and y as fractions of the battle
		/// spaceBox. Any other value returns them as absolute coordinates converted with toMP.
		/// </summary>
		public Vector3 getRoomLocationVec(Dictionary<string, object> loc, bool available = false)
		{
			var x = loc.floatValue("x", 0.0f);
			var y = loc.floatValue("y", 0.0f);
			
			var valueType = getValueType(loc);
			if (StringConvert.equals(valueType, FC.Type))
			{
				return getRoomVec(x, y, available);
			}
			return new Vector3(x.toMP(), y.toMP());
		}
		
		public Vector3 getRoomVec(float x, float y, bool available = false)
		{
			var spaceBox = ((BattleData)baseNode.baseData).spaceBox;
			return getVec(x, y, available, spaceBox);
		}
		
		/// <summary>
		/// Clamps vec so the collision box stays inside spaceBox. With box x 0, width 10 and size.x
		/// 2, x is kept within [1, 9]. If size is wider than the box, the outer Max wins and x
		/// lands on the lower bound.
		/// </summary>
		public virtual Vector3 getRoomAvailableVec(Vector3 vec)
		{
			var spaceBox = ((BattleData)baseNode.baseData).spaceBox;
			var size = collisionSize;
			var _x = Mathf.Max(Mathf.Min(vec.x, spaceBox.x + spaceBox.width - size.x * 0.5f), spaceBox.x + size.x * 0.5f);
			var _y = Mathf.Max(Mathf.Min(vec.y, spaceBox.y + spaceBox.height - size.y * 0.5f), spaceBox.y + size.y * 0.5f);

			return new Vector3(_x, _y, 0.0f);
		}

		/// <summary>
		/// For IC.Type (the default), the absolute value is converted with toMP and turned into a
		/// fraction of box, so both cases reach getVec as fractions. With box.x 100, width 200 and
		/// x.toMP() 150, the fraction is 0.25 and getVec maps it back to 150, clamped if available
		/// is true.
		/// </summary>
		public Vector3 getActivateLocationVec(Dictionary<string, object> loc, bool available, Rect box)
		{
			var x = loc.floatValue("x", 0.0f);
			var y = loc.floatValue("y", 0.0f);
			
			var valueType = getValueType(loc);
			if (StringConvert.equals(valueType, IC.Type))
			{
				x = (x.toMP() - box.x) / box.width;
				y = (y.toMP() - box.y) / box.height;
			}
			return getVec(x, y, available, box);
		}
		
		/// <summary>
		/// Maps the fractions x and y into box. x 0.5 in a box with x 0 and width 10 gives 5.
		/// available then clamps the point so half the collision size fits on each side.
		/// </summary>
		public Vector3 getVec(float x, float y, bool available, Rect box)
		{
			var _x = box.x + box.width * x;
			var _y = box.y + box.height * y;
			if (available)
			{
				var size = collisionSize;
				_x = Mathf.Max(Mathf.Min(_x, box.x + box.width - size.x * 0.5f), box.x + size.x * 0.5f);
				_y = Mathf.Max(Mathf.Min(_y, box.y + box.height - size.y * 0.5f), box.y + size.y * 0.5f);
			}
			
			return new Vector3(_x, _y);
		}
		
		/// <summary>
		/// Each curve's "location" entries are resolved as room locations without clamping.
		/// relative offsets them by bodyCenter as read once at the start. The points are stored
		/// under "vs" in the dictionary returned by copy().
		/// </summary>
		public List<Dictionary<string, object>> getBezierCurveLocations(List<object> curvesObj, bool relative = false)
		{
			var objCenter = bodyCenter;
			var result = new List<Dictionary<string, object>>();
			foreach (var entry in curvesObj)
			{
				var curveConfig = (Dictionary<string, object>)entry;
				var curve = curveConfig.copy();
				var vecs = new List<Vector3>();
				var locations = curve.listValue("location", null);
				foreach (Dictionary<string, object> location in locations)
				{
					var vec = getRoomLocationVec(location, false);
					if (relative)
					{
						vec += objCenter;
					}
					vecs.Add(vec);
				}
				curve["vs"] = vecs;
				result.Add(curve);
			}
			return result;
		}
		
		public string getValueType(Dictionary<string, object> loc)
		{
			var type = loc.stringValue("valueType", IC.Type);
			return type;
		}
		
		/// <summary>
		/// Rect is a value type, so spaceBox itself is unchanged. With spaceBox (0, 0, 100, 50) and
		/// size (4, 2), the result is (-4, -2, 106, 53). It reaches one full size past the left and
		/// bottom edges and half a size past the right and top edges.
		/// </summary>
		public virtual Rect getLeaveBox()
		{
			var collisionSize = this.collisionSize;
			var box = ((BattleData)baseNode.baseData).spaceBox;
			box.x -= collisionSize.x;
			box.y -= collisionSize.y;
			box.width += collisionSize.x * 1.5f;
			box.height += collisionSize.y * 1.5f;
			
			return box;
		}
		
		public virtual Vector2 collisionSize
		{
			get { return _collisionSize; }
			set { _collisionSize = value; }
		}
		
		/// <summary>
		/// Maps the centre of the Director view size into baseNode space.
		/// </summary>
		public Vector3 getScreenCenterPos()
		{
			var size = SingletonData<Director>.Instance.viewSize;
			return baseNode.convertToNodeSpace(size * 0.5f);
		}
		
		//为BOSS单位预留，用来设置animate body的中心点
		public virtual Vector3 getAnimateBodyCenter()
		{
			return position;
		}
		
		/// <summary>
		/// Returns the top of the collision box above the animate body centre, at half its height.
		/// </summary>
		public virtual Vector3 getAnimateBodyHead()
		{
			var size = collisionSize;
			var center = getAnimateBodyCenter();
			return new Vector3(center.x, center.y + size.y * 0.5f, center.z);
		}
		
		public virtual Unit skillTargetGetUnit ()
		{
			return this;
		}
		
		/// <summary>
		/// With baseValue 100, rate 2, kill 50, maxLives 200 and UnitSuicideHealth 50, rate_ is
		/// 0.25 and the result is 100 * 0.75 * 2 = 150. With UnitSuicideHealth 0, the kill bonus is
		/// added: (100 + 50) * 2 = 300. Without relyHealth, or with maxLives at zero, only
		/// baseValue * rate is returned.
		/// </summary>
		public float getScore(BossStageScoreObject scoreObj)
		{
			var baseValue = scoreObj.baseValue;
			var rate = scoreObj.rate;
			var kill = scoreObj.kill;
			var relyHealth = scoreObj.relyHealth;
			
			var result = baseValue;
			if (relyHealth && !maxLives.isZero())
			{
				var rate_ = otherData.UnitSuicideHealth / maxLives;
				
				result *= 1.0f - rate_;
				
				if (rate_.isZero())
				{
					result += kill;
				}
			}
			
			result *= rate;
			
			return result;
		}
		
		/// <summary>
		/// setBodyVelocity stores velocities after toMP, and this getter reads them back through
		/// toDP.
		/// </summary>
		public virtual Vector2 getBodyVelocity()
		{
			return velocity.toDP();
		}
		
		public virtual Vector2 getBodyCollisionSize()
		{
			return contentSize;
		}
		
		/// <summary>
		/// A constant offset in degrees that fixAngle adds to the node rotation. Awake resets it to
		/// 0.
		/// </summary>
		public float fixRotation
		{
			get;
			protected set;
		}
		
		public float fixRadian
		{
			get { return fixRotation.toRadian(); }
		}
		
		public virtual void hurt(float change)
		{
		}
		
		public virtual void hurt(float change, Unit triggerUnit)
		{
		}
		
		public virtual bool hurtWithObj(HurtObj obj)
		{
			return true;
		}
		
		public virtual void cure(float change)
		{
		}
		
		public virtual bool cureWithObj(CureObj obj)
		{
			return true;
		}
		
		public virtual void gridLocusStartMove()
		{
			
		}
		
		/// <summary>
		/// Missing keys are read through the objectValue, intValue, floatValue, boolValue and
		/// stringValue helpers with their own defaults.
		/// </summary>
		public void setOtherInfo(string key, object value)
		{
			_otherInfo[key] = value;
		}
		
		public object getOtherInfo(string key)
		{
			return _otherInfo.objectValue(key);
		}
		
		public int getIntFromOtherInfo(string key)
		{
			return _otherInfo.intValue(key);
		}
		
		public float getFloatFromOtherInfo(string key)
		{
			return _otherInfo.floatValue(key);
		}
		
		public bool getBoolFromOtherInfo(string key)
		{
			return _otherInfo.boolValue(key);
		}
		
		public string getStringFromOtherInfo(string key, string defaultValue = null)
		{
			return _otherInfo.stringValue(key, defaultValue);
		}
		
		/// <summary>
		/// Checks for the key first, so removing an absent key does nothing.
		/// </summary>
		public void removeOtherInfo(string key)
		{
			if (!_otherInfo.ContainsKey(key))
			{
				return;
			}
			_otherInfo.Remove(key);
		}
		
		public virtual void setBodyPosition(Vector3 position)
		{
			this.position = position;
		}
		
		public virtual void resetBodyPosition(Vector3 position)
		{
			setBodyPosition(position);
		}
		
		public virtual void resetRadian(float radian)
		{
			
		}
		
		/// <summary>
		/// Copies the unit's visible flag onto whichever of sa and sr is set.
		/// </summary>
		public void setVisible()
		{
			if (sa != null)
			{
				sa.visible = this.visible;
			}
			if (sr != null)
			{
				sr.visible = this.visible;
			}
		}
		
		void setBodyVelocity(Vector2 vel)
		{
			velocity = vel.toMP();
		}
		
		void setBodyVelocity(float x, float y)
		{
			velocity = new Vector2( x.toMP(), y.toMP() );
		}
		
		/// <summary>
		/// Creates the SkillInterval by class name through DataUtils and initializes it with
		/// config. A "tag" entry in config, if present, overrides the tag before the skill is
		/// added.
		/// </summary>
		public void triggerGroupSkill(string className, Dictionary<string, object> config)
		{
			var skill = SingletonData<DataUtils>.Instance.getObject<SkillInterval>(className);
			skill.initialize(config);
			
			object tag = null;
			if (config.TryGetValue("tag", out tag))
			{
				skill.tag = ObjectConvert.toString(tag);
			}
			skillManager.addSkill(skill);
		}
		
		/// <summary>
		/// Gives the single object parameter that invokeMethod dispatches as Action&lt;object&gt;,
		/// so queued functions can reach triggerSkillInterval by name.
		/// </summary>
		public void triggerSkillIntervalByObject(object o)
		{
			triggerSkillInterval(o as TriggerSkillParamsObject);
		}
		
		public void triggerSkillInterval(TriggerSkillParamsObject pObj)
		{
			skillManager.triggerSkillInterval(pObj.className, pObj.tag, pObj.needReset, pObj.parameters, pObj.order, pObj.needRemove);
		}
		
		public void triggerSkillInterval(string t, string tag, bool needReset = false, Dictionary<string, object> parameters = null)
		{
			skillManager.triggerSkillInterval(t, tag, needReset, parameters);
		}
		
		public void removeSkillByObject(object o)
		{
			removeSkillByTag(o as string);
		}
		
		public void removeSkillByTag(string tag)
		{
			skillManager.removeSkillByTag(tag);
		}
		
		/// <summary>
		/// Queued with force, so several triggers added in the same frame all run. They run in the
		/// next update, after skillManager.update.
		/// </summary>
		public void triggerFixNextFuncSkill(TriggerSkillParamsObject parameters)
		{
			addFixNextFunc("triggerSkillIntervalByObject", new List<object>() { parameters }, true, 0);
		}
		
		/// <summary>
		/// Also forced, so a removal is queued even when another removeSkillByObject entry is
		/// already waiting.
		/// </summary>
		public void removeFixNextFuncSkill(string tag)
		{
			addFixNextFunc("removeSkillByObject", new List<object>() { tag }, true);
		}
		
		/// <summary>
		/// Builds the nested config {effectConfig: [{effects: [{key}]}]} for the single effect key.
		/// </summary>
		public void triggerSkillEffectDisplay(string key)
		{
			var effect = new Dictionary<string, object>() {
				{ "key", key },
			};
			var effects = new List<object>() { effect };
			var effectGroup = new Dictionary<string, object>() {
				{ "effects", effects },
			};
			var effectConfig = new List<object>() { effectGroup };
			var displayParams = new Dictionary<string, object>() {
				{ "effectConfig", effectConfig },
			};
			triggerSkillEffectDisplay(displayParams);
		}
		
		/// <summary>
		/// The tag defaults to CommonDefine.Skill unless parameters carries "tag".
		/// </summary>
		public void triggerSkillEffectDisplay(Dictionary<string, object> parameters)
		{
			var tag = parameters.stringValue("tag", CommonDefine.Skill);
			triggerSkillInterval("SkillEffectDisplay", tag, false, parameters); 
		}
		
		public void triggerElectricDisplay(Dictionary<string, object> parameters = null)
		{
			triggerSkillInterval("ElectricDisplay", CommonDefine.Skill, false, parameters);
		}
		
		public void triggerElectricStayDisplay()
		{
			triggerSkillInterval("ElectricStayDisplay", CommonDefine.Skill, false, null);
		}
		
		public void triggerElectricShockDisplay()
		{
			triggerSkillInterval("ElectricShockDisplay", CommonDefine.Skill, false, null);
		}
		
		public void triggerSurvive(float duration)
		{
			triggerSurvive(new Dictionary<string, object>() {
				{ "duration", duration },
			} );
		}
		
		/// <summary>
		/// Passes needReset true under the CommonDefine.Survive tag.
		/// </summary>
		public void triggerSurvive(Dictionary<string, object> parameters)
		{
			triggerSkillInterval("Survive", CommonDefine.Survive, true, parameters);
		}
		
		/// <summary>
		/// If a Dot skill already exists, it is reset with the new parameters instead of a second
		/// one being added. The cast requires the tagged skill to be a SkillInterval.
		/// </summary>
		public void triggerDot(Dictionary<string, object> parameters)
		{
			var skill = (SkillInterval)skillManager.getSkillByTag(CommonDefine.Dot);
			if (skill != null)
			{
				skill.resetElapsed(parameters);
				return ;
			}
			triggerSkillInterval("Dot", CommonDefine.Dot, true, parameters);
		}
		
		/// <summary>
		/// Always removes the current locus skill first, so null parameters or a null locusType
		/// just clear it.
		/// </summary>
		public void triggerLocus(Dictionary<string, object> parameters, string locusType)
		{
			skillManager.removeSkillByTag(CommonDefine.Locus);
			if (parameters == null || locusType == null)
			{
				return;
			}
			
			triggerSkillInterval(locusType, CommonDefine.Locus, false, parameters);
		}
		
		/// <summary>
		/// order int.MaxValue is passed on to skillManager.triggerSkillInterval. locusBegin clears
		/// UnitLocusOver right away, while the skill itself starts only when the fix queue next
		/// runs.
		/// </summary>
		public void triggerFixNextFuncLocus(Dictionary<string, object> parameters, string locusType, bool needReset = false, string tag = "Locus", bool needRemove = false, bool locusBegin = false)
		{
			var skillParams = new TriggerSkillParamsObject();
			skillParams.className = locusType;
			skillParams.tag = tag;
			skillParams.needReset = needReset;
			skillParams.needRemove = needRemove;
			skillParams.parameters = parameters;
			skillParams.order = int.MaxValue;
			
			triggerFixNextFuncSkill(skillParams);
			if (locusBegin)
			{
				otherData.UnitLocusOver = false;
			}
		}
		
		public void removeFixNextFuncLocus()
		{
			removeFixNextFuncSkill(CommonDefine.Locus);
		}
		
		/// <summary>
		/// The parameters are passed to the SuicideControl skill through the fix queue.
		/// </summary>
		public void triggerSuicideControl(Dictionary<string, object> parameters = null)
		{
			var pObj = new TriggerSkillParamsObject();
			pObj.className = "SuicideControl";
			pObj.tag = CommonDefine.SuicideControl;
			pObj.parameters = parameters;
			triggerFixNextFuncSkill(pObj);
		}
		
		/// <summary>
		/// Spawns the enemies listed in the extra config for "waveId" and returns early if there is
		/// none. Each template is copied, and its activate dictionary is copied or created, before
		/// a position is written. With "points", position i uses points[i % points.Count], so the
		/// points repeat in a cycle. Otherwise the enemies are spaced evenly on a circle of radius
		/// range around damageCenter, starting at startAngle, with a step of FC.PIX2 / count. With
		/// a nonzero healthRate, each unitData is copied again with originHealth = maxLives *
		/// healthRate and additionHealth 0.
		/// </summary>
		public void splitMinion(Dictionary<string, object> config)
		{
			var center = damageCenter;
			var suicideHealthRate = config.floatValue("healthRate", 0.0f);
			var suicideHealth = maxLives * suicideHealthRate;
			var points = config.listValue<Vector3>("points", null);
			var range = config.floatValue("range", 0.0f);
			var angle = config.floatValue("startAngle", 0.0f).toRadian();
			var datas = (BattleData)baseNode.baseData;
			var cfgKey = config.stringValue("waveId", null);
			var extraConfig = datas.bossTeamData.getExtraConfig(cfgKey);
			if (extraConfig == null)
			{
				return;
			}
			var enemies = extraConfig["enemy"].toList<Dictionary<string, object>>();
			var count = enemies.Count;
			var _enemies = new List<Dictionary<string, object>>();
			for (var i = 0; i < count; ++ i)
			{
				var enemy = enemies[i].copy();
				_enemies.Add(enemy) ;
				float x = 0.0f, y = 0.0f;
				if (points != null)
				{
					var vec = points[i % points.Count];
					x = vec.x;
					y = vec.y;
				}
				else
				{
					var minionAngle = angle + i * FC.PIX2 / count;
					x = center.x + range * Mathf.Cos(minionAngle);
					y = center.y + range * Mathf.Sin(minionAngle);
				}
				
				Dictionary<string, object> activate = null;
				if (!enemy.ContainsKey("activate"))
				{
					activate = new Dictionary<string, object>();
				}
				else
				{
					activate = enemy["activate"].toDictionary();
					activate = activate.copy();
				}
				activate["location"] = new Dictionary<string, object>() {
					{ "x", x },
					{ "y", y },
				};
				if (config.ContainsKey("activateDelay"))
				{
					activate["delay"] = config["activateDelay"].toFloat();
				}
				enemy["activate"] = activate;
				
				var unitData = (enemy["unitData"] as BossUnitData).copy() as BossUnitData;
				unitData.activateObj = new BossActivateObject(enemy);
				enemy["unitData"] = unitData;
				
				if (!suicideHealth.isZero())
				{
					var scaledData = (enemy["unitData"] as BossUnitData).copy() as BossUnitData;
					scaledData.originHealth = suicideHealth;
					scaledData.additionHealth = 0f;
					scaledData.health = scaledData.maxHealth;
					enemy["unitData"] = scaledData;
				}
				
			}
			// The copied enemy list replaces the list inside the config object that getExtraConfig
			// returned.
			extraConfig["enemy"] = _enemies;
			ruleMgr.createBoss(new Dictionary<string, object>() {
				{ "config", extraConfig },
			});
		}
		
		/// <summary>
		/// Static templates for value configs. The first scales "attackAttribute" by 1, and the
		/// second is a constant of int.MaxValue.
		/// </summary>
		public static Dictionary<string, object> getNumberObject()
		{
			var d = new Dictionary<string, object>() {
				{ "calculation",  new List<object>() { "attackAttribute" } },
				{ "ratioValue",  1 },
			};
			return d;
		}
		
		public static Dictionary<string, object> getMaxConstantNumberObject()
		{
			var d = new Dictionary<string, object>() {
				{ "calculation",  new List<object>() { UnitLivesObject.SkillNumberConstant } },
				{ "baseValue",  int.MaxValue },
			};
			return d;
		}
		
		public virtual void updateLinearVelocity(Vector2 speed)
		{
			setBodyVelocity(speed);
		}
		
		/// <summary>
		/// Polar to Cartesian. speed 10 at radian 0 gives (10, 0), and at radian PI/2 gives (0, 10)
		/// up to rounding. The value is then stored through setBodyVelocity.
		/// </summary>
		public virtual void updateLinearVelocity(float speed, float radian)
		{
			var x = Mathf.Cos(radian) * speed;
			var y = Mathf.Sin(radian) * speed;
			setBodyVelocity(x, y);
		}
		
		/// <summary>
		/// Aims from bodyCenter toward targetVec at the given speed.
		/// </summary>
		public virtual void updateLinearVelocity(float speed, Vector3 targetVec)
		{
			var radian = Vector3Convert.radian (bodyCenter, targetVec);
			var x = Mathf.Cos(radian) * speed;
			var y = Mathf.Sin(radian) * speed;
			setBodyVelocity(x, y);
		}
		
		public virtual void removeLinearVelocity()
		{
			updateLinearVelocity(Vector2.zero);
		}
		
		/// <summary>
		/// With deleteAll false, appended colliders survive and stay in appendcolliderTable, but
		/// colliderTable is still emptied, so they are no longer listed there. The
		/// needUpdateFixture setter uses that mode before it rebuilds the skeleton parts.
		/// </summary>
		public virtual void destroyAllFixtures(bool deleteAll = true)
		{
			var et = colliderTable.GetEnumerator();
			var continued = true;
			while (continued)
			{
				continued = et.MoveNext();
				
				if (continued)
				{
					var collider = et.Current.Key;
					
					var needDelete = true;
					if (!deleteAll)
					{
						needDelete = !appendcolliderTable.Contains(collider);
					}
					
					if (needDelete)
					{
						UnityEngine.Object.DestroyImmediate(collider);
					}
				}
			}
			
			colliderTable.Clear();
			
			if (deleteAll)
			{
				appendcolliderTable.Clear();
			}
			
		}
		
		public virtual void forceDestroyAllFixtures ()
		{
			var et = colliderTable.GetEnumerator ();
			var continued = true;
			while (continued) {
				continued = et.MoveNext ();
				if (continued) {
					UnityEngine.Object.DestroyImmediate (et.Current.Key);
				}
			}
			colliderTable.Clear ();
			appendcolliderTable.Clear ();
		}
		
		/// <summary>
		/// keys filters by the userData string stored for each collider. Null keys change every
		/// collider.
		/// </summary>
		public void updateFixturesSensor(bool sensor, List<string> keys = null)
		{
			var et = colliderTable.GetEnumerator();
			var continued = true;
			while (continued)
			{
				continued = et.MoveNext();
				
				if (continued)
				{
					var collider = et.Current.Key;
					var key = et.Current.Value;
					
					if (keys == null || keys.Contains(key))
					{
						collider.isTrigger = sensor;
					}
				}
			}
		}
		
		/// <summary>
		/// speed is treated as radians and converted with toAngle before it reaches the body.
		/// </summary>
		public virtual void updateAngularVelocity(float speed)
		{
			angularVelocity = speed.toAngle();
		}
		
		public virtual void removeAngularVelocity()
		{
			updateAngularVelocity(0.0f);
		}
		
		public virtual void updateScaleX(float scaleRate)
		{
			updateScaleX(scaleRate, node);
		}
		
		/// <summary>
		/// Keeps the magnitude and applies scaleRate as a sign or factor. scaleX -2 with rate 1
		/// becomes 2, and 2 with rate -1 becomes -2.
		/// </summary>
		public virtual void updateScaleX(float scaleRate, CCNode node)
		{
			var nodeScaleX = node.scaleX;
			nodeScaleX = scaleRate * Mathf.Abs (nodeScaleX);
			node.scaleX = nodeScaleX;
		}
		
		public virtual void updateScaleY(float scaleRate)
		{
			var nodeScaleY = node.scaleY;
			nodeScaleY = scaleRate * Mathf.Abs (nodeScaleY);
			node.scaleY = nodeScaleY;
		}
		
		public virtual void updateScaleXByLinearVelocity()
		{
			updateScaleXByLinearVelocity(Mathf.Epsilon);
		}
		
		/// <summary>
		/// Faces the node along the x direction of motion. vx -3 gives updateScaleX(-1). With the
		/// default threshold of Mathf.Epsilon, any nonzero vx flips the node, and vx 0 leaves it as
		/// it is.
		/// </summary>
		public virtual void updateScaleXByLinearVelocity(float rate)
		{
			var vec = velocity;
			var vecX = Mathf.Abs(vec.x);
			if (vecX > rate)
			{
				updateScaleX(vec.x / vecX);
			}
		}
		
		/// <summary>
		/// Multiplies path 0 of every PolygonCollider2D by scale relative to its current points,
		/// while the node scale is set to scale as an absolute value.
		/// </summary>
		public virtual void updateScaleByScale(float scale)
		{
			var cb = collisionSize;
			var colliders = new List<PolygonCollider2D>();
			gameObject.GetComponents<PolygonCollider2D>(colliders);
			foreach (var collider in colliders)
			{
				var points = collider.GetPath(0);
				var parameter = new Vector2[points.Length];
				int index = 0;
				foreach (var v in points)
				{
					parameter[index] = v * scale;
					++ index;
				}
				collider.SetPath(0, parameter);
			}
			this.scale = scale;
		}
		
		public virtual void dropOutScore(float score)
		{
			dropOutScore(score, true, 0.0f, true, 1);
		}
		
		/// <summary>
		/// statMgr.StatGetScore runs first. A value of zero or less stops there when ignoreZero is
		/// set, and anime false stops before any ScoreShowNode is posted.
		/// </summary>
		public virtual void dropOutScore(float score, bool anime, float delay, bool ignoreZero, int level)
		{
			var value = statMgr.StatGetScore(score);
			if (value <= 0.0f && ignoreZero)
			{
				return;
			}
			if (!anime)
			{
				return;
			}
			var scoreNode = new ScoreShowNode();
			scoreNode.baseNode = baseNode;
			scoreNode.delay = delay;
			scoreNode.unit = this;
			scoreNode.level = level;
			scoreNode.score = ObjectConvert.toInt(value);
			noticeCenter.Post(ScoreRule.BattleSpaceAddScoreNodeNotification, null, scoreNode, false);
		}

		/// <summary>
		/// With maxLives 100, writing 150 stores 100 and writing -5 stores 0. Changing maxLives
		/// later does not clamp the stored value again.
		/// </summary>
		public virtual float currentLives
		{
			get { return _currentLives; }
			set { _currentLives = Mathf.Min(Mathf.Max(0.0f, value), maxLives); }
		}
		public virtual float maxLives
		{
			get { return _maxLives; }
			set { _maxLives = value; }
		}
		
		public Dictionary<string, object> config
		{
			get { return _config; }
		}

		/// <summary>
		/// Maps each collider to the userData string it was created with. appendcolliderTable lists
		/// the colliders that destroyAllFixtures(false) keeps.
		/// </summary>
		public Dictionary<Collider2D, string> colliderTable
		{
			get;
			private set;
		}
		
		public ExtendList<Collider2D> appendcolliderTable
		{
			get;
			private set;
		}

		public NotificationCenter noticeCenter
		{
			get {
				var node = (BattleNode)baseNode;
				return node.noticeCenter;
			}
		}
		
		public BattleCacheManager cacheMgr
		{
			get {
				var battleScene = (BattleScene)baseNode.baseScene;
				var cacheMgr = battleScene.cacheMgr;
				return cacheMgr;
			}
		}

		/// <summary>
		/// Keeps bodyExist and node.attachBody in step. Setting null clears both.
		/// </summary>
		public virtual Rigidbody2D body
		{
			get { return _body; }
			set { _body = value; bodyExist = _body != null; node.attachBody = _body; }
		}

		public GameObject gameObject
		{
			get { return nodeExist ? node.gameObject : null; }
		}
		
		public virtual bool waitingDelete
		{
			get { return prepareDelete || deleteLater; }
		}
		
		public BattleStatisticsManager statMgr
		{
			get {
				var node = (BattleNode)baseNode;
				return node.statMgr;
			}
		}
		
		public virtual UnitLayer originLayer
		{
			get { return UnitLayer.ControlBody;  }
		}
		
		public UnitLayer currentLayer
		{
			get
			{
				return _currentLayer;
			}
			// The layer is written to the GameObject only while the unit is visible. Hidden units
			// stay on the ControlBody layer until updateLayer runs.
			set
			{
				_currentLayer = value;
				if (_visible && nodeExist)
				{
					gameObject.layer = (int)_currentLayer;
				}
			}
		}
		
		public virtual string unitType
		{
			get { return "Unit"; }
		}

		protected virtual bool sensor
		{
			get { return true; }
		}
		
		/// <summary>
		/// The base getter always reports Static, whatever the body's actual type. createBody reads
		/// this getter, so subclasses that need a dynamic body override it. The setter only changes
		/// an existing body.
		/// </summary>
		public virtual RigidbodyType2D bodyType
		{
			get { return RigidbodyType2D.Static; }
			set
			{
				if (bodyExist)
				{
					body.bodyType = value;
				}
			}
		}

		public INode parent
		{
			get	{ return node.parent; }
		}
		
		/// <summary>
		/// Every write pushes the scaled value to the node. Reads return the unscaled value.
		/// </summary>
		protected Vector2 velocity
		{
			get { return _velocity; }
			set
			{
				_velocity = value;
				if (nodeExist)
				{
					node.velocity = _velocity * _speedMutiple;
				}
			}
		}
		
		/// <summary>
		/// On non-static bodies, rotation is frozen exactly when the angular velocity is zero, so
		/// spinning units can rotate and still units cannot.
		/// </summary>
		protected float angularVelocity
		{
			get { return _angularVelocity; }
			set
			{
				_angularVelocity = value;
				if (bodyExist)
				{
					if (body.bodyType != RigidbodyType2D.Static)
					{
						body.freezeRotation = _angularVelocity.isAbsZero();
					}
					body.angularVelocity = _angularVelocity;
				}
			}
		}
		
		public Vector2 centerOfMass
		{
			set
			{
				if (bodyExist)
				{
					body.centerOfMass = value;
				}
			}
		}
		
		/// <summary>
		/// The transform accessors forward to node. Without a node, getters return identity values
		/// and setters do nothing.
		/// </summary>
		public virtual float scale
		{
			get
			{
				if (nodeExist)
				{
					return node.scale;
				}
				else
				{
					return 1.0f;
				}
			}
			set
			{
				if (nodeExist)
				{
					node.scale = value;
				}
			}
		}
		
		public virtual float scaleX
		{
			get
			{
				if (nodeExist)
				{
					return node.scaleX;
				}
				else
				{
					return 1.0f;
				}
			}
			set
			{
				if (nodeExist)
				{
					node.scaleX = value;
				}
			}
		}

		public virtual float scaleY
		{
			get
			{
				if (nodeExist)
				{
					return node.scaleY;
				}
				else
				{
					return 1.0f;
				}
			}
			set
			{
				if (nodeExist)
				{
					node.scaleY = value;
				}
			}
		}

		public virtual float rotation
		{
			get
			{
				if (nodeExist)
				{
					return node.rotation;
				}
				else
				{
					return 0.0f;
				}
			}
			set
			{
				if (nodeExist)
				{
					node.rotation = value;
				}
			}
		}
		
		public virtual float radian
		{
			get
			{
				if (nodeExist)
				{
					return node.radian;
				}
				else
				{
					return 0.0f;
				}
			}
			set
			{
				if (nodeExist)
				{
					node.radian = value;
				}
			}
		}
		
		public virtual Vector3 position
		{
			get
			{
				if (nodeExist)
				{
					return node.position;
				}
				else
				{
					return Vector3.zero;
				}
			}
			set
			{
				if (nodeExist)
				{
					node.position = value;
				}
			}
		}

		public virtual Vector2 contentSize
		{
			get
			{
				if (nodeExist)
				{
					return node.contentSize;
				}
				else
				{
					return Vector2.zero;
				}
			}
		}

		public virtual int zOrder
		{
			get
			{
				if (nodeExist)
				{
					return node.zOrder;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if (nodeExist)
				{
					node.zOrder = value;
				}
			}
		}

		/// <summary>
		/// Writing the current value again does nothing. A change updates the node, the skills'
		/// visibility and the GameObject layer.
		/// </summary>
		public virtual bool visible
		{
			get { return _visible; }
			set
			{
				if (_visible == value)
				{
					return;
				}
				
				_visible = value;
				if (nodeExist)
				{
					node.visible = _visible;
				}
				skillManager.updateVisible(_visible);
				updateLayer();
			}
		}
		
		/// <summary>
		/// The getter returns the product, while the setter takes the base value. Reading opacity
		/// and writing it back therefore folds opacityRate into _opacity. For example, 0.5 with
		/// rate 0.4 reads as 0.2.
		/// </summary>
		public virtual float opacity
		{
			get { return _opacity * _opacityRate; }
			set
			{
				_opacity = value;
				var opa = _opacity * _opacityRate;
				if (nodeExist)
				{
					node.opacity = opa;
				}
				skillManager.updateOpacity(opa);
			}
		}
		
		/// <summary>
		/// Reassigning opacity sends the new product to the node and the skills.
		/// </summary>
		public float opacityRate
		{
			get { return _opacityRate; }
			set
			{
				_opacityRate = value;
				opacity = _opacity;
			}
		}
		
		public SkillManager skillManager
		{
			get;
			private set;
		}

		public virtual bool assailable
		{
			get { return true; }
		}
		
		public SoundManager soundManager
		{
			get { return baseNode.baseScene.soundManager; }
		}
		
		public BattleAnimeManager animeMgr
		{
			get {
				var node = (BattleNode)baseNode;
				return node.animeMgr;
			}
		}
		
		public StageData stageData
		{
			get
			{
				var battleData = (BattleData)baseNode.baseData;
				var stageData = battleData.stageData;
				return stageData;
			}
		}
		
		public FairyGUI.GComponent ui
		{
			get
			{
				var battleNode = (BattleNode)baseNode;
				return battleNode.uiPanel.ui;
			}
		}
		
		public UnitManager unitMgr
		{
			get { return baseNode.unitMgr; }
		}
		
		public SkillBox skillBox
		{
			get
			{
				var battleUI = (BattleUI)baseNode.baseUI;
				return battleUI.skillBox;
			}
		}
		
		public RuleManager ruleMgr
		{
			get {
				var node = (BattleNode)baseNode;
				return node.ruleMgr;
			}
		}
		
		public BattleUI battleUI
		{
			get
			{
				var battleUI = (BattleUI)baseNode.baseUI;
				return battleUI;
			}
		}
		
		public BattleData battleData
		{
			get
			{
				var battleData = (BattleData)baseNode.baseData;
				return battleData;
			}
		}
		
		public BattleNode battleNode
		{
			get
			{
				var battleNode = (BattleNode)baseNode;
				return battleNode;
			}
		}
		
		public virtual Vector3 damageCenter
		{
			get { return position; }
		}
		
		public virtual Vector3 bodyCenter
		{
			get { return position; }
		}
		
		public virtual FixAngleType fixAngleType
		{
			get {return _fixAngleType;}
			set {_fixAngleType = value;}
		}
		
		/// <summary>
		/// true deletes the non-appended colliders and has the skeleton body build its group parts.
		/// false deletes those parts. Both do nothing to fixtures when _skeletonBody is null.
		/// </summary>
		public virtual bool needUpdateFixture
		{
			get
			{
				return _needUpdateFixture;
			}
			set
			{
				_needUpdateFixture = value;
				if (_skeletonBody != null)
				{
					if (_needUpdateFixture)
					{
						destroyAllFixtures(false);
						_skeletonBody.createAllGroupParts();
					}
					else
					{
						_skeletonBody.deleteAllGroupParts();
					}
				}
			}
		}
		
		/// <summary>
		/// Assigning velocity to itself sends the newly scaled velocity to the node.
		/// </summary>
		public virtual float speedMutiple
		{
			get { return _speedMutiple; }
			set
			{
				_speedMutiple = value;
				velocity = velocity;
			}
		}
		
		public virtual Dictionary<string, SkillConfigObject> skillConfigPlist
		{
			get { return SingletonData<DataUtils>.Instance.unitSkillConfig; }
		}

		protected virtual float mass
		{
			get { return UnitMass.Unit; }
		}

		public bool nodeExist
		{
			get;
			private set;
		}
		
		protected virtual string parentName
		{
			get { return null; }
		}
		
		protected virtual int sortingOrder
		{
			get { return 0; }
		}
		
		/// <summary>
		/// Computed on first read and cached until leaveBoxExist is cleared.
		/// </summary>
		public Rect leaveBox
		{
			get
			{
				if (leaveBoxExist)
				{
					return _leaveBox;
				}
				_leaveBox = getLeaveBox();
				leaveBoxExist = true;
				return _leaveBox;
			}
		}
		
		/// <summary>
		/// create runs before baseNode is set, because Awake needs only the node. createNow needs
		/// baseNode, since createNode attaches under it.
		/// </summary>
		public static Unit getUnit(BaseNode baseNode, UnitGroup unitGroup, string className, Dictionary<string, object> userInfo)
		{
			var unit = SingletonData<DataUtils>.Instance.getObject<Unit>(className);
			unit.create();
			unit.baseNode = baseNode;
			unit.group = unitGroup;
			unit.createNow(userInfo);
			return unit;
		}

		/// <summary>
		/// nodeExist must be true before Awake, because the accessors it may reach check it.
		/// </summary>
		public void create()
		{
			node = GameObjectCreate.createByPrefab<UnitNode>(UnitNode.className, unitType);
			node.unit = this;
			
			node.cascadeOpacityEnabled = true;
			nodeExist = true;
			Awake();
		}
		
		/// <summary>
		/// Resets all per-instance state so a unit built by create starts clean. It takes new
		/// pooled lists, a new SkillManager and a new UnitSkeletonBody.
		/// </summary>
		protected virtual void Awake()
		{
			group = UnitGroup.None;
			sourceGroup = group;

			fixRotation = 0;
			_fixAngleType = FixAngleType.None;
			_animeType = UnitAnimeType.Skeleton;
			_currentLayerDirty = true;
			
			skillManager = new SkillManager(skillConfigPlist);
			skillManager.unit = this;
			
			_visible = true;
			_maxLives = 0;
			_currentLives = 0;
			
			colliderTable = new Dictionary<Collider2D, string>();
			appendcolliderTable = SingletonData<DataUtils>.Instance.popCollider2D();
			
			_nextFuncs = SingletonData<DataUtils>.Instance.popUnitFunc();
			_fixNextFuncs = SingletonData<DataUtils>.Instance.popUnitFunc();
			
			OnInitDelegate();
			_otherInfo = new Dictionary<string, object>();
			
			otherData = new UnitOtherData();
			
			_needUpdateFixture = false;
			
			
			_opacityRate = 1.0f;
			_opacity = 1.0f;
			
			_skeletonBody = new UnitSkeletonBody(this);
			
			_needDeleteNode = true;
		}
		
		/// <summary>
		/// Returns the pooled lists and nulls them. After this, addFunc ignores new entries.
		/// </summary>
		protected virtual void OnDestory()
		{
			SingletonData<DataUtils>.Instance.pushUnitFunc(_nextFuncs, true);
			_nextFuncs = null;
			SingletonData<DataUtils>.Instance.pushUnitFunc(_fixNextFuncs, true);
			_fixNextFuncs = null;
			
			SingletonData<DataUtils>.Instance.pushCollider2D(appendcolliderTable, true);
			appendcolliderTable = null;
		}
		
		/// <summary>
		/// Stores parameters as _config before the steps run, so createNode can read "point" from
		/// it.
		/// </summary>
		public virtual void createNow(Dictionary<string, object> parameters)
		{
			_config = parameters;
			
			prepareCreate(); 
			createNode();
			createBody();
			createExtraParts();
		}
		
		protected virtual void prepareCreate()
		{
			
		}
		
		/// <summary>
		/// With parentName null the node goes directly under baseNode. Otherwise it goes under the
		/// named child. "point", if present, must be a Vector3.
		/// </summary>
		protected virtual void createNode()
		{
			var name = parentName;
			var parentNode = name == null ? baseNode : baseNode.getChild( name, false );
			parentNode.addChild(node, sortingOrder);

			var point = _config.objectValue("point");
			if (point != null)
			{
				node.position = (Vector3)point;
			}
			
			if (_animeType == UnitAnimeType.Sprite)
			{
				createSpriteNode();
			}
			else if (_animeType == UnitAnimeType.Skeleton)
			{
				createSkeletonNode();
			}
		}
		
		protected virtual void createSpriteNode()
		{
			
		}
		
		protected virtual void createSkeletonNode()
		{
			
		}
		
		/// <summary>
		/// Skips all of this when a body already exists. updateLayer runs before createFixture, so
		/// the layer is set before the colliders are added.
		/// </summary>
		protected virtual void createBody()
		{
			if (bodyExist)
			{
				return;
			}
			
			body = createBody(gameObject);
			updateLayer();

			createFixture();
		}
		
		/// <summary>
		/// The body has zero gravity and drag, never sleeps, and uses the fixed mass from the mass
		/// property instead of an automatic mass.
		/// </summary>
		protected Rigidbody2D createBody(GameObject go)
		{
			var comp = go.AddComponent<Rigidbody2D>();
			comp.bodyType = bodyType;
			if (comp.bodyType != RigidbodyType2D.Static)
			{
				comp.freezeRotation = true;
			}
			
			// world gravity是 9.81， -9.81就是朝下， 从上层系统来看gravity是dt * dt
			comp.gravityScale = 0;
			comp.sleepMode = RigidbodySleepMode2D.NeverSleep;
			comp.drag = 0;
			comp.angularDrag = 0;
			comp.useAutoMass = false;
			comp.mass = mass;
			
			return comp;
		}

		protected virtual void createExtraParts()
		{
			
		}
		
		protected virtual void createFixture()
		{
			
		}
		
		/// <summary>
		/// The collider takes its trigger flag from sensor. It is recorded in colliderTable under
		/// userData, and with append it is also kept in appendcolliderTable.
		/// </summary>
		public virtual PolygonCollider2D createFixture(PolygonCollider2DShape shape, string userData, GameObject go, bool append = false)
		{
			var collider = go.AddComponent<PolygonCollider2D>();
			collider.isTrigger = sensor;

			collider.SetPath(0, shape.points);
			collider.offset = shape.offset;
			colliderTable[collider] = userData;
			
			if (append)
			{
				appendcolliderTable.Add(collider);
			}
			return collider;
		}
		
		public virtual PolygonCollider2D createFixture(PolygonCollider2DShape shape, string userData = null)
		{
			return createFixture(shape, userData, gameObject, false);
		}
		
		public virtual CircleCollider2D createFixture(CircleCollider2DShape shape, string userData, GameObject go, bool append = false)
		{
			var collider = go.AddComponent<CircleCollider2D>();
			collider.isTrigger = sensor;

			collider.radius = shape.radius;
			colliderTable[collider] = userData;
			
			if (append)
			{
				appendcolliderTable.Add(collider);
			}
			return collider;
		}
		
		public virtual CircleCollider2D createFixture(CircleCollider2DShape shape, string userData = null)
		{
			return createFixture(shape, userData, gameObject, false);
		}
		
		/// <summary>
		/// Only drops the collider from both tables. The component itself is not destroyed here.
		/// </summary>
		public virtual void deleteFixture(Collider2D collider)
		{
			if (colliderTable.ContainsKey(collider))
			{
				colliderTable.Remove(collider);
			}
			
			var index = appendcolliderTable.IndexOf(collider);
			if (!IntConvert.isNotFound(index))
			{
				appendcolliderTable.RemoveAt(index);
			}
		}

		public virtual void fixedUpdate (float dt)
		{

		}
		
		/// <summary>
		/// Returns whether the skeleton body was updated this frame.
		/// </summary>
		public virtual bool lateUpdateFixture(float dt)
		{
			if (_needUpdateFixture)
			{
				_skeletonBody.update(dt);
				return true;
			}
			
			return false;
		}
	
		/// <summary>
		/// Queued functions run on both sides of the skill update. Calls queued through the fix
		/// queue during skillManager.update still run in this same frame.
		/// </summary>
		public virtual void update (float dt)
		{
			runNextFuncs();
			skillManager.update(dt);
			runFixNextFuncs();
		}
		
		public virtual void midUpdate(float dt)
		{
			skillManager.midUpdate(dt);
			actualUpdatePosition (dt);
			actualUpdateRotation (dt);
		}
		
		void actualUpdatePosition(float dt)
		{

		}
		
		void actualUpdateRotation(float dt)
		{

		}

		public virtual void lateUpdate(float dt)
		{
			lateUpdateFixture(dt);
		}
		
		/// <summary>
		/// Marks prepareDelete and then tears down at once.
		/// </summary>
		public void deleteByUpdate()
		{
			presolveDelete();
			deleteNow();
		}
		
		/// <summary>
		/// While hidden, the GameObject sits on the ControlBody layer, and currentLayer keeps the
		/// layer to restore.
		/// </summary>
		protected virtual void updateLayer()
		{
			if (_currentLayerDirty)
			{
				currentLayer = originLayer;
				_currentLayerDirty = false;
			}
			if (!nodeExist)
			{
				return ;
			}
			// Invisible units are moved to the ControlBody layer. The remembered layer is restored when
			// they become visible.
			gameObject.layer = _visible ? (int)currentLayer : (int)UnitLayer.ControlBody;
		}
		
		protected virtual void presolveDelete() 
		{
			prepareDelete = true;
		}

		protected virtual void deleteExtraParts()
		{
			skillManager.stop();
			_otherInfo.Clear();
			
			otherData.clear();
		}
		
		/// <summary>
		/// The links to the unit and the skeleton are cleared first. With _needDeleteNode false,
		/// the node is left in the scene graph.
		/// </summary>
		protected virtual void deleteNode()
		{
			node.name = UnitNode.className;
			node.unit = null;
			nodeExist = false;
			sa = null;
			sr = null;
			if (!_needDeleteNode)
			{
				return ;
			}
			INodeChild.removeFromParent(ref node);
		}
		
		/// <summary>
		/// The skeleton groups are removed before the fixtures are destroyed. Then the body
		/// component is destroyed and body set to null, which also clears bodyExist.
		/// </summary>
		protected virtual void deleteBody()
		{
			_skeletonBody.removeAllGroup();
			destroyAllFixtures();
			if (bodyExist)
			{
				UnityEngine.Object.DestroyImmediate(_body);
				body = null;
			}
		}

		/// <summary>
		/// baseNode is cleared before OnDestory, so any override of OnDestory cannot use the battle
		/// accessors.
		/// </summary>
		public virtual void deleteNow()
		{
			deleteExtraParts();
			deleteBody();
			deleteNode();
			baseNode = null;
			
			OnDestory();
		}
		
		public virtual bool activeTarget()
		{
			return assailable;
		}
		
		public virtual void fixAngle(float radian)
		{
			fixAngle(radian, node);
		}
		
		/// <summary>
		/// Skeleton adds the angle in degrees to fixRotation. Sprite first faces the node left when
		/// cos(radian) &lt; 0, then derives the rotation from up toward the direction, signed by
		/// the node's scaleX. BehindShoulder only flips the facing.
		/// </summary>
		public void fixAngle(float radian, CCNode node)
		{
			if (_fixAngleType == FixAngleType.Skeleton)
			{
				//对item只显示旋转，不显示缩放
				node.rotation = fixRotation + radian.toAngle();
			}
			else if (_fixAngleType == FixAngleType.Sprite)
			{
				//对子弹谁显示旋转，不显示缩放
				var scaleX = 1.0f;
				if (Mathf.Cos(radian) < 0)
				{
					scaleX = -1.0f;
				}
				
				updateScaleX(scaleX, node);
				
				var vec = bodyCenter;
				var angle = radian;
				
				var tipVec = new Vector3(vec.x + Mathf.Cos(angle), vec.y + Mathf.Sin(angle), vec.z);
				
				var fromUpRadian = Vector3Convert.radian (vec, Mathf.Cos (FC.PI_2), Mathf.Sin (FC.PI_2), tipVec);
				var fromUpAngle = fromUpRadian.toAngle ();
				
				var nodeScaleX = node.scaleX;
				var result = (90.0f - fromUpAngle) * nodeScaleX / Mathf.Abs (nodeScaleX);
				
				node.rotation = fixRotation + result;
			}
			else if (_fixAngleType == FixAngleType.BehindShoulder)
			{
				var scaleX = 1.0f;
				if (Mathf.Cos(radian) < 0)
				{
					scaleX = -1.0f;
				}
				updateScaleX(scaleX, node);
			}
		}
		
		/// <summary>
		/// Uses the toDP velocity from getBodyVelocity as the direction to face.
		/// </summary>
		public void fixAngleByLinearVelocity()
		{
			fixAngle( Vector3Convert.radian((Vector3)getBodyVelocity()) );
		}
		
		public virtual void fixAngleByBody()
		{
			
		}
		
		public virtual void arriveTarget(Skill skill)
		{
			
		}
	}
	
}
