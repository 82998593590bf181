/*
 * Shows a floating score above a unit. Setting score takes the "eft_ui_3" Spine animation from the
 * cache, places it at the unit's head and picks the animation "ui{n}_{level}" from the length of
 * the score text. It then creates one digit sprite per character and pins each to a bone. Because
 * the setter reads them, baseNode, unit, level and delay must be set before score. update re-syncs
 * the sprites to their bones each frame. stop detaches the sprites and clears the references, and
 * isDone reports when the animation is gone or has left its parent.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;

namespace GamePlay
{
	public class ScoreShowNode
	{

		public BaseNode baseNode;

		private Unit _unit;

		public float delay;

		private int _score;
		private int _level;

		private SkeletonAnimation _sa;

		/// <summary>
		/// Bone names for 1 to 4 characters, in text order; for example, two characters use number3
		/// and then number1.
		/// </summary>
		static public readonly string[] boneNames1 = new string[]{"number2"};
		static public readonly string[] boneNames2 = new string[]{"number3","number1"};
		static public readonly string[] boneNames3 = new string[]{"number3","number2","number1"};
		static public readonly string[] boneNames4 = new string[]{"number4","number3","number2","number1"};

		private ExtendList<ScoreNodeObject> _list;
		private Vector3 point;

		public ScoreShowNode(){
			_list = new ExtendList<ScoreNodeObject> ();
		}

		public Unit unit{
			set{
				_unit = value;
				if (unit != null) {
					// The head position is captured once here and is used later as a fallback when
					// the unit has no usable position.
					point = unit.getAnimateBodyHead ();
				}
			}

			get{
				return _unit;
			}
		}

		public int score{
			set{
				_score = value;

				BattleNode node = baseNode as BattleNode;
				BattleScene scene = baseNode.baseScene as BattleScene;

				string tag = ShowTag.BattleForeAnimateNode;
				string key = "eft_ui_3";
				SkeletonAnimation sa = scene.cacheMgr.getSkeletonAnimationForKey (key);

				node.animeMgr.addChild (node.getChild (tag), sa, key);

				sa.position = point;

				_sa = sa;

				string[] bones = null;
				string animeName = null;

				string scoreText = null;
				// Examples: 999 gives "999", 1500 gives "1.5k" (four characters, ui4) and 25000
				// gives "25k" (three characters, ui3).
				if(score < 1000)
				{
					scoreText = _score.ToString();
				}
				else if(score < 10000)
				{
					float v = score / 1000.0f;
					scoreText = string.Format("{0}k",v.ToString("0.0"));
				}
				else
				{
					float v = score / 1000.0f;
					scoreText = string.Format("{0}k",v.ToString("0"));
				}

				if (scoreText.Length == 1) {
					animeName = "ui1";
					bones = boneNames1;
				} else if(scoreText.Length == 2)
				{
					animeName = "ui2";
					bones = boneNames2;
				}
				else if(scoreText.Length == 3)
				{
					animeName = "ui3";
					bones = boneNames3;
				}
				else if(scoreText.Length == 4)
				{
					animeName = "ui4";
					bones = boneNames4;
				}
				else
				{
					// Texts longer than four characters leave bones null, so the setter returns
					// before creating any digit sprites.
					animeName = "ui1";
				}

				// _level is 0 if level was never set, because the clamp happens only in its
				// setter; otherwise the result is a name such as "ui3_2".
				animeName = animeName + "_" + _level;

				_sa.runRemoveActionByAnimation(animeName,delay);

				TweenCallback callback = ()=>{
					Vector3 p = Vector3.zero;
					if(unit != null){
						p = unit.getAnimateBodyHead();
					}
					// Vector3.zero counts as "no position", so the animation keeps the head point
					// captured when unit was set.
					if(p == Vector3.zero)
					{
						p = point;
					}
					_sa.position = p;
				};
				
				INodeAction.runCallbackByDuration(_sa, delay, callback);

				if(bones == null || bones.Length == 0)
				{
					return;
				}

				// Color.clear means no tint, so level-1 digits keep the sprite's own colour.
				Color color = Color.clear;
				if(_level == 2)
				{
					color = new Color32(255,112,16,255);
				}
				else if(_level == 3)
				{
					color = new Color32(255,42,39,255);
				}

				char[] chars = scoreText.ToCharArray();

				for(int i=0;i<chars.Length;++i)
				{
					char ch = chars[i];
					if(ch == '.')
					{
						// The decimal point's image name uses '*', so "1.5k" loads Score1, Score*,
						// Score5 and Scorek.
						ch = '*';
					}
					string img = "ui://Other/Score" + ch;
					CCSprite sprite = CCSprite.sprite(img);
					node.getChild(tag).addChild(sprite,_sa.zOrder+1);
					Bone bone = _sa.Skeleton.FindBone(bones[i]);

					// Bone coordinates are in _sa's space, so they pass through world space into
					// the sprite's parent's space.
					sprite.position = sprite.parent.convertToNodeSpace(_sa.convertToWorldSpace(bone.WorldX,bone.WorldY));
					sprite.rotation = bone.WorldRotationX;

					sprite.scaleX = bone.WorldScaleX;
					sprite.scaleY = bone.WorldScaleY;
					
					if(color != Color.clear)
					{
						sprite.color = color;
					}

					// Each digit starts hidden and is shown by runShowActionByDuration after the
					// same delay that is used for the animation's reposition callback.
					sprite.visible = false;

					INodeAction.runShowActionByDuration(sprite,delay);

					ScoreNodeObject nodeObject = new ScoreNodeObject();
					nodeObject.sprite = sprite;
					nodeObject.bone = bone;

					_list.Add(nodeObject);
				}
			}

			get{
				return _score;
			}
		}

		public int level{
			set{
				// Clamped to 1..3, which also selects the tint below: 2 is orange, 3 is red.
				_level = Mathf.Clamp(value,1,3);
			}

			get{
				return _level;
			}
		}

		public void update(float dt){

			// Once the animation has left its parent, the digits are no longer moved.
			if(!_sa.parentExist){
				return;
			}

			foreach(ScoreNodeObject nodeObject in _list.ToArray)
			{
				CCSprite sprite = nodeObject.sprite;
				Bone bone = nodeObject.bone;

				sprite.position = sprite.parent.convertToNodeSpace(_sa.convertToWorldSpace(bone.WorldX,bone.WorldY));
				sprite.rotation = bone.WorldRotationX;
				
				sprite.scaleX = bone.WorldScaleX;
				sprite.scaleY = bone.WorldScaleY;
			}
		}

		public void stop(){
			_sa = null;
			foreach(ScoreNodeObject nodeObject in _list.ToArray)
			{
				nodeObject.sprite.removeFromParent();
			}
			_list.Clear();
			baseNode = null;
			unit = null;
		}

		public bool isDone(){
			// A stopped node (_sa null) and a removed animation both count as done.
			return _sa == null || !_sa.parentExist;
		}
	}
}
