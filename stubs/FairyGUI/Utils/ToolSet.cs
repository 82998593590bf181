// Stands in for FairyGUI.Utils.ToolSet: the geometry helper the project calls.
using UnityEngine;

namespace FairyGUI.Utils
{
	public static class ToolSet
	{
		/// <summary>
		/// True when p lies inside triangle abc or on its edges: p is on the same side of all
		/// three edges.
		/// </summary>
		public static bool IsPointInTriangle(ref Vector2 p, ref Vector2 a, ref Vector2 b, ref Vector2 c)
		{
			float d1 = Cross(a, b, p);
			float d2 = Cross(b, c, p);
			float d3 = Cross(c, a, p);
			bool hasNegative = d1 < 0 || d2 < 0 || d3 < 0;
			bool hasPositive = d1 > 0 || d2 > 0 || d3 > 0;
			return !(hasNegative && hasPositive);
		}

		static float Cross(Vector2 a, Vector2 b, Vector2 p)
		{
			return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
		}
	}
}
