using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// A sprite cut into gridWidth x gridHeight cells over its content size, each cell a quad of
    /// four vertexes with its own colour. Cells are indexed row major: gridWidth * y + x.
    /// </summary>
    public class CCSpriteGridNode : CCSprite
    {
        private CCSpriteVertexes[] _grids = new CCSpriteVertexes[0];

        public uint gridWidth { get; private set; }
        public uint gridHeight { get; private set; }

        /// <summary>
        /// A new node of its own GameObject; the sprite pool holds plain sprites only.
        /// </summary>
        public static T gridNode<T>(string frameName, string bundleName) where T : CCSpriteGridNode
        {
            T node = GameObjectCreate.create<T>("SpriteGridNode");
            node.bundleName = bundleName;
            node.frameName = frameName;
            return node;
        }

        /// <summary>
        /// Lays the cells out over the current content size, every cell in the node's colour.
        /// </summary>
        public void setGridWidthAndHeight(uint width, uint height)
        {
            gridWidth = width;
            gridHeight = height;
            _grids = new CCSpriteVertexes[width * height];
            float w = width == 0 ? 0 : contentSize.x / width;
            float h = height == 0 ? 0 : contentSize.y / height;
            for (uint y = 0; y < height; y++)
            {
                for (uint x = 0; x < width; x++)
                {
                    CCSpriteVertexes quad = new CCSpriteVertexes();
                    quad.bl.position = new Vector4(x * w, y * h, 0, 1);
                    quad.br.position = new Vector4((x + 1) * w, y * h, 0, 1);
                    quad.tr.position = new Vector4((x + 1) * w, (y + 1) * h, 0, 1);
                    quad.tl.position = new Vector4(x * w, (y + 1) * h, 0, 1);
                    quad.bl.texCoord1 = new Vector2(0, 0);
                    quad.br.texCoord1 = new Vector2(1, 0);
                    quad.tr.texCoord1 = new Vector2(1, 1);
                    quad.tl.texCoord1 = new Vector2(0, 1);
                    _grids[width * y + x] = quad;
                    setColor(width * y + x, color);
                }
            }
        }

        public void setColor(uint index, Color color)
        {
            CCSpriteVertexes quad = _grids[index];
            quad.bl.color = color;
            quad.br.color = color;
            quad.tr.color = color;
            quad.tl.color = color;
        }
    }
}
