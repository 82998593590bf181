/*
 * Runs one guide-step overlay: a background whose window is fitted to a highlighted area, a touch
 * window over that same area, an NPC with a dialog box, and the pointing gesture node.
 * PointToTarget places the finger beside a target using the direction the gesture node last
 * played, so PlayGesturesNode has to run first, and it fits both windows to an area. Taps on the
 * touch window go first to a capture handler, which stops the tap and posts a block notification
 * while TouchStatus is Block. Otherwise the click handler posts the mask-touch notification.
 * SetBackgroundVisible returns the layer to idle, and the NPC methods fill in and animate the
 * dialog.
 */
using System;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace Desc_Base
{
    public class GuideNodeLayer : UI_GuideNodeLayer
    {
        public string PackageName;
        public string ResourceName;
        public GuideGesturesNode GesturesNode;
        public bool HadSubscript;

        private Sequence _subscriptSequence;
        /// <summary>
        /// Set to Block in ConstructFromResource; only another value lets a tap reach
        /// TouchMaskEvent.
        /// </summary>
        public GuideNodeLayerTouchStatus TouchStatus;

        public GuideNodeLayer()
        {
        }


        public override void Dispose()
        {
            // Drops any NotificationCenter registrations held under this object before the layer
            // goes away.
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            TouchStatus = GuideNodeLayerTouchStatus.Block;
            // Assumes the gesture child was created as a GuideGesturesNode; PlayGesturesNode,
            // PointToTarget and SetBackgroundVisible all go through this reference.
            GesturesNode = this.m_guideGesture as GuideGesturesNode;
            this.m_touchGuideNode.onClick.Add(TouchMaskEvent);
            // Capture handlers run before the bubbling onClick handler, so TouchMaskEventCapture
            // can stop a tap before TouchMaskEvent sees it.
            this.m_touchGuideNode.onClick.AddCapture(TouchMaskEventCapture);
        }

        public void ResetGuideLayer()
        {
            this.SetBackgroundVisible(false);
        }

        private void TouchMaskEvent()
        {
            GlobalController.Instance.GuideLog(null, "TouchMaskEvent");
            NotificationCenter.Default.Post("TouchGuideLayerMaskNotification", null, this);
        }

        private void TouchMaskEventCapture(EventContext context)
        {
            GlobalController.Instance.GuideLog(null, "TouchMaskEventCapture TouchStatus " + this.TouchStatus);
            if (this.TouchStatus == GuideNodeLayerTouchStatus.Block)
            {
                GlobalController.Instance.GuideLog(null, "阻断 TouchMaskEvent");
                // Stopping propagation keeps TouchMaskEvent from firing, so this tap posts only
                // the block notification.
                context.StopPropagation();
                NotificationCenter.Default.Post("GuideStepInTouchBlockButtonNotification", null, this);
            }
        }

        public void UpdateSubscript()
        {
            var nodeDialog = GetNpcDialogNode();
            // The earlier loop is killed first so two bounces never drive the subscript at once;
            // Kill(false) leaves it where it is rather than at its end value.
            if (_subscriptSequence != null)
            {
                _subscriptSequence.Kill(false);
                _subscriptSequence = null;
            }

            // Resetting to the template y gives each loop a fixed rest point, which the second
            // tween below reads at build time. With a template y of 200, the subscript moves to
            // 244 over 1/6 s and back to 200 over 1/3 s, repeating forever.
            nodeDialog.m_subscript.y = nodeDialog.m_subscriptTemp.y;
            _subscriptSequence = DOTween.Sequence();
            _subscriptSequence.SetTarget(this);
            _subscriptSequence.Append(nodeDialog.m_subscript.TweenMoveY(nodeDialog.m_subscript.y + 44, 1 / 6f))
                .Append(nodeDialog.m_subscript.TweenMoveY(nodeDialog.m_subscript.y, 1 / 3f))
                .OnUpdate(() => { InvalidateBatchingState(); })
                .SetLoops(-1);
            // The loop runs even when HadSubscript is false; only visibility follows the flag.
            nodeDialog.m_subscript.visible = this.HadSubscript;
        }

        public UI_NpcDialogNode GetNpcDialogNode()
        {
            // Picks the dialog variant for the status page; any page other than the first three,
            // an unknown one included, yields m_rightShort.
            if (this.m_npcDialogBoxNode.m_status.selectedPage.Equals(NPCLocation.NPCLocationLeft))
            {
                return this.m_npcDialogBoxNode.m_left;
            }
            else if (this.m_npcDialogBoxNode.m_status.selectedPage.Equals(NPCLocation.NPCLocationRight))
            {
                return this.m_npcDialogBoxNode.m_right;
            }
            else if (this.m_npcDialogBoxNode.m_status.selectedPage.Equals(NPCLocation.NPCLocationLeftShort))
            {
                return this.m_npcDialogBoxNode.m_leftShort;
            }
            else
            {
                return this.m_npcDialogBoxNode.m_rightShort;
            }
        }

        public void ReloadNPCDialogText(bool hadNpc, string text, string location, bool textLeftAlign = false)
        {
            // Set before GetNpcDialogNode so the node it returns matches the new location.
            this.m_npcDialogBoxNode.m_status.selectedPage = location;
            var nodeDialog = this.GetNpcDialogNode();

            this.m_npcNode.visible = hadNpc;
            this.m_npcDialogBoxNode.visible = true;
            // Stays hidden until UpdateSubscript sets its visibility.
            nodeDialog.m_subscript.visible = false;

            if (textLeftAlign)
            {
                nodeDialog.m_npcText.align = AlignType.Left;
            }
            else
            {
                nodeDialog.m_npcText.align = AlignType.Center;
            }

            // 文本替换
            var txt = Common.LocalizedStringForKey(text, true);
            // Each dictionary key found in the localized text is replaced by its value everywhere
            // it occurs, in dictionary order, so a value that contains a later key is replaced
            // again.
            foreach (var data in GuideDataHandler.Instance.IconDictionary)
            {
                var key = data.Key;
                int index = txt.IndexOf(key);
                if (index > IC.NotFound)
                {
                    txt = txt.Replace(key, data.Value);
                }
            }

            nodeDialog.m_npcText.text = txt;
            this.m_npcDialogBoxNode.m_status.selectedPage = location;
            // Left-side locations show the NPC unflipped; every other location mirrors it
            // horizontally.
            if (location.Equals(NPCLocation.NPCLocationLeft) || location.Equals(NPCLocation.NPCLocationLeftShort))
            {
                this.m_npcNode.flip = FlipType.None;
            }
            else
            {
                this.m_npcNode.flip = FlipType.Horizontal;
            }
        }

        public void NPCDialogAnimationPrepare(string location)
        {
            // Both sides take y from m_tempNpcNode3. Left takes x from m_tempNpcNode and
            // m_npcDialogBoxNode1, right from m_tempNpcNode1 and m_npcDialogBoxNode2; those dialog
            // x values are also the ones PlayShowOutAnimation returns to.
            if (location.Equals(NPCLocation.NPCLocationLeft) || location.Equals(NPCLocation.NPCLocationLeftShort))
            {
                this.m_npcNode.y = this.m_tempNpcNode3.y;
                this.m_npcNode.x = this.m_tempNpcNode.x;
                this.m_npcDialogBoxNode.x = this.m_npcDialogBoxNode1.x;
            }
            else
            {
                this.m_npcNode.y = this.m_tempNpcNode3.y;
                this.m_npcNode.x = this.m_tempNpcNode1.x;
                this.m_npcDialogBoxNode.x = this.m_npcDialogBoxNode2.x;
            }
        }

        public void PlayGesturesNode(string type = "left", bool hadGestures = true, bool hadEffect = true)
        {
            // Matching is on lowercase literals; an unmatched type starts no animation and leaves
            // gesturesType and rotation as they were, yet the visibility flags below are still
            // applied.
            if (type.Equals("left"))
            {
                this.GesturesNode.PlayLeftAnimation();
            }
            else if (type.Equals("right"))
            {
                this.GesturesNode.PlayRightAnimation();
            }
            else if (type.Equals("top"))
            {
                this.GesturesNode.PlayTopAnimation();
            }
            else if (type.Equals("down"))
            {
                this.GesturesNode.PlayDownAnimation();
            }

            this.GesturesNode.HadGestures = hadGestures;
            this.GesturesNode.HadEffect = hadEffect;
        }     

        public void PointToTarget(GObject targetObj, GObject areaObj, bool notTouch = false)
        {
            // A null target leaves the finger and both windows as they were.
            if (targetObj == null)
            {
                return;
            }

            float targetObjW = targetObj.actualWidth;
            float targetObjH = targetObj.actualHeight;
            //计算手指坐标
            Vector2 targetObjLocalPoint = targetObj.xy;
            // With pivot as anchor, xy already marks the pivot, so only direction offsets are
            // added; otherwise half the target's size is added first to reach its centre.
            if (targetObj._pivotAsAnchor)
            {
                if (this.GesturesNode.gesturesType == GesturesTypeString.Left)
                {
                    targetObjLocalPoint.x = targetObjLocalPoint.x + 47f;
                    targetObjLocalPoint.y = targetObjLocalPoint.y + GesturesNode.actualWidth / 2 + 35;
                }
                else if (this.GesturesNode.gesturesType == GesturesTypeString.Right)
                {
                    targetObjLocalPoint.x = targetObjLocalPoint.x - GesturesNode.actualWidth / 2 + 36;
                    targetObjLocalPoint.y = targetObjLocalPoint.y - GesturesNode.actualWidth / 2 - 20;
                }
                else if (this.GesturesNode.gesturesType == GesturesTypeString.Top)
                {
                    targetObjLocalPoint.x = targetObjLocalPoint.x - GesturesNode.actualWidth / 2 - 10;
                    targetObjLocalPoint.y = targetObjLocalPoint.y + 45f;
                }
                else if (this.GesturesNode.gesturesType == GesturesTypeString.Down)
                {
                    targetObjLocalPoint.x = targetObjLocalPoint.x + GesturesNode.actualWidth / 2 + 15;
                    targetObjLocalPoint.y = targetObjLocalPoint.y - 55f;
                }
            }
            else
            {
                if (this.GesturesNode.gesturesType == GesturesTypeString.Left)
                {
                    // Left, with a target at (100, 200) sized 80x60 and a gesture node 120 wide,
                    // gives (100+40+47, 200+30+60+26) = (187, 316); only the gesture node's width
                    // enters these offsets.
                    targetObjLocalPoint.x = targetObjLocalPoint.x + targetObjW / 2 + 47;
                    targetObjLocalPoint.y = targetObjLocalPoint.y + targetObjH / 2 + GesturesNode.actualWidth / 2 +
                                            26;
                }
                else if (this.GesturesNode.gesturesType == GesturesTypeString.Right)
                {
                    targetObjLocalPoint.x = targetObjLocalPoint.x + targetObjW / 2 -
                                            GesturesNode.actualWidth / 2 + 36;
                    targetObjLocalPoint.y = targetObjLocalPoint.y + targetObjH / 2 -
                                            GesturesNode.actualWidth / 2 - 20;
                }
                else if (this.GesturesNode.gesturesType == GesturesTypeString.Top)
                {
                    targetObjLocalPoint.x = targetObjLocalPoint.x + targetObjW / 2 -
                                            GesturesNode.actualWidth / 2 - 10;
                    targetObjLocalPoint.y = targetObjLocalPoint.y + targetObjH / 2 + 45f;
                }
                else if (this.GesturesNode.gesturesType == GesturesTypeString.Down)
                {
                    targetObjLocalPoint.x = targetObjLocalPoint.x + targetObjW / 2 + GesturesNode.actualWidth / 2 +
                                            15;
                    targetObjLocalPoint.y = targetObjLocalPoint.y + targetObjH / 2 - 55f;
                }
            }

            //计算挖洞区域坐标
            float halfW = 0;
            float halfH = 0;

            // With pivot as anchor the area's x,y is its pivot, so halfW and halfH shift the
            // window back to the top-left corner: a 200-wide area with pivotX 0.5 gets halfW =
            // -100. Otherwise both stay 0.
            if (areaObj._pivotAsAnchor)
            {
                halfW = areaObj.width * -areaObj.pivotX;
                halfH = areaObj.height * -areaObj.pivotY;
            }

            Vector2 fingerPos = Vector2.zero;
            // The offset point is in targetObj's parent space, so the target needs a parent; the
            // point goes to root space and then into this layer's space.
            fingerPos = targetObj.parent.TransformPoint(targetObjLocalPoint, GRoot.inst);
            fingerPos = GRoot.inst.TransformPoint(fingerPos, this);
            this.m_guideGesture.xy = fingerPos;

            Rect targetRect;
            //当区域范围父节点为null时，特殊处理
            if (areaObj.parent == null)
            {
                // With no parent, the area object itself is taken as the space its x, y and size
                // are read in.
                targetRect = areaObj.TransformRect(
                    new Rect(areaObj.x, areaObj.y, areaObj.actualWidth, areaObj.actualHeight),
                    GRoot.inst);
            }
            else
            {
                targetRect = areaObj.parent.TransformRect(
                    new Rect(areaObj.x, areaObj.y, areaObj.actualWidth, areaObj.actualHeight),
                    GRoot.inst);
            }

            // Brought into this layer's space so the background window lines up with the area on
            // screen.
            targetRect = GRoot.inst.TransformRect(targetRect, this);
            var background = this.m_background.m_window;
            background.size = targetRect.size;
            background.xy = new Vector2(targetRect.position.x + halfW, targetRect.position.y + halfH);
            // notTouch shrinks the touch window to zero size at the origin; otherwise the window
            // copies the background window's size and position.
            if (!notTouch)
            {
                GObject touchGuideNode = this.m_touchGuideNode.m_window;
                touchGuideNode.size = background.size;
                touchGuideNode.xy = background.xy;
            }
            else
            {
                GObject touchGuideNode = this.m_touchGuideNode.m_window;
                touchGuideNode.size = Vector2.zero;
                touchGuideNode.xy = Vector2.zero;
            }
        }

        public void SetBackgroundVisible(bool visible)
        {
            // Puts the layer in its idle state. The layer stays shown and touchable, but the
            // background never takes touches, and both windows shrink to zero. The NPC and dialog
            // are hidden, and the gesture is unrotated with its icon and effect hidden.
            this.visible = true;
            this.touchable = true;
            this.m_background.visible = visible;
            this.m_background.touchable = false;
            this.m_touchGuideNode.visible = true;
            this.m_touchGuideNode.touchable = true;
            this.m_npcNode.visible = false;
            this.m_npcDialogBoxNode.visible = false;
            this.m_background.m_window.SetSize(0, 0);
            this.m_touchGuideNode.m_window.SetSize(0, 0);
            this.GesturesNode.m_gesturesNode.rotation = 0;
            this.GesturesNode.HadEffect = false;
            this.GesturesNode.HadGestures = false;
        }

        public void PlayNPCAnimation(float npcDelayTime, GObject npcNode, TweenCallback onComplete)
        {
            /*1、延迟
            2、npcDialogBoxNode 开屏
            3、npcNode 开屏 + 缩放*/
            Sequence dialog = DOTween.Sequence();
            // The three sequences start together: the dialog waits npcDelayTime, then slides to x
            // 50 and back to 0 over 1/6 s each, while the NPC's drop and squash wait a fixed 1/3 s
            // whatever npcDelayTime is.
            dialog.SetTarget(this);
            dialog.AppendInterval(npcDelayTime);
            dialog.Append(m_npcDialogBoxNode.TweenMoveX(50, 1 / 6f))
                .Append(m_npcDialogBoxNode.TweenMoveX(0, 1 / 6f));

            Sequence npc = DOTween.Sequence();
            npc.SetTarget(this);
            npc.AppendInterval(1 / 3f);
            // npcNode's y, read now, is the landing y: the NPC goes to 110 above it, then 10
            // above, then lands, and onComplete fires 5/6 s after the call (1/3 s wait plus three
            // 1/6 s steps).
            npc.Append(m_npcNode.TweenMoveY(npcNode.y - 110, 1 / 6f))
                .Append(m_npcNode.TweenMoveY(npcNode.y - 10, 1 / 6f))
                .Append(m_npcNode.TweenMoveY(npcNode.y, 1 / 6f))
                .OnUpdate(() => { InvalidateBatchingState(); })
                .OnComplete(onComplete);
            Sequence npcScale = DOTween.Sequence();
            npcScale.SetTarget(this);
            npcScale.AppendInterval(1 / 3f);
            // Squash, stretch, then normal scale, each 1/6 s, in step with the three moves above.
            npcScale.Append(m_npcNode.TweenScale(new Vector2(0.95f, 1.1f), 1 / 6f))
                .Append(m_npcNode.TweenScale(new Vector2(1.1f, 0.95f), 1 / 6f))
                .Append(m_npcNode.TweenScale(new Vector2(1f, 1f), 1 / 6f));
        }

        public void PlayShowOutAnimation(string location, TweenCallback onComplete)
        {
            // Left locations end at x -1066 after first going 50 units to its right; right
            // locations end at x 2866 after first going 50 units to its left. The dialog does the
            // same toward its side's template x.
            var npcShowPosX = -1066f;
            var npcSkewingPosX = npcShowPosX + 50f;
            var npcDialogShowPosX = this.m_npcDialogBoxNode1.x;
            var npcDialogSkewingPosX = npcDialogShowPosX + 50f;
            if (location.Equals(NPCLocation.NPCLocationRight) || location.Equals(NPCLocation.NPCLocationRightShort))
            {
                npcShowPosX = 2866;
                npcSkewingPosX = npcShowPosX - 50f;
                npcDialogShowPosX = this.m_npcDialogBoxNode2.x;
                npcDialogSkewingPosX = npcDialogShowPosX - 50f;
            }

            Sequence npc = DOTween.Sequence();
            npc.SetTarget(this);
            npc.Append(m_npcNode.TweenMoveX(npcSkewingPosX, 1 / 6f))
                .Append(m_npcNode.TweenMoveX(npcShowPosX, 1 / 6f));

            Sequence dialog = DOTween.Sequence();
            dialog.SetTarget(this);
            // onComplete is on the dialog sequence; both sequences last 1/3 s, so it fires as the
            // NPC move also ends.
            dialog.Append(m_npcDialogBoxNode.TweenMoveX(npcDialogSkewingPosX, 1 / 6f))
                .Append(m_npcDialogBoxNode.TweenMoveX(npcDialogShowPosX, 1 / 6f))
                .OnUpdate(() => { InvalidateBatchingState(); })
                .OnComplete(onComplete);
        }
    }
}
