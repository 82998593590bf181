/*
 * Shows a box item's reveal: it plays "ui2" on an "eft_ui_132" effect pinned to the unit
 * skeleton's "buff2" bone, and carries the item's icon sprite on the effect's card bones. Each
 * update re-places both. The display is done once the animation's duration has passed or the
 * unit's node is gone.
 */
using Spine.Unity;
using Spine;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
    public class BoxItemDisplay : SkillInterval {
	    private int _itemId;
	    private SkeletonAnimation _sa;
	    private CCSprite _sprite;
	    private float _currentDelay;
	    private float _delay;
	    private Spine.Bone _bone;
	    private Spine.Bone _bone1;
	    private Spine.Bone _bone2;
	    private Spine.Bone _followBone;
	    private bool _normalOver;

	    public BoxItemDisplay() {
		    
	    }
	    
	    public override void initialize(Dictionary<string, object> parameters) {
		    base.initialize(parameters);
		    
		    _itemId = ObjectConvert.toInt(parameters["boxItemId"], 0);
	    }

	    public override void startWithUnit(Unit unit) {
		    base.startWithUnit(unit);

		    _followBone = this.unit.sa.Skeleton.FindBone("buff2");
		    _sa = cacheMgr.getSkeletonAnimationForKey("eft_ui_132", false);
		    this.unit.parent.addChild(_sa, this.unit.zOrder + 1);
		    TrackEntry entry = _sa.setAnimationForTrack(0, "ui2", false, 0f);
		    // This animation length is the display's lifetime.
		    _delay = entry.Animation.Duration;

		    _bone = _sa.Skeleton.FindBone("card_ctrl");
		    _bone1 = _sa.Skeleton.FindBone("card_ctrl1");
		    _bone2 = _sa.Skeleton.FindBone("card_ctrl2");
		    _sprite = CCSprite.sprite($"BoxItemIcon{_itemId}.png");
		    _sa.addChild(_sprite);
		    // Placed at once so both are positioned before the first update.
		    updateTransform();
	    }
	    
	    public override void update(float dt) {
		    base.update (dt);
		    
		    // Returns before updateTransform, so the bones of a unit whose node is gone are not
		    // read.
		    if (!unit.nodeExist) {
			    _normalOver = true;
			    return;
		    }

		    _currentDelay += dt;
		    if (_currentDelay >= _delay) {
			    _normalOver = true;
		    }

		    updateTransform();
	    }
	    
	    public override void stop() {
		    _sa.removeFromParent();
		    _sprite = null;
		    _bone = null;
		    _bone1 = null;
		    _bone2 = null;
		    _followBone = null;
		    base.stop();
	    }
	    
	    public override bool isDone() {
		    return _normalOver;
	    }

	    private void updateTransform() {
		    updateSa();
		    updateSprite();
	    }
	    
	    private void updateSa() {
		    // Bone coordinates go from the unit skeleton's space, through world space, into the
		    // space of the effect's parent.
		    _sa.position = _sa.parent.convertToNodeSpace(unit.sa.convertToWorldSpace(_followBone.WorldX, _followBone.WorldY));
	    }
	    
	    private void updateSprite() {
		    _sprite.position = new Vector3(_bone.WorldX, _bone.WorldY);
		    _sprite.rotation = _bone.WorldRotationX;
		    Vector3 vec = _sprite.parent.convertToNodeSpace(_sa.convertToWorldSpace(_bone1.WorldX, _bone1.WorldY));
		    Vector3 vec1 = _sprite.parent.convertToNodeSpace(_sa.convertToWorldSpace(_bone2.WorldX, _bone2.WorldY));
		    // The icon is scaled to span card_ctrl1 to card_ctrl2: bones 3 units apart and a
		    // content width of 1.5 give scale 2.
		    _sprite.scale = Vector3.Distance(vec, vec1) / _sprite.contentSize.x;
	    }
    }
}
