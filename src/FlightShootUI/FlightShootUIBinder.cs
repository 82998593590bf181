/*
 * Registers sixteen FlightShootUI component classes with FairyGUI's UIObjectFactory. The factory
 * then builds each listed package item as its subclass, so the typed casts in CreateInstance and
 * in parents' ConstructFromXML succeed. This matters when children of one registered component are
 * themselves registered classes, such as the squad node inside the prepare screen and the progress
 * list inside the end screen.
 */
using FairyGUI;

namespace FlightShootUI
{
    public class FlightShootUIBinder
    {
        public FlightShootUIBinder()
        {
        }

        /// <summary>
        /// Must run before any FlightShootUI component is created. Registration order within the
        /// method does not matter, but all of it has to finish first.
        /// </summary>
        public static void BindAll()
        {
        UIObjectFactory.SetPackageItemExtension(UI_CostJoinNode.URL, typeof(UI_CostJoinNode));
        UIObjectFactory.SetPackageItemExtension(UI_FlightShootPrepareMainNode.URL, typeof(UI_FlightShootPrepareMainNode));
        UIObjectFactory.SetPackageItemExtension(UI_RuleCellNode.URL, typeof(UI_RuleCellNode));
        // This and some later lines pass a literal URL in place of a URL constant. Each literal
        // has to match its package item exactly; otherwise that item is built as a plain
        // component, and casts to its class fail.
        UIObjectFactory.SetPackageItemExtension("ui://1qgszcx7ovq53", typeof(UI_SquadMainNode));
        UIObjectFactory.SetPackageItemExtension("ui://1qgszcx7ovq54", typeof(UI_TeamInfoCellNode));
        UIObjectFactory.SetPackageItemExtension(UI_TeamAttrNode.URL, typeof(UI_TeamAttrNode));
        UIObjectFactory.SetPackageItemExtension(UI_MultifunctionBigButton.URL, typeof(UI_MultifunctionBigButton));
        // Registered alongside UI_FlightShootChallengeNode, which this main node holds as a typed
        // child.
        UIObjectFactory.SetPackageItemExtension(UI_FlightShootMainNode.URL, typeof(UI_FlightShootMainNode));
        UIObjectFactory.SetPackageItemExtension(UI_FlightShootChallengeNode.URL, typeof(UI_FlightShootChallengeNode));
        UIObjectFactory.SetPackageItemExtension("ui://1qgszcx7ovq5a", typeof(UI_BossRewardItemCell));
        UIObjectFactory.SetPackageItemExtension(UI_FlightShootRewardFirstNode.URL, typeof(UI_FlightShootRewardFirstNode));
        UIObjectFactory.SetPackageItemExtension(UI_FlightShootStartTeamCellNode.URL, typeof(UI_FlightShootStartTeamCellNode));
        UIObjectFactory.SetPackageItemExtension("ui://1qgszcx7ovq5n", typeof(UI_FlightShootEndProgressItem));
        UIObjectFactory.SetPackageItemExtension(UI_FlightShootEndProgressNode.URL, typeof(UI_FlightShootEndProgressNode));
        UIObjectFactory.SetPackageItemExtension(UI_FlightShootEndMainNode.URL, typeof(UI_FlightShootEndMainNode));
        // UI_FlightShootEndMainNode casts its child 19 to this class, so this registration is
        // needed before the end screen is built.
        UIObjectFactory.SetPackageItemExtension(UI_EndProgressBarListNode.URL, typeof(UI_EndProgressBarListNode));
        }
    }
}
