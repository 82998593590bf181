/*
 * Runs a chef boss skill that fades in a dark overlay behind the battle, plays the prepare, skill
 * and over tracks chosen by status, and runs a round object during Stay. roundStop switches to
 * Wait, which lasts until every unit in _sunlights has deleteLater set. WaitOver then finishes the
 * current track loop, and Over plays the closing track and fades the overlay out. Through Stay and
 * Wait, a one-shot "eft_boss52" effect is spawned at the "shoot2" bone every _animationDelay
 * seconds.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Facebook.Unity;


namespace GamePlay
{
	public class ChefSecondSkill : ChefSkill
	{	
        private float _currentDelay;

        private float _delay;

        /// <summary>
        /// Time from entering Stay through Wait, used to find the loop boundary for WaitOver.
        /// </summary>
        private float _currentEffectTime;

		private CCNodeColor _nodeColor;

		/// <summary>
		/// Spawn interval for the bone effect, set to 1 second in startWithUnit.
		/// </summary>
		private float _animationDelay;
		private float _currentAnimationDelay;

		private ChefSecondSkillStatus _status;

        private ChefSecondSkillStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                Boss boss = (Boss)unit;
                if (_status == ChefSecondSkillStatus.Prepare)
                {
                    _delay = boss.setTrackByStatus(skillPrepareTrack);
					addNodeColor();
                }
                else if (_status == ChefSecondSkillStatus.Stay)
                {
					boss.setTrackByStatus(skillTrack);
					_roundObject.start();
					_currentEffectTime = 0f;
                }
                else if (_status == ChefSecondSkillStatus.WaitOver)
                {
                    float animateDelay = boss.getTrackAnimateDelay(boss.track);
                    float loopEnd = Mathf.Ceil(_currentEffectTime / animateDelay) * animateDelay;
                    // With a 0.6s loop and 2.0s of effect time, loopEnd is ceil(3.33)*0.6 = 2.4,
                    // so WaitOver lasts 0.4s.
                    _delay = loopEnd - _currentEffectTime;
                }
                else if (_status == ChefSecondSkillStatus.Over)
                {
                    _delay = boss.setTrackByStatus(skillOverTrack);
					removeNodeColor();
                }
                _currentDelay = 0f;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
			_animationDelay = 1f;
            status = ChefSecondSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == ChefSecondSkillStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = ChefSecondSkillStatus.Stay;
                }
            }
            else if (_status == ChefSecondSkillStatus.Stay)
            {
                _currentEffectTime += dt;
                _roundObject.update(dt);
            }
			else if (_status == ChefSecondSkillStatus.Wait)
			{
                _currentEffectTime += dt;
				bool isDone = true;
                // An empty _sunlights list counts as done at once.
                foreach (Unit sunlight in _sunlights)
                {
					if (sunlight.deleteLater)
					{
						continue;
					}
					isDone = false;
					break;
                }
				if (isDone)
				{
					status = ChefSecondSkillStatus.WaitOver;
				}
			}
            else if (_status == ChefSecondSkillStatus.WaitOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
					status = ChefSecondSkillStatus.Over;
                }
            }
            else if (_status == ChefSecondSkillStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    _normalOver = true;
                }
            }
			// Checked after the stage switch, so the frame that moves from Prepare into Stay
			// already counts toward the next spawn.
			if (_status == ChefSecondSkillStatus.Stay || _status == ChefSecondSkillStatus.Wait)
			{
				_currentAnimationDelay += dt;
				if (_currentAnimationDelay >= _animationDelay)
				{
					// Reset to zero rather than reduced by the interval, so any time past the
					// interval is dropped.
					_currentAnimationDelay = 0f;
					Boss boss = (Boss)unit;
					SkeletonAnimation animation = cacheMgr.getSkeletonAnimationForKey("eft_boss52", false);
					boss.sa.addChild(animation, Floor.TenthFloor);
                    Bone bone = boss.sa.skeleton.FindBone("shoot2");
					// The effect is a child of the boss skeleton and sits at the bone's world
					// coordinates.
					animation.position = new Vector3(bone.WorldX, bone.WorldY);
					animation.runRemoveActionByAnimation("animation");
				}
			}
        }

		public override void stop()
		{
			// Removes the overlay if it is still held; after Over, _nodeColor is already null.
			INodeChild.removeFromParent(ref _nodeColor);
			base.stop();
		}

		public override void roundStop(RoundObject roundObject)
		{
			status = ChefSecondSkillStatus.Wait;
		}

        private void addNodeColor()
        {
            // A black rectangle sized 100 by 100 in toMP units, placed at -10,-10, that fades from
            // opacity 0 to 0.8 in a third of a second.
            CCNodeColor nodeColor = CCNodeColor.nodeColor(Color.black, new Vector2(100f.toMP(), 100f.toMP()));
			unit.baseNode.getChild(ShowTag.BattleBackAnimateNode).addChild(nodeColor);
            nodeColor.position = new Vector3(-10f.toMP(), -10f.toMP());
            nodeColor.opacity = 0f;
            INodeAction.fadeTo(nodeColor, 0.8f, 0.33333334f);
            _nodeColor = nodeColor;
        }

        private void removeNodeColor()
        {
            // Fades out over the same third of a second; clearing the field keeps stop from
            // removing it a second time.
            INodeAction.runRemoveActionByFadeOut(_nodeColor, 0.33333334f);
            _nodeColor = null;
        }
	}
}
