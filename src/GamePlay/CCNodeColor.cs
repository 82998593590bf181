/*
 * Draws a solid-coloured shape as a dynamic Unity mesh on a CCNode. Setting box turns the
 * rectangle into four corner points with y negated. box, points, fillColor and allColors all raise
 * a dirty flag, and update then rebuilds the shape through DrawPolygon. DrawPolygon and DrawRect
 * fill the vertex, uv, colour and triangle arrays through Alloc and the Fill helpers, then end in
 * UpdateMesh. UpdateMesh may project the vertices through vertexMatrix, scales alpha by opacity
 * and uploads the arrays to the mesh. Awake must run first, because it creates the mesh and
 * material that onDestroy destroys.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class CCNodeColor : CCNode
	{
		private Rect _box;

		/**
		* @property {Array} squareVertices - The square vertices of sprite.
		*/
		private Vector2[] _points;

		/**
		* @property {Color} fillColor - The fillColor of sprite.
		*/
		private Color _fillColor;

		/// <summary>
		/// Optional per-vertex colours that replace fillColor when set; a shorter array is reused
		/// cyclically by index modulo its length.
		/// </summary>
		private Color[] _allColors;

		/// <summary>
		/// Example: box (0, 0, 100, 50) gives points (0,0), (0,-50), (100,-50), (100,0);
		/// DrawPolygon negates y again, so the mesh spans y 0 to 50. Going through points also
		/// marks the mesh dirty, and an existing protocol is told the box changed.
		/// </summary>
		public Rect box
		{
			get { return _box; }
			set
			{
				_box = value;
				_points = new[]
				{
					new Vector2(_box.x, -1.0f * _box.y),
					new Vector2(_box.x, (-1.0f) * (_box.y + _box.height)),
					new Vector2(_box.x + _box.width, (-1.0f) * (_box.y + _box.height)),
					new Vector2(_box.x + _box.width, (-1.0f) * _box.y),
				};
				points = _points;
				if (protocolExist)
				{
					protocol.boxDirty = true;
				}
			}
		}

		/// <summary>
		/// Write-only. It replaces the outline and forces a rebuild on the next update; fewer than
		/// three points makes that rebuild draw nothing.
		/// </summary>
		public Vector2[] points
		{
			set
			{
				_meshDirty = true;
				_points = value;
			}
		}

		/// <summary>
		/// A colour change rebuilds the whole mesh on the next update, not only the colour array.
		/// </summary>
		public Color fillColor
		{
			get { return _fillColor; }
			set
			{
				_meshDirty = true;
				_fillColor = value;
				if (protocolExist)
				{
					protocol.fillColorDirty = true;
				}
			}
		}

		public Color[] allColors
		{
			set
			{
				_meshDirty = true;
				_allColors = value;
			}
		}
		
		public Vector3[] vertices { get; private set; } //顶点数组
		public Vector2[] uv { get; private set; } //UV 数组
		public Color32[] colors { get; private set; } //顶点颜色数组
		public int[] triangles { get; private set; }  //三角形索引

		/// <summary>
		/// Vertex count of the last upload; UpdateMesh sets it, and ClearMesh uses it to skip
		/// clearing a mesh that is already empty.
		/// </summary>
		public int vertCount { get; private set; }

		public MeshFilter meshFilter { get; private set; }
		public MeshRenderer meshRenderer { get; private set; }

		public Mesh mesh { get; private set; }

		/// <summary>
		/// 纯色节点
		/// </summary>
		/// <param name="color">颜色值</param>
		/// <param name="width">宽</param>
		/// <param name="height">高</param>
		/// <returns></returns>
		public static CCNodeColor nodeColor(Color color, float width, float height)
		{
			return nodeColor(color, new Rect(0, 0, width, height));
		}

		/// <summary>
		/// 纯色节点
		/// </summary>
		/// <param name="color">颜色值</param>
		/// <param name="contentSize">大小</param>
		/// <returns></returns>
		public static CCNodeColor nodeColor(Color color, Vector2 contentSize)
		{
			return nodeColor(color, new Rect(0, 0, contentSize.x, contentSize.y));
		}

		/// <summary>
		/// 纯色节点
		/// </summary>
		/// <param name="color">颜色值</param>
		/// <param name="position">位置</param>
		/// <param name="width">宽</param>
		/// <param name="height">高</param>
		/// <returns></returns>
		public static CCNodeColor nodeColor(Color color, Vector3 position, float width, float height)
		{
			// The z component of position is not used.
			return nodeColor(color, new Rect(position.x, position.y, width, height));
		}

		/// <summary>
		/// 纯色节点
		/// </summary>
		/// <param name="color">颜色值</param>
		/// <param name="box">尺寸大小</param>
		/// <returns></returns>
		public static CCNodeColor nodeColor(Color color, Rect box)
		{
			// box is set before fillColor; both mark the mesh dirty, so the first update draws the
			// node.
			var nodeColor = GameObjectCreate.createByPrefab<CCNodeColor>("NodeColor");
			nodeColor.box = box;
			nodeColor.fillColor = color;
			return nodeColor;
		}

		protected override void Awake()
		{
			base.Awake();
			
			meshFilter = GameObjectCreate.getComponent<MeshFilter>(gameObject);
			meshRenderer = GameObjectCreate.getComponent<MeshRenderer>(gameObject);

			render = meshRenderer;

			meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
			meshRenderer.receiveShadows = false;

			mesh = new Mesh();
			mesh.MarkDynamic();

			meshFilter.hideFlags = FairyGUI.DisplayOptions.hideFlags;
			meshRenderer.hideFlags = FairyGUI.DisplayOptions.hideFlags;
			mesh.hideFlags = FairyGUI.DisplayOptions.hideFlags;

			render.material = new Material(FairyGUI.ShaderConfig.GetShader(FairyGUI.ShaderConfig.imageShader));

			//dummy texture, for batching consideration
			var tex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
			tex.hideFlags = FairyGUI.DisplayOptions.hideFlags;
			tex.SetPixel(0, 0, Color.white);
			tex.Apply();
			render.material.mainTexture = tex;
		}

		public override void update(float dt)
		{
			base.update(dt);
			// The flag is cleared before drawing, so a setter called during the draw schedules
			// another rebuild; this path always uses DrawPolygon, never DrawRect.
			if (_meshDirty)
			{
				_meshDirty = false;
				DrawPolygon(_points, _fillColor, _allColors);
			}
		}

		/// <summary>
		/// 填充矩形
		/// </summary>
		/// <param name="vertRect">顶点区域</param>
		/// <param name="lineSize">线条大小</param>
		/// <param name="lineColor">线条颜色</param>
		/// <param name="fillColor">填充颜色</param>
		/// <param name="allColors">顶点颜色数组</param>
		public void DrawRect(Rect vertRect, int lineSize, Color lineColor, Color fillColor, Color[] allColors)
		{
			// A zero line size returns before touching any array, leaving the current mesh as it
			// was.
			if (lineSize == 0)
				return;
			// Twenty vertices, four per quad: left and right bars, bottom and top bars between
			// them, and the centre. Only vertRect's width and height are used, so the layout
			// starts at the origin.
			Alloc(5 * 4); //5个矩形条
			Rect rl = Rect.MinMaxRect(0, 0, lineSize, vertRect.height);
			FillVerts(0 * 4, rl);
			Rect rr = Rect.MinMaxRect(vertRect.width - lineSize, 0, vertRect.width, vertRect.height);
			FillVerts(1 * 4, rr);
			Rect rd = Rect.MinMaxRect(0 + lineSize, 0, vertRect.width - lineSize, 0 + lineSize);
			FillVerts(2 * 4, rd);
			Rect ru = Rect.MinMaxRect(0 + lineSize, vertRect.height - lineSize, vertRect.width - lineSize, vertRect.height);
			FillVerts(3 * 4, ru);
			// Example with lineSize 2, width 10, height 6: the left bar spans x 0..2 and the right
			// bar x 8..10, both full height. The bottom and top bars run x 2..8 at y 0..2 and
			// 4..6, and the centre is x 2..8, y 2..4.
			Rect rc = Rect.MinMaxRect(0 + lineSize, 0 + lineSize, vertRect.width - lineSize, vertRect.height - lineSize);
			FillVerts(4 * 4, rc);
			Rect uv = new Rect(0, 0, 1, 1);
			for (int i = 0; i < 5; ++i)
			{
				FillUV(i * 4, uv);
			}
			var cc = colors;
			// Given colours are cycled over all twenty vertices. Otherwise the sixteen bar
			// vertices take lineColor and the last four, the centre quad, take fillColor.
			if (allColors != null)
			{
				var v = allColors.Length;
				for (int i = 0; i < 4 * 5; ++i)
				{
					cc[i] = allColors[i % v];
				}
			}
			else
			{
				//填充四个顶点颜色
				Color32 c = lineColor;
				for (var i = 0; i < 4 * 4; ++i)
				{
					cc[i] = c;
				}

				//填充中间4个顶点颜色
				c = fillColor;
				for (var i = 4 * 4; i < 4 * 5; ++i)
				{
					cc[i] = c;
				}
			}

			//填充三角形索引
			FillTriangles();

			//刷新绘制
			UpdateMesh();
		}

		/// <summary>
		/// 填充多边形
		/// </summary>
		/// <param name="points">顶点数组</param>
		/// <param name="fillColor">填充颜色</param>
		/// <param name="allColors">顶点颜色数组</param>
		public void DrawPolygon(Vector2[] points, Color fillColor, Color[] allColors)
		{
			var vertCount = points.Length;
			if (vertCount < 3)
			{
				return;
			}

			// A polygon of n vertices splits into n - 2 triangles, hence (n - 2) * 3 indices: n -
			// 3 ears from the loop plus the final triangle.
			var vert_triangle = vertCount - 2;
			int i, j, k, tIndex = 0;

			Alloc(vertCount);

			for (i = 0; i < vertCount; ++i)
			{
				// Points are in the negated-y form made by box, so flipping y here gives positive
				// y in the mesh.
				vertices[i] = new Vector3(points[i].x, -points[i].y);
			}

			AllocTriangleArray(vert_triangle * 3);

			// Holds the indices still left on the outline; it is a field reused between rebuilds,
			// so it is cleared first.
			sRestIndices.Clear();
			for (i = 0; i < vertCount; i++)
			{
				sRestIndices.Add(i);
			}

			//move triangles to triangle buffer while Triangulation
			int restIndexNumber = vertCount; //remain index number
			j = 0;
			// Ear clipping: take three consecutive remaining indices starting at j and cut off the
			// middle one when they form an ear.
			while (restIndexNumber > 3)
			{
				Vector2 prev, cur, next;
				int frontIndex;
				int curIndex;
				int backIndex;
				bool inside = false;

				frontIndex = sRestIndices[j % restIndexNumber];
				curIndex = sRestIndices[(j + 1) % restIndexNumber];
				backIndex = sRestIndices[(j + 2) % restIndexNumber];
				prev = points[frontIndex];
				cur = points[curIndex];
				next = points[backIndex];

				// This is the cross product of (cur - prev) and (next - cur), where zero or
				// positive means a straight or left turn. Example with (0,0), (0,-50), (100,-50):
				// (0,-50) x (100,0) = 5000, so the corner is convex.
				if ((prev.y - cur.y) * (next.x - cur.x) + (cur.x - prev.x) * (next.y - cur.y) >= 0.0f)
				{
					inside = true;
					// A convex corner counts as an ear only if no other remaining point lies
					// inside its triangle, as judged by FairyGUI's ToolSet.IsPointInTriangle.
					for (k = 3; k < restIndexNumber; ++k)
					{
						var checkIndex = sRestIndices[(j + k) % restIndexNumber];
						var p = points[checkIndex];

						if (FairyGUI.Utils.ToolSet.IsPointInTriangle(ref p, ref prev, ref cur, ref next))
						{
							inside = false;
							break;
						}
					}
				}

				if (inside)
				{
					// Emits the ear as front, middle, back and then drops the middle index. For
					// the box example, triangle 0, 1, 2 leaves 0, 2, 3, which the final step
					// emits.
					triangles[tIndex++] = frontIndex;
					triangles[tIndex++] = curIndex;
					triangles[tIndex++] = backIndex;

					//remove vertex[i+1]
					sRestIndices.RemoveAt((j + 1) % restIndexNumber);
					--restIndexNumber;

					// reset the index.
					j = 0;
				}
				else
				{
					// next index.
					++j;
					// A full pass without finding an ear ends the search; the first three
					// remaining indices still form the last triangle below.
					if (j == restIndexNumber)
					{
						break;
					}
				}
			}
			// cut the last triangle inside directy

			triangles[tIndex++] = sRestIndices[0];
			triangles[tIndex++] = sRestIndices[1];
			triangles[tIndex++] = sRestIndices[2];

			//填充顶点颜色
			if (allColors != null)
			{
				// uv is not written in this method and keeps what Alloc or an earlier DrawRect
				// left.
				var v = allColors.Length;
				var cc = colors;
				for (i = 0; i < vertCount; ++i)
				{
					cc[i] = allColors[i % v];
				}
			}
			else
			{
				FillColors(fillColor);
			}

			//刷新绘制
			UpdateMesh();
		}

		/// <summary>
		/// Reallocates vertices, uv and colors together only when the count differs; with an equal
		/// count the old arrays and their contents are reused. Triangles are sized separately.
		/// </summary>
		public void Alloc(int vertCount)
		{
			if (vertices == null || vertices.Length != vertCount)
			{
				vertices = new Vector3[vertCount]; //顶点数组
				uv = new Vector2[vertCount]; //UV 数组
				colors = new Color32[vertCount]; //顶点颜色数组
			}
		}

		public void UpdateMesh()
		{
			var vert = vertices;
			vertCount = vert.Length;

			// When vertexMatrix is set, each vertex is transformed, then projected onto the z = 0
			// plane along the line from cameraPosition, or from the origin if it is unset.
			if (vertexMatrix != null)
			{
				var mat = vertexMatrix.Value;
				var cameraPos = cameraPosition ?? Vector3.zero;
				Vector3 vPosition = cameraPos;
				Vector3 vec3 = new Vector3(vPosition.x, vPosition.y, 0);
				// vec3 moves the transformed point under the camera back to its place, so the
				// transform pivots about the camera's x and y on the z = 0 plane.
				vec3 -= mat.MultiplyPoint(vec3);

				for (var i = 0; i < vertCount; i++)
				{
					Vector3 p = vert[i];
					p = mat.MultiplyPoint(p);
					p += vec3;
					Vector3 dir = p - vPosition;
					// Intersects the camera-to-point line with z = 0. Example: camera (0, 0, -10)
					// and transformed point (5, 0, 10) give dir (5, 0, 20) and ratio 10 / 20 =
					// 0.5, so the result is (2.5, 0, 0).
					float ratio = (-vPosition.z) / dir.z;
					p.x = vPosition.x + ratio * dir.x;
					p.y = vPosition.y + ratio * dir.y;
					p.z = 0;
					vert[i] = p;
				}
			}

			var cc = colors;
			// Alpha is scaled in place, so colors holds the scaled values afterwards. Example:
			// alpha 200 at opacity 0.5 becomes 100.
			for (int i = 0; i < vertCount; ++i)
			{
				Color32 col = cc[i];
				// The backup is created the first time any vertex arrives with alpha below 255 and
				// is kept from then on. It grows when shorter than the vertex count and receives
				// the scaled alphas.
				if (col.a != 255 && _alphaBackup == null)
				{
					_alphaBackup = new byte[vertCount];
				}
				col.a = (byte)(col.a * opacity);
				cc[i] = col;
			}
			if (_alphaBackup != null)
			{
				if (_alphaBackup.Length < vertCount)
				{
					_alphaBackup = new byte[vertCount];
				}
				for (var i = 0; i < vertCount; ++i)
				{
					_alphaBackup[i] = cc[i].a;
				}
			}

			// Clearing before assignment keeps the new vertices from meeting the old index list,
			// whose indices could exceed a smaller vertex array.
			mesh.Clear();
			mesh.vertices = vert;
			mesh.uv = uv;
			mesh.triangles = triangles;
			mesh.colors32 = cc;
			meshFilter.mesh = mesh;
		}

		/// <summary>
		/// Writes four corners from index, with y negated, in the order (xMin, yMax), (xMin, yMin),
		/// (xMax, yMin), (xMax, yMax). FillTriangles relies on this order.
		/// </summary>
		public void FillVerts(int index, Rect rect)
		{
			vertices[index] = new Vector3(rect.xMin, -rect.yMax, 0);
			vertices[index + 1] = new Vector3(rect.xMin, -rect.yMin, 0);
			vertices[index + 2] = new Vector3(rect.xMax, -rect.yMin, 0);
			vertices[index + 3] = new Vector3(rect.xMax, -rect.yMax, 0);
		}

		/// <summary>
		/// Fills the same four slots as FillVerts, walking the corners in the same order but
		/// without negating y.
		/// </summary>
		public void FillUV(int index, Rect rect)
		{
			uv[index] = new Vector2(rect.xMin, rect.yMin);
			uv[index + 1] = new Vector2(rect.xMin, rect.yMax);
			uv[index + 2] = new Vector2(rect.xMax, rect.yMax);
			uv[index + 3] = new Vector2(rect.xMax, rect.yMin);
		}

		public void FillColors(Color value)
		{
			var cc = colors;
			var vertCount = cc.Length;
			Color32 c = value;
			for (int i = 0; i < vertCount; ++i)
			{
				cc[i] = c;
			}
		}
		
		/// <summary>
		/// A new array is made when none exists, when the size differs, or when the current one is
		/// a shared FairyGUI NGraphics index array. The fill code therefore never writes into those
		/// shared arrays.
		/// </summary>
		private void AllocTriangleArray(int requestSize)
		{
			if (triangles == null || triangles.Length != requestSize
				|| triangles == FairyGUI.NGraphics.TRIANGLES || triangles == FairyGUI.NGraphics.TRIANGLES_9_GRID || triangles == FairyGUI.NGraphics.TRIANGLES_4_GRID)
				triangles = new int[requestSize];
		}

		public void FillTriangles()
		{
			int vertCount = vertices.Length;
			// Two triangles per four vertices gives (n >> 1) * 3 indices; DrawRect's 20 vertices
			// give 30 indices. Vertices must be laid out in quads as FillVerts does.
			AllocTriangleArray((vertCount >> 1) * 3);
			int tri = 0;
			for (int i = 0; i < vertCount; i += 4)
			{
				triangles[tri++] = i;
				triangles[tri++] = i + 1;
				triangles[tri++] = i + 2;

				triangles[tri++] = i + 2;
				triangles[tri++] = i + 3;
				triangles[tri++] = i;
			}
		}

		/// <summary>
		/// Keeps the caller's array as it is.
		/// </summary>
		public void FillTriangles(int[] triangles)
		{
			this.triangles = triangles;
		}

		private byte[] _alphaBackup;
		private bool _meshDirty;

		/// <summary>
		/// Remaining outline indices for DrawPolygon's ear clipping.
		/// </summary>
		private List<int> sRestIndices = new List<int>();

		public bool grayed;
		/// <summary>
		/// When set, UpdateMesh transforms and projects every vertex, and cameraPosition is the eye
		/// point for that projection.
		/// </summary>
		public Matrix4x4? vertexMatrix;
		public Vector3? cameraPosition;
		
		public void ClearMesh()
		{
			if (vertCount > 0)
			{
				vertCount = 0;
				mesh.Clear();
				meshFilter.mesh = mesh;
			}
		}

		public override void onDestroy()
		{
			base.onDestroy();
			// Frees the material and its one-pixel texture made in Awake, and the mesh; Unity does
			// not free runtime-created assets with the GameObject.
			if (meshRenderer != null && meshRenderer.material != null)
			{
				var mat = meshRenderer.material;
				if (mat.mainTexture != null)
					Destroy(mat.mainTexture);
				Destroy(mat);
			}
			if (mesh != null)
				Destroy(mesh);
		}
	}
}
