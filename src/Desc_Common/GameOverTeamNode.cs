/*
 * Shows the end-of-battle experience gain for one hero and an optional monster, and animates each
 * experience bar as it fills and levels up. ReloadData must run first: it records the gained
 * amounts and the starting level and bar values, and fills the bars, icons and "EXP+n" labels. A
 * registered notification then starts the show-in transitions. When the hero's transition ends,
 * PlayExpBarAnimation tweens each gained amount down to zero and feeds every step to
 * UpdateHeroExpBarData or UpdateMonsterExpBarData. Those methods move the remainder onto the bar,
 * carry it across level-ups and pulse the title and level text, and a named completion
 * notification is posted once the run is over.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using Desc_Icon;


namespace Desc_Common
{
	public class GameOverTeamNode : UI_GameOverTeamNode
	{
        /// <summary>
        /// Gained hero experience as passed to ReloadData; it never changes afterwards and is the
        /// start value of the drain tween.
        /// </summary>
        private int _heroExp = 0;
        /// <summary>
        /// Hero experience not yet moved onto the bar; UpdateHeroExpBarData lowers it and stops
        /// once it reaches zero.
        /// </summary>
        private int _curHeroExp = 0;
        private int _heroLevel = 0;
        /// <summary>
        /// Logical bar fill and capacity for the current level, kept apart from the bar widget
        /// because the widget is updated only after the title pulse.
        /// </summary>
        private int _curHeroBarExp = 0;
        private int _maxHeroBarExp = 0;

        /// <summary>
        /// Monster counterparts of the hero fields above; the bar values are set only when a
        /// monster is shown.
        /// </summary>
        private int _monsterExp = 0;
        private int _curMonsterExp = 0;
        private int _monsterLevel = 0;
        private int _curMonsterBarExp = 0;
        private int _maxMonsterBarExp = 0;

        private EduHeroData _heroData = null;
        private MonsterInstanceData _monsterData = null;

        public GameOverTeamNode ()
        {

        }

        public override void Dispose ()
        {
            // Unregistering before disposal keeps a later notification from reaching this node;
            // the running actions on both bars, both icons and the node itself are then stopped.
            QuavoLin.NotificationCenter.NotificationCenter.Default.RemoveRegister (this);
            m_heroNode.m_expBar.stopAllActions ();
            m_heroNode.m_iconNode.stopAllActions ();

            m_monsterNode.m_expBar.stopAllActions ();
            m_monsterNode.m_iconNode.stopAllActions ();
            this.stopAllActions ();
            base.Dispose ();
        }

        override public void ConstructFromResource ()
        {
            base.ConstructFromResource ();
            // The handler does nothing until ReloadData has set a hero or monster, so a node
            // without data never starts the exp sequence.
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register (GameOverTeamNodeUINotificationName.PlayGameOverTeamNodeUIShowExp, this, (msg) => {
                if (_heroData != null || _monsterData != null) {
                    PlayExpShowIn (msg);
                }
            });
        }

        private void PostNotification ()
        {
            // Listeners learn through this name that this node's exp display has finished, or had
            // nothing to play.
            QuavoLin.NotificationCenter.NotificationCenter.Default.Post ("GameOverPlayExpAnimationNotification", null, null);
        }

		public void ReloadData(EduHeroData heroData, MonsterInstanceData monsterData, int heroExp, int monsterExp)
		{
            _heroExp = heroExp;
            _curHeroExp = _heroExp;

            _monsterExp = monsterExp;
            _curMonsterExp = _monsterExp;

            _heroData = heroData;
            _monsterData = monsterData;

            // heroData is required, because it is dereferenced here with no null check.
            _heroLevel = _heroData.level;

            // A monster counts as present only when its instanceId is non-zero. Status page 1
            // shows the monster column and page 0 hides it.
            if (monsterData != null && monsterData.instanceId != 0) {
                m_status.selectedIndex = 1;
                _monsterLevel = monsterData.level;
            } else {
                m_status.selectedIndex = 0;
            }
            m_heroNode.m_expBar.max = heroData.maxExp;
            m_heroNode.m_expBar.value = heroData.exp;
            _curHeroBarExp = heroData.exp;
            _maxHeroBarExp = heroData.maxExp;
            // At max level the bar is shown empty with a "Max" title instead of its stored
            // progress.
            if (heroData.isMaxLevel) {
                m_heroNode.m_expBar.max = heroData.maxExp;
                m_heroNode.m_expBar.value = 0;
                m_heroNode.m_expBar.m_title.text = Common.LocalizedStringForKey ("Max", true);
            }

            UnitIconNode iconNode = m_heroNode.m_iconNode as UnitIconNode;
            iconNode.HeroData = heroData;

            string str = Common.LocalizedStringForKey ("EXP+{0}", true);
            m_heroNode.m_expLabel.text = string.Format (str, _heroExp);
            m_heroNode.m_expLabel.visible = _heroExp > 0;
            // The label starts at zero scale, so it stays invisible until an animation grows it.
            m_heroNode.m_expLabel.scale = new Vector2 (0, 0);


            if (monsterData != null && monsterData.instanceId != 0) {
                m_monsterNode.m_expBar.max = monsterData.maxExp;
                m_monsterNode.m_expBar.value = monsterData.exp;
                _curMonsterBarExp = monsterData.exp;
                _maxMonsterBarExp = monsterData.maxExp;

                if (monsterData.isMaxLevel) {
                    m_monsterNode.m_expBar.max = monsterData.maxExp;
                    m_monsterNode.m_expBar.value = 0;
                    m_monsterNode.m_expBar.m_title.text = Common.LocalizedStringForKey ("Max", true);
                }

                UnitIconNode iconNode2 = m_monsterNode.m_iconNode as UnitIconNode;
                iconNode2.MonsterData = monsterData;

                m_monsterNode.m_expLabel.text = string.Format (str, _monsterExp);
                m_monsterNode.m_expLabel.visible = _monsterExp > 0;
                m_monsterNode.m_expLabel.scale = new Vector2 (0, 0);
            }
		}

        /// <summary>
        /// Only the hero show-in gets a completion callback, so both bar animations start when the
        /// hero transition ends. With no hero, the completion notice is posted at once so listeners
        /// are not left waiting.
        /// </summary>
        private void PlayExpShowIn(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            bool isPlaying = false;
            if (_heroData != null) {
                m_heroNode.m_expShowIn.Play(PlayExpBarAnimation);
                isPlaying = true;
            }

            if (_monsterData != null) {
                m_monsterNode.m_expShowIn.Play();
            }

            if (isPlaying == false) {
                PostNotification ();
            }
        }

        private void PlayExpBarAnimation()
        {
            bool isPlaying = false;
            if (_heroData != null && _heroData.isMaxLevel == false) {
                isPlaying = true;

                // Tweens from the full gained amount down to 0 over 0.4 seconds, and each step
                // passes the amount still to go. The getter supplies only the start value, since
                // _heroExp is never changed.
                Tweener ti = DOTween.To (() => _heroExp, x => UpdateHeroExpBarData(x), 0, 0.4f).SetEase (Ease.InSine).SetTarget(this);
            }

            if (_monsterData != null && _monsterData.isMaxLevel == false) {
                isPlaying = true;

                Tweener ti = DOTween.To (() => _monsterExp, x => UpdateMonsterExpBarData(x), 0, 0.4f).SetEase (Ease.InSine).SetTarget(this);
            }

            // The notice is posted about 0.87 seconds (26/30) after the drains start, which leaves
            // the 0.4-second tween and its title pulses time to finish. With nothing to drain, it
            // is posted right away.
            if (isPlaying) {
                Sequence seq = DOTween.Sequence ();
                seq.AppendInterval (26f / 30f);
                seq.SetTarget (this).OnComplete (() => {
                    PostNotification ();
                });
            } else {
                PostNotification ();
            }
        }

        /// <summary>
        /// Called on each tween step with the amount still to go; wexp is how much has drained
        /// since the previous step.
        /// </summary>
        private void UpdateHeroExpBarData(int exp)
        {
            if (_curHeroExp <= 0) {
                return;
            }

            // Example: with 100 left and exp=60, wexp is 40. If the bar sits at 80 of 100, only 20
            // fits, so wexp becomes 20 and the other 20 stays in _curHeroExp for later steps.
            int wexp = _curHeroExp - exp;
            int expSpace = _maxHeroBarExp - _curHeroBarExp;
            if (expSpace <= wexp) {
                wexp = expSpace;
            }

            _curHeroExp -= wexp;
            int newExp = _curHeroBarExp + wexp;
            _curHeroBarExp = newExp;
            bool upgradeLevel = false;
            bool isUpgradeMaxLevel = false;
            int nextMaxExp = 0;
            int nextLevel = _heroLevel;
            // A full bar raises the level, and reaching maxLevel drops the remainder. Otherwise
            // the next level's capacity is read from the level config and the bar restarts at 0.
            if (newExp >= _maxHeroBarExp) {
                upgradeLevel = true;
                nextLevel = _heroLevel + 1;
                if (nextLevel >= _heroData.maxLevel) {
                    nextLevel = _heroData.maxLevel;
                    _curHeroExp = 0;
                }
                _heroLevel = nextLevel;
                if (nextLevel < _heroData.maxLevel) {
                    Dictionary<string, object> levelConfig = HeroDataHandler.Instance.DataBaseGetLevelConfig (_heroData.heroId, _heroData.grade, nextLevel);
                    nextMaxExp = DictionaryConvert.intValue (levelConfig, "exp");
                    _curHeroBarExp = 0;
                    _maxHeroBarExp = nextMaxExp;
                } else {
                    _curHeroExp = 0;
                    _curHeroBarExp = 0;
                    _maxHeroBarExp = _heroData.maxExp;
                    isUpgradeMaxLevel = true;
                }
            }
            UI_ExpProgressBar expBar = m_heroNode.m_expBar;
            Sequence expBarEaseSeq = DOTween.Sequence ();
            // The bar widget changes only once the title has grown to 1.2, and then the title
            // shrinks back. The locals wexp, upgradeLevel, nextMaxExp and nextLevel are captured,
            // so the delayed callback applies this step's values.
            Tween scaleTi = DOTween.To (() => expBar.m_title.scale, x => expBar.m_title.scale = x, new Vector2(1.2f, 1.2f), 0.1f).SetEase(Ease.InSine).OnComplete(() => {
                expBar.value += wexp;
                if (upgradeLevel) {
                    // On a level-up the bar is emptied and given the new capacity, because wexp
                    // only filled it to the top.
                    expBar.value = 0;
                    expBar.max = nextMaxExp;
                    m_heroNode.m_upgradeShowIn.Play();
                    if (isUpgradeMaxLevel) {
                        expBar.m_title.text = Common.LocalizedStringForKey("Max", true);
                    }
                    UnitIconNode iconNode = m_heroNode.m_iconNode as UnitIconNode;
                    Sequence iconScaleSeq = DOTween.Sequence ();
                    // The level text changes at the peak of its pulse, between growing to 1.2 and
                    // shrinking back to 1.
                    TweenCallback levelIconStartB = () => {
                        iconNode.m_iconNode.m_levelText.text = ObjectConvert.toString(nextLevel, null);
                    };
                    iconScaleSeq.Append (DOTween.To (() => iconNode.m_iconNode.m_levelText.scale, x => iconNode.m_iconNode.m_levelText.scale = x, new Vector2 (1.2f, 1.2f), 0.1f).SetEase (Ease.InSine).OnComplete (levelIconStartB));
                    iconScaleSeq.Append (DOTween.To (() => iconNode.m_iconNode.m_levelText.scale, x => iconNode.m_iconNode.m_levelText.scale = x, new Vector2 (1f, 1f), 0.1f).SetEase (Ease.InSine));

                    iconScaleSeq.SetTarget (iconNode).Play ();
                }
            });
            Tween easeTi = DOTween.To (() => expBar.m_title.scale, x => expBar.m_title.scale = x, new Vector2(1, 1), 0.1f).SetEase(Ease.InSine);

            expBarEaseSeq.Append (scaleTi);
            expBarEaseSeq.Append (easeTi);
            expBarEaseSeq.SetTarget (expBar).Play ();
            // The tween's last step passes 0, but experience held back by level-ups can still
            // remain. Recursing with 0 keeps moving it one bar at a time until it is used up or
            // max level zeroes it.
            if (exp == 0 && _curHeroExp > 0) {
                UpdateHeroExpBarData (0);
            }
        }

        /// <summary>
        /// Works like UpdateHeroExpBarData, but for the monster column and with the monster's level
        /// config.
        /// </summary>
        private void UpdateMonsterExpBarData(int exp)
        {
            if (_curMonsterExp <= 0) {
                return;
            }

            int wexp = _curMonsterExp - exp;
            int expSpace = _maxMonsterBarExp - _curMonsterBarExp;
            if (expSpace <= wexp) {
                wexp = expSpace;
            }

            _curMonsterExp -= wexp;
            int newExp = _curMonsterBarExp + wexp;
            _curMonsterBarExp = newExp;
            bool upgradeLevel = false;
            bool isUpgradeMaxLevel = false;
            int nextMaxExp = 0;
            int nextLevel = _monsterLevel;
            if (newExp >= _maxMonsterBarExp) {
                upgradeLevel = true;
                nextLevel = _monsterLevel + 1;
                if (nextLevel >= _monsterData.maxLevel) {
                    nextLevel = _monsterData.maxLevel;
                    _curMonsterExp = 0;
                }
                _monsterLevel = nextLevel;
                if (nextLevel < _monsterData.maxLevel) {
                    Dictionary<string, object> levelConfig = MonsterDataHandler.Instance.DataBaseGetLevelConfig (_monsterData.monsterId, _monsterData.grade, nextLevel);
                    nextMaxExp = DictionaryConvert.intValue (levelConfig, "exp");
                    _curMonsterBarExp = 0;
                    _maxMonsterBarExp = nextMaxExp;
                } else {
                    _curMonsterExp = 0;
                    _curMonsterBarExp = 0;
                    _maxMonsterBarExp = _monsterData.maxExp;
                    isUpgradeMaxLevel = true;
                }
            }
            UI_ExpProgressBar expBar = m_monsterNode.m_expBar;
            Sequence expBarEaseSeq = DOTween.Sequence ();
            Tween scaleTi = DOTween.To (() => expBar.m_title.scale, x => expBar.m_title.scale = x, new Vector2(1.2f, 1.2f), 0.1f).SetEase(Ease.InSine).OnComplete(() => {
                expBar.value += wexp;
                if (upgradeLevel) {
                    expBar.value = 0;
                    expBar.max = nextMaxExp;
                    m_monsterNode.m_upgradeShowIn.Play();
                    if (isUpgradeMaxLevel) {
                        expBar.m_title.text = Common.LocalizedStringForKey("Max", true);
                    }
                    UnitIconNode iconNode = m_monsterNode.m_iconNode as UnitIconNode;
                    Sequence iconScaleSeq = DOTween.Sequence ();
                    TweenCallback levelIconStartB = () => {
                        iconNode.m_iconNode.m_levelText.text = ObjectConvert.toString(nextLevel, null);
                    };
                    iconScaleSeq.Append (DOTween.To (() => iconNode.m_iconNode.m_levelText.scale, x => iconNode.m_iconNode.m_levelText.scale = x, new Vector2 (1.2f, 1.2f), 0.1f).SetEase (Ease.InSine).OnComplete (levelIconStartB));
                    iconScaleSeq.Append (DOTween.To (() => iconNode.m_iconNode.m_levelText.scale, x => iconNode.m_iconNode.m_levelText.scale = x, new Vector2 (1f, 1f), 0.1f).SetEase (Ease.InSine));

                    iconScaleSeq.SetTarget (iconNode).Play ();
                }
            });
            Tween easeTi = DOTween.To (() => expBar.m_title.scale, x => expBar.m_title.scale = x, new Vector2(1, 1), 0.1f).SetEase(Ease.InSine);

            expBarEaseSeq.Append (scaleTi);
            expBarEaseSeq.Append (easeTi);
            expBarEaseSeq.SetTarget (expBar).Play ();
            if (exp == 0 && _curMonsterExp > 0) {
                UpdateMonsterExpBarData (0);
            }
        }
    }
}
