/*
 * Registers all nineteen Desc_Icon classes by URL with FairyGUI's object factory, so that
 * UIPackage.CreateObject and nested creation produce them instead of plain components.
 */
namespace Desc_Icon
{
    using FairyGUI;

    public class Desc_IconBinder
    {
        public static void BindAll()
        {
            // Each call maps one package item URL to one type. It must run before any of these
            // components, or any screen that embeds them, is created, or the typed casts in their
            // constructors fail.
            UIObjectFactory.SetPackageItemExtension(UnitIconComponent.URL, typeof(UnitIconComponent));
            UIObjectFactory.SetPackageItemExtension(UnitTeamIconNode.URL, typeof(UnitTeamIconNode));
            UIObjectFactory.SetPackageItemExtension(BattleTeamIconNode.URL, typeof(BattleTeamIconNode));
            // GradeNode is registered although it binds no fields, so loaders at its URL still
            // come back as GradeNode.
            UIObjectFactory.SetPackageItemExtension(GradeNode.URL, typeof(GradeNode));
            UIObjectFactory.SetPackageItemExtension(UnitIconNode.URL, typeof(UnitIconNode));
            UIObjectFactory.SetPackageItemExtension(VIPNode.URL, typeof(VIPNode));
            UIObjectFactory.SetPackageItemExtension(UI_UnitShowButton.URL, typeof(UI_UnitShowButton));
            UIObjectFactory.SetPackageItemExtension(UI_UnitShowNode.URL, typeof(UI_UnitShowNode));
            UIObjectFactory.SetPackageItemExtension(UI_MatchRankIcon.URL, typeof(UI_MatchRankIcon));
            UIObjectFactory.SetPackageItemExtension(ItemUseNode.URL, typeof(ItemUseNode));
            UIObjectFactory.SetPackageItemExtension(UI_EnemyIconNode.URL, typeof(UI_EnemyIconNode));
            UIObjectFactory.SetPackageItemExtension(UI_FriendBossHealthNode.URL, typeof(UI_FriendBossHealthNode));
            // UI_FriendBossStageNode is registered the same way even though its constructor binds
            // nothing.
            UIObjectFactory.SetPackageItemExtension(UI_FriendBossStageNode.URL, typeof(UI_FriendBossStageNode));
            UIObjectFactory.SetPackageItemExtension(ShieldsNode.URL, typeof(ShieldsNode));
            UIObjectFactory.SetPackageItemExtension(UI_AvatarIconNode.URL, typeof(UI_AvatarIconNode));
            UIObjectFactory.SetPackageItemExtension(UI_GoldBuffInfoNode.URL, typeof(UI_GoldBuffInfoNode));
            UIObjectFactory.SetPackageItemExtension(UI_NationalFlagIconNode.URL, typeof(UI_NationalFlagIconNode));
            UIObjectFactory.SetPackageItemExtension(UI_ShieldNode.URL, typeof(UI_ShieldNode));
            UIObjectFactory.SetPackageItemExtension(UI_ItemIconNode.URL, typeof(UI_ItemIconNode));
        }
    }
}
