/*
 * Plays a boss's word effects. Once the unit's damageCenter enters the boss's area box, a state
 * machine waits 0.5, then plays word1, word2 and word3 effects on bones of the same names in turn
 * before reaching Over. After that, every hurt-animation mix plays the ops animation, cycling over
 * the three bones, and every hit also plays one of four sounds chosen at random. The word1Status
 * setter resets the timer and sets each state's duration, and update advances the state when that
 * duration passes.
 */
using UnityEngine;

namespace GamePlay
{
    public class SnakeDisplay : SkillInterval
    {
        /// <summary>
        /// There is no equality guard, so assigning the same state replays its effect and restarts
        /// the timer. Word3 lasts as long as the animation returned by createSkeletonAnimation,
        /// while Word1 and Word2 use a fixed 0.8333333.
        /// </summary>
        SnakeDisplayWord1Status word1Status {
            get { return _word1Status; }
            set {
                _word1Status = value;
                _currentDelay = 0f;
                if (_word1Status == SnakeDisplayWord1Status.Wait) {
                    _delay = 0.5f;
                } else if (_word1Status == SnakeDisplayWord1Status.Word1) {
                    createSkeletonAnimation("word1", "shoot");
                    _delay = 0.8333333f;
                } else if (_word1Status == SnakeDisplayWord1Status.Word2) {
                    createSkeletonAnimation("word2", "shoot");
                    _delay = 0.8333333f;
                } else if (_word1Status == SnakeDisplayWord1Status.Word3) {
                    _delay = createSkeletonAnimation("word3", "shoot");
                }
            }
        }
        public override void initialize(System.Collections.Generic.Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _word2Index = 0;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            var boss = (Boss)this.unit;
            // Rect is a struct, so the area box is captured once at start.
            _areaBox = boss.getAreaBox();
            word1Status = SnakeDisplayWord1Status.Stay;
        }

        public override void update(float dt)
        {
            base.update(dt);
            // Stay waits for damageCenter to fall inside the box, and Over has no branch, so it
            // stays put. From Wait to Over takes 0.5 + 0.8333 + 0.8333 + the word3 length, about
            // 2.67 with a 0.5 word3.
            if (_word1Status == SnakeDisplayWord1Status.Stay) {
                var p = unit.damageCenter;
                if (_areaBox.Contains(p)) {
                    word1Status = SnakeDisplayWord1Status.Wait;
                }
            } else if (_word1Status == SnakeDisplayWord1Status.Wait) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    word1Status = SnakeDisplayWord1Status.Word1;
                }
            } else if (_word1Status == SnakeDisplayWord1Status.Word1) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    word1Status = SnakeDisplayWord1Status.Word2;
                }
            } else if (_word1Status == SnakeDisplayWord1Status.Word2) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    word1Status = SnakeDisplayWord1Status.Word3;
                }
            } else if (_word1Status == SnakeDisplayWord1Status.Word3) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    word1Status = SnakeDisplayWord1Status.Over;
                }
            }
        }

        public override void stop()
        {
            base.stop();
        }

        public override bool isDone()
        {
            return false;
        }
        
        public override void hurtAnimationStartMix()
        {
            base.hurtAnimationStartMix();
            createSoundEffect();
            // Before Over the sound still plays, but no effect is added.
            if (word1Status != SnakeDisplayWord1Status.Over) {
                return;
            }
            var animationNames = new string[] {"word1", "word2", "word3"};
            // _word2Index cycles word1, word2, word3, so the fourth hit after Over uses word1
            // again.
            createSkeletonAnimation(animationNames[_word2Index % animationNames.Length], "ops");
            _word2Index++;
        }

        float createSkeletonAnimation(string boneName, string animationName)
        {
            var boss = (Boss)unit;
            var sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_6");
            boss.node.parent.addChild(sa, boss.node.zOrder + 1);
            // The return value is the length of the shoot or ops animation, which the Word3 state
            // uses as its duration.
            var delay = sa.runRemoveActionByAnimation(animationName);
            var bone = boss.sa.Skeleton.FindBone(boneName);
            var v1 = new Vector3(bone.WorldX, bone.WorldY);
            // The bone's coordinates are local to the boss skeleton, so they are taken to world
            // space and then into baseNode space before placing the effect.
            v1 = boss.sa.convertToWorldSpace(v1);
            v1 = unit.baseNode.convertToNodeSpace(v1);
            sa.position = v1;
            return delay;
        }

        // 随机播放受击声音"BossAttackedSnake_1~4"
        void createSoundEffect()
        {
            var ccRandom = FloatConvert.toCCRandom01(1f);
            // The thresholds 0.3, 0.5 and 0.7 split the draw: 0.42 plays sound 2 and 0.85 plays
            // sound 4.
            if (ccRandom < 0.3f) {
                soundManager.addSound("BossAttackedSnake_1");
            } else if (ccRandom < 0.5f) {
                soundManager.addSound("BossAttackedSnake_2");
            } else if (ccRandom < 0.7f) {
                soundManager.addSound("BossAttackedSnake_3");
            } else {
                soundManager.addSound("BossAttackedSnake_4");
            }
        }
        
        int _word2Index;
        SnakeDisplayWord1Status _word1Status;
        Rect _areaBox;
        float _currentDelay;
        float _delay;
    }
}
