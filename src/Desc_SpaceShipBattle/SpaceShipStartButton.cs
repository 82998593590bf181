/*
 * Drives a battle start button through three display states and a timed intro animation.
 * UpdateStatus picks which parts are shown: the start text, the name label with its background, or
 * the reward panel m_destroyNode. UpdateUserName, UpdateRewards and UpdateDestroy fill those parts
 * in. StatrAnimation makes all three visible and plays them as parallel tracks next to the Spine
 * effect that ConstructFromResource creates. When the reward track ends, the caller's callback
 * runs, sometimes after a gold-buff animation that uses gold values saved by UpdateRewards, and
 * then the attack window popup is asked to refresh.
 */
using System.Collections.Generic;
using Desc_SpaceShipBattle;
using DG.Tweening;
using FairyGUI;

namespace Desc_SpaceShipBattle
{
    public class SpaceShipStartButton : UI_SpaceShipStartButton
    {
        /// <summary>
        /// Status keys are compared with Equals in UpdateStatus. Any value other than the start and
        /// attack keys, including EndStatus, shows the reward panel.
        /// </summary>
        public static string StartStatus = "start";
        public static string AttackStatus = "attack";
        public static string EndStatus = "end";
        string _status;

        /// <summary>
        /// Spine effect hosted in m_effectNode. It is created in ConstructFromResource and switched
        /// between animations ui1 to ui4 on track 0.
        /// </summary>
        Spine.Unity.SkeletonAnimation _effectSa;

        /// <summary>
        /// Parent sequence of the intro, kept so that a new StatrAnimation call can kill the
        /// previous one before it starts again.
        /// </summary>
        Sequence _startAnimation;

        /// <summary>
        /// Gold reward amount, its buff bonus and the buff item id, saved by UpdateRewards for
        /// PlayGoldBuffAnimation. They are written only when a gold entry is present, so other
        /// reward lists leave the previous values in place.
        /// </summary>
        int _goldCount;
        int _goldBuffCount;
        int _buffItemId;

        public SpaceShipStartButton()
        {

        }

        public override void Dispose()
        {
            // Stops the actions running on the reward panel's children before the base disposal.
            FairyGUI.FairyGUIAction.stopAllChildActions(m_destroyNode, false);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // Destroys any effect left from an earlier construction, so repeated calls do not
            // leave a second Spine object under the effect node.
            if (_effectSa != null)
            {
                UnityEngine.Object.Destroy(_effectSa.gameObject);
                _effectSa = null;
            }
            string saPath = "eft_ui_20";
            _effectSa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph(saPath, 2, m_effectNode);

            // Loops ui4 as the idle effect until StatrAnimation switches it to ui1.
            _effectSa.setAnimationForTrack(0, "ui4", true);

        }
        public void UpdateUserName(string userName)
        {
            string combineStr = Common.LocalizedStringForKey("锁定");

            // The result is the localized prefix, a space, then the user name.
            m_nameText.text = string.Format("{0} {1}", combineStr, userName);
        }

