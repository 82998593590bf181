namespace AttackUI
{
    /// <summary>
    /// A part of the battle HUD that BattleUINode and SkillBox drive through the battle.
    /// </summary>
    public interface IAttackUI
    {
        void battleBegin();

        void update(float dt);

        void cleanUI();
    }
}
