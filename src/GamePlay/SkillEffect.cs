/*
 * String keys naming the kinds of skill effect (attack, heal, prop, combiner and separation
 * variants); the class holds no state.
 */
namespace GamePlay
{
    public class SkillEffect
    {
        public static string EffectAttack = "attack";
        public static string EffectHeal = "heal";

        public static string EffectProp = "prop";

        public static string EffectCombiner = "combiner";
        public static string EffectSeparation = "separation";

        public static string EffectPetSeparation = "petSeparation";

        public SkillEffect()
        {
        }
    }
}