        public void UpdateRewards(List<object> rewards)
        {
            // Hides all six reward widgets first, so any kind missing from the list stays hidden.
            // A null list returns with all of them hidden.
            m_destroyNode.m_goldIcon.visible = false;
            m_destroyNode.m_goldText.visible = false;
            m_destroyNode.m_honourIcon.visible = false;
            m_destroyNode.m_honourText.visible = false;
            m_destroyNode.m_heroExpIcon.visible = false;
            m_destroyNode.m_heroExpText.visible = false;

            if (rewards == null)
            {
                return;
            }
            // width adds up icon width, text width and a 30-unit gap for each matched entry. It is
            // the span that is centered inside the reward panel below.
            float width = 0;
            float splitWidth = 30;
            for (int i = 0; i < rewards.Count; i++)
            {
                // Each entry is read as a dictionary holding key and count, and the key selects a
                // UI config whose type and fid choose the slot. Entries that match none of the
                // three branches are ignored, and a later entry of the same kind overwrites the
                // shown count.
                var item = ObjectConvert.toDictionary(rewards[i], null);
                string id = item.stringValue("key");
                int count = item.intValue("count");
                var config = ObjectDataHandler.Instance.GetObjectUIConfig(id);
                string type = config.stringValue("type");
                string fid = config.stringValue("fid");
                string contentUrl = config.stringValue("url");

                if (type.Equals("resource") && fid.Equals("gold"))
                {
                    m_destroyNode.m_goldText.text = count.ToString();
                    width += (m_destroyNode.m_goldIcon.actualWidth + m_destroyNode.m_goldText.actualWidth + splitWidth);
                    m_destroyNode.m_goldIcon.visible = true;
                    m_destroyNode.m_goldText.visible = true;

                    _goldCount = count;
                    _goldBuffCount = item.intValue("buffCount");
                    _buffItemId = item.intValue("itemId");
                }
                else if (type.Equals("resource") && fid.Equals("honour"))
                {
                    m_destroyNode.m_honourText.text = count.ToString();
                    width += (m_destroyNode.m_honourIcon.actualWidth + m_destroyNode.m_honourText.actualWidth + splitWidth);
                    m_destroyNode.m_honourIcon.visible = true;
                    m_destroyNode.m_honourText.visible = true;
                }
                else if (type.Equals("item"))
                {
                    m_destroyNode.m_heroExpText.text = count.ToString();
                    m_destroyNode.m_heroExpIcon.url = contentUrl;
                    width += (m_destroyNode.m_heroExpIcon.actualWidth + m_destroyNode.m_heroExpText.actualWidth + splitWidth);
                    m_destroyNode.m_heroExpIcon.visible = true;
                    m_destroyNode.m_heroExpText.visible = true;
                }
            }
            // Left margin that centers the total span. Example: a panel 400 wide with one gold
            // entry whose icon is 40 and text is 60 gives width 130 and a start of 135. The icon x
            // becomes 135 + 20 + 10 = 165, the text x becomes 165 + 20 + 30 = 215, and the next
            // start becomes 215 + 30 + 30 = 275.
            float centerPointX = (m_destroyNode.actualWidth - width) / 2;
            if (m_destroyNode.m_goldIcon.visible)
            {
                m_destroyNode.m_goldIcon.x = centerPointX + m_destroyNode.m_goldIcon.actualWidth / 2 + 10;
                m_destroyNode.m_goldText.x = m_destroyNode.m_goldIcon.x + m_destroyNode.m_goldIcon.actualWidth / 2 + m_destroyNode.m_goldText.actualWidth / 2;

                // Moves the start point past this pair, so the next visible pair is laid out to
                // its right.
                centerPointX = m_destroyNode.m_goldText.x + m_destroyNode.m_goldText.actualWidth / 2 + splitWidth;
            }
            if (m_destroyNode.m_honourIcon.visible)
            {
                m_destroyNode.m_honourIcon.x = centerPointX + m_destroyNode.m_goldIcon.actualWidth / 2 + 10;
                m_destroyNode.m_honourText.x = m_destroyNode.m_honourIcon.x + m_destroyNode.m_honourIcon.actualWidth / 2;
                centerPointX = m_destroyNode.m_honourText.x + m_destroyNode.m_honourText.actualWidth + splitWidth;
            }
            if (m_destroyNode.m_heroExpIcon.visible)
            {
                m_destroyNode.m_heroExpIcon.x = centerPointX + m_destroyNode.m_heroExpIcon.actualWidth / 2 + 10;
                m_destroyNode.m_heroExpText.x = m_destroyNode.m_heroExpIcon.x + m_destroyNode.m_heroExpIcon.actualWidth / 2;
            }
        }

        public void UpdateDestroy(string destroy)
        {
            m_destroyNode.m_destroyText.text = destroy;
        }

