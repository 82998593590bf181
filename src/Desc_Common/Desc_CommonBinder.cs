namespace Desc_Common
{
    /// <summary>
    /// The class has no fields, and the static BindAll is its only member that does anything, so
    /// the instance constructor has nothing to set up.
    /// </summary>
    public class Desc_CommonBinder
    {
        public Desc_CommonBinder()
        {
        }

        /// <summary>
        /// Must run before the package creates any of the listed items. Objects built earlier are
        /// plain GComponent or GButton instances, and a later downcast such as the one in
        /// UI_AddButton.CreateInstance would then throw InvalidCastException. Each call maps one
        /// URL to one type. Adding a component therefore means adding a call whose URL matches the
        /// item's address in the package and whose type derives from the matching FairyGUI base, as
        /// UI_AddButton derives from GButton for a button item.
        /// </summary>
        public static void BindAll()
        {
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14v11td4g5i", typeof(UI_GrayButton2));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14v11td4g5j", typeof(UI_GrayButton1));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14v7oqa1f", typeof(UserBattleInfoNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14v7oqa1g", typeof(UI_UserHeadInfoNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14v9a98g4x", typeof(UI_RankTitleNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vaq8bg4y", typeof(UI_DashAndFriendBossRewardItem));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vaq8bg50", typeof(UI_GrowthItemNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vaq8bg52", typeof(GameOverTeamNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vaq8bg53", typeof(UI_DashProgressBar));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vaq8bg54", typeof(UI_DashProgressLeftBar));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vaq8bg55", typeof(UI_DashProgressRightBar));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vaq8bg56", typeof(UI_TeamUnitIconButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vate1g3c", typeof(UI_NoticeAlertNode));
            // Where a class exposes a URL constant, the call uses it instead of a literal, so the
            // registration and the class's own record of its address cannot drift apart. The other
            // calls repeat the address as text, and each must be kept equal to the package by
            // hand.
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_BlueButton8.URL, typeof(UI_BlueButton8));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14velkwg3m", typeof(UI_ItemShowNode));
            // UI_BoxGotoShopMainNode and UI_BoxGotoShopNode, two calls further down, form a pair.
            // The main node's ConstructFromXML casts its first child to UI_BoxGotoShopNode, which
            // works only when that registration is in place before the main node is built.
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_BoxGotoShopMainNode.URL, typeof(UI_BoxGotoShopMainNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14velkwg3q", typeof(UI_GotoShopButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_BoxGotoShopNode.URL, typeof(UI_BoxGotoShopNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vemofg4w", typeof(UI_NoticeAlertMainNode));
            // UI_CloseButton, bound here, is the type UI_BoxGotoShopMainNode casts its second
            // child to, so that cast depends on this registration.
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14veute4", typeof(UI_CloseButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14veutew", typeof(CostButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vfcxgg37", typeof(AdditionalBonusNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vfcxgg38", typeof(AdditionalBonusTopNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AddithionBonusTextNode.URL, typeof(UI_AddithionBonusTextNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vg4t3g2d", typeof(UI_GreenButton2));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vg6bkg3u", typeof(UI_OpenBoxToMonsterMainNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vg6bkg44", typeof(UI_OpenBoxToHeroPieceMainNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vg9xl1n", typeof(UI_SearchNode));
            // Binding UI_AttributeInfoNode2 here is what lets UI_AttributeInfoListNode2 downcast
            // its four child nodes to that type. UI_AttributeInfoNode, registered further down,
            // plays the same role for UI_AttributeInfoListNode.
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AttributeInfoNode2.URL, typeof(UI_AttributeInfoNode2));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vgz6ag4a", typeof(AttributeInfoListNode2));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vhcx64g5k", typeof(UI_FacebookShareButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vhkep10", typeof(UI_InfoButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vhy22g58", typeof(UI_DashLeftBarNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vix03g4i", typeof(UI_NormalTabButton3));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vix5lg4o", typeof(UI_GreenButton6));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vj2ukg2u", typeof(UI_ItemButtonNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AttributeInfoListNode.URL, typeof(UI_AttributeInfoListNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AttributeInfoNode.URL, typeof(UI_AttributeInfoNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vkvdrg2k", typeof(UI_RewardButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_BlueButton5.URL, typeof(UI_BlueButton5));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_AddButton.URL, typeof(UI_AddButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vkyzcg5d", typeof(UI_NewInfoButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vld4rg4c", typeof(UI_ShopCoverItem));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vnopz19", typeof(UI_SwitchNextButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vnopz1a", typeof(UI_SwitchPreviousButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vnrb31c", typeof(UI_EduFunctionButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vnvvqg2x", typeof(UI_SwitchNextAreaButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vnvvqg2y", typeof(UI_SwitchPreviousAreaButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vnyzng4j", typeof(UI_GreenButton4));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vo3czg46", typeof(UI_NormalTabButton2));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vo3czg47", typeof(ItemCellNode2));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vp48qg2l", typeof(UI_NormalTabButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vp48qg2m", typeof(UI_FriendAddButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vp48qg2o", typeof(UI_GreenButton3));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vp48qg2p", typeof(UI_RedButton4));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_BlueButton7.URL, typeof(UI_BlueButton7));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vp5eng25", typeof(UI_RedButton3));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_BlueButton3.URL, typeof(UI_BlueButton3));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vp5eng28", typeof(UI_GreenButton1));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_BlueButton4.URL, typeof(UI_BlueButton4));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vpboig2z", typeof(UI_BoxInfoMianNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vpboig30", typeof(UI_BoxInfoItemNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_BlueButton6.URL, typeof(UI_BlueButton6));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vq9y5g2v", typeof(UI_InviteButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vq9y5g2w", typeof(UI_GreenButton5));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vqjg6g2s", typeof(ItemAttributeNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_BlueButton11.URL, typeof(UI_BlueButton11));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vtcpsg3s", typeof(UI_ExpBarNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vtcpsg3t", typeof(UI_ExpProgressBar));
            FairyGUI.UIObjectFactory.SetPackageItemExtension(UI_BlueButton1.URL, typeof(UI_BlueButton1));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vtn3ig4n", typeof(UI_GreenCloseButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vuoqzg2j", typeof(UI_TimeNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vw8hjg1y", typeof(UI_NormalButton));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vwex1g4q", typeof(UI_VIPItemCellNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vzog5g4y", typeof(ToothedSaNode));
            FairyGUI.UIObjectFactory.SetPackageItemExtension("ui://xg7sz14vzog5g57", typeof(UI_GameOverButton));
        }
    }
}
