/*
 * Builds a horizontal row of background pieces and scrolls it leftward every frame. The pieces are
 * sprites, container nodes holding a cached spine skeleton, or bare spine skeletons. create reads
 * a config dictionary and lays out count pieces left to right, with random gaps between _min and
 * _max, optionally pairing each sprite with a spine effect node. update shifts all nodes by dt ×
 * speed × timeScale and, once the leftmost piece is far enough off the left, reuses it at the
 * right end with a tag from getTagObj. Setting needStopUpdate switches to moving nodes and
 * removing those past a bound instead of recycling; removeNodes tears both lists down.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

namespace GamePlay
{
	public class SpaceFlyMoveGroup
	{
		/// <summary>
		/// Whole config is kept so update can re-read "tags" each time it recycles a piece.
		/// </summary>
		Dictionary<string, object> _config;

		/// <summary>
		/// Reference width in parent-node units: default piece width for spine types, scale for the
		/// start x, and base of the off-screen margins.
		/// </summary>
		float _w = 704.0f;
		/// <summary>
		/// Reference height: y for "top" tags is measured from it, and "range" tags multiply their
		/// fraction by it.
		/// </summary>
		float _h = 528.0f;

		/// <summary>
		/// Optional "effect" sub-dictionary; when set, each sprite gets one effect node appended to
		/// _effectNodes in step with _nodes, so index 0 of both lists refers to the same piece.
		/// </summary>
		Dictionary<string, object> _effectConfig;
		ExtendList<INode> _effectNodes = new ExtendList<INode>();

		/// <summary>
		/// Pieces in left-to-right order; recycling reads index 0 as leftmost and the last entry as
		/// rightmost, and keeps that by moving index 0 to the end.
		/// </summary>
		ExtendList<INode> _nodes = new ExtendList<INode>();
		string _type;

		/// <summary>
		/// Stored through a WeakReference so this group does not keep the node alive; the getter
		/// yields null once it is collected. The effect, "saNode" and "sa" paths cast it to
		/// BattleNode to reach the scene's cache manager.
		/// </summary>
		public BaseNode baseNode {
			set {
				_wrBaseNode = value != null ? new WeakReference (value) : null;
			}
			get {
				return _wrBaseNode == null ? null : (_wrBaseNode.Target as BaseNode);
			}
		}

		/// <summary>
		/// Every piece and effect node is added here; the title of its parent decides whether
		/// create fades in and removeNodes fades out.
		/// </summary>
		INode _parentNode;

		float _speed;
		float _min;
		float _max;
		/// <summary>
		/// True makes getTagObj step through tags in order; false picks randomly while avoiding the
		/// last id.
		/// </summary>
		bool _loopTag;
		/// <summary>
		/// Config "change", default true; when false update only moves nodes and never recycles.
		/// </summary>
		bool _changeTag;
		string _bundleString;
		string _nameString;
		string _saNameString;
		/// <summary>
		/// Added to "bottom" pieces, lowering them by 20; "top" pieces get the zero offset and
		/// other directions none.
		/// </summary>
		Vector3 _botShakeExtraPoint = new Vector3 (0.0f, -20.0f);
		Vector3 _topShakeExtraPoint = Vector3.zero;

		/// <summary>
		/// Recycling margin: a piece is reused only once its right edge is more than _w × 1.25 =
		/// 880 units left of x 0.
		/// </summary>
		float _checkRate = 1.25f;

		/// <summary>
		/// Recycle budget checked by update: -1 means unlimited, because update returns early only
		/// at 0 and decrements only while positive.
		/// </summary>
		int _remainChangeTagCount = -1;
		/// <summary>
		/// Read and written by getTagObj: in loop mode it is an index into tags, in random mode the
		/// id of the last chosen tag.
		/// </summary>
		int _lastTag;

		WeakReference _wrBaseNode;

		public bool needStopUpdate;

		/// <summary>
		/// With 1, stop mode removes only nodes past the left bound; any other value also removes
		/// nodes whose x is past the right bound.
		/// </summary>
		public int needStopUpdateLevel;

		/// <summary>
		/// Multiplies every per-frame distance; at its default 0 nothing moves until it is set.
		/// </summary>
		public float timeScale;

        #region Create

        /// <summary>
        /// Must run before update, since update reads _nodes[0] and _nodes[Count - 1]. The animate
        /// flag only triggers the fade-in at the end.
        /// </summary>
        public void create (Dictionary<string, object> obj, bool animate)
		{
			_config = obj;
			_type = DictionaryConvert.stringValue (obj, "type");
			_effectConfig = DictionaryConvert.dictionaryValue (obj, "effect");
			_parentNode = DictionaryConvert.objectValue (obj, "bgNode") as INode;
            _speed = DictionaryConvert.floatValue (obj, "speed");
            _max = DictionaryConvert.floatValue (obj, "max");
            _min = DictionaryConvert.floatValue (obj, "min");
            _lastTag = DictionaryConvert.intValue(obj, "lastTag");
            _loopTag = DictionaryConvert.boolValue (obj, "loop");
			_changeTag = DictionaryConvert.boolValue (obj, "change", true);

			// Split on '/': the first segment plus ".ab" names the bundle and the last segment the
			// frame, e.g. "bg/rocks/rock_%li.png" gives "bg.ab" and "rock_{0}.png".
			string nameString = DictionaryConvert.stringValue (obj, "nameString");
			if (nameString != null) {
				string[] componentsA = nameString.Split (new char[] { '/' });
				_bundleString = componentsA [0] + ".ab";
				_nameString = componentsA [componentsA.Length - 1];
				// Turning "%li" into "{0}" lets string.Format insert each tag's id.
				_nameString = _nameString.Replace ("%li", "{0}");
			}

			_saNameString = DictionaryConvert.stringValue (obj, "saNameString");
			if (_saNameString != null) {
				_saNameString = _saNameString.Replace ("%li", "{0}");
			}

			// Start x is _w × rate when "rate" is given, e.g. 0.5 gives 352; otherwise _w × r −
			// _w, so a random factor of 0.25 gives −528 and the row begins left of x 0.
			float posX = 0.0f;
			if (obj.ContainsKey ("rate")) {
				float rate = DictionaryConvert.floatValue (obj, "rate");
				posX = _w * rate;
			} else {
                
				float rR = FloatConvert.toWDRandom01 (1.0f);
				posX = _w * rR - _w;
            }

            List<object> tags = DictionaryConvert.listValue (obj, "tags");
            int zOrder = DictionaryConvert.intValue (obj, "zOrder");
			int count = DictionaryConvert.intValue (obj, "count");
			for (int acount = 0; acount < count; acount++) {
				
				// _lastTag is passed by ref, so each call, and later recycling in update,
				// continues from the previous choice.
				Dictionary<string, object> tag = getTagObj (ref _lastTag, tags, _loopTag);

				int id = DictionaryConvert.intValue (tag, "id");
				string direction = DictionaryConvert.stringValue (tag, "direction");

				// No "type": each piece is a sprite whose frame comes from _nameString and the tag
				// id.
				if (_type == null) {
					string nameString1 = string.Format (_nameString, id);
					CCSprite sprite = CCSprite.sprite (nameString1, _bundleString);

					_parentNode.addChild (sprite, zOrder);
                    
					_nodes.Add (sprite);

					float ry = DictionaryConvert.floatValue (tag, "y");
					Vector3 point = Vector3.zero;
					// Top anchors the sprite's top-left at _h + y; bottom anchors its bottom-left
					// at y; range anchors mid-left at a fraction of _h between miny and maxy;
					// adaptTop puts its top-left at the view's top edge converted into parent
					// space.
					if (direction == Lowercase.Top) {
						sprite.anchorPoint = new Vector3 (0.0f, 1.0f);
						sprite.position = new Vector3 (posX, _h + ry);
						point = _topShakeExtraPoint;
					} else if (direction == Lowercase.Bottom) {
						sprite.anchorPoint = Vector3.zero;
						sprite.position = new Vector3 (posX, ry);
						point = _botShakeExtraPoint;
					} else if (direction == Lowercase.Range) {
						sprite.anchorPoint = new Vector3 (0.0f, 0.5f);
						float miny = DictionaryConvert.floatValue (tag, "miny");
						float maxy = DictionaryConvert.floatValue (tag, "maxy");
						// Example: miny 0.2, maxy 0.6 and a random value of 0.1 for the 0.4 span
						// give y = (0.1 + 0.2) × 528 = 158.4.
						sprite.position = new Vector3 (posX, (FloatConvert.toCCRandom01 (maxy - miny) + miny) * _h);
					} else if (direction == Lowercase.AdaptTop) {
						sprite.anchorPoint = new Vector3 (0.0f, 1.0f);
						Vector2 v2 = SingletonData<Director>.Instance.viewSize;
						Vector3 evp = _parentNode.convertToNodeSpace (0.0f, v2.y);
						sprite.position = new Vector3 (posX, evp.y);
					}

					// Only top and bottom set point, so range and adaptTop pieces get no extra
					// offset.
					sprite.position = sprite.position + point;

					sprite.scaleX = DictionaryConvert.floatValue (tag, "scaleX", 1.0f);
					sprite.scaleY = DictionaryConvert.floatValue (tag, "scaleY", 1.0f);

					// One effect per sprite, taken from the battle scene's cache and drawn one z
					// step above the sprites.
					if (_effectConfig != null) {
						string spine = DictionaryConvert.stringValue (_effectConfig, "spine");

						BattleNode battleNode = (BattleNode)baseNode;
						BattleScene battleScene = (BattleScene)battleNode.baseScene;
						SpaceFlySkeletonAnimation spine1 = battleScene.cacheMgr.getSkeletonAnimationForKey<SpaceFlySkeletonAnimation> (spine);

						_parentNode.addChild (spine1, zOrder + 1);

						_effectNodes.Add (spine1);

						// Offsets the effect from the sprite position by half its scaled size,
						// e.g. a 200×100 sprite at scale 1 adds (100, 50).
						spine1.position = sprite.position +
							new Vector3 (sprite.contentSize.x / 2.0f * sprite.scaleX,
								sprite.contentSize.y / 2.0f * sprite.scaleY);

						// The animation name is the text after the last '.' of the frame's last
						// path segment, e.g. "png" for "rock_3.png", or the whole segment when it
						// has no dot.
						string[] componentsA = nameString1.Split (new char[] { '/' });
						string[] componentsB = componentsA [componentsA.Length - 1].Split (new char[] { '.' });
						spine1.animationName = componentsB [componentsB.Length - 1];
						spine1.runEffectAction ();
					}
					float r = FloatConvert.toWDRandom01 (1.0f);
					// Next x is this sprite's right edge plus a random gap: width 200 at scale 1,
					// min 50, max 150 and r 0.5 add 200 + 50 + 50 = 300.
					posX += sprite.contentSize.x * sprite.scaleX + _min + r * (_max - _min);
				} else if (_type == "saNode") {
					string saString = DictionaryConvert.stringValue (obj, "saString");

					BattleNode battleNode = (BattleNode)baseNode;
					BattleScene battleScene = (BattleScene)battleNode.baseScene;

					SpaceFlyContainerNode containerNode = CCNode.node<SpaceFlyContainerNode> ("Node");
					// Cascading opacity lets the fade-in on the container reach the skeleton
					// inside it.
					containerNode.cascadeOpacityEnabled = true;

					_parentNode.addChild (containerNode, zOrder);

					_nodes.Add (containerNode);

					float ry = DictionaryConvert.floatValue (tag, "y");
					Vector3 point = Vector3.zero;
					if (direction == Lowercase.Top) {
						containerNode.position = new Vector3 (posX, _h + ry);
						point = _topShakeExtraPoint;
					} else if (direction == Lowercase.Bottom) {
						containerNode.position = new Vector3 (posX, ry);
						point = _botShakeExtraPoint;
					} else if (direction == Lowercase.Range) {
						float miny = DictionaryConvert.floatValue (tag, "miny");
						float maxy = DictionaryConvert.floatValue (tag, "maxy");
						containerNode.position = new Vector3 (posX, (FloatConvert.toCCRandom01 (maxy - miny) + miny) * _h);
					} else if (direction == Lowercase.AdaptTop) {
						Vector2 v2 = SingletonData<Director>.Instance.viewSize;
						Vector3 evp = _parentNode.convertToNodeSpace (0.0f, v2.y);
						containerNode.position = new Vector3 (posX, evp.y);
					}
					containerNode.position = containerNode.position + point;

					float w = DictionaryConvert.floatValue (tag, "w", _w);
					// The container's width is what the later spacing and the recycling test in
					// update read.
					containerNode.contentSize = new Vector2 (w, 0.0f);

					float r = FloatConvert.toWDRandom01 (1.0f);
					posX += w + _min + r * (_max - _min);

					SkeletonAnimation saNode = battleScene.cacheMgr.getSkeletonAnimationForKey (saString);
					
					containerNode.addChild (saNode);
					containerNode.skeletonNode = saNode;
					BattleData battleData = (BattleData)battleScene.baseData;
					// The skeleton sits inside its container at the battle data's
					// adaptDevicePoint.
					saNode.position = battleData.adaptDevicePoint;

					string spineName = string.Format (_saNameString, id);
					// The tag's "loop" defaults to true; the animation name is _saNameString
					// filled with the tag id.
					bool spineLoop = DictionaryConvert.boolValue (tag, "loop", true);
					saNode.setAnimationForTrack (0, spineName, spineLoop);
				} else if (_type == "sa") {
					string saString = DictionaryConvert.stringValue (obj, "saString");

					BattleNode battleNode = (BattleNode)baseNode;
					BattleScene battleScene = (BattleScene)battleNode.baseScene;

					SkeletonAnimation saNode = battleScene.cacheMgr.getSkeletonAnimationForKey (saString);

					_parentNode.addChild (saNode, zOrder);

					_nodes.Add (saNode);

					float ry = DictionaryConvert.floatValue (tag, "y");
					Vector3 point = Vector3.zero;
					if (direction == Lowercase.Top) {
						saNode.position = new Vector3 (posX, _h + ry);
						point = _topShakeExtraPoint;
					} else if (direction == Lowercase.Bottom) {
						saNode.position = new Vector3 (posX, ry);
						point = _botShakeExtraPoint;
					} else if (direction == Lowercase.Range) {
						float miny = DictionaryConvert.floatValue (tag, "miny");
						float maxy = DictionaryConvert.floatValue (tag, "maxy");
						saNode.position = new Vector3 (posX, (FloatConvert.toCCRandom01 (maxy - miny) + miny) * _h);
					} else if (direction == Lowercase.AdaptTop) {
						Vector2 v2 = SingletonData<Director>.Instance.viewSize;
						Vector3 evp = _parentNode.convertToNodeSpace (0.0f, v2.y);
						saNode.position = new Vector3 (posX, evp.y);
					}
					saNode.position = saNode.position + point;

					float w = DictionaryConvert.floatValue (tag, "w", _w);
					saNode.contentSize = new Vector2 (w, 0.0f);

					float r = FloatConvert.toWDRandom01 (1.0f);
					posX += w + _min + r * (_max - _min);

					string spineName = string.Format (_saNameString, id);
					bool spineLoop = DictionaryConvert.boolValue (tag, "loop", true);
					saNode.setAnimationForTrack (0, spineName, spineLoop);
				}
			}

			// Fades in only when the parent's parent is the battle foreground node: opacity starts
			// at 0, then fadeIn runs with duration 3.0.
			if (animate && _parentNode .parent.title == ShowTag.BattleSpaceForegroundNode) {
				foreach (INode node in _nodes.ToArray) {
					node.opacity = 0.0f;
					INodeAction.fadeIn (node, 3.0f);
				}
			}
		}

        #endregion


        #region Update

        /// <summary>
        /// Each frame goes to one of two modes: recycle and scroll, or scroll and remove.
        /// </summary>
        public void update(float dt)
		{
			if (needStopUpdate) {
				
				stopUpdate (dt);
				
			} else {
				
				update (dt, _nodes, _effectNodes);

			}
		}

        /// <summary>
        /// Moves both lists by the same distance, e.g. dt 0.016, speed 100 and timeScale 1 give 1.6
        /// units, then recycles at most one piece per call.
        /// </summary>
        private void update(float dt, ExtendList<INode> nodes, ExtendList<INode> effectNodes)
        {

            float distance = dt * _speed * timeScale;
                foreach (INode node in nodes.ToArray)
                {

                    Vector3 v3 = node.position;
                    node.position = new Vector3(v3.x - distance, v3.y);
                }

            foreach (INode node in effectNodes.ToArray)
            {

                Vector3 v3 = node.position;
                node.position = new Vector3(v3.x - distance, v3.y);
            }

            // Both early returns still leave this frame's movement applied.
            if (!_changeTag)
            {
                return;
            }

            if (_remainChangeTagCount == 0)
            {
                return;
            }

            // The three branches differ only in node type, how width is read and how the new look
            // is applied.
            if (_type == null)
            {

                CCSprite firstSprite = nodes[0] as CCSprite;
                // Right edge plus 880 must be below 0; e.g. x −1100 with width 200 gives −900 +
                // 880 = −20, so the piece is recycled.
                bool changeCondition = firstSprite.position.x + firstSprite.contentSize.x * firstSprite.scaleX + _w * _checkRate < 0.0f;
                if (!changeCondition)
                {
                    return;
                }
                
                CCSprite lastSprite = nodes[nodes.Count - 1] as CCSprite;
                Vector3 v33 = lastSprite.position;
                float rR = FloatConvert.toWDRandom01(1.0f);
                // The reused piece goes after the current rightmost piece's right edge plus a new
                // random gap, keeping the row contiguous.
                float posX = v33.x + lastSprite.contentSize.x * lastSprite.scaleX + _min + rR * (_max - _min);
                Dictionary<string, object> rTag = getTagObj(ref _lastTag, DictionaryConvert.listValue(_config, "tags"), _loopTag);

                int rId = DictionaryConvert.intValue(rTag, "id");
                string rDirection = DictionaryConvert.stringValue(rTag, "direction");
                string rNameString = string.Format(_nameString, rId);

                // Reuses the sprite by swapping its frame instead of creating a new node.
                firstSprite.frameName = rNameString;

                float ry = DictionaryConvert.floatValue(rTag, "y");
                Vector3 point = Vector3.zero;
                if (rDirection == Lowercase.Top)
                {
                    firstSprite.anchorPoint = new Vector3(0.0f, 1.0f);
                    firstSprite.position = new Vector3(posX, _h + ry);
                    point = _topShakeExtraPoint;
                }
                else if (rDirection == Lowercase.Bottom)
                {
                    firstSprite.anchorPoint = Vector3.zero;
                    firstSprite.position = new Vector3(posX, ry);
                    point = _botShakeExtraPoint;
                }
                else if (rDirection == Lowercase.Range)
                {
                    firstSprite.anchorPoint = new Vector3(0.0f, 0.5f);
                    float miny = DictionaryConvert.floatValue(rTag, "miny");
                    float maxy = DictionaryConvert.floatValue(rTag, "maxy");
                    firstSprite.position = new Vector3(posX, (FloatConvert.toCCRandom01(maxy - miny) + miny) * _h);
                }
                else if (rDirection == Lowercase.AdaptTop)
                {
                    Vector2 v2 = SingletonData<Director>.Instance.viewSize;
                    Vector3 evp = _parentNode.convertToNodeSpace(0.0f, v2.y);
                    firstSprite.position = new Vector3(posX, evp.y);
                }

                firstSprite.position = firstSprite.position + point;

                firstSprite.scaleX = DictionaryConvert.floatValue(rTag, "scaleX", 1.0f);
                firstSprite.scaleY = DictionaryConvert.floatValue(rTag, "scaleY", 1.0f);

                // Moving index 0 to the end keeps the list ordered left to right for the next
                // check.
                nodes.RemoveAt(0);
                nodes.Add(firstSprite);

                if (_effectConfig != null)
                {
                    // effectNodes[0] pairs with the sprite just moved, since create added sprites
                    // and effects together and both lists rotate together.
                    SpaceFlySkeletonAnimation anim = effectNodes[0] as SpaceFlySkeletonAnimation;

                    anim.position = firstSprite.position +
                        new Vector3((firstSprite.contentSize.x / 2.0f * firstSprite.scaleX),
                            firstSprite.contentSize.y / 2.0f * firstSprite.scaleY);
                    string[] componentsA = rNameString.Split(new char[] { '/' });
                    string[] componentsB = componentsA[componentsA.Length - 1].Split(new char[] { '.' });
                    anim.animationName = componentsB[componentsB.Length - 1];

                    effectNodes.RemoveAt(0);
                    effectNodes.Add(anim);
                }


            }
            else if (_type == "saNode")
            {
                SpaceFlyContainerNode firstSaNode = nodes[0] as SpaceFlyContainerNode;
                // Width here is the stored contentSize.x with no scale, matching how create spaced
                // containers.
                bool changeCondition = firstSaNode.position.x + firstSaNode.contentSize.x + _w * _checkRate < 0.0f;
                if (!changeCondition)
                {
                    return;
                }
                
                SpaceFlyContainerNode lastSaNode = nodes[nodes.Count - 1] as SpaceFlyContainerNode;
                Vector3 v33 = lastSaNode.position;
                float rR = FloatConvert.toWDRandom01(1.0f);
                float posX = v33.x + lastSaNode.contentSize.x + _min + rR * (_max - _min);
                Dictionary<string, object> rTag = getTagObj(ref _lastTag, DictionaryConvert.listValue(_config, "tags"), _loopTag);

                int rId = DictionaryConvert.intValue(rTag, "id");
                string rDirection = DictionaryConvert.stringValue(rTag, "direction");
                string rNameString = string.Format(_saNameString, rId);

                // The recycled container's skeleton gets the new tag's animation with loop set to
                // true.
                firstSaNode.skeletonNode.setAnimationForTrack(0, rNameString, true);

                float ry = DictionaryConvert.floatValue(rTag, "y");
                Vector3 point = Vector3.zero;
                if (rDirection == Lowercase.Top)
                {
                    firstSaNode.position = new Vector3(posX, _h + ry);
                    point = _topShakeExtraPoint;
                }
                else if (rDirection == Lowercase.Bottom)
                {
                    firstSaNode.position = new Vector3(posX, ry);
                    point = _botShakeExtraPoint;
                }
                else if (rDirection == Lowercase.Range)
                {
                    // Missing "miny" or "maxy" read as 0 here.
                    float miny = DictionaryConvert.floatValue(rTag, "miny", 0.0f);
                    float maxy = DictionaryConvert.floatValue(rTag, "maxy", 0.0f);
                    firstSaNode.position = new Vector3(posX, (FloatConvert.toCCRandom01(maxy - miny) + miny) * _h);
                }
                else if (rDirection == Lowercase.AdaptTop)
                {
                    Vector2 v2 = SingletonData<Director>.Instance.viewSize;
                    Vector3 evp = _parentNode.convertToNodeSpace(0.0f, v2.y);
                    firstSaNode.position = new Vector3(posX, evp.y);
                }

                firstSaNode.position = firstSaNode.position + point;

                float w = DictionaryConvert.floatValue(rTag, "w", _w);
                firstSaNode.contentSize = new Vector2(w, 0.0f);

                nodes.RemoveAt(0);
                nodes.Add(firstSaNode);
            }
            else if (_type == "sa")
            {
                // Same rotation applied to bare skeletons, honoring the tag's "loop" flag, default
                // true.
                SkeletonAnimation firstSaNode = nodes[0] as SkeletonAnimation;
                bool changeCondition = firstSaNode.position.x + firstSaNode.contentSize.x + _w * _checkRate < 0.0f;
                if (!changeCondition)
                {
                    return;
                }
                
                SkeletonAnimation lastSaNode = nodes[nodes.Count - 1] as SkeletonAnimation;
                Vector3 v33 = lastSaNode.position;
                float rR = FloatConvert.toWDRandom01(1.0f);
                float posX = v33.x + lastSaNode.contentSize.x + _min + rR * (_max - _min);
                Dictionary<string, object> rTag = getTagObj(ref _lastTag, DictionaryConvert.listValue(_config, "tags"), _loopTag);

                int rId = DictionaryConvert.intValue(rTag, "id");
                string rDirection = DictionaryConvert.stringValue(rTag, "direction");
                string rNameString = string.Format(_saNameString, rId);

                bool rSpineLoop = DictionaryConvert.boolValue(rTag, "loop", true);
                firstSaNode.setAnimationForTrack(0, rNameString, rSpineLoop);

                float ry = DictionaryConvert.floatValue(rTag, "y");
                Vector3 point = Vector3.zero;
                if (rDirection == Lowercase.Top) {
					firstSaNode.position = new Vector3 (posX, _h + ry);
					point = _topShakeExtraPoint;
                }
                else if (rDirection == Lowercase.Bottom) {
					firstSaNode.position = new Vector3 (posX, ry);
					point = _botShakeExtraPoint;
                }
                else if (rDirection == Lowercase.Range)
                {
                    float miny = DictionaryConvert.floatValue(rTag, "miny", 0.0f);
                    float maxy = DictionaryConvert.floatValue(rTag, "maxy", 0.0f);
					firstSaNode.position = new Vector3 (posX, (FloatConvert.toCCRandom01 (maxy - miny) + miny) * _h);
                }
                else if (rDirection == Lowercase.AdaptTop)
                {
                    Vector2 v2 = SingletonData<Director>.Instance.viewSize;
                    Vector3 evp = _parentNode.convertToNodeSpace(0.0f, v2.y);
					firstSaNode.position = new Vector3 (posX, evp.y);
				}

				firstSaNode.position = firstSaNode.position + point;

                float w = DictionaryConvert.floatValue(rTag, "w", _w);
                firstSaNode.contentSize = new Vector2(w, 0.0f);



                nodes.RemoveAt(0);
                nodes.Add(firstSaNode);
            }

            // Counts a recycle against the budget only when the budget is finite.
            if (_remainChangeTagCount > 0)
            {
                _remainChangeTagCount--;
            }
        }

        /// <summary>
        /// Both lists are handled independently, so a piece and its effect are removed on their own
        /// bounds.
        /// </summary>
        private void stopUpdate(float dt)
		{
			stopUpdate (dt, _nodes);

			stopUpdate (dt, _effectNodes);
        }

        /// <summary>
        /// Moves each node, then removes it from its parent once past a bound of ±_w / 2 = ±352;
        /// e.g. x −600 with scaled width 200 gives −400 &lt; −352.
        /// </summary>
        private void stopUpdate(float dt, ExtendList<INode> nodes)
		{
			
			float distance = dt * _speed * timeScale;
            bool hasRemove = false;
            foreach (INode node in nodes.ToArray)
            {
                Vector3 v3 = node.position;
                node.position = new Vector3(v3.x - distance, v3.y);

                Vector3 v32 = node.position;
                
				bool rCondition = false;
				float node_x = node.contentSize.x * node.scaleX;
				float win_half_w_n = -0.5f * _w;
				float win_half_w_p = 0.5f * _w;
				if (needStopUpdateLevel == 1) {
					rCondition = (v32.x + node_x < win_half_w_n);
				} else {
					rCondition = (v32.x + node_x < win_half_w_n || v32.x > win_half_w_p);
				}
				
                if (rCondition) {
                    node.removeFromParent();
                    hasRemove = true;
                }
            }

            // The nodes removed above no longer have a parent, so pruning by parentExist drops
            // them from the list together with any node already detached elsewhere.
            if (hasRemove)
            {
                nodes.RemoveAll((INode x) =>
                {
                    return !x.parentExist;
                });
            }
        }

        #endregion

        //交替获取标签
        private Dictionary<string, object> getTagObj(ref int lastTag, List<object> tags, bool loop)
        {
            // Loop mode: a negative or zero lastTag both lead to index 1, so with three tags
            // starting at 0 the order is 1, 2, 0, 1 and so on.
            if (loop)
            {
                int realLastTag = lastTag;
                if (realLastTag < 0)
                {
                    realLastTag = 0;
                }
                realLastTag++;

                if (realLastTag >= tags.Count)
                {
                    realLastTag = 0;
                }
                
                lastTag = realLastTag;
                return ObjectConvert.toDictionary(tags[realLastTag]);
            }

            {
                // Random mode works on a copy so tags is untouched: with ids 1, 2, 3 and last id 2
                // it picks from 1 and 3; a single tag is kept and may repeat.
                List<object> respTags = ListConvert.copy(tags);
                int realLastTag = lastTag;
                int idx = respTags.FindIndex((object s) =>
                {
                    return DictionaryConvert.intValue(ObjectConvert.toDictionary(s), "id") == realLastTag;
                });
                if (idx != IC.NotFound)
                {
                    if (respTags.Count > 1)
                    {
                        respTags.RemoveAt(idx);
                    }
                }

                int randIdx = IntConvert.toWDRandomIndex(respTags.Count);
                
                Dictionary<string, object> retTag = ObjectConvert.toDictionary(respTags[randIdx]);
                
                // The chosen id is stored so the next call avoids it.
                lastTag = DictionaryConvert.intValue(retTag, "id");
                return retTag;
            }
        }

        #region Remove Nodes
        /// <summary>
        /// Clears the sprites or containers first, then the effect nodes.
        /// </summary>
        public void removeNodes(bool animate) {
			removeNodes (animate, _nodes);

			removeNodes (animate, _effectNodes);
		}

		private void removeNodes(bool animate, ExtendList<INode> nodes)
        {
            if (animate)
            {
                // In the foreground case each node fades out over 3.0 and the list keeps its
                // entries; the other cases detach every node at once and clear the list.
                if (_parentNode.parent.title == ShowTag.BattleSpaceForegroundNode)
                {
                    foreach (INode node in nodes.ToArray) {
                        INodeAction.runRemoveActionByFadeOut (node, 3.0f);
                    }
                    
                }
                else
                {
                    foreach (INode node in nodes.ToArray)
                    {
                        node.removeFromParent();
                    }
					nodes.Clear ();
                }

            }
            else {

                foreach (INode node in nodes.ToArray) {
                    node.removeFromParent();
                }
				nodes.Clear ();
            }
        }
		#endregion

		/// <summary>
		/// Exposes the main pieces through ExtendList.list; effect nodes are not included.
		/// </summary>
		public List<INode> getNodes() {
			return this._nodes.list;
		}
    }
}