        public void UpdateStatus(string status)
        {
            // status must not be null, since Equals is called on it. All four parts are hidden
            // first, and only those for the given status are shown again.
            _status = status;
            m_startText.visible = false;
            m_nameBackground.visible = false;
            m_nameText.visible = false;
            m_destroyNode.visible = false;
            if (_status.Equals(StartStatus))
            {
                m_startText.visible = true;
                m_startText.alpha = 1;
            }
            else if (_status.Equals(AttackStatus))
            {
                m_nameBackground.visible = true;
                m_nameText.visible = true;
                // Attack shows the name label and its background at alpha 0, ready to be faded in.
                m_nameBackground.alpha = 0;
                m_nameText.alpha = 0;

            }
            else
            {
                m_destroyNode.visible = true;

            }

            float scale = GlobalController.Instance.FullScreenSaScale;
            // When the full-screen Spine scale is not 1, the effect node is scaled and
            // re-centered. The offset always comes to half the button size: a width of 300 puts x
            // at (300 - w) / 2 + w / 2 = 150, whatever the effect width w.
            if (scale != 1)
            {
                m_effectNode.scale = new UnityEngine.Vector2(scale, scale);
                float CenterPoint = (this.width - m_effectNode.actualWidth) / 2;
                m_effectNode.x = CenterPoint + m_effectNode.actualWidth / 2;
                CenterPoint = (this.height - m_effectNode.actualHeight) / 2;
                m_effectNode.y = CenterPoint + m_effectNode.actualHeight / 2;
            }
        }
        /// <summary>
        /// Makes every part visible, then animates them with parallel tracks joined into
        /// _startAnimation. The reward track is the longest at about 6.83 s. callback is called
        /// when the reward track completes, not when _startAnimation does.
        /// </summary>
        public void StatrAnimation(TweenCallback callback)
        {
            m_startText.visible = true;
            m_startText.alpha = 1;
            m_nameBackground.alpha = 0;
            m_nameText.alpha = 0;
            m_nameBackground.visible = true;
            m_nameText.visible = true;
            m_nameText.color = UnityEngine.Color.white;
            m_destroyNode.visible = true;
            m_destroyNode.alpha = 0;

            // Kills any earlier intro, so two sequences never tween the same widgets at the same
            // time.
            if (_startAnimation != null)
            {
                _startAnimation.Kill();
                _startAnimation = null;
            }
            _startAnimation = DOTween.Sequence();
            // Sets this component as the sequence's DOTween target, so the sequence can be found
            // or killed by target.
            _startAnimation.SetTarget(this);

            // Start text waits 0.1 s, then fades out over about 0.13 s.
            Sequence startSequence = DOTween.Sequence();
            startSequence.AppendInterval(0.1f);
            Tween startTween = m_startText.TweenFade(0, 0.1333333f);
            startSequence.Append(startTween);
            _startAnimation.Join(startSequence);

            // Name track: after 2.17 s it fades in, then alternates red and white through eleven
            // color tweens ending on red, then fades out. It finishes at about 2.17 + 13 × 0.167 =
            // 4.33 s.
            Sequence nameSequence = DOTween.Sequence();
            nameSequence.AppendInterval(2.1666667f);
            Tween nameTween = m_nameText.TweenFade(1, 0.16666667f);
            nameSequence.Append(nameTween);
            Tween nameTween1 = m_nameText.TweenColor(UnityEngine.Color.red, 0.16666667f);
            nameSequence.Append(nameTween1);
            Tween nameTween2 = m_nameText.TweenColor(UnityEngine.Color.white, 0.16666667f);
            nameSequence.Append(nameTween2);
            Tween nameTween3 = m_nameText.TweenColor(UnityEngine.Color.red, 0.16666667f);
            nameSequence.Append(nameTween3);
            Tween nameTween4 = m_nameText.TweenColor(UnityEngine.Color.white, 0.16666667f);
            nameSequence.Append(nameTween4);
            Tween nameTween5 = m_nameText.TweenColor(UnityEngine.Color.red, 0.16666667f);
            nameSequence.Append(nameTween5);
            Tween nameTween6 = m_nameText.TweenColor(UnityEngine.Color.white, 0.16666667f);
            nameSequence.Append(nameTween6);
            Tween nameTween7 = m_nameText.TweenColor(UnityEngine.Color.red, 0.16666667f);
            nameSequence.Append(nameTween7);
            Tween nameTween8 = m_nameText.TweenColor(UnityEngine.Color.white, 0.16666667f);
            nameSequence.Append(nameTween8);
            Tween nameTween9 = m_nameText.TweenColor(UnityEngine.Color.red, 0.16666667f);
            nameSequence.Append(nameTween9);
            Tween nameTween10 = m_nameText.TweenColor(UnityEngine.Color.white, 0.16666667f);
            nameSequence.Append(nameTween10);
            Tween nameTween11 = m_nameText.TweenColor(UnityEngine.Color.red, 0.16666667f);
            nameSequence.Append(nameTween11);
            Tween nameTween12 = m_nameText.TweenFade(0, 0.16666667f);
            nameSequence.Append(nameTween12);

            _startAnimation.Join(nameSequence);

            // Background fades in with the name at 2.17 s, holds for 1.67 s, then fades out,
            // ending at about 4.17 s.
            Sequence bgSequence = DOTween.Sequence();
            bgSequence.AppendInterval(2.1666667f);
            Tween bgTween = m_nameBackground.TweenFade(1, 0.16666667f);
            bgSequence.Append(bgTween);
            bgSequence.AppendInterval(1.66666666f);
            Tween bgTween2 = m_nameBackground.TweenFade(0, 0.16666667f);
            bgSequence.Append(bgTween2);
            _startAnimation.Join(bgSequence);

            // Reward track: fades in at 5.33 s, holds for 0.33 s, then pulses between alpha 0.59
            // and 1 three times, ending fully opaque at about 6.83 s.
            Sequence destroySequence = DOTween.Sequence();
            destroySequence.AppendInterval(5.3333333f);
            Tween destroyTween = m_destroyNode.TweenFade(1, 0.16666667f);
            destroySequence.Append(destroyTween);
            destroySequence.AppendInterval(0.3333333f);

            Tween destroyTween1 = m_destroyNode.TweenFade(0.59f, 0.16666667f);
            destroySequence.Append(destroyTween1);
            Tween destroyTween2 = m_destroyNode.TweenFade(1, 0.16666667f);
            destroySequence.Append(destroyTween2);
            Tween destroyTween3 = m_destroyNode.TweenFade(0.59f, 0.16666667f);
            destroySequence.Append(destroyTween3);
            Tween destroyTween4 = m_destroyNode.TweenFade(1, 0.16666667f);
            destroySequence.Append(destroyTween4);
            Tween destroyTween5 = m_destroyNode.TweenFade(0.59f, 0.16666667f);
            destroySequence.Append(destroyTween5);
            Tween destroyTween6 = m_destroyNode.TweenFade(1, 0.16666667f);
            // With a positive gold buff, completion goes through PlayGoldBuffAnimation, which
            // calls callback itself; otherwise callback runs at once. On both paths callback runs
            // before the popup refresh.
            destroySequence.Append(destroyTween6).OnComplete(() =>
            {
                if (_goldBuffCount > 0)
                {
                    PlayGoldBuffAnimation(callback);
                }
                else
                {
                    callback();
                    RecoverUpdateResource();
                }
            });
            _startAnimation.Join(destroySequence);

            // Effect track: ui1 starts now, ui2 at 2.17 s as the name appears, and ui3 at 5.0 s,
            // just before the reward panel fades in.
            _effectSa.setAnimationForTrack(0, "ui1", false);
            Sequence eftSequence = DOTween.Sequence();
            eftSequence.AppendInterval(2.1666667f);
            eftSequence.AppendCallback(() =>
            {
                _effectSa.setAnimationForTrack(0, "ui2", false);
            });
            eftSequence.AppendInterval(2.8333333f);
            eftSequence.AppendCallback(() =>
            {
                _effectSa.setAnimationForTrack(0, "ui3", false);
            });
            _startAnimation.Join(eftSequence);

        }

