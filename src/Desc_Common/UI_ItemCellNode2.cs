/*
 * Binds a cell component built from the ItemCellNode2 item of the Desc_Common package to typed
 * fields, so other code can set its controllers and children by name. CreateInstance asks
 * FairyGUI's UIPackage to build the object and casts the result to this class. ConstructFromXML
 * then fills five controller fields from controller indices 0 to 4 and twenty-three child fields
 * from child indices 0 to 22. Each field holds whatever the package built at that position, so the
 * child order in the package and the index order here must match.
 */
namespace Desc_Common
{
		public class UI_ItemCellNode2 : FairyGUI.GComponent
	{
		/// <summary>
		/// Controllers and children are numbered separately, each from zero: m_background is
		/// controller 0 while m_background_2 is child 0, so adding a controller does not shift any
		/// child index.
		/// </summary>
		public FairyGUI.Controller m_background;
		public FairyGUI.Controller m_effect;
		public FairyGUI.Controller m_hasNew;
		public FairyGUI.Controller m_grayStatus;
		public FairyGUI.Controller m_productStatus;
		public FairyGUI.GLoader m_background_2;
		public FairyGUI.GLoader m_effectNode;
		public UI_ItemButtonNode m_productIcon;
		public UI_VIPItemCellNode m_vipCellNode;
		public FairyGUI.GTextField m_titleLabel;
		public FairyGUI.GLoader m_effectBg;
		public FairyGUI.GRichTextField m_effectLabel;
		public FairyGUI.GRichTextField m_effectLabel1;
		public FairyGUI.GComponent m_grade1;
		public FairyGUI.GImage m_toLabel;
		public FairyGUI.GComponent m_grade2;
		public FairyGUI.GGroup m_grade;
		public FairyGUI.GLoader m_rarityIcon1;
		public FairyGUI.GLoader m_waveIcon;
		public FairyGUI.GLoader m_rarityIcon2;
		public FairyGUI.GTextField m_rarityText;
		public FairyGUI.GGroup m_heroPieceNode;
		public FairyGUI.GList m_attributeList;
		public FairyGUI.GComponent m_newLabel;
		public FairyGUI.GRichTextField m_descLabel;
		public FairyGUI.GTextField m_levelLabel;
		public FairyGUI.GComponent m_gradeNode;
		public UI_AttributeInfoListNode2 m_attributeListNode;
		public const string URL = "ui://xg7sz14vo3czg47";

		/// <summary>
		/// The explicit cast throws InvalidCastException if the package yields an object of another
		/// class, while a null result passes through the cast as null.
		/// </summary>
		public static UI_ItemCellNode2 CreateInstance()
		{
			return (UI_ItemCellNode2)FairyGUI.UIPackage.CreateObject("Desc_Common", "ItemCellNode2");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			this.m_background = this.GetControllerAt(0);
			this.m_effect = this.GetControllerAt(1);
			this.m_hasNew = this.GetControllerAt(2);
			this.m_grayStatus = this.GetControllerAt(3);
			this.m_productStatus = this.GetControllerAt(4);
			this.m_background_2 = (FairyGUI.GLoader)this.GetChildAt(0);
			this.m_effectNode = (FairyGUI.GLoader)this.GetChildAt(1);
			// Casts to generated node types succeed only if the child at that index was itself
			// built as that class; otherwise construction stops with InvalidCastException.
			this.m_productIcon = (UI_ItemButtonNode)this.GetChildAt(2);
			this.m_vipCellNode = (UI_VIPItemCellNode)this.GetChildAt(3);
			this.m_titleLabel = (FairyGUI.GTextField)this.GetChildAt(4);
			this.m_effectBg = (FairyGUI.GLoader)this.GetChildAt(5);
			this.m_effectLabel = (FairyGUI.GRichTextField)this.GetChildAt(6);
			this.m_effectLabel1 = (FairyGUI.GRichTextField)this.GetChildAt(7);
			this.m_grade1 = (FairyGUI.GComponent)this.GetChildAt(8);
			this.m_toLabel = (FairyGUI.GImage)this.GetChildAt(9);
			this.m_grade2 = (FairyGUI.GComponent)this.GetChildAt(10);
			// Groups such as m_grade take an index in the same child sequence as visible items, so
			// inserting any child before index 11 in the package shifts this and every later
			// lookup.
			this.m_grade = (FairyGUI.GGroup)this.GetChildAt(11);
			this.m_rarityIcon1 = (FairyGUI.GLoader)this.GetChildAt(12);
			this.m_waveIcon = (FairyGUI.GLoader)this.GetChildAt(13);
			this.m_rarityIcon2 = (FairyGUI.GLoader)this.GetChildAt(14);
			this.m_rarityText = (FairyGUI.GTextField)this.GetChildAt(15);
			this.m_heroPieceNode = (FairyGUI.GGroup)this.GetChildAt(16);
			this.m_attributeList = (FairyGUI.GList)this.GetChildAt(17);
			this.m_newLabel = (FairyGUI.GComponent)this.GetChildAt(18);
			this.m_descLabel = (FairyGUI.GRichTextField)this.GetChildAt(19);
			this.m_levelLabel = (FairyGUI.GTextField)this.GetChildAt(20);
			this.m_gradeNode = (FairyGUI.GComponent)this.GetChildAt(21);
			// Index 22 is the last child bound here; a package with fewer children fails at this
			// lookup.
			this.m_attributeListNode = (UI_AttributeInfoListNode2)this.GetChildAt(22);
		}
	}
}
