/*
 * Typed view over the FacebookLikeButton item, a button whose four children are cached by index
 * after base construction: two images, a text field and a movie clip.
 */
namespace Desc_EduMain
{
	public class UI_FacebookLikeButton : FairyGUI.GButton
	{
		public FairyGUI.GImage m_background;
		public FairyGUI.GImage m_icon;
		public FairyGUI.GTextField m_title;
		public FairyGUI.GMovieClip m_isNew;
		public const string URL = "ui://xlmkuzwqs1pt1g";
		
		public static UI_FacebookLikeButton CreateInstance()
		{
			return (UI_FacebookLikeButton)FairyGUI.UIPackage.CreateObject("Desc_EduMain", "FacebookLikeButton");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			
			this.m_background = (FairyGUI.GImage)this.GetChildAt(0);
			this.m_icon = (FairyGUI.GImage)this.GetChildAt(1);
			this.m_title = (FairyGUI.GTextField)this.GetChildAt(2);
			// Index 3 must be a GMovieClip in the package; any other type makes this cast throw
			// during construction.
			this.m_isNew = (FairyGUI.GMovieClip)this.GetChildAt(3);
		}
	}
}
