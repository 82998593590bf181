namespace AttackUI
{
    /// <summary>
    /// A skill button of the SkillBox: attack, hero skill, item and ship.
    /// </summary>
    public interface SkillBoxSprite : IAttackUI
    {
        GamePlay.OperationType operationType { get; }

        GamePlay.HeroData heroData { set; }
    }
}
