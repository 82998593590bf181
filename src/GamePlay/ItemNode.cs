/*
 * A display node that plays a one-shot appear animation on a cached skeleton and switches to a
 * looping float animation once that animation's duration has passed. An icon sprite, created at
 * zero scale, takes its position and scale from a bone of the skeleton on every update, so it
 * grows and moves with the animation. Setting a non-null base node runs start, which creates the
 * skeleton and icon only if they do not exist yet.
 */
using UnityEngine;

namespace GamePlay {
	public class ItemNode : CCNode {
		private Spine.Unity.SkeletonAnimation _bg;
		private CCSprite _icon;
		private float _currentDelay;
		private float _delay;
		private float _originScale;
		private Spine.Bone _bone;

		private BaseNode _baseNode;
		private BaseNode baseNode {
			get {
				return _baseNode;
			}
			set {
                _baseNode = value;
				if (baseNode != null) {
					start();
				}
			}
		}

        private ItemNodeStatus _status;
		public ItemNodeStatus status {
            get {
                return _status;
            }
			set {
				if (_status == value) {
					return;
				}
				// The timer resets on every real change of state, so the appear delay is counted
				// from the moment Appear is set.
				_currentDelay = 0;
                _status = value;
				if (_status == ItemNodeStatus.Appear) {
					_delay = runAppearAction();
				}
				else if (_status == ItemNodeStatus.Float) {
					runFloatAction();
				}
            }
        }

		private string _frameName;
		public string frameName {
			get {
				return _frameName;
			}
			set {
				// A repeated name is skipped, so the icon's frame is not reassigned.
				if (_frameName == value) {
					return;
				}
				_frameName = value;
				_icon.frameName = _frameName;
			}
		}

		public static ItemNode itemNode(BaseNode baseNode) {
			ItemNode item = CCNode.node<ItemNode>("ItemNode");
			item.baseNode = baseNode;
			return item;
		}

		private void start() {
			if (_bg == null) {
				BattleScene baseScene = (BattleScene)baseNode.baseScene;
				var bg = baseScene.cacheMgr.getSkeletonAnimationForKey("eft_ui_24", false);
				addChild(bg);
				_bg = bg;
                _bone = _bg.Skeleton.FindBone("bear");
			}

			_originScale = 1;

			if (_icon == null) {
				_icon = CCSprite.sprite(null, null);
				_icon.scale = 0;
				addChild(_icon, 1);
			}
		}

		public override void update(float dt) {
			if (_status == ItemNodeStatus.Appear) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ItemNodeStatus.Float;
				}
			}

			// The bone's world scale drives the icon, so the icon's starting scale of zero is
			// replaced on the first update.
			_icon.scaleX = _bone.WorldScaleX * _originScale;
			_icon.scaleY = _bone.WorldScaleY * _originScale;
			Vector3 pos = new Vector3(_bone.WorldX, _bone.WorldY);
			pos = _bg.convertToWorldSpace(pos);
			pos = convertToNodeSpace(pos);
			_icon.position= pos;
		}

		private float runAppearAction() {
			Spine.TrackEntry entry = _bg.setAnimationForTrack(0, "ui12", false, 0);
			return entry.Animation.Duration;
		}

		private void runFloatAction() {
			_bg.setAnimationForTrack(0, "ui22", true, 0);
		}

		public override void onDisable() {
			baseNode = null;
			base.onDisable();
		}
	}
}
