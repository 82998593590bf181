/*
 * Registers package items of Desc_EduHeroMonster with FairyGUI's UIObjectFactory, so that
 * UIPackage.CreateObject, and nested children built from these items, produce the listed classes.
 * BindAll must run before any of these items is created. Items created earlier stay plain
 * components, and casts such as those in the CreateInstance methods would then fail. Most
 * registrations pass literal URLs, and a few pass a class's URL constant; both forms key the same
 * factory table.
 */
using FairyGUI;

namespace Desc_EduHeroMonster
{
	public class Desc_EduHeroMonsterBinder
	{
		
		public Desc_EduHeroMonsterBinder()
		{
		}
		
		public static void BindAll()
		{
			// Several items are mapped to types without the UI_ prefix, such as
			// HeroMonsterBoxNode; the factory instantiates whatever type is given here, so that
			// type decides what the item becomes at runtime.
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8bltr43", typeof(HeroMonsterBoxNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8bltr44", typeof(UI_HeroMonsterItem));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8d8ja1y", typeof(UI_UpgradeAttributeInfoNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8d8ja1z", typeof(UI_MonsterAttributeInfoNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8emof54", typeof(UI_UpgradeDetailNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8eute1", typeof(UI_HeroUpgradeMain));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8eute17", typeof(UI_MonsterUpgradeMain));
			// This literal equals UI_HeroInfoNode.URL, so the item is built as HeroInfoNode, and
			// UI_HeroInfoNode.CreateInstance's cast holds only if HeroInfoNode is or derives from
			// UI_HeroInfoNode.
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8eute2", typeof(HeroInfoNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8eute5", typeof(UI_HeroInfoUpgradeLevelNode));
			// These five use the URL constants of the HeroExp bar classes, so changing a constant
			// there changes the registered key here too.
			UIObjectFactory.SetPackageItemExtension(UI_HeroExpBarNode.URL, typeof(UI_HeroExpBarNode));
			UIObjectFactory.SetPackageItemExtension(UI_HeroExpGrowthProgressBar.URL, typeof(UI_HeroExpGrowthProgressBar));
			UIObjectFactory.SetPackageItemExtension(UI_HeroExpGrowthBarImage.URL, typeof(UI_HeroExpGrowthBarImage));
			UIObjectFactory.SetPackageItemExtension(UI_HeroExpProgressBar.URL, typeof(UI_HeroExpProgressBar));
			UIObjectFactory.SetPackageItemExtension(UI_HeroExpBarImage.URL, typeof(UI_HeroExpBarImage));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8eutei", typeof(UI_HeroInfoUpgradeNode));
			// Equals UI_HeroFeatureNode.URL, so HeroFeatureNode is what gets created for this
			// item, also when another item embeds it as a child.
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8eutel", typeof(HeroFeatureNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8euteo", typeof(UI_HeroItemNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8f6ml3s", typeof(UI_MonsterArchiveMain));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8f6ml3u", typeof(UI_MonsterArchiveItemNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8f6ml3v", typeof(UI_MonsterArchiveDetailMain));
			// These button classes read their children by fixed index in ConstructFromXML, so
			// their item layouts must keep that order.
			UIObjectFactory.SetPackageItemExtension(UI_CancelButton.URL, typeof(UI_CancelButton));
			UIObjectFactory.SetPackageItemExtension(UI_ConfirmButton.URL, typeof(UI_ConfirmButton));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8ft3e4e", typeof(UI_OpenBoxMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8hqvt4i", typeof(UI_HeroMonsterBoxButtonNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8iq6153", typeof(UI_HeroMonsterMain));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8l2tt1x", typeof(UI_MonsterItemNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8n4nc28", typeof(UI_UpgradeDetailCellNode));
			UIObjectFactory.SetPackageItemExtension(UI_CollectButton.URL, typeof(UI_CollectButton));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8pn9h3b", typeof(HeroUpgradeNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8pn9h3c", typeof(UI_HeroMonsterTabNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8rwqe1o", typeof(MonsterFeatureNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8rwqe1p", typeof(MonsterExpListNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8rwqe1r", typeof(MonsterInfoNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8rwqe1u", typeof(UI_MonsterInfoUpgradeLevelNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8rwqe1v", typeof(UI_SkillInfoItemNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8rwqe1w", typeof(UI_MonsterInfoUpgradeNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8s4h126", typeof(UI_UpgradeDetailMainNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8t3as3m", typeof(UI_UpgradeDetailAttributeNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8t3as3n", typeof(UI_UpgradeDetailSkillDescNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj2m", typeof(UI_HeroMonsterComponent));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj2n", typeof(UI_HeroMonsterIconButton));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj2o", typeof(HeroMonsterTeamComponent));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj2q", typeof(UI_HeroMonsterTopUI));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj2r", typeof(UI_HeroMonsterBackgroundNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj2s", typeof(UI_HeroMonsterTabButton));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj2u", typeof(HeroMonsterItemNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj2x", typeof(UI_HeroMonsterUpgradeButton));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj2y", typeof(UI_HeroMonsterMultifunctionButton));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj30", typeof(UI_HeroMonsterAddButton));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj36", typeof(HeroMonsterResourceButton));
			// Equals UI_HeroExpListNode.URL, so casts of this item to UI_HeroExpListNode need
			// HeroExpListNode to be or derive from it.
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj37", typeof(HeroExpListNode));
			UIObjectFactory.SetPackageItemExtension("ui://xwtc9pn8w8hj38", typeof(HeroUnlockNode));
		}
	}
}
