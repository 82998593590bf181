/*
 * Plain data for a textured quad. CCVertex holds one corner's position, two texture coordinates
 * and colour, and CCSpriteVertexes holds four corners and deep-copies each of them.
 */
using UnityEngine;

namespace GamePlay
{
    public class CCVertex : NSObject
	{
		/** position */
		public Vector4 position;
		/** tex 1 coordination */
		public Vector2 texCoord1;
		/** tex 2 coordination */
		public Vector2 texCoord2;
		/** color */
		public Color color;

		public CCVertex()
		{
			position = Vector4.zero;
			texCoord1 = Vector2.zero;
			texCoord2 = Vector2.zero;
			// New vertices start at zero with a fully transparent colour.
			color = Color.clear;
		}

		public override object copy()
		{
			// Relies on NSObject.copy returning an object of this type; otherwise the cast yields
			// null.
			CCVertex vertex = base.copy() as CCVertex;
			vertex.position = this.position;
			vertex.texCoord1 = this.texCoord1;
			vertex.texCoord2 = this.texCoord2;
			vertex.color = this.color;

			return vertex;
		}
	}

	public class CCSpriteVertexes : NSObject
	{
		/** bottom left */
		public CCVertex bl;
		/** bottom right */
		public CCVertex br;
		/** top right */
		public CCVertex tr;
		/** top left */
		public CCVertex tl;

		public CCSpriteVertexes()
		{
			bl = new CCVertex();
			br = new CCVertex();
			tr = new CCVertex();
			tl = new CCVertex();
		}

		public override object copy()
		{
			CCSpriteVertexes Vertexes = base.copy() as CCSpriteVertexes;
			// Each corner is copied, so the clone shares no CCVertex with the original.
			Vertexes.bl = this.bl.copy() as CCVertex;
			Vertexes.br = this.br.copy() as CCVertex;
			Vertexes.tr = this.tr.copy() as CCVertex;
			Vertexes.tl = this.tl.copy() as CCVertex;

			return Vertexes;
		}

	}
}
