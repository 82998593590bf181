// Stands in for FairyGUI's display layer (DisplayObject, Container, Stage, StageCamera, GoWrapper,
// NGraphics, NTexture, IFilter, DisplayOptions, ShaderConfig): plain objects that keep what is
// set on them, as there is no renderer.
using UnityEngine;

namespace FairyGUI
{
	public class DisplayObject
	{
		NGraphics _paintingGraphics;
		int _paintingRequests;

		public EventCallback0 onPaint;

		public Vector2 scale { get; set; } = Vector2.one;

		public bool isDisposed { get; private set; }

		public NGraphics paintingGraphics
		{
			get { return _paintingGraphics; }
		}

		/// <summary>
		/// While any requestor holds painting mode the object draws into a texture that the
		/// painting graphics hold.
		/// </summary>
		public void EnterPaintingMode(int requestorId)
		{
			_paintingRequests |= requestorId;
			if (_paintingGraphics == null)
				_paintingGraphics = new NGraphics();
		}

		public void LeavePaintingMode(int requestorId)
		{
			_paintingRequests &= ~requestorId;
			if (_paintingRequests == 0)
				_paintingGraphics = null;
		}

		public virtual void Dispose()
		{
			isDisposed = true;
		}
	}

	public class Container : DisplayObject
	{
		public RenderMode renderMode;

		public Camera GetRenderCamera()
		{
			return StageCamera.main;
		}
	}

	public class Stage : Container
	{
		static Stage _inst;

		public static Stage inst
		{
			get
			{
				if (_inst == null)
					_inst = new Stage();
				return _inst;
			}
		}
	}

	public class StageCamera
	{
		static Camera _main;

		/// <summary>
		/// The camera the UI is drawn with: the library makes its own ("Stage Camera", kept across
		/// scenes) the first time it is asked for.
		/// </summary>
		public static Camera main
		{
			get
			{
				if (_main == null)
				{
					GameObject go = new GameObject("Stage Camera");
					UnityEngine.Object.DontDestroyOnLoad(go);
					_main = go.AddComponent<Camera>();
					_main.orthographic = true;
				}
				return _main;
			}
		}

		/// <summary>
		/// Would take the camera tagged MainCamera as the one the UI is drawn with; nothing draws
		/// the UI here.
		/// </summary>
		public static void CheckMainCamera()
		{
		}
	}

	/// <summary>
	/// Shows a GameObject (a Spine skeleton, particles) inside the UI tree.
	/// </summary>
	public class GoWrapper : DisplayObject
	{
		public bool supportStencil;

		internal GameObject wrapTarget;

		public GoWrapper(GameObject go)
		{
			wrapTarget = go;
		}
	}

	public class NGraphics
	{
		// The sorting layer the UI meshes are drawn in; wrapped renderers take the same one.
		public static string sortingLayer = "Default";

		public static int[] TRIANGLES = new int[] { 0, 1, 2, 2, 3, 0 };
		public static int[] TRIANGLES_9_GRID = new int[] {
			4, 0, 1, 1, 5, 4,
			5, 1, 2, 2, 6, 5,
			6, 2, 3, 3, 7, 6,
			8, 4, 5, 5, 9, 8,
			9, 5, 6, 6, 10, 9,
			10, 6, 7, 7, 11, 10,
			12, 8, 9, 9, 13, 12,
			13, 9, 10, 10, 14, 13,
			14, 10, 11, 11, 15, 14
		};
		public static int[] TRIANGLES_4_GRID = new int[] {
			4, 0, 5, 4, 5, 1,
			4, 3, 7, 4, 7, 2
		};

		public NTexture texture { get; set; }
	}

	public class NTexture
	{
		Texture _nativeTexture;
		Rect _region;
		Rect _uvRect;

		public NTexture(Texture texture)
			: this(texture, new Rect(0, 0, texture.width, texture.height))
		{
		}

		public NTexture(Texture texture, Rect region)
		{
			_nativeTexture = texture;
			_region = region;
			_uvRect = new Rect(region.x / texture.width, 1 - (region.y + region.height) / texture.height,
				region.width / texture.width, region.height / texture.height);
		}

		public Texture nativeTexture
		{
			get { return _nativeTexture; }
		}

		public Rect uvRect
		{
			get { return _uvRect; }
		}

		public int width
		{
			get { return (int)_region.width; }
		}

		public int height
		{
			get { return (int)_region.height; }
		}
	}

	public interface IFilter
	{
		DisplayObject target { get; set; }
		void Update();
		void Dispose();
	}

	public interface IColorGear
	{
		Color color { get; set; }
	}

	public class DisplayOptions
	{
		public static HideFlags hideFlags = default(HideFlags);
	}

	public class ShaderConfig
	{
		public static string imageShader = "FairyGUI/Image";

		public static Shader GetShader(string name)
		{
			return Shader.Find(name);
		}
	}
}
