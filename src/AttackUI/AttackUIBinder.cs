/*
 * Registers the battle screen's extension classes with FairyGUI's UIObjectFactory, so that when
 * the package builds one of these items it creates the registered class instead of a plain
 * component. BindAll keeps no state and needs to run once, before any of these items is created;
 * items that already exist keep their type. Some entries pass the URL constant of a UI_ class in
 * this namespace, others pass a literal URL.
 */
using FairyGUI;

namespace AttackUI
{
    public class AttackUIBinder
    {
        public AttackUIBinder()
        {
        }

        public static void BindAll()
        {
            // A literal URL must match the package item identifier exactly; if it does not, that
            // item is created as a plain component.
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cbab14u", typeof(ShipBoxSprite));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cer5d2t", typeof(FriendTipsNode));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cer5d2u", typeof(FriendBloodNode));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cexau1t", typeof(HeroSkillBoxSprite));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cexau1u", typeof(ItemBoxSprite));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cexau1w", typeof(UI_HeroProgressBar));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cexau1x", typeof(UI_MonsterProgressBar));
            // The URL constant comes from UI_AttackBoxSprite, but the class registered is
            // AttackBoxSprite, so the factory creates AttackBoxSprite for that item. The
            // BuffSelectNode, BuffSelectIconNode, BattleUINode, BuffNode, BuffSkillBoxSprite and
            // EventNode entries follow the same pattern.
            UIObjectFactory.SetPackageItemExtension(UI_AttackBoxSprite.URL, typeof(AttackBoxSprite));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cfnd935", typeof(UI_PVPRankNode));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7ci0404t", typeof(UI_EventRewardLabel));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7ci79c53", typeof(UI_ShipProgressBar));
            // UI_BuffSelectProgressBar and UI_CutProgressBar derive from GProgressBar, so these
            // items keep their progress bar behavior.
            UIObjectFactory.SetPackageItemExtension(UI_BuffSelectProgressBar.URL, typeof(UI_BuffSelectProgressBar));
            UIObjectFactory.SetPackageItemExtension(UI_BuffSelectNode.URL, typeof(BuffSelectNode));
            UIObjectFactory.SetPackageItemExtension(UI_BuffSelectIconNode.URL, typeof(BuffSelectIconNode));
            UIObjectFactory.SetPackageItemExtension(UI_BuffSelectMaskNode.URL, typeof(UI_BuffSelectMaskNode));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cq2p11a", typeof(FuelNode));
            UIObjectFactory.SetPackageItemExtension(UI_BattleUINode.URL, typeof(BattleUINode));
            UIObjectFactory.SetPackageItemExtension(UI_BuffNode.URL, typeof(BuffNode));
            UIObjectFactory.SetPackageItemExtension(UI_BuffSkillBoxSprite.URL, typeof(BuffSkillBoxSprite));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cqcx010", typeof(UI_SettingButton));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cuimg5b", typeof(UI_GoalAvatarNode));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cuimg5d", typeof(UI_PVPGoalAvatarNode));
            UIObjectFactory.SetPackageItemExtension(UI_DailyPVPGoalAvatarNode.URL, typeof(UI_DailyPVPGoalAvatarNode));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cvuo05n", typeof(WaveNode));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cw3ed1h", typeof(ScoreNode));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cw3ed1i", typeof(UI_GoldNode));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cw3ed1j", typeof(UI_HeroNode));
            UIObjectFactory.SetPackageItemExtension(UI_EventNode.URL, typeof(EventNode));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cwoc04l", typeof(UI_EventTimeBar));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cxdfw2y", typeof(EventRewardNode));
            UIObjectFactory.SetPackageItemExtension(UI_CutProgressBar.URL, typeof(UI_CutProgressBar));
            UIObjectFactory.SetPackageItemExtension("ui://x4mpde7cxdfw32", typeof(UI_ProgressBar));
        }
    }
}
