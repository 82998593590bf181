/*
 * Shows a sprite through a SpriteRenderer on a CCNode. Setting frameName fetches the sprite from
 * CacheUtils using the current anchorPoint and bundleName, and contentSize then follows the
 * sprite's bounds. Changing the anchor fetches the sprite again with the new anchor.
 */
using UnityEngine;

namespace GamePlay
{
    public class CCSprite : CCNode
	{
		private string _bundleName;
		private string _frameName = null;

        private SpriteRenderer spriteRenderer;

        public static CCSprite sprite(string frameName = null, string bundleName = null)
        {
            return sprite<CCSprite>( frameName,  bundleName);
        }

        public static T sprite<T>(string frameName, string bundleName = null, string name = "Sprite") where T : CCSprite
        {
            T spr = GameObjectCreate.createByPrefab<T>( name );
            // bundleName must be set first, because only frameName triggers loading.
            spr.bundleName = bundleName;
            spr.frameName = frameName;
            return spr;
        }

		public string bundleName
		{
			get { return _bundleName; }
			set
			{
				if (_bundleName == value)
				{
					return;
				}
				_bundleName = value;
			}
		}

		public string frameName
		{
			set
			{
				if (_frameName == value)
				{
					return;
				}
				_frameName = value;

				updateTexture();
				
				if (protocolExist)
				{
					protocol.frameNameDirty = true;
				}
			}

			get { return _frameName; }
		}
        
		protected override void Awake()
		{
            render = GameObjectCreate.getComponent<SpriteRenderer>(gameObject);
            base.Awake();
            spriteRenderer = render as SpriteRenderer;

			anchorPoint = new Vector2(0.5f, 0.5f);
		}

		public override void onEnable()
		{
			base.onEnable();
			// Every enable resets the anchor to the centre.
			anchorPoint = new Vector2(0.5f, 0.5f);
		}

		public override void onDisable()
		{
			// Clearing the name keeps the same name, set after re-enabling, from being skipped as
			// unchanged.
			frameName = null;
			base.onDisable();
		}

        private void updateTexture()
        {
            // With no frame name the renderer keeps its current sprite.
            if (_frameName == null)
            {
                return;
            }
            
            var s = SingletonData<CacheUtils>.Instance.AddSprite(_frameName, anchorPoint, _bundleName);
            updateSprite(s);
        }

        public void updateSprite(Sprite sr)
        {
	        // Size is zeroed first, so a null sprite leaves the node with no size; otherwise the
	        // size is the sprite's bounds with z dropped.
	        contentSize = Vector2.zero;
			if (sr == null)
			{
				spriteRenderer.sprite = null;
				return;
			}

			spriteRenderer.sprite = sr;
			contentSize = spriteRenderer.sprite.bounds.size;
		}

		public override void handleColorChanged()
		{
			spriteRenderer.color = color;
		}

        public override void handleAnchorPointChanged()
        {
            updateTexture();
        }
    }
}
