/*
 * Adds a GTextField extension that shows a gold buff effect next to a label. It pops in an icon
 * that slides and fades out, adds a hidden Spine effect at the label's position and pulses the
 * label's scale. Both tween sequences target the text field, so killing that target's tweens stops
 * both.
 */
using UnityEngine;

using DG.Tweening;
using FairyGUI;
using Spine.Unity;

namespace FairyGUI
{
    public static class FairyGUI_Animation
    {
        public static void runGoldBuffAnimation(
            this GTextField textField,
            GComponent parent,
            Desc_SplitUI.ArrowDirection direction,
            Vector2 startScale,
            Vector2 endScale,
            string animationName,
            TweenCallback reloadCallback,
            int buffItemId = 0
        ) {
			GImage image = UIObjectFactory.NewObject("image").asImage;
            // Only the two gold buff item ids produce an icon; any other id returns before
            // anything is added or tweened, so reloadCallback is never invoked.
            if (buffItemId == (int)ItemId.GoldFifthBuff)
            {
                image.texture = UIPackage.GetItemAsset("Resource_Base", "FifthIcon") as NTexture;
            }
            else if (buffItemId == (int)ItemId.GoldBuff) 
            {
                image.texture = UIPackage.GetItemAsset("Resource_Base", "DoubleIcon") as NTexture;
            }
            else
            {
                return;
            }
            // Sizing must come first because the Right branch uses image.size.x to place the icon.
            image.SetSize(image.sourceWidth, image.sourceHeight);
            parent.AddChild(image);
            // Zero scale lets the first tween grow the icon from nothing; asAnchor true makes xy
            // refer to the image centre.
            image.scale = new Vector2(0f, 0f);
            image.SetPivot(0.5f, 0.5f, true);

            Vector2 imageShowPos, imageMovePos, imageEndPos;
            if (direction == Desc_SplitUI.ArrowDirection.Right)
            {
				// Example: label x 100, width 80, icon width 40 gives show x 100+40+20+10 = 170,
				// move x 200, end x 100.
				imageShowPos = new Vector2(textField.x + textField.size.x / 2f + image.size.x / 2f + 10f, textField.y);
                imageMovePos = new Vector2(imageShowPos.x + 30, imageShowPos.y);
                imageEndPos = new Vector2(textField.x, imageShowPos.y);
            }
            else
            {
                // Any direction other than Right stacks the icon above the label. It rises 30
                // and then drops to the label's y.
                imageShowPos = new Vector2(textField.x, textField.y - textField.size.y / 2f - image.size.y / 2f);
                imageMovePos = new Vector2(imageShowPos.x, imageShowPos.y - 30);
                imageEndPos = new Vector2(imageShowPos.x, textField.y);
            }

            image.xy = imageShowPos;

            SkeletonAnimation skeletonAnimation = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_152", 2f, null);
            parent.AddChild(skeletonAnimation.graph);
            skeletonAnimation.graph.visible = false;
            skeletonAnimation.graph.xy = textField.xy;
            skeletonAnimation.runRemoveActionByAnimationWithGraph(animationName, 2.0f / 3.0f, true);

            //text buff
            Sequence imageSequence = DOTween.Sequence();
            // Steps: 0.1 s grow to 1.2, 0.1 s back to 1.0, then the 0.133 s interval joined with
            // the 0.3 s move, then 0.1 s move and 0.1 s fade, about 0.7 s in all.
            imageSequence
                .Append(image.TweenScale(new Vector2(1.2f, 1.2f), 0.1f).setCurveEase())
                .Append(image.TweenScale(new Vector2(1.0f, 1.0f), 0.1f).setCurveEase())
                .AppendInterval(0.5f * 4.0f / 15.0f)
                .Join(image.TweenMove(imageMovePos, 0.3f).setCurveEase())
                .Append(image.TweenMove(imageEndPos, 0.1f).setCurveEase(0.5f, 0f, 0.65f, 0.42f))
                .Append(image.TweenFade(0f, 0.1f))
                .AppendCallback(image.removeCallBack())
                .SetTarget(textField);

            //buff
            Sequence textFieldSequence = DOTween.Sequence();
            // The label waits 2/3 s, then scales to startScale, runs reloadCallback, and scales to
            // endScale, each scale step taking 0.1 s.
            textFieldSequence
                .AppendInterval(2.0f / 3.0f)
                .Append(textField.TweenScale(startScale, 0.1f).setCurveEase())
                .AppendCallback(reloadCallback)
                .Append(textField.TweenScale(endScale, 0.1f).setCurveEase())
                .SetTarget(textField);
        }
    }
}
