/*
 * Ability icon node that uses its UI base class unchanged.
 */
namespace Desc_SpaceShip
{
    public class SpaceShipAbilityIconNode : UI_SpaceShipAbilityIconNode
    {
    }
}
