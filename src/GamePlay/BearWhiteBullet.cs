/*
 * Monster projectile that flies along a straight-line locus with a looping ammo1 animation until
 * its first contact. It then plays a one-shot ammo2 explosion and deletes itself once that clip
 * has run. Contact callbacks only set the CreateBomb state, and the next update turns it into
 * Bomb, so removing the locus, starting the animation and playing the sound happen in update
 * rather than inside a contact callback. The status setter holds all side effects and resets the
 * shared timer on each change.
 */
using Spine;

namespace GamePlay
{
    public class BearWhiteBullet : MonsterBullet
    {
        float _delay;
        float _currentDelay;

        BearWhiteBulletStatus _status;

        /// <summary>
        /// Setting the current value again is ignored, so each state's side effects run once per
        /// real transition.
        /// </summary>
        BearWhiteBulletStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;
                _currentDelay = 0f;

                if (_status == BearWhiteBulletStatus.Move)
                {
                    triggerLocus(config, LocusType.Line);
                    sa.setAnimationForTrack(0, "ammo1", true);
                }
                else if (_status == BearWhiteBulletStatus.Bomb)
                {
                    removeSkillByTag(CommonDefine.Locus);
                    TrackEntry te = sa.setAnimationForTrack(0, "ammo2", false);
                    // The bomb lasts exactly the length of the ammo2 clip, and update compares the
                    // accumulated time against it.
                    _delay = te.Animation.Duration;
                    soundManager.addSound("MonsterCounterBearHit");
                }
                else if (_status == BearWhiteBulletStatus.Over)
                {
                    deleteLater = true;
                }
            }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();

            _needUpdateFixture = true;
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_ammo_81";
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _damageObject.damageType = DamageType.Single;
            _checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceLRStrings;
            _deleteAnimeType = BulletDeleteAnimeType.Valid;
            status = BearWhiteBulletStatus.Move;
        }

        public override void update(float dt)
        {
            base.update(dt);

            // CreateBomb lasts a single frame. Because the branches form an else-if chain, the
            // Bomb timer starts counting on the following update.
            if (status == BearWhiteBulletStatus.CreateBomb)
            {
                status = BearWhiteBulletStatus.Bomb;
            }
            else if (status == BearWhiteBulletStatus.Bomb)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = BearWhiteBulletStatus.Over;
                }
            }
        }

        /// <summary>
        /// Being resisted by a unit detonates the bullet while it is still moving; in any other
        /// state this call does nothing.
        /// </summary>
        public override void contactResistByUnit(Unit unit)
        {
            if (status == BearWhiteBulletStatus.Move)
            {
                status = BearWhiteBulletStatus.CreateBomb;
            }
        }

        public override bool checkContact(Contact contact)
        {
            bool validContact = base.checkContact(contact);

            // Only a contact the base accepts triggers detonation. Contacts during Bomb still go
            // through the base check and are returned as usual.
            if (validContact && status == BearWhiteBulletStatus.Move)
            {
                status = BearWhiteBulletStatus.CreateBomb;
            }

            return validContact;
        }

        public override bool checkContactSpace(Contact contact)
        {
            // The first space contact while moving detonates the bullet and returns false without
            // asking the base; after that the base decides.
            if (status == BearWhiteBulletStatus.Move)
            {
                status = BearWhiteBulletStatus.CreateBomb;
                return false;
            }

            return base.checkContactSpace(contact);
        }

    }
}
