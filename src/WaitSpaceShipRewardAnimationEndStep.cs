/*
 * Behaves exactly like the base NPC dialogue step, adding nothing.
 */
using Desc_SpaceShip;
public class WaitSpaceShipRewardAnimationEndStep : NPCGuideStep
{
    public WaitSpaceShipRewardAnimationEndStep()
    {

    }
}
