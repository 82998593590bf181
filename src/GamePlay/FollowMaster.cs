/*
 * Makes a pet monster trail its hero by chasing a target point taken from the hero's "follow1"
 * bone and clamped to the battle area. startWithUnit swaps in the pet collision box, snaps the pet
 * onto the target and subscribes to the hero's node-rebuild notification. Each update then runs a
 * two-state machine: Follow waits while the pet is out of range, and Move accelerates toward the
 * point and brakes on arrival. The state also picks the looping track and the pet's tilt and flip.
 * stop restores the normal collision box and unsubscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
//	宠物跟随技能
// 	宠物跟随
// 	follow：{属性名:'FollowMaster'(固定值)}
	public class FollowMaster : SkillInterval
	{
		/// <summary>
		/// Distance above which a moving pet is teleported instead of steered; initialize sets
		/// float.MaxValue, so with that default a finite distance never takes that branch.
		/// </summary>
		private float _maxDistance;
		/// <summary>
		/// Arrival radius: inside it the pet stops and returns to Follow.
		/// </summary>
		private float _minDistance;
		private bool _normalOver;
		
		/// <summary>
		/// Top chase speed that _followSpeed accelerates toward.
		/// </summary>
		private float _speed;
		/// <summary>
		/// Time spent in the current state; the status setter resets it on every real change.
		/// </summary>
		private float _currentDelay;
		private float _delay;
		/// <summary>
		/// Seconds the pet must stay out of range in Follow before it starts moving.
		/// </summary>
		private float _followDelay;
		/// <summary>
		/// Current chase speed; it is kept when returning to Follow, so the next Move starts from
		/// the speed left over.
		/// </summary>
		private float _followSpeed;
		private float _acceleration;
		private FollowMasterStatus _status;
		/// <summary>
		/// Tilt in degrees that updateMonsterFace eases the monster's rotation toward.
		/// </summary>
		private float targetRotation;
		/// <summary>
		/// Assigning the current value is a no-op, so the timer restarts only on a real state
		/// change.
		/// </summary>
		private FollowMasterStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status == value) {
					return;
				}
				_status = value;
				this._currentDelay = 0f;
			}
		}
		public FollowMaster() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			this._speed = 20f;
			this._followDelay = 0.2f;
			this._acceleration = 50f;
			this._normalOver = false;
			this._maxDistance = float.MaxValue;
			this._minDistance = FloatConvert.toMP(0.1f);
		}
		/// <summary>
		/// Notification handler that re-fetches the "follow1" bone from the owning hero's current
		/// skeleton; notifications from any other hero are ignored.
		/// </summary>
		private void createUnitNode(NotificationMessage msg) {
			Monster monster = unit as Monster;

			Hero _hero = monster.hero;
			if (_hero != msg.Source as Hero) {
				return;
			}

			monster.followBone = _hero.sa.Skeleton.FindBone("follow1");
		}
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Monster monster = this.unit as Monster;

			monster.isFollow = true;
			monster.isFaceFollow = true;

			// The pet uses its own collision box while following, and the fixture is rebuilt so
			// the new size takes effect.
			Vector2 _petCollisionSize = monster.data.getStringFromOtherConfig("petCollisionSize").sizeValue().toMP();
			monster.data.collisionSize = _petCollisionSize;
			monster.createNormalFixture();

			Dictionary<string, object> followConfig = monster.data.getOtherConfig("followMaster").toDictionary();
			Vector3 _offset = followConfig.stringValue("offset").pointValue();

			// The configured offset is scaled against a base skeleton scale of 0.5: with
			// skeletonScale 1, an offset of (10, 20) becomes (20, 40).
			monster.sa.position = _offset*monster.data.skeletonScale/0.5f;

			monster.setTrack(MonsterTrack.PetFollow, true);

			Hero _hero = monster.hero;
			monster.followBone = _hero.sa.Skeleton.FindBone("follow1");

			// Order matters: the pet first snaps onto the target and enters Follow, and only then
			// are facing and the track chosen from that state.
			updateMonsterFloat();
			updateMonsterFace(0f);
			updateFollowAnimate();
			this.noticeCenter.Register(Unit.CompleteCreateUnitNodeNotification, this, createUnitNode);
		}
		public override void stop()
		{
			Monster monster = this.unit as Monster;

			// Restores the size stored under key "1" of the monster's collisionSize config,
			// undoing the pet box set in startWithUnit.
			Dictionary<string, object> sizeConfig = monster.data.getOtherConfig("collisionSize").toDictionary();
			string size = sizeConfig.stringValue("1");
			Vector2 collisionSize = size.sizeValue().toMP();
			monster.data.collisionSize = collisionSize;
			monster.createNormalFixture();

			monster.isFollow = false;
			this.noticeCenter.RemoveRegister(Unit.CompleteCreateUnitNodeNotification, this, null);
			base.stop();
		}

		public override void update(float dt)
		{
			base.update(dt);
			updateBossFollowMove(dt);
		}

		/// <summary>
		/// Nothing in this class sets _normalOver to true, so the skill runs until it is stopped
		/// from outside.
		/// </summary>
		public override bool isDone()
		{
			return this._normalOver;
        }

		/// <summary>
		/// Runs at each animation completion so the looping follow or move track matches the
		/// current state.
		/// </summary>
		public override void completeAnimation()
		{
			updateFollowAnimate();
		}
		private void updateFollowAnimate() {
			Monster monster = unit as Monster;
			if (!monster.isFollow) {
				return;
			}

			string track = monster.track;

			// Only the four pet movement tracks are replaced, so other animations such as skill
			// tracks play out untouched.
			if (!track.equals(MonsterTrack.PetFollow) && 
				!track.equals(MonsterTrack.PetMoveToFollow) && 
				!track.equals(MonsterTrack.PetFollowToMove) && 
				!track.equals(MonsterTrack.PetMove)) {
				return;
			}

			if (_status == FollowMasterStatus.Follow) {
				monster.track = MonsterTrack.PetFollow;
			} else if (_status == FollowMasterStatus.Move) {
				monster.track = MonsterTrack.PetMove;
			}
        }

		/// <summary>更新宠物跟随移动</summary>
		private void updateBossFollowMove(float dt) {
			Monster monster = unit as Monster;
			if (!monster.isFollow) {
				return;
			}

			// Distance is measured from the monster's damage center, not its node position, to the
			// clamped bone target.
			Vector3 targetPos = getTargetVec();
			Vector3 sourcePos = monster.damageCenter;
			float distance = Vector3.Distance(sourcePos, targetPos);
			if (distance >= this._minDistance) {
				// In Follow, time out of range accumulates, and after _followDelay (0.2 s) the
				// state flips to Move; the flip resets the timer.
				if (status == FollowMasterStatus.Follow) {
					this._currentDelay += dt;
					if (this._currentDelay >= this._followDelay) {
						status = FollowMasterStatus.Move;
					}
				} else if (status == FollowMasterStatus.Move) {
					if (distance > this._maxDistance) {
						if (status == FollowMasterStatus.Move) {
							updateMonsterFloat();
						}
					} else {
						//先求出来正常减速到0时移动的距离
						float animtionNeedDis = FloatConvert.toMP(this._followSpeed*this._followSpeed/this._acceleration/2);
						//如果要是差点动画需要的距离就直接减速到0
						if (animtionNeedDis >= distance) {
							// Within braking distance the pet slows by acceleration·dt each frame;
							// otherwise it speeds up, capped at _speed.
							this._followSpeed -= this._acceleration*dt;
						} else {
							if (this._followSpeed < this._speed) {
								this._followSpeed += this._acceleration*dt;
								this._followSpeed = Mathf.Min(this._speed, this._followSpeed);
							}
						}

						// Only the direction comes from the offset; its length is normalized away
						// and the magnitude is _followSpeed.
						Vector3 velocity = targetPos - sourcePos;
						velocity.Normalize();

						monster.updateLinearVelocity(this._followSpeed * velocity);
					}
				}
			} else {
				if (status == FollowMasterStatus.Move) {
					// Inside the arrival radius the body is halted so it does not coast past the
					// target.
					monster.removeLinearVelocity();
					status = FollowMasterStatus.Follow;
				}
			}
			updateMonsterFace(dt);
		}
		/// <summary>获取要跟随目标位置，从挂点计算转为世界坐标</summary>
		private Vector3 getTargetVec() {
			// The clamp uses the battle data of this unit's own base node, while the bone
			// conversion uses the hero's nodes.
			BattleData _baseData = unit.baseNode.baseData as BattleData;
			Monster monster = unit as Monster;

			Hero _hero = monster.hero;
			//世界坐标
			Vector3 _bonePostion = Vector3.zero;
			//坐标转化
			if (monster.followBone != null && !_hero.sa.isNull()) {
				if (_hero.baseNode != null) {
					//骨骼坐标
					_bonePostion = new Vector3(monster.followBone.WorldX, monster.followBone.WorldY);
					//转换为模型的世界坐标
					_bonePostion = _hero.sa.convertToWorldSpace(_bonePostion);
					//世界坐标转换到节点坐标
					_bonePostion = _hero.baseNode.convertToNodeSpace(_bonePostion);
				}
			}

			Vector3 fabVector3 = _bonePostion;
			//英雄移动的活动范围区域
			Rect spaceBox = _baseData.spaceBox;
			float vx = fabVector3.x;
			float vy = fabVector3.y;

			Vector2 collisionSize = monster.collisionSize;

			// Keeps the pet's whole collision box inside the space box: with x 0, width 100 and
			// box width 10, vx is clamped to 5..95.
			if (_hero.limitInSpace) {
				vx = Mathf.Min(vx, spaceBox.x + spaceBox.width - collisionSize.x/2);
				vx = Mathf.Max(vx, spaceBox.x + collisionSize.x/2);

				vy = Mathf.Min(vy, spaceBox.y + spaceBox.height - collisionSize.y/2);
				vy = Mathf.Max(vy, spaceBox.y + collisionSize.y/2);
			}

			return new Vector3(vx, vy);
		}
		/// <summary>更新宠物悬浮</summary>
		private void updateMonsterFloat() {
			Monster monster = unit as Monster;
			if (!monster.isFollow) {
				return;
			}

			// Teleports the body onto the target with zero velocity and forces Follow;
			// startWithUnit and the far-distance branch both use this.
			Vector3 locationVec = getTargetVec();
			monster.setBodyPosition(locationVec);
			monster.removeLinearVelocity();

			status = FollowMasterStatus.Follow;
		}
		/// <summary>更新怪物朝向</summary>//怪物朝向没有减速，需要手动修改
		private void updateMonsterFace(float dt) {
			Monster monster = unit as Monster;
			if (!monster.isFollow) {
				return;
			}
			if (!monster.isFaceFollow) {
				return;
			}
			
			
			// While moving, tilt follows the velocity; x is made positive so the angle is measured
			// as if heading right, and the facing sign comes from scaleX.
			if (status == FollowMasterStatus.Move) {
				Vector3 velocity = monster.getBodyVelocity();

				velocity = new Vector3(Mathf.Abs(velocity.x), velocity.y);
				float targetVelocityRadian = velocity.radian(0);
				if (Mathf.Abs(targetVelocityRadian) > 0f) {
					// Keeps the angle's sign while limiting its size to FC.PI_2/3.
					targetVelocityRadian = targetVelocityRadian/Mathf.Abs(targetVelocityRadian) * Mathf.Min(Mathf.Abs(targetVelocityRadian), FC.PI_2/3f);
				}
				// scaleX is read here before updateScaleX(1f) below, so the previous frame's
				// facing sets the tilt sign.
				this.targetRotation = targetVelocityRadian.toAngle()*monster.scaleX;

				monster.updateScaleX(1f);
			} else {
				this.targetRotation = 0f;

				// When resting, the pet is level and flips to match the hero's facing.
				if (monster.hero.direct == HeroDirect.Left) {
					monster.updateScaleX(1f);
				}
				else {
					monster.updateScaleX(-1f);
				}
			}


			//上一帧的角度
			float rotation = monster.rotation;
			//调整角度
			float rotationDifference = rotation - this.targetRotation;
			if (Mathf.Abs(rotationDifference) > 0) {
				// Rotation moves 2 degrees per call whatever dt is, and it snaps when the gap
				// before the step was under 2: from 5 toward 0 it goes to 3, then 1, then 0.
				monster.rotation = monster.rotation - rotationDifference/Mathf.Abs(rotationDifference)*2f;
				float diff = rotation-this.targetRotation;
				if (Mathf.Abs(diff) < 2f) {
					monster.rotation = this.targetRotation;
				}
			}
        }
	}
}
