/*
 * Builds FairyGUI objects in code. panel creates a new GameObject holding a world-space UIPanel,
 * scaled by the Director's uiScale and sized to its view size. image loads a texture from a
 * package and sizes the image to it. progressBar wraps such an image as the bar's fill and takes
 * its size. component returns an empty instance.
 */
using FairyGUI;
using UnityEngine;


namespace FairyGUI
{
	public static class FairyGUIInit
	{
		//panel
		public static UIPanel panel(string packagePath, string packageName, string componentName){
			// A fresh GameObject is made on every call; the caller owns it.
			var go = new GameObject();
			var panel = go.AddComponent<UIPanel>();
			panel.packageName = packageName;
			panel.componentName = componentName;
			panel.container.renderMode = RenderMode.WorldSpace;
			// x and y scale both equal uiScale, so a uiScale of 2 gives (2,2).
			panel.container.scale = new Vector2(1, 1) * SingletonData<Director>.Instance.uiScale;
			panel.ui.SetSize(SingletonData<Director>.Instance.viewSize.x, SingletonData<Director>.Instance.viewSize.y);
			return panel;
		}
		
		//progressBar
		public static T progressBar<T>(string pkgName, string resName, FillMethod fillMethod = FillMethod.Horizontal) where T : GProgressBar, new(){
			T bar = new T ();
			// The image is already sized to its source texture here.
			var sprite = FairyGUIInit.image (pkgName, resName);
			sprite.fillMethod = fillMethod;
			// The image serves as the horizontal bar object and is added as a child before the bar
			// copies its size.
			bar._barObjectH = sprite;
			bar.AddChild (bar._barObjectH);
			bar.SetSize (bar._barObjectH.sourceWidth, bar._barObjectH.sourceHeight);
			return bar;
		}
		
		public static GProgressBar progressBar(string pkgName, string resName, FillMethod fillMethod = FillMethod.Horizontal){
			return FairyGUIInit.progressBar<GProgressBar> (pkgName, resName, fillMethod);
		}
		
		//image
		public static T image<T>(string pkgName, string resName) where T : GImage, new()
		{
			T sprite = new T ();
			// The cast yields null when the asset is not an NTexture.
			sprite.texture = UIPackage.GetItemAsset (pkgName, resName) as NTexture;
			sprite.SetSize (sprite.sourceWidth, sprite.sourceHeight);
			return sprite;
		}
		
		public static GImage image(string pkgName, string resName){
			return FairyGUIInit.image<GImage> (pkgName, resName);
		}
		
		//component
		public static T component<T>() where T : GComponent, new(){
			T com = new T ();
			return com;
		}
		
		public static GComponent component(){
			return FairyGUIInit.component<GComponent> ();
		}
	}
}
