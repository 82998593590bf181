/*
 * A pickup that draws energy toward it, shown as two looping copies of one skeleton with a letter
 * icon pinned to a bone of the first. The letter sprite takes that bone's position, scale and
 * rotation at creation and again on every update, so the icon follows the animated bone. The unit
 * moves and removes itself on its own.
 */
using UnityEngine;

namespace GamePlay {
	public class EventItem : ResourceUnit {
		private Spine.Bone _bone;
		private CCSprite _letterSprite;

        public EventItem() {}

        override protected string parentName {
			get {
				return ShowTag.BattleForeAnimateNode;
			}
		}

        override protected int sortingOrder {
			get {
				return Floor.TenthFloor;
			}
		}

		override protected void prepareCreate() {
			base.prepareCreate();

        	attractType = AttractType.Energy;

        	_animeType = UnitAnimeType.Skeleton;
		}

		override protected void createNode() {
			base.createNode();

			node.cascadeOpacityEnabled = true;
			// When the config has a point, the base node setup keeps it; otherwise the node is
			// placed from the config's room location.
			if (! DictionaryConvert.containsKey(_config, "point")) {
				Vector3 point = getRoomLocationVec(_config);
				node.position = point;
			}
		}

		override protected void createSkeletonNode() {
			Spine.Unity.SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_ui_28");
            node.addChild(sa);
            sa.setAnimationForTrack(0, "ui1", true, 0);
			sa.title = "1";
            this.sa = sa;
			_bone = sa.Skeleton.FindBone("kdi");

			var letter = DictionaryConvert.stringValue(_config, "letter");
			// The config letter is upper-cased to pick the icon file, so "a" and "A" load the same
			// image.
			var letterFileName = "EventBoxIcon" + letter.ToUpper() + ".png";
			CCSprite letterSprite = CCSprite.sprite(letterFileName, null);
			node.addChild(letterSprite);
			_letterSprite = letterSprite;
			// Bone coordinates are skeleton-local, so they go to world space and then into the
			// space of the sprite's parent.
			_letterSprite.position = _letterSprite.parent.convertToNodeSpace(sa.convertToWorldSpace(_bone.WorldX, _bone.WorldY));
			_letterSprite.scale = _bone.WorldScaleX;
			_letterSprite.rotation = _bone.WorldRotationX;

			var sa1 = cacheMgr.getSkeletonAnimationForKey("eft_ui_28");
			node.addChild(sa1);
			sa1.setAnimationForTrack(0, "ui", true, 0);
		}

		override protected void createExtraParts() {
			base.createExtraParts();

			autoMove = true;
			autoRemove = true;
		}

		public override void update(float dt) {
			base.update(dt);

			_letterSprite.position = _letterSprite.parent.convertToNodeSpace(sa.convertToWorldSpace(_bone.WorldX, _bone.WorldY));
			_letterSprite.scale = _bone.WorldScaleX;
			_letterSprite.rotation = _bone.WorldRotationX;
		}

        override protected void deleteNode() {
			_bone = null;
            base.deleteNode();
        }
    }
}
