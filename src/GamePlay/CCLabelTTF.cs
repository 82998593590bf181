/*
 * Implements a text label node on top of a TextMesh. The text, font and size properties write
 * through to the mesh and, when a protocol exists, mark the matching dirty flag. Setting an
 * unchanged value returns early without marking anything. The label factory spawns a prefab and
 * then sets the text, font and size in that order. Awake gets or adds the TextMesh and Renderer
 * before base.Awake runs.
 */
using System;
using UnityEngine;

namespace GamePlay
{
	public class CCLabelTTF : CCNode {

		private TextMesh _mesh;
		private Renderer _meshRenderer;
		private string _fontName;

		public CCLabelTTF ()
		{


		}

		public String fontName{
			get{ 
				return this._fontName;
			}
			set{ 
				if(this._fontName == value)
				{
					return ;
				}

				this._fontName = value;
				
				// Loads the font from the cache. The renderer's material is then switched to that
				// font's material, so text draws with the matching atlas.
				this._mesh.font = SingletonData<CacheUtils>.Instance.getFontData(this._fontName);
				this._meshRenderer.material = this._mesh.font.material;
				
				if (this.protocolExist)
				{
					protocol.fontNameDirty = true;
				}
			}
		}

		public string str{
			get{
				return this._mesh.text;
			}
			set{ 
				if(this._mesh.text == value)
				{
					return ;
				}

				this._mesh.text = value;
				
				if (this.protocolExist)
				{
					protocol.strDirty = true;
				}
			}
		}

		public int fontSize {
			get{
				return this._mesh.fontSize;
			}
			set{
				// The stored size is five times the requested one, and the getter returns the
				// stored value, so setting 10 reads back 50.
				var v = value * 5;
				if(this._mesh.fontSize == v){
					return ;
				}
				
				this._mesh.fontSize = v;
				
				if(this.protocolExist){
					this.protocol.fontSizeDirty = true;
				}
			}
		}

		public override void handleColorChanged(){
			base.handleColorChanged ();
			// Copies the node colour onto the mesh after the base handler runs.
			this._mesh.color = this.color;
		}

		public static CCLabelTTF label(String s, String fontName, int fontSize){
			return CCLabelTTF.label<CCLabelTTF>(s, fontName, fontSize);
		}

		/// <summary>
		/// name is the prefab passed to createByPrefab. The result is typed as CCLabelTTF even for
		/// subclasses.
		/// </summary>
		public static CCLabelTTF label<T>(String s, String fontName, int fontSize, String name = "Label") where T:CCLabelTTF{
			var label = GameObjectCreate.createByPrefab<T> (name);
			label.str = s;
			label.fontName = fontName;
			label.fontSize = fontSize;
			return label;
		}

		protected override void Awake(){
			// getComponent adds the TextMesh or Renderer when it is missing.
			this._mesh = GameObjectCreate.getComponent<TextMesh>(this.gameObject);
			this.render = GameObjectCreate.getComponent<Renderer>(this.gameObject);

			base.Awake ();
			this._meshRenderer = this.render;
			// Labels start centred on both axes.
			this.anchorPoint = new Vector2 (0.5f, 0.5f);
			
		}

		public override void handleAnchorPointChanged(){
			base.handleAnchorPointChanged ();
			// Only the centre anchor is mapped to the mesh; other anchors leave the mesh anchor
			// unchanged.
			if (this._anchorPoint.Equals (new Vector2 (0.5f, 0.5f))) {
				this._mesh.anchor = TextAnchor.MiddleCenter;
			}
		}
	}
}