        /// <summary>
        /// Runs the gold buff effect on the gold text inside the reward panel. When it completes,
        /// the text shows gold plus buff (100 and 20 give 120), the buff label appears, callback
        /// runs, and the popup is refreshed. UpdateRewards must have stored the gold values first.
        /// </summary>
        public void PlayGoldBuffAnimation(TweenCallback callback)
        {
            var goldBuffPlaceholder = m_destroyNode.m_goldText;
            FairyGUI_Animation.runGoldBuffAnimation(goldBuffPlaceholder, m_destroyNode, Desc_SplitUI.ArrowDirection.Top, new UnityEngine.Vector2(1.2f, 1.2f), new UnityEngine.Vector2(1, 1), "ui2", () =>
            {
                m_destroyNode.m_goldText.text = (_goldCount + _goldBuffCount).ToString();
                m_destroyNode.m_goldBuffLabel.visible = true;
                callback();
                RecoverUpdateResource();
            }, _buffItemId);

        }

        /// <summary>
        /// Refreshes the attack window's super item node and resources, but only when that popup is
        /// found and is not closing.
        /// </summary>
        private void RecoverUpdateResource()
        {
            var popup = PopupDataHandler.Instance.GetPopupWindow<PVPShipAttackWindow>("SpaceShipAttackMainNode");
            if (popup != null && !popup.Closeing)
            {
                popup.UpdateSuperItemNode();
                popup.RecoverUpdateResource();
            }
        }
    }

}
