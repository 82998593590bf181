/*
 * FairyGUI filter that blurs its target display object. Assigning target switches the object into
 * painting mode and hooks OnRenderImage to its paint event; Dispose undoes both and destroys the
 * material.
 */
using UnityEngine;
using FairyGUI;

namespace MidaRel 
{
	public class GaussianBlurFilter:IFilter
	{
		public float blurSize;

		DisplayObject _target;
		Material _blitMaterial;

		public GaussianBlurFilter()
		{
			blurSize = 1;
		}

		public DisplayObject target
		{
			get { return _target; }
			set
			{
				//被设置的时候，为对象绘图目标启用支持绘图，否则filter无法工作
				_target = value;
				_target.EnterPaintingMode(1);
				_target.onPaint += OnRenderImage;
                // A new material from the MidaRel/GaussianBlur shader is built on each target
                // assignment.
                _blitMaterial = new Material(ShaderConfig.GetShader("MidaRel/GaussianBlur"));
                _blitMaterial.hideFlags = DisplayOptions.hideFlags;
			}
		}

		public void Dispose()
		{
			_target.LeavePaintingMode(1);
			_target.onPaint -= OnRenderImage;
			_target = null;
			if (Application.isPlaying)
				Object.Destroy(_blitMaterial);
			else
				Object.DestroyImmediate(_blitMaterial);
		}

		public void Update()
		{
		}

		void OnRenderImage()
		{
			RenderTexture tex = (RenderTexture)_target.paintingGraphics.texture.nativeTexture;
			// Blur works at one-eighth size, so a 1024x768 texture uses 128x96 buffers.
			int rtW = tex.width / 8;
			int rtH = tex.height / 8;
			
			if (blurSize != 0 && _blitMaterial != null)
			{
				RenderTexture buffer = RenderTexture.GetTemporary(rtW, rtH, 0, tex.format);
				buffer.filterMode = FilterMode.Bilinear;
				Graphics.Blit(tex, buffer);

				// Four iterations, each running shader pass 0 and then pass 1 with blur size
				// blurSize + i, giving 1, 2, 3 and 4 for blurSize 1; each old buffer is released
				// once the next one holds the result.
				for (int i = 0; i < 4; i++)
				{
					float iteratorOffset = (i * 1.0f);
					_blitMaterial.SetFloat("_blurSize", blurSize + iteratorOffset);
					
					RenderTexture buffer2 = RenderTexture.GetTemporary(rtW, rtH, 0, tex.format);
					buffer2.filterMode = FilterMode.Bilinear;
					Graphics.Blit(buffer, buffer2, _blitMaterial, 0);
					RenderTexture.ReleaseTemporary(buffer);
					buffer = buffer2;
					
					buffer2 = RenderTexture.GetTemporary(rtW, rtH, 0, tex.format);
					buffer2.filterMode = FilterMode.Bilinear;
					Graphics.Blit(buffer, buffer2, _blitMaterial, 1);
					RenderTexture.ReleaseTemporary(buffer);
					buffer = buffer2;
				}
				
				Graphics.Blit(buffer, tex);
				RenderTexture.ReleaseTemporary(buffer);
			}
			else
			{
				Graphics.Blit(tex, tex);
			}
		}

    }
}
