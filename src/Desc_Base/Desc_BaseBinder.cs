/*
 * Registers which C# class FairyGUI creates for each Desc_Base package item URL, so components
 * built from that package come out as these classes instead of the base FairyGUI types. A
 * registration only affects objects created after it, so BindAll has to run before any
 * CreateInstance call or any package content that holds these items is built. If it runs too late,
 * the casts in the UI_ classes' ConstructFromXML methods receive plain GComponent or GButton
 * objects and throw.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Base
{
	public class Desc_BaseBinder
	{
		public Desc_BaseBinder()
		{
		}
		
		/// <summary>
		/// Each call pairs one package item URL with the class to create for it. Some pairs use the
		/// class's URL constant and others use a literal string.
		/// </summary>
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(UI_HttpLoading.URL, typeof(UI_HttpLoading));
			UIObjectFactory.SetPackageItemExtension(UI_AlertNode.URL, typeof(UI_AlertNode));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745i8", typeof(ShowInformationNode));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745i9", typeof(UI_TopBackgroundNode));
			UIObjectFactory.SetPackageItemExtension(UI_CancelButton.URL, typeof(UI_CancelButton));
			// This literal equals UI_ConfirmButton.URL but registers ConfirmButton, so
			// ConfirmButton is the class created for the item. The cast to UI_ConfirmButton in
			// UI_AlertNode.ConstructFromXML holds only while ConfirmButton is UI_ConfirmButton or
			// derives from it.
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745ib", typeof(ConfirmButton));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745ie", typeof(GuideNodeLayer));
			UIObjectFactory.SetPackageItemExtension(UI_GuideMaskNode.URL, typeof(UI_GuideMaskNode));
			UIObjectFactory.SetPackageItemExtension(UI_NpcDialogBoxNode.URL, typeof(UI_NpcDialogBoxNode));
			UIObjectFactory.SetPackageItemExtension(UI_GuideTouchNode.URL, typeof(UI_GuideTouchNode));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745ii", typeof(GuideGesturesNode));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745ik", typeof(UI_ResourceTopUI));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745il", typeof(ResourceUI));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745im", typeof(UI_ResourceUINode));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745in", typeof(MainTopUI));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745io", typeof(UI_TopButton));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745ip", typeof(TopHonourButton));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745iq", typeof(UI_ResourceAddButton));
			UIObjectFactory.SetPackageItemExtension(UI_CommonMaskNode.URL, typeof(UI_CommonMaskNode));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745it", typeof(NewIconNode));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745iu", typeof(NewLabelIconNode));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745iv", typeof(NewLabelIconNode2));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745iw", typeof(UI_UserAvatarNode));
			// This follows the same pattern: the literal equals UI_AvatarNode.URL, so
			// UI_NewAvatarNode's cast of its child depends on AvatarNode being assignable to
			// UI_AvatarNode.
			UIObjectFactory.SetPackageItemExtension("ui://rism5asz745ix", typeof(AvatarNode));
			UIObjectFactory.SetPackageItemExtension(UI_CupNode.URL, typeof(UI_CupNode));
			UIObjectFactory.SetPackageItemExtension(UI_IAPAlertNode.URL, typeof(UI_IAPAlertNode));
			UIObjectFactory.SetPackageItemExtension(UI_IAPConfirmButton.URL, typeof(UI_IAPConfirmButton));
			UIObjectFactory.SetPackageItemExtension(UI_NewEmailRewardItemNode.URL, typeof(UI_NewEmailRewardItemNode));
			UIObjectFactory.SetPackageItemExtension(UI_NewAvatarNode.URL, typeof(UI_NewAvatarNode));
			UIObjectFactory.SetPackageItemExtension("ui://rism5aszgbih1f", typeof(UI_RankScoreNode));
			UIObjectFactory.SetPackageItemExtension(UI_GesturesMainNode.URL, typeof(UI_GesturesMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://rism5asznboy18", typeof(CostBlueButton));
			UIObjectFactory.SetPackageItemExtension(UI_NpcDialogNode.URL, typeof(UI_NpcDialogNode));
			UIObjectFactory.SetPackageItemExtension("ui://rism5aszrclaz", typeof(SoildLabel));
			UIObjectFactory.SetPackageItemExtension("ui://rism5aszv2m116", typeof(LoginButton));
		}
	}
}
