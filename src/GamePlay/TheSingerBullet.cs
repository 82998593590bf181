/*
 * Bullets for one boss's attacks. The shot, aim and homing bullets each play a looping "ammo1",
 * attach a smoke particle to the skeleton's root bone, play a shoot sound, and use no locus, a
 * Line locus or a HomingFollow locus respectively. TheSingerPatternBullet is a fixtureless
 * Skeleton bullet driven by a Prepare, Animate, Over status machine. It exposes its mesh slots'
 * outlines as polygons in its parent's space. Subclasses choose the skeleton and start grid loci
 * as the status changes. The rectangle pattern also posts TheSingerRectDisappearNotification when
 * it enters Over.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class TheSingerBullet
    {
        /// <summary>
        /// Notification name posted when a rectangle pattern starts disappearing.
        /// </summary>
        public static string TheSingerRectDisappearNotification = "TheSingerRectDisappearNotification";
    }

    public class TheSingerShotBullet : BossSlineBullet
    {
        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
        }

        protected override void createNode()
        {//override
            base.createNode();
            sa.setAnimationForTrack(0, "ammo1", loop: true);
        }

        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            // 添加额外烟雾
            Dictionary<string, object> arguments = new Dictionary<string, object>();
            arguments["type"] = "particle";
            arguments["boneName"] = "root";
            arguments["skeletonAnimation"] = sa;
            arguments["name"] = _config["particleName"];
            arguments["stopParticleWhenDealloc"] = true;
            arguments["parent"] = node.parent.title;
            arguments["zOrder"] = node.zOrder -1;
            // The smoke runs as a skill tagged CommonDefine.Smoke.
            triggerSkillInterval("SmokeDisplay", CommonDefine.Smoke, false, arguments);

            soundManager.addSound("BossCounterTheSingerShoot");
        }
    }


    public class TheSingerAimBullet : BossBullet
    {
        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
        }

        protected override void createNode()
        {//override
            base.createNode();
            sa.setAnimationForTrack(0, "ammo1", loop: true);
        }

        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            Dictionary<string, object> arguments = new Dictionary<string, object>();
            arguments["type"] = "particle";
            arguments["boneName"] = "root";
            arguments["skeletonAnimation"] = sa;
            arguments["name"] = _config["particleName"];
            arguments["stopParticleWhenDealloc"] = true;
            arguments["parent"] = node.parent.title;
            arguments["zOrder"] = node.zOrder - 1;
            triggerSkillInterval("SmokeDisplay", CommonDefine.Smoke, false, arguments);
            // 直线轨迹让子弹瞄准布置
            triggerLocus(_config, LocusType.Line);

            soundManager.addSound("BossCounterTheSingerShoot");
        }
    }


    public class TheSingerHomingFollowBullet : BossBullet
    {
        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
        }

        protected override void createNode()
        {//override
            base.createNode();
            sa.setAnimationForTrack(0, "ammo1", loop: true);
        }

        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            Dictionary<string, object> arguments = new Dictionary<string, object>();
            arguments["type"] = "particle";
            arguments["boneName"] = "root";
            arguments["skeletonAnimation"] = sa;
            arguments["name"] = _config["particleName"];
            arguments["stopParticleWhenDealloc"] = true;
            arguments["parent"] = node.parent.title;
            arguments["zOrder"] = node.zOrder - 1;
            triggerSkillInterval("SmokeDisplay", CommonDefine.Smoke, false, arguments);
            // Same smoke as the shot bullet, plus a HomingFollow locus from the config.
            triggerLocus(_config, LocusType.HomingFollow);
            soundManager.addSound("BossCounterTheSingerShoot");
        }
    }


    public class TheSingerPatternBullet : BossBullet
    {
        /// <summary>
        /// Builds one polygon per stored mesh slot from the current skeleton pose, in the space of
        /// the node's parent. It returns null when there are no slots. A slot whose attachment is
        /// no longer a mesh is skipped, so the list can be shorter than _slots.
        /// </summary>
        public List<List<Vector3>> patternAreas
        {
            get
            {
                if (_slots.Count == 0) return null;
                List<List<Vector3>> areas = new List<List<Vector3>>();
                foreach (Slot slot in _slots)
                {
                    List<Vector3> vs = new List<Vector3>();
                    MeshAttachment attachment = slot.Attachment as MeshAttachment;
                    if (attachment == null) continue;
                    // The buffer has one spare element beyond WorldVerticesLength; the loop reads
                    // only the first WorldVerticesLength entries as x, y pairs.
                    float[] worldVertices = new float[attachment.WorldVerticesLength + 1];
                    attachment.ComputeWorldVertices(slot, worldVertices);
                    for (int i = 0; i < attachment.WorldVerticesLength; i += 2)
                    {
                        var positionX = worldVertices[i];
                        var positionY = worldVertices[i + 1];
                        // Each vertex goes from skeleton-local to world space, then into the
                        // parent node's space.
                        Vector3 p = node.parent.convertToNodeSpace(sa.convertToWorldSpace(positionX, positionY));
                        vs.Add(p);
                    }
                    areas.Add(vs);
                }
                return areas;
            }
        }


        /// <summary>
        /// Changing status resets the timer. Prepare keeps the current _delay, Animate loops
        /// "hold", and Over plays "disappear" once and takes its returned value as the wait before
        /// deletion. Assigning the current value returns early here, but subclass overrides still
        /// run their own branch after this call.
        /// </summary>
        protected virtual TheSingerPatternBulletStatus status
        {
            get { return _status; }
            set
            {
                if (_status == value) return;
                _currentDelay = 0.0f;
                _status = value;
                if (_status == TheSingerPatternBulletStatus.Prepare)
                {
                }
                else if (_status == TheSingerPatternBulletStatus.Animate)
                {
                    // Animate has no timer; it ends only when arriveTarget arrives.
                    sa.setAnimation("hold", true, 0);
                }
                else if (_status == TheSingerPatternBulletStatus.Over)
                {
                    _delay = sa.setAnimation("disappear", false, 0);
                }
            }
        }

        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _fixAngleType = FixAngleType.Sprite;
            _deleteAnimeType = BulletDeleteAnimeType.None;
        }

        /// <summary>
        /// Empty, so this class creates no fixture of its own.
        /// </summary>
        protected override void createFixture()
        {//override
        }

        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            // Status is set before _slots is filled, so the subclass Prepare branches run while
            // _slots is still null.
            status = TheSingerPatternBulletStatus.Prepare;
            _slots = new List<Slot>();
            foreach (Slot slot in sa.Skeleton.Slots)
            {
                if (slot.Attachment == null) continue;
                if (!(slot.Attachment is MeshAttachment)) continue;
                if (StringConvert.equals(slot.Attachment.Name, "images/polygon")) continue;
                _slots.Add(slot);
            }
        }


        public override void update(float dt)
        {//override
            base.update(dt);
            // Prepare moves to Animate once _currentDelay reaches _delay. With _delay still 0,
            // that happens on the first update; subclasses that set it to the "appear" length wait
            // for that animation.
            if (_status == TheSingerPatternBulletStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = TheSingerPatternBulletStatus.Animate;
                }
            }
            else if (_status == TheSingerPatternBulletStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    deleteLater = true;
                }
            }
        }
        public override void arriveTarget(Skill skill)
        {
            // An arrival outside Animate is ignored, so Over can only follow Animate.
            if (_status == TheSingerPatternBulletStatus.Animate)
            {
                status = TheSingerPatternBulletStatus.Over;
            }
        }

        private float _currentDelay;
        protected float _delay;
        private List<Slot> _slots;
        private TheSingerPatternBulletStatus _status;
    }

    public class TheSingerRectBullet : TheSingerPatternBullet
    {
        /// <summary>
        /// Each override calls the base setter first, then reacts to the resulting status.
        /// </summary>
        protected override TheSingerPatternBulletStatus status
        {
            get { return base.status; }
            set
            {
                base.status = value;
                if (status == TheSingerPatternBulletStatus.Prepare)
                {
                    // The GridLine locus started here is removed at once by its tag. The setter
                    // then goes straight to Animate, which reenters this override and starts the
                    // locus that stays.
                    triggerLocus(_config, LocusType.GridLine);
                    removeSkillByTag(CommonDefine.Locus);
                    status = TheSingerPatternBulletStatus.Animate;
                }
                else if (status == TheSingerPatternBulletStatus.Animate)
                {
                    triggerLocus(_config, LocusType.GridLine);
                }
                else if (status == TheSingerPatternBulletStatus.Over)
                {
                    // Posts the disappear notification with no sender and no data as the
                    // "disappear" animation starts.
                    noticeCenter.Post(TheSingerBullet.TheSingerRectDisappearNotification, null, null);
                }
            }   
        }


        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _fixAngleType = FixAngleType.Sprite;
            _animeSkeletonName = "Boss59_pattern_1";
        }

        protected override void createExtraParts()
        {//override
            base.createExtraParts();
        }
        protected override void deleteExtraParts()
        {//override
            base.deleteExtraParts();
        }

        public override void gridLocusStartMove()
        {//override
            base.gridLocusStartMove();
            // Adds the rectangle sound whenever the grid locus starts moving, after the base
            // handling.
            soundManager.addSound("BossCounterTheSingerRect");
        }
    }

    public class TheSingerHeartBullet : TheSingerPatternBullet
    {
        protected override TheSingerPatternBulletStatus status
        {
            get { return base.status; }
            set
            {
                base.status = value;
                if (status == TheSingerPatternBulletStatus.Prepare)
                {
                    // Prepare lasts one play of "appear". A GridPoint locus is started and removed
                    // at once, and Animate starts the GridPoint locus that stays.
                    _delay = sa.setAnimation("appear", false, 0);
                    triggerLocus(_config, LocusType.GridPoint);
                    removeSkillByTag(CommonDefine.Locus);
                }
                else if (status == TheSingerPatternBulletStatus.Animate)
                {
                    triggerLocus(_config, LocusType.GridPoint);
                }
            }
        }

        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _fixAngleType = FixAngleType.None;
            _animeSkeletonName = "Boss59_pattern_2";
        }
    }

    public class TheSingerPacManBullet : TheSingerPatternBullet
    {
        protected override TheSingerPatternBulletStatus status
        {
            get { return base.status; }
            set
            {
                base.status = value;
                if (status == TheSingerPatternBulletStatus.Prepare)
                {
                    // Like the heart, but with GridLine loci; _fixAngleType keeps the Sprite value
                    // from the base.
                    _delay = sa.setAnimation("appear", false, 0);
                    triggerLocus(_config, LocusType.GridLine);
                    removeSkillByTag(CommonDefine.Locus);
                }
                else if (status == TheSingerPatternBulletStatus.Animate)
                {
                    triggerLocus(_config, LocusType.GridLine);
                }
            }
        }

        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _animeSkeletonName = "Boss59_pattern_3";
        }
    }

    public class TheSingerSewerBullet : TheSingerPatternBullet
    {
        protected override TheSingerPatternBulletStatus status
        {
            get { return base.status; }
            set
            {
                base.status = value;
                if (status == TheSingerPatternBulletStatus.Prepare)
                {
                    // Prepare lasts one play of "appear", with a GridLine locus started and
                    // removed at once; Animate starts the one that stays.
                    _delay = sa.setAnimation("appear", false, 0);
                    triggerLocus(_config, LocusType.GridLine);
                    removeSkillByTag(CommonDefine.Locus);
                }
                else if (status == TheSingerPatternBulletStatus.Animate)
                {
                    triggerLocus(_config, LocusType.GridLine);
                }
            }
        }


        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _fixAngleType = FixAngleType.None;
            _animeSkeletonName = "Boss59_pattern_4";
        }
    }

    public class TheSingerCloudBullet : TheSingerPatternBullet
    {
        protected override TheSingerPatternBulletStatus status
        {
            get { return base.status; }
            set
            {
                base.status = value;
                if (status == TheSingerPatternBulletStatus.Prepare)
                {
                    // Same Prepare and Animate handling as the sewer pattern, on its own skeleton.
                    _delay = sa.setAnimation("appear", false, 0);
                    triggerLocus(_config, LocusType.GridLine);
                    removeSkillByTag(CommonDefine.Locus);
                }
                else if (status == TheSingerPatternBulletStatus.Animate)
                {
                    triggerLocus(_config, LocusType.GridLine);
                }
            }
        }


        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _fixAngleType = FixAngleType.None;
            _animeSkeletonName = "Boss59_pattern_5";
        }
    }
}
