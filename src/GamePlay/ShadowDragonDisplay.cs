/*
 * Shows a close-space background while the display runs. startWithUnit loads the
 * CloseSpaceShadowDragon package, posts the start-change notice, and fades in a background sprite
 * and a looping effect skeleton on the space background layer. The sprite is placed on the
 * skeleton's bg bone, and the bone2 position is stored as eftboss24Point other info. stop reverses
 * this: it posts the stop-change notice, fades both out and removes the package.
 */
using UnityEngine;
using QuavoLin;

namespace GamePlay
{
    public class ShadowDragonDisplay : SkillInterval
    {
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            CacheManager.AddPackage("CloseSpaceShadowDragon");
            // 开始切换背景
            noticeCenter.Post(GamePlayNoticeDefine.SpaceNodeStartChangeNotification);
            var p = this.unit.baseNode.getChild(ShowTag.BattleSpaceBackgroundInterNode);
            var data = (BattleData)this.unit.baseNode.baseData;
            var v1 = data.adaptDevicePoint;
            var fileName1 = "ui://CloseSpaceShadowDragon/CloseSpaceShadowDragonPiece11";
            _background = CCSprite.sprite(fileName1);
            p.addChild(_background, Floor.FifthFloor);
            _background.anchorPoint = Vector2.zero;
            // The sprite starts fully transparent so that fadeIn brings it up from zero; it is
            // also widened slightly along x.
            _background.opacity = 0f;
            _background.scaleX = 1.05f;
            _background.fadeIn(0.16666667f);
            _sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_23");
            p.addChild(_sa, Floor.FifthFloor);
            _sa.setAnimationForTrack(0, "boss1", true);
            _sa.position = v1;
            _sa.opacity = 0f;
            _sa.fadeIn(0.16666667f);
            // The bones are read after _sa is placed at the device-adapted point, so both
            // positions reflect that placement.
            _background.position = _sa.getBonePosition(_background.parent, "bg");
            var v2 = _sa.getBonePosition(this.unit.baseNode, "bone2");
            this.unit.setOtherInfo("eftboss24Point", v2);
        }

        public override void stop()
        {
            noticeCenter.Post(GamePlayNoticeDefine.SpaceNodeStopChangeNotification);
            _sa.runRemoveActionByFadeOut(0.16666667f);
            _background.runRemoveActionByFadeOut(0.16666667f);
            _sa = null;
            _background = null;
            CacheManager.RemovePackage("CloseSpaceShadowDragon");
            base.stop();
        }

        public override bool isDone()
        {
            return _normalOver;
        }
        float _currentDelay;
        float _delay;
        // 背景
        CCSprite _background;
        Spine.Unity.SkeletonAnimation _sa;
        // 是否完全结束，只是主体结束，其他部分会延时结束
        bool _normalOver;
    }
}
