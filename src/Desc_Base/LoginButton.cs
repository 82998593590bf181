/*
 * Gives the login button's second icon a repeating wobble, built once on construction and killed
 * on Dispose.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

namespace Desc_Base
{
    public class LoginButton : UI_LoginButton
    {
        private Sequence _loopAnimation;

        public LoginButton()
        {
        }

        public override void Dispose()
        {
            if (_loopAnimation != null)
            {
                _loopAnimation.Kill();
                _loopAnimation = null;
            }
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // Starts from zero rotation so the first swing to -10 degrees begins at rest.
            this.m_icon2.rotation = 0;
            _loopAnimation = DOTween.Sequence();
            _loopAnimation.SetTarget(this);
            // Swings shrink from ±10 to ±5, then ±2, then back to 0 degrees. Two 1/15 s steps plus
            // seven 1/10 s steps take 5/6 s, and with the 2/3 s pause each loop lasts 1.5 s,
            // repeating until Dispose kills it.
            _loopAnimation.Append(m_icon2.TweenRotate(-10f, 1 / 15f)).SetEase(Ease.InOutSine)
                .Append(m_icon2.TweenRotate(10f, 1 / 10f)).SetEase(Ease.InOutSine)
                .Append(m_icon2.TweenRotate(-10f, 1 / 10f)).SetEase(Ease.InOutSine)
                .Append(m_icon2.TweenRotate(10f, 1 / 10f)).SetEase(Ease.InOutSine)
                .Append(m_icon2.TweenRotate(-5f, 1 / 10f)).SetEase(Ease.InOutSine)
                .Append(m_icon2.TweenRotate(5f, 1 / 10f)).SetEase(Ease.InOutSine)
                .Append(m_icon2.TweenRotate(-2f, 1 / 10f)).SetEase(Ease.InOutSine)
                .Append(m_icon2.TweenRotate(2f, 1 / 10f)).SetEase(Ease.InOutSine)
                .Append(m_icon2.TweenRotate(0, 1 / 15f)).SetEase(Ease.InOutSine)
                .AppendInterval(2 / 3f).SetLoops(-1);
        }    
    }
}
