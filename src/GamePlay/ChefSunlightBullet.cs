/*
 * Builds a rotating star of sunlight beams around the bullet: "count" beams spaced evenly from
 * "startAngle", each a fixture reaching out from the center plus a looping skeleton. The status
 * setter runs Prepare, a transient Stay that reads the "rotate" list, one Rotate step per list
 * entry, and Over, which plays the beams' disappear clip before deletion. Independently, update
 * spawns small spinning light spots at each beam's outer end, slides them inward over two seconds
 * with a fading trail, and removes them. The bullet deletes itself as soon as its source waits for
 * deletion.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using Spine;

namespace GamePlay {
/// <summary>
/// One live light spot: its beam direction, skeleton, clip name, trail timer, age, and a flag for
/// batch removal.
/// </summary>
internal class ChefSunlightSaObject {
	public float radian;
	public SkeletonAnimation sa;
	public string name;
	// 当前拖尾创建时间
	public float currentShadowDelay;
	public float currentDelay;

	public bool deleteLater;
}

/// <summary>
/// Per-beam spawner holding the beam direction and the countdown to its next spot.
/// </summary>
internal class ChefSunlightSaInfoObject {
	public float radian;	// 角度
	public float delay;		// 延迟
}

// 厨娘的大阳光
public class ChefSunlightBullet : BossBullet {
	private float _currentDelay;
	private float _delay;
	/// <summary>
	/// Beam length, set to the screen's original width; fixtures and spot start points are built
	/// from it.
	/// </summary>
	private float _width;
	private float _height;
	private List<ChefSunlightSaObject> _sas;

	// 小光斑旧控制
	private float _currentSaDelay;
	private float _saDelay;

	private int _currentCount;
	private int _count;

	// 移动的时间
	private float _moveDelay;

	/// <summary>
	/// One skeleton per beam, in beam order; Over plays the disappear clip on each.
	/// </summary>
	private List<SkeletonAnimation> _lightSas;

	private List<ChefSunlightSaInfoObject> _saInfos;

	// 状态
	private ChefSunlightBulletStatus _status;
	// 状态设置
	private ChefSunlightBulletStatus status {
		get {
			return _status;
		}
		set {
			// The timer is reset before the branches, so nested changes such as Stay to Rotate
			// also start from zero.
			_status = value;
			_currentDelay = 0;

			if (_status == ChefSunlightBulletStatus.Prepare) {
				_delay = DictionaryConvert.floatValue (_config, "prepareTime", 2f);
				this.maskType = BulletMaskType.None;
			} else if (_status == ChefSunlightBulletStatus.Stay) {
				// 停止状态,文理能力伤害
				this.maskType = BulletMaskType.BgLessEnemy;

				// Stay only arms the hurting mask and the step counter, then goes straight to
				// Rotate, so update never sees Stay.
				_count = (DictionaryConvert.listValue (_config, "rotate")).Count;
				_currentCount = 0;

				status = ChefSunlightBulletStatus.Rotate;
			} else if (_status == ChefSunlightBulletStatus.Rotate) {

				Dictionary<string, object> rotateObj = ListConvert.dictionaryValue(DictionaryConvert.listValue(_config, "rotate"), _currentCount);

				float angle = DictionaryConvert.floatValue (rotateObj, "angle", 0);
				float angleSpeed = DictionaryConvert.floatValue (rotateObj, "angleSpeed", 0);

				// Each step lasts |angle / angleSpeed|, e.g. 90 degrees at 45 per second spins for
				// 2 seconds; _currentCount then points at the next entry.
				_delay = Mathf.Abs (angle / angleSpeed);
				// 进入旋转
				updateAngularVelocity (FloatConvert.toRadian(angleSpeed));

				_currentCount++;
				
			} else if (_status == ChefSunlightBulletStatus.Over) {
				// 发动消失状态
				this.maskType = BulletMaskType.None;
				// _delay ends up as the duration of the last beam's clip.
				foreach (SkeletonAnimation sa in _lightSas) {
					TrackEntry trackEntry = sa.setAnimationForTrack (0, "ammo7");
					_delay = trackEntry.Animation.Duration;
				}
			}
		}
	}
	////////////////// 私有 ///////////////

	override protected void prepareCreate () {
		base.prepareCreate ();

		_animeType = UnitAnimeType.None;

		_width = Space.OriginSize.x;
		_height = FloatConvert.toMP (1f);
		_sas = new List<ChefSunlightSaObject> ();

		_deleteAnimeType = BulletDeleteAnimeType.Valid;

		_moveDelay = 2f;

		_lightSas = new List<SkeletonAnimation> ();

		_saInfos = new List<ChefSunlightSaInfoObject> ();

		// 特殊处理啦
		_needUpdateFixture = false;


		// 不受敌方子弹能力影响
		canResistEnemyBullet = true;
	}
	override protected void createFixture () {


		int count = DictionaryConvert.intValue (_config, "count", 0);
		float startAngle = DictionaryConvert.floatValue (_config, "startAngle", 0);
		
		float startRadian = FloatConvert.toRadian (startAngle);
		// 角度大小
		float delayRadian = FC.PIX2 / count;
		for (int i = 0; i < count; i++) {
			
			float radian = startRadian + i * delayRadian;

			float width = _width * 0.5f;
			float height = _height * 0.5f;
			// Built from half the beam length and half the height, and centered half a beam length
			// out along its radian.
			PolygonCollider2DShape shape = new PolygonCollider2DShape (width, height, width * FloatConvert.toV3(radian), radian);
			createFixture (shape);

		}

		// 设置刚体重心
		body.centerOfMass = Vector3.zero;
	}
	override protected void createNode () {
		base.createNode ();

		int count = DictionaryConvert.intValue (_config, "count", 0);
		float startAngle = DictionaryConvert.floatValue (_config, "startAngle", 0);
		// Node rotation is in degrees, e.g. count 4 from 0 gives 0, 90, 180 and 270, the same
		// spacing the fixtures use in radians.
		float delayRadian = 360f / count;
		for (int i = 0; i < count; i++) {
			float angle = startAngle + i * delayRadian;

			SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_ammo_65");
			node.addChild (sa);
			string[] names = {"ammo5", "ammo6"};
			sa.runSeriesAnimation (names);
			sa.rotation = angle;
			_lightSas.Add (sa);
		}
	}
	override protected void createExtraParts () {
		base.createExtraParts ();


		// 移除碰撞起，使碰撞事件监听不到位置检测不到
		_checkContactSpaceStrings = null;

		// 全屏
		this._damageObject.damageType = DamageType.multiple;



		int count = DictionaryConvert.intValue (_config, "count", 0);
		float startAngle = DictionaryConvert.floatValue (_config, "startAngle", 0);
		float startRadian = FloatConvert.toRadian (startAngle);
		float delayRadian = FC.PIX2 / count;

		// 创建光斑
		for (int i = 0; i < count; i++) {

			ChefSunlightSaInfoObject info = new ChefSunlightSaInfoObject ();
			info.radian = startRadian + i * delayRadian;

			// A random first countdown per beam keeps the beams from spawning their first spots
			// together.
			info.delay = FloatConvert.toCCRandom01 (1);

			_saInfos.Add (info);
		}


		status = ChefSunlightBulletStatus.Prepare;
	}

	override public void update (float dt) {
		base.update (dt);

		// 创建小的旋螺旋转光斑
		foreach (ChefSunlightSaInfoObject info in _saInfos) {
			
			// The countdown drops by dt; a spot spawns when it reaches zero, then the countdown
			// restarts at 1 second and any overshoot is dropped.
			float delay = info.delay - dt;
			// Spawns once the remaining delay reaches or passes zero.
			if (delay <= 0f || FloatConvert.isZero (delay)) {
				// 创建
				float radian = info.radian;
				SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_ammo_65");
				node.addChild (sa, Floor.TenthFloor);

				// Spawns at the full beam length, the beam's outer end, with one of six clips
				// picked at random.
				sa.position = _width * FloatConvert.toV3(radian);

				int ammoIndex = IntConvert.toCCRandomIndex (6);
				string[] names = {"ammo1", "ammo2", "ammo3", "ammo4", "ammo8", "ammo9"};
				string ammoName = names[ammoIndex];
				sa.setAnimationForTrack (0, ammoName, true);

				
				// Endless spin via a looping tween, separate from the spot's inward slide.
				INodeAction.rotateBy (sa, 360, 1).SetLoops (-1);

				// 添加到群
				ChefSunlightSaObject saObject = new ChefSunlightSaObject ();
				saObject.radian = radian;
				saObject.sa = sa;
				saObject.name = ammoName;
				saObject.currentShadowDelay = 0;
				saObject.currentDelay = 0;
				_sas.Add (saObject);

				delay = 1f;
			}

			info.delay = delay;


		}

		bool needSort = false;
		// 小光斑移动
		foreach (ChefSunlightSaObject object1 in _sas) {
			float radian = object1.radian;
			float delay = object1.currentDelay + dt;

			// ratio runs from 1 to 0 over _moveDelay; e.g. at age 0.5 the spot sits at 0.75 of the
			// beam length with scale 1.5, and from age 1 on the scale stays at 1 while it keeps
			// sliding inward.
			float ratio = 1 - Mathf.Clamp01(delay / _moveDelay);

			SkeletonAnimation sa = object1.sa;
			sa.position = _width * FloatConvert.toV3(radian) * ratio;
			sa.scale = Mathf.Clamp(ratio, 0.5f, 1) * 2;

			object1.currentDelay = delay;

			// 拖尾
			float shadowDelay = object1.currentShadowDelay + dt;
			// Every 0.2 seconds a copy with the same position, scale, rotation and clip is left
			// behind at 0.6 opacity on a lower floor and fades out over 0.3 seconds.
			if (shadowDelay >= 0.2f) {
				shadowDelay = 0f;
				SkeletonAnimation sa1 = cacheMgr.getSkeletonAnimationForKey("eft_ammo_65");
				node.addChild (sa1, Floor.FirstFloor);

				sa1.position = sa.position;
				sa1.scale = sa.scale;
				sa1.rotation = sa.rotation;
				sa1.opacity = 0.6f;
				sa1.setAnimationForTrack (0, object1.name, true);
				sa1.runRemoveActionByFadeOut (0.3f);
			}

			object1.currentShadowDelay = shadowDelay;
	

			// At 2 seconds the spot reaches the center and is removed; list removal waits until
			// after the loop because a List cannot change during foreach.
			if (delay >= _moveDelay) {
				// 删除
				sa.removeFromParent ();
				object1.sa = null;
				object1.deleteLater = true;
				needSort = true;
			}

		}

		if (needSort) {
			_sas.RemoveAll ((ChefSunlightSaObject x) => {return x.deleteLater;});
		}



		// 主光斑移动
		if (_status == ChefSunlightBulletStatus.Prepare) {
			// 准备状态
			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				// 进入旋转状态
				status = ChefSunlightBulletStatus.Stay;
			}
		} else if (_status == ChefSunlightBulletStatus.Rotate) {
			// 旋转状态
			fixAngleByBody ();

			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				// 判断是否是最后的旋转状态
				if (_currentCount >= _count) {
					// 这是消失状态
					status = ChefSunlightBulletStatus.Over;
				} else {
					// 继续旋转
					status = ChefSunlightBulletStatus.Rotate;
				}
				
			}
		} else if (_status == ChefSunlightBulletStatus.Over) {
			// 要删除的状态
			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				this.deleteLater = true;
			}
		}

		// Removed together with its source, whatever the state.
		if (sourceUnit.waitingDelete) {
			deleteLater = true;
		}

	}
}

}
