using UnityEngine;
using Spine;
using GameLib;
using QuavoLin;
using Spine.Unity;

namespace GamePlay
{
    public class NinjaStandInBullet : BossBullet 
    {
        /// <summary>
        /// Seconds spent in the current status; the status setter resets it to zero on every
        /// assignment.
        /// </summary>
        private float _currentDelay;
        /// <summary>
        /// Length of the Over wait: only the Over branch of the setter assigns it (0.5 s), and only
        /// the Over branch of update reads it.
        /// </summary>
        private float _delay;
        private NinjaStandInBulletStatus _status;

        public NinjaStandInBullet()
        {
            

        }

        protected override bool sensor
        {

            get
            {
                return false;
            }
            
        }

        public override RigidbodyType2D bodyType
        {

            get
            {
                return RigidbodyType2D.Static;
            }

        }

        protected override float mass
        {

            get
            {
                return UnitMass.Boss;
            }

        }

       
        private NinjaStandInBulletStatus status
        {

            get
            {
                return _status;
            }

            set
            {
                _status = value;
                _currentDelay = 0f;
                if (_status == NinjaStandInBulletStatus.Over) {
                    _delay = 0.5f;
                }
            }

        }
       
        protected override void prepareCreate()
        {

            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "Boss56";
            _fixAngleType = FixAngleType.None;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _damageObject.damageType = DamageType.None;
            maskType = BulletMaskType.None;
        }

        protected override void createNode()
        {

            base.createNode();
            sa.setAnimationForTrack(0, "hold", true, 0f);
            node.scaleX = sourceUnit.node.scaleX;
        }

        protected override void createExtraParts()
        {

            base.createExtraParts();
            // Lives start at float.MaxValue, so subtracting any ordinary damage amount still
            // leaves a value at or near the float maximum.
            maxLives = float.MaxValue;
            currentLives = maxLives;

            noticeCenter.Register("NinjaChaseStopMoveNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                stopMove(msg);
            });
            status = NinjaStandInBulletStatus.Stay;
        }

        public override void update(float dt)
        {

            base.update(dt);
            if (_status == NinjaStandInBulletStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    deleteLater = true;
                }
            }
        }

        protected override void presolveDelete()
        {

            base.presolveDelete();
            createEffectAnimation();
        }

        protected override void deleteExtraParts()
        {

            noticeCenter.RemoveRegister("NinjaChaseStopMoveNotification", this);
            base.deleteExtraParts();
        }

        /// <summary>
        /// Empty override: the base contact handling is not called for this bullet.
        /// </summary>
        public override void presolveContact(Contact contact)
        {

        }

        private void stopMove(QuavoLin.NotificationCenter.NotificationMessage msg)
        {

            // Only a message whose Source is this bullet's sourceUnit ends it; a Source that is
            // not a Unit becomes null under as and is skipped while sourceUnit is set.
            if (sourceUnit != msg.Source as Unit)
            {
                return;
            }
            status = NinjaStandInBulletStatus.Over;
        }

        private void createEffectAnimation()
        {

            SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_8");
            node.parent.addChild(sa, node.zOrder);
            sa.runRemoveActionByAnimation("boss1");
            sa.position = node.position;
        }

    }

}
