using UnityEngine;

public static class RendererSetter
{
	/// <summary>
	/// Sets the alpha of what the renderer draws: a sprite's colour, else its material's colour.
	/// </summary>
	public static void setOpacity(Renderer renderer, float opacity){
		SpriteRenderer spriteRenderer = renderer as SpriteRenderer;
		if (spriteRenderer != null) {
			Color color = spriteRenderer.color;
			color.a = opacity;
			spriteRenderer.color = color;
			return;
		}
		Material material = renderer.material;
		if (material != null) {
			Color color = material.color;
			color.a = opacity;
			material.color = color;
		}
	}
}
