/*
 * Drives a light beam that hangs from a boss bone. In Wait it stays hidden and casts a ray from
 * its body center at the configured radian to find where the beam ends on the battle space box. In
 * Prepare it appears and plays ammo1. In Stay it loops a random ammo animation for the configured
 * duration and shows an impact effect at the end point. Over deletes it on the next update. From
 * Stay on, each update scales and turns the node so the beam reaches the end point, while
 * updateNodePosition keeps it pinned to the boss bone.
 */
using GameLib;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    public class OldDaddySunlightBullet : BossBullet 
    {

        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// Skeleton bone light1; its world offset from the skeleton origin is the beam's unscaled
        /// length used in update.
        /// </summary>
        private Bone _stopBone;
        /// <summary>
        /// End of the beam, fixed once when Wait begins; the impact effect is placed here.
        /// </summary>
        private Vector3 _stopPoint;
        private SkeletonAnimation _effectSa;
        private OldDaddySunlightBulletStatus _status;

        public OldDaddySunlightBullet()
        {

        }

        private OldDaddySunlightBulletStatus status
        {

            get
            {
                return _status;
            }

            set
            {
                _status = value;
                _currentDelay = 0f;
                if (_status == OldDaddySunlightBulletStatus.Wait)
                {
                    // The stop point is cast from the body center at this moment and is not
                    // recomputed later, even though the node keeps following the boss bone.
                    _delay = DictionaryConvert.floatValue(_config, NC.K_WAIT_TIME);
                    visible = false;
                    float radian = DictionaryConvert.floatValue(_config, NC.K_RADIAN);
                    Vector3 center = bodyCenter;
                    BattleData bd = baseNode.baseData as BattleData;
                    Rect rect = bd.spaceBox;
                    GeometryHelper.rayCast(center, FloatConvert.toV3(radian), rect, out _stopPoint);
                    maskType = BulletMaskType.Forbid;
                }
                else if (_status == OldDaddySunlightBulletStatus.Prepare)
                {
                    visible = true;
                    TrackEntry te = sa.setAnimationForTrack(0, "ammo1", false);
                    _delay = te.Animation.Duration;
                    // The stop point is also passed on through setOtherInfo under the key
                    // stopPoint.
                    setOtherInfo("stopPoint", _stopPoint);
                }
                else if (_status == OldDaddySunlightBulletStatus.Stay)
                {
                    // Picks the looping animation at random: the name is ammo followed by the
                    // random index plus 2.
                    string ani = "ammo" +(IntConvert.toWDRandomIndex(3) + 2);
                    sa.setAnimationForTrack(0, ani, true);
                    _delay = DictionaryConvert.floatValue(_config, NC.K_DURATION);
                    maskType = BulletMaskType.None;
                    _effectSa.visible = true;
                    _effectSa.position = _stopPoint;
                }
                else if (_status == OldDaddySunlightBulletStatus.Over)
                {
                    // A zero delay makes the next update delete the bullet.
                    _delay = 0;
                }
            }
        }

        protected override void prepareCreate()
        {

            base.prepareCreate();
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _animeSkeletonName = "eft_ammo_100";
            _animeType = UnitAnimeType.Skeleton;
            maskType = BulletMaskType.BgLessEnemy;
        }

        protected override void createNode()
        {

            base.createNode();
            _stopBone = sa.Skeleton.FindBone("light1");

            SkeletonAnimation impactSa = cacheMgr.getSkeletonAnimationForKey("eft_impact_45");
            // The impact effect sits one z step above the beam in the same parent and stays hidden
            // until Stay.
            node.parent.addChild(impactSa, node.zOrder + 1);
            impactSa.setAnimationForTrack(0, "impact1", true);
            _effectSa = impactSa;
            _effectSa.visible = false;
        }

        protected override void createExtraParts()
        {

            base.createExtraParts();
            _damageObject.damageType = DamageType.multiple;
            _checkContactSpaceStrings = null;
            status = OldDaddySunlightBulletStatus.Wait;
        }

        public override void update(float dt)
        {

            base.update(dt);
            // Once the source unit is being deleted, the beam is removed at once, skipping any
            // remaining status and the scaling below.
            if (sourceUnit.waitingDelete)
            {
                deleteLater = true;
                return;
            }

            if (_status == OldDaddySunlightBulletStatus.Wait)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = OldDaddySunlightBulletStatus.Prepare;
                }
            }
            else if (_status == OldDaddySunlightBulletStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = OldDaddySunlightBulletStatus.Stay;
                }
            }
            else if (_status == OldDaddySunlightBulletStatus.Stay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = OldDaddySunlightBulletStatus.Over;
                }
            }
            else if (_status == OldDaddySunlightBulletStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    deleteLater = true;
                }
            }
            // Only Stay and Over stretch the beam, which relies on the status enum ordering them
            // after Prepare.
            if ((int)_status > (int)OldDaddySunlightBulletStatus.Prepare)
            {
                float distance1 = Vector3.Distance(Vector3.zero, new Vector3(_stopBone.WorldX, _stopBone.WorldY));
                Vector3 vec = node.position;
                Vector3 vec1 = _stopPoint;
                float distance2 = Vector3.Distance(vec, vec1);
                // The scale is the node-to-stop-point distance over the bone's distance from the
                // origin. Example: light1 at (0, 4) gives 4, and a stop point 10 units away gives
                // scale 2.5, so the scaled bone reaches as far as the stop point.
                node.scale = distance2 / distance1;
                
                float radian = Vector3Convert.radian(vec,vec1,0);
                fixAngle(radian);
            }
        }
        
        protected override void updateNodePosition()
        {

            // Each position update pins the bullet to the boss bone named by the config entry bone
            // and puts the impact effect back at the stop point. The cast requires sourceUnit to
            // be a Boss.
            Boss boss = (Boss)sourceUnit;
            Vector3 vec = boss.sa.getBonePosition(node.parent, ObjectConvert.toString(_config["bone"]));
            setBodyPosition(vec);
            if (_effectSa != null)
            {
                _effectSa.position = _stopPoint;
            }
        }

        protected override void deleteNode()
        {

            // The impact effect was added to the parent rather than under this node, so it is
            // removed separately before the base node is deleted.
            INodeChild.removeFromParent(ref _effectSa);
            base.deleteNode();
        }
    }
}
