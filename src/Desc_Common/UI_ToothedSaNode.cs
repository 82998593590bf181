/*
 * Binds the ToothedSaNode from the Desc_Common package to its three GGraph children, indices 0 to
 * 2, after CreateInstance builds the component.
 */
namespace Desc_Common
{
		public class UI_ToothedSaNode : FairyGUI.GComponent
	{
		public FairyGUI.GGraph m_toothedSaNode;
		public FairyGUI.GGraph m_toothedParticleNode1;
		public FairyGUI.GGraph m_toothedParticleNode2;
		public const string URL = "ui://xg7sz14vzog5g4y";

		public static UI_ToothedSaNode CreateInstance()
		{
			return (UI_ToothedSaNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "ToothedSaNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// All three children must be graphs in this order, or the casts throw during
			// construction.
			this.m_toothedSaNode = (FairyGUI.GGraph)this.GetChildAt(0);
			this.m_toothedParticleNode1 = (FairyGUI.GGraph)this.GetChildAt(1);
			this.m_toothedParticleNode2 = (FairyGUI.GGraph)this.GetChildAt(2);
		}
	}
}
