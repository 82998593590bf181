// Stands in for the Unity engine: rendering objects (renderers, materials, shaders, meshes,
// cameras, render textures, sprites, fonts, text meshes, particle systems, audio clips). There
// is no renderer: they are plain objects that keep what is set on them.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1,
		TwoSided = 2,
		ShadowsOnly = 3
	}

	public enum ReflectionProbeUsage
	{
		Off = 0,
		BlendProbes = 1,
		BlendProbesAndSkybox = 2,
		Simple = 3
	}
}

namespace UnityEngine
{
	public enum CameraType
	{
		Game = 1,
		SceneView = 2,
		Preview = 4
	}

	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		Default = 7
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public class Shader : Object
	{
		/// <summary>
		/// The shader of that name (the stand-in has every shader).
		/// </summary>
		public static Shader Find(string name)
		{
			// Every name gives a new shader here, even one that nothing defines, and each call
			// makes a new object, so two finds of one name never return the same Shader. Unity's
			// Shader.Find returns null for a name it cannot find.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			shader = source.shader;
			m_Properties = new Dictionary<string, object>(source.m_Properties);
			name = source.name;
		}

		public Shader shader { get; set; }

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetFloat(string name, float value)
		{
			m_Properties[name] = value;
		}

		private void SetColor(string name, Color value)
		{
			m_Properties[name] = value;
		}

		private Color GetColor(string name)
		{
			object value;
			return m_Properties.TryGetValue(name, out value) && value is Color c ? c : Color.white;
		}

		private void SetTexture(string name, Texture value)
		{
			m_Properties[name] = value;
		}

		private Texture GetTexture(string name)
		{
			object value;
			return m_Properties.TryGetValue(name, out value) ? value as Texture : null;
		}

		internal override Object CloneAsset()
		{
			return new Material(this);
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;

		/// <summary>
		/// This is a plain stored reference: reading it gives the very object that was set, shared
		/// by every renderer that holds it. In Unity, reading Renderer.material gives this renderer
		/// its own copy of a shared material.
		/// </summary>
		public Material material { get; set; }

		public string sortingLayerName { get; set; } = "Default";

		public int sortingOrder { get; set; }

		public bool receiveShadows { get; set; } = true;

		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

		public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; } = Rendering.ReflectionProbeUsage.BlendProbes;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];

		public int[] triangles { get; set; } = new int[0];

		public Vector2[] uv { get; set; } = new Vector2[0];

		public Color32[] colors32 { get; set; } = new Color32[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
			colors32 = new Color32[0];
		}

		public void MarkDynamic()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The first enabled camera on an active object tagged "MainCamera".
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.LiveGameObjects())
				{
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera camera = go.GetComponent<Camera>();
						if (camera != null && camera.enabled)
						{
							return camera;
						}
					}
				}
				return null;
			}
		}

		public CameraType cameraType { get; set; } = CameraType.Game;

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; } = 5f;

		private const float FieldOfView = 60f;

		public Color backgroundColor { get; set; } = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0f);

		public RenderTexture targetTexture { get; set; }

		private int pixelWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		private int pixelHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		/// <summary>
		/// Draws the view into targetTexture: with no renderer, the view is its background colour.
		/// </summary>
		public void Render()
		{
			if (targetTexture != null)
			{
				Color32 background = backgroundColor;
				for (int i = 0; i < targetTexture.m_Pixels.Length; i++)
				{
					targetTexture.m_Pixels[i] = background;
				}
			}
		}

		/// <summary>
		/// A screen point (pixels, z = distance in front of the camera) in world space.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float aspect = (float)pixelWidth / pixelHeight;
			float halfHeight = orthographic ? orthographicSize : Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
			Vector3 view = new Vector3(
				(position.x / pixelWidth * 2f - 1f) * halfHeight * aspect,
				(position.y / pixelHeight * 2f - 1f) * halfHeight,
				position.z);
			return transform.position + transform.rotation * view;
		}

		/// <summary>
		/// A world point in screen pixels (z = distance in front of the camera).
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float aspect = (float)pixelWidth / pixelHeight;
			float halfHeight = orthographic ? orthographicSize : Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad) * view.z;
			return new Vector3(
				(view.x / (halfHeight * aspect) + 1f) * 0.5f * pixelWidth,
				(view.y / halfHeight + 1f) * 0.5f * pixelHeight,
				view.z);
		}
	}

	public class RenderTexture : Texture
	{
		internal Color32[] m_Pixels;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			this.format = format;
			m_Pixels = new Color32[width * height];
		}

		public static RenderTexture active { get; set; }

		public RenderTextureFormat format { get; set; }

		/// <summary>
		/// GetTemporary always allocates a fresh texture, and ReleaseTemporary does nothing. Unity
		/// hands temporary textures out from a pool and takes them back on release.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}

	public class Graphics
	{
		/// <summary>
		/// Copies source into dest (a material's effect is not drawn).
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest)
		{
			RenderTexture from = source as RenderTexture;
			// Pixels are copied only from a RenderTexture with the same pixel count. A Texture2D
			// source or a size mismatch leaves dest unchanged. In Unity, Blit draws the source
			// into dest, scaled to fit.
			if (from != null && dest != null && from.m_Pixels.Length == dest.m_Pixels.Length)
			{
				from.m_Pixels.CopyTo(dest.m_Pixels, 0);
			}
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
		{
			Blit(source, dest);
		}
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, m_Pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		}

		private Vector2 m_Pivot;

		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		private float pixelsPerUnit;

		/// <summary>
		/// The sprite's extent in world units around its pivot.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
				Vector3 center = new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f);
				return new Bounds(center, size);
			}
		}
	}

	public class Font : Object
	{
		private Material m_Material;

		public Material material
		{
			get { return m_Material ?? (m_Material = new Material(Shader.Find("GUI/Text Shader"))); }
			set { m_Material = value; }
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; }

		public Font font { get; set; }

		public int fontSize { get; set; }

		public TextAnchor anchor { get; set; }

		public Color color { get; set; } = Color.white;
	}

	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class AudioClip : Object
	{
	}
}
