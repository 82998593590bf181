/*
 * Behaves exactly like the base NPC dialogue step, adding nothing.
 */
using QuavoLin.NotificationCenter;

public class WaithOpenMonsterAnimationStep : NPCGuideStep
{
    public WaithOpenMonsterAnimationStep()
    {

    }
}
