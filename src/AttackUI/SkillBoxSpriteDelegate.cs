namespace AttackUI
{
    /// <summary>
    /// Listener of a skill button: told when a disabled button is touched and when a touch ends.
    /// </summary>
    public interface SkillBoxSpriteDelegate
    {
        void skillBoxDisabled(SkillBoxSprite skillBoxSprite);

        void skillBoxSpriteTouchEnd(SkillBoxSprite skillBoxSprite);
    }
}
