/*
 * A segmented boss made of a head node plus a chain of body and tail nodes that trail along the
 * path the head has travelled. createNode builds the segments and createNow seeds the path. Each
 * midUpdate records the head's new position at the front of a point list, walks that list to place
 * every later segment at its spacing, and trims the points past the tail. A successful hurt queues
 * updateJoints, which sheds front segments as lives fall, promotes the next segment to head with a
 * rebuilt physics body, and starts the transform-head phases that update advances.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    /// <summary>
    /// One recorded head position; dis is the distance from the point recorded just before it, and
    /// the list keeps the newest point at index zero.
    /// </summary>
    class SnakePointObject
    {
        public Vector3 pos;
        public float dis;
        public SnakePointObject(Vector3 pos, float dis)
        {
            this.pos = pos;
            this.dis = dis;
        }
    }

    /// <summary>
    /// One segment: key is the head, body or tail prefix used in animation names, fixture names its
    /// skeleton-body fixture, and len is the path distance kept between this segment and the one in
    /// front.
    /// </summary>
    public class SnakeJointObject
    {
        public UnitNode node;
        public SkeletonAnimation sa;
        public string key;
        public string fixture;
        public float len;
    }

    public class SnakeBoss : HallBoss
    {
        public static string SnakeTrackExtraKey = "SnakeTrackExtraKey";

        string SnakeHead = "head";
        string SnakeBody = "body";
        string SnakeTail = "tail";

        float SnakeHeadLength = 2.6f;
        float SnakeBodyLength = 2.1f;
        float SnakeTailLength = 1.3f;

        /// <summary>
        /// Body segments between head and tail, so creation makes this count plus two joints;
        /// updateJoints never sheds below SnakeBodyMinCount bodies.
        /// </summary>
        int SnakeBodyCount = 5;
        int SnakeBodyMinCount = 2;

        string BossTrackTransformToHead = "TransformToHead";

        ExtendList<SnakePointObject> _points;
        ExtendList<SnakeJointObject> _joints;
        public ExtendList<SnakeJointObject> joints
        {
            get
            {
                return _joints;
            }
        }

        int _maxJointCount;

        public override bool visible
        {
            get
            {
                return base.visible;
            }
            set
            {
                base.visible = value;
                // Each segment has its own node, so the value is pushed to all of them; the head's
                // node is joint zero and gets it too.
                SnakeJointObject[] jointArray = _joints.ToArray;
                foreach (SnakeJointObject joint in jointArray)
                {
                    joint.node.visible = value;
                }
            }
        }
        public override float opacity
        {
            get
            {
                return base.opacity;
            }
            set
            {
                base.opacity = value;
                SnakeJointObject[] jointArray = _joints.ToArray;
                foreach (SnakeJointObject joint in jointArray)
                {
                    joint.node.opacity = value;
                }
            }
        }

        #region elegant
        float _currentTransformHeadDelay = 0;
        float _transformHeadDelay = 0;
        SnakeTransformHeadStatus _transformHeadStatus;
        /// <summary>
        /// Every write restarts the elapsed counter; Prepare speeds the boss up for the head swap,
        /// and Over falls straight back to None, so Over never persists.
        /// </summary>
        SnakeTransformHeadStatus transformHeadStatus
        {
            get
            {
                return _transformHeadStatus;
            }
            set
            {
                _transformHeadStatus = value;
                _currentTransformHeadDelay = 0;
                if (_transformHeadStatus == SnakeTransformHeadStatus.Prepare)
                {
                    skillManager.locusRollBack();
                    
                    float rate = 2.0f;
                    skillManager.updateSpeedRate(rate);
                    Vector2 vo = getBodyVelocity();
                    if (vo != Vector2.zero)
                    {
                        updateLinearVelocity(vo * rate);
                    }
                    setTrack(BossTrackTransformToHead, true);
                    _transformHeadDelay = 0;
                }
                else if (_transformHeadStatus == SnakeTransformHeadStatus.Stay)
                {
                    _transformHeadDelay = 0;
                }
                else if (_transformHeadStatus == SnakeTransformHeadStatus.Over)
                {
                    transformHeadStatus = SnakeTransformHeadStatus.None;
                }
            }
        }
        #endregion

        public override string fixDirection
        {
            get
            {
                return base.fixDirection;
            }
            set
            {
                //不可以方向固定
                base.fixDirection = null;
            }
        }

        public override FixAngleType fixAngleType
        {
            get
            {
                return base.fixAngleType;
            }
            set
            {
                //固定类型
                base.fixAngleType = FixAngleType.Sprite;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _points = new ExtendList<SnakePointObject>();
            _joints = new ExtendList<SnakeJointObject>();
            _fixAngleType = FixAngleType.Sprite;
        }


        #region create

        protected override void prepareCreate()
        {
            base.prepareCreate();
            if (index == 5003)
            {
                SnakeHeadLength = 2.5f * 0.66f;
                SnakeBodyLength = 1.1f;
                SnakeTailLength = 0.44000003f;

                _needUpdateBloodUI = false;
                SnakeBodyCount = 3;
            }
        }

        bool _canHurtBody;
        protected override void createNode()
        {
            base.createNode();
            var unitData = (BossUnitData)this.unitData;
            _canHurtBody = unitData.basicObj.hurtBody;

            // The existing node and skeleton become joint zero, the head; its len stays zero
            // because nothing sits in front of it.
            SnakeJointObject jo = new SnakeJointObject();
            jo.node = node;
            jo.sa = sa;
            jo.key = SnakeHead;
            _joints.Add(jo);

            _skeletonBody.updateUserBody(sa, Lowercase.Body);

            // One extra node for the tail: with the default five bodies the loop makes six nodes,
            // giving seven joints.
            int totalCount = SnakeBodyCount + 1;
            for (int i = 0; i < totalCount; i++)
            {
                var oldNode = GameObjectCreate.createByPrefab<UnitNode>(UnitNode.className, unitType);
                // Each new node sits one z-order step below the previous one, so segments further
                // back draw behind those in front.
                node.parent.addChild(oldNode, node.zOrder - i - 1);

                oldNode.unit = this;
                oldNode.cascadeOpacityEnabled = node.cascadeOpacityEnabled;
                var oldSa = createSkeletonAnimation(oldNode);

                string key = SnakeBody;
                float height = 0;
                // Spacing is centre to centre: the first body sits half a head plus half a body
                // behind the head, the tail half a tail plus half a body behind the last body, and
                // the rest one body length apart.
                if (i == 0)
                {
                    height = (SnakeHeadLength + SnakeBodyLength) * FloatConvert.toMP(0.5f);
                }
                else if (i + 1 == totalCount)
                {
                    key = SnakeTail;
                    height = (SnakeTailLength + SnakeBodyLength) * FloatConvert.toMP(0.5f);
                }
                else
                {
                    height = FloatConvert.toMP(SnakeBodyLength);
                }

                String fixture = Lowercase.Other + i;
                // With hurtBody set, every segment shares the Body fixture name; otherwise each
                // gets Other followed by its loop index.
                if (_canHurtBody)
                {
                    fixture = Lowercase.Body;
                }

                SnakeJointObject joint = new SnakeJointObject();
                joint.node = oldNode;
                joint.sa = oldSa;
                joint.key = key;
                joint.fixture = fixture;
                joint.len = height;
                _joints.Add(joint);

                _skeletonBody.updateUserBody(oldSa, fixture);
            }

            _skeletonBody.unitNode = node;

            _maxJointCount = _joints.Count;

            _buff1Bone = sa.Skeleton.FindBone("buff1");
            _buff2Bone = sa.Skeleton.FindBone("buff2");
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();

            //body key
            setOtherInfo(SnakeTrackExtraKey, string.Empty);
        }

        public override void createNow(Dictionary<string, object> parameters)
        {
            base.createNow(parameters);
            // The path starts as a single point at distance zero with every segment stacked on the
            // head, so the body unfolds as the head moves.
            _points.Add(new SnakePointObject(node.position, 0));

            SnakeJointObject[] jointArray = _joints.ToArray;
            foreach (SnakeJointObject joint in jointArray)
            {
                joint.node.position = node.position;
            }
        }

        #endregion

        #region update
        public override void update(float dt)
        {
            base.update(dt);

            updateTransformHead(dt);
        }

        public override void midUpdate(float dt)
        {
            base.midUpdate(dt);
            updatePoint(dt);
        }

        #endregion

        #region delete

        /// <summary>
        /// Every segment node, the head included, is unlinked from this unit and removed; clearing
        /// the list afterwards makes updatePoint return early from then on.
        /// </summary>
        protected override void deleteNode()
        {
            SnakeJointObject[] jointArray = _joints.ToArray;
            foreach (SnakeJointObject jointObject in jointArray)
            {
                var node = jointObject.node;
                node.name = UnitNode.className;
                node.unit = null;
                node.removeFromParent();
            }
            _joints.Clear();
            base.deleteNode();
        }

        #endregion

        public override bool hurtWithObj(HurtObj obj)
        {
            bool succ = base.hurtWithObj(obj);
            if (succ)
            {
                // Shedding is queued by name rather than run inside the hurt call, and only when
                // the hurt succeeded.
                addNextFunc("updateJoints");
            }
            return succ;
        }

        #region private

        void updatePoint(float dt)
        {
            // After deleteNode the list is empty; past this check at least two joints are assumed,
            // because joint one's len is read.
            if (_joints.Count == 0)
            {
                return;
            }

            SnakePointObject prevP = _points[0];
            Vector3 prevPosition = prevP.pos;

            Vector3 position = node.position;

            float dis = Vector3.Distance(prevPosition, position);

            if (FloatConvert.isZero(dis))
            {
                return;
            }

            // The new point's dis is the step from the previous newest point, and the head is
            // turned to face along that step.
            _points.Insert(0, new SnakePointObject(position, dis));
            fixAngle(node, node.position, prevPosition);

            int jointIndex = 1;
            float currentDis = 0;
            int index = -1;
            float currentLen = _joints[jointIndex].len;
            bool isEnd = false;
            SnakePointObject[] pointArray = _points.ToArray;
            // Walks the path from newest to oldest, adding each point's dis; once the total
            // reaches the current joint's len, the joint jumps to that point and the leftover
            // carries over. Steps 0.4, 0.4, 0.4 against len 1.0 give 0.4, 0.8 and 1.2, so the
            // joint lands on the third point and 0.2 counts toward the next joint.
            foreach (SnakePointObject pathPoint in pointArray)
            {
                index++;
                currentDis += pathPoint.dis;
                if (currentDis < currentLen)
                {
                    continue;
                }

                SnakeJointObject jo = _joints[jointIndex];
                UnitNode node = jo.node;
                Vector3 oldPosition = node.position;
                node.position = pathPoint.pos;
                fixAngle(node, node.position, oldPosition);
                currentDis -= currentLen;
                jointIndex ++;
                if (jointIndex >= _joints.Count)
                {
                    isEnd = true;
                    break;
                }
                currentLen = _joints[jointIndex].len;
            }

            // Once the tail is placed, the point it landed on and all older points are dropped; if
            // the path ran out first, every point is kept so later segments can catch up.
            if (isEnd && index < _points.Count)
            {
                _points.RemoveRange(index, _points.Count - index);
            }
        }

        void updateJoints()
        {
            if (waitingDelete)
            {
                return;
            }

            // Head and tail plus the minimum two bodies, so four joints are never shed.
            int minCount = SnakeBodyMinCount + 2;

            int jointCount = _joints.Count;
            if (jointCount <= minCount)
            {
                return;
            }

            int totalCount = _maxJointCount - minCount;
            int currentCount = _joints.Count - minCount;

            float currentLives = this.currentLives;
            float maxLives = this.maxLives;
            // rate reaches zero once 80 percent of max lives is lost. With seven joints (three
            // sheddable) and 1000 max lives, 600 lives gives rate 0.5 and needCount ceil(1.5) = 2,
            // so one segment goes; at 200 lives or below needCount is 0 and all three go.
            float rate = 1 - (maxLives - currentLives) / (maxLives * 0.8f);
            int needCount = Mathf.Max(Mathf.CeilToInt(rate * totalCount), 0);
            int deleteCount = currentCount - needCount;
            if (deleteCount <= 0)
            {
                return;
            }

            Vector3 position = Vector3.zero;
            // Segments are shed from the front, so the head goes first and the next survivor
            // becomes the new head; each shed node plays its death animation and is removed when
            // it finishes.
            for (int i = 0; i < deleteCount; i++)
            {
                SnakeJointObject jo = _joints[i];
                var node = jo.node;
                if (i == 0)
                {
                    position = node.position;
                }

                SkeletonAnimation sa = jo.sa;

                _skeletonBody.removeGroup(sa);

                TrackEntry te = sa.setAnimationForTrack(0, isRage ? "rage_head_death" : "head_death", false);
                float duration = te.Animation.Duration;
                INodeAction.runRemoveAction(node, duration);

                node.name = UnitNode.className;

                _transformHeadDelay = duration;
            }
            _joints.RemoveRange(0, deleteCount);

            boomAnimate(null, null);


            // The new head takes over node and sa, the physics body is destroyed and rebuilt on
            // it, and bodyType is reassigned to itself so its setter applies to the new body.
            SnakeJointObject newJo = _joints[0];
            this.node = newJo.node;
            this.sa = newJo.sa;

            _skeletonBody.deleteAllGroupParts();

            if (bodyExist)
            {
                GameObject.DestroyImmediate(body);
                body = null;
            }
            createBody();

            bodyType = bodyType;

            _skeletonBody.createAllGroupParts();

            // The new head gets the head animation prefix, and the segment behind it gets the
            // head-to-body gap, matching createNode.
            newJo.key = SnakeHead;
            SnakeJointObject secondJoint = _joints[1];
            secondJoint.len = (SnakeHeadLength + SnakeBodyLength) * FloatConvert.toMP(0.5f);

            _skeletonBody.updateUserBody(this.sa, Lowercase.Body);

            _skeletonBody.unitNode = node;

            _buff1Bone = this.sa.Skeleton.FindBone("buff1");
            _buff2Bone = this.sa.Skeleton.FindBone("buff2");

            Vector3 newPosition = node.position;
            setBodyPosition(newPosition);

            int pointIndex = 0;
            // Path points in front of the new head are dropped by finding the first point at its
            // exact position, and nothing is removed if none matches; the first remaining point
            // then gets dis zero because nothing newer comes before it.
            for (int i = 0; i < _points.Count; i++)
            {
                SnakePointObject sp = _points[i];
                Vector3 pos = sp.pos;
                float d = Vector3.Distance(pos, newPosition);
                if (FloatConvert.isZero(d))
                {
                    pointIndex = i;
                    break;
                }
            }
            _points.RemoveRange(0, pointIndex);

            if (_points.Count > 0)
            {
                SnakePointObject nsp = _points[0];
                nsp.dis = 0;
            }

            transformHeadStatus = SnakeTransformHeadStatus.Prepare;
        }

        void updateTransformHead(float dt)
        {
            // Each phase waits until its elapsed time reaches _transformHeadDelay, then the setter
            // moves to the next phase and resets the counter.
            if (_transformHeadStatus == SnakeTransformHeadStatus.Prepare)
            {
                _currentTransformHeadDelay += dt;
                if (_currentTransformHeadDelay >= _transformHeadDelay)
                {
                    transformHeadStatus = SnakeTransformHeadStatus.Stay;
                }
            }
            else if (_transformHeadStatus == SnakeTransformHeadStatus.Stay)
            {
                _currentTransformHeadDelay += dt;
                if (_currentTransformHeadDelay >= _transformHeadDelay)
                {
                    transformHeadStatus = SnakeTransformHeadStatus.Over;
                }
            }
        }

        public override TrackEntry setTrack(int trackIndex, string animateName, bool loop, float ts, string trackName = null)
        {
            // showdown plays on the head skeleton only, using the body prefix: body_showdown, or
            // rage_body_showdown when enraged.
            if (animateName == "showdown")
            {
                string key = isRage ? "rage_{0}_{1}" : "{0}_{1}";
                string animationKey = string.Format(key, SnakeBody, animateName);
                return setTrack(sa, trackIndex, animationKey, loop, ts, trackName);
            }

            // Any other animation plays on every segment with its own prefix plus the suffix from
            // other info; for the tail while enraged, move becomes rage_tail_move followed by the
            // suffix. The first non-null entry, head first, is returned.
            TrackEntry te = null; ;
            string keyExtra = getStringFromOtherInfo(SnakeTrackExtraKey, null);
            SnakeJointObject[] jointArray = _joints.ToArray;
            foreach (SnakeJointObject jointObject in jointArray)
            {
                var sa = jointObject.sa;
                string key = isRage ? "rage_{0}_{1}{2}" : "{0}_{1}{2}";
                String animationKey = string.Format(key, jointObject.key, animateName, keyExtra);
                TrackEntry jointEntry = setTrack(sa, trackIndex, animationKey, loop, ts, trackName);
                if (te == null)
                {
                    te = jointEntry;
                }
            }
            return te;
        }

        #endregion

        #region inside

        public override bool checkInsideLeaveBox(Rect leaveBox)
        {
            SnakeJointObject[] jointArray = _joints.ToArray;
            foreach (SnakeJointObject jointObject in jointArray)
            {
                UnitNode node = jointObject.node;
                Vector3 position = node.position;
                if (leaveBox.Contains(position))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True as soon as any segment lies outside the box, so the snake counts as fully inside
        /// only when every segment is; with no segments both checks return false.
        /// </summary>
        public override bool checkOutsideLeaveBox(Rect leaveBox)
        {
            SnakeJointObject[] jointArray = _joints.ToArray;
            foreach (SnakeJointObject jointObject in jointArray)
            {
                UnitNode node = jointObject.node;
                Vector3 position = node.position;
                if (!leaveBox.Contains(position))
                {
                    return true;
                }
            }
            return false;
        }

        void fixAngle(CCNode node, Vector3 position, Vector3 prevPosition)
        {
            float dis = Vector3.Distance(prevPosition, position);
            if (FloatConvert.isZero(dis))
            {
                return;
            }

            fixAngle(Vector3Convert.radian(prevPosition, position, 2), node);
        }

        /// <summary>
        /// Empty, so a single-radian turn from outside does nothing; segments turn only through the
        /// node-specific overloads.
        /// </summary>
        public override void fixAngle(float radian)
        {
        }

        #endregion


        /// <summary>
        /// Collapses every segment onto the body centre, restarts the path with that single point,
        /// and refreshes the skeleton body at once.
        /// </summary>
        public void resetPosition()
        {
            Vector3 position = bodyCenter;
            SnakeJointObject[] jointArray = _joints.ToArray;
            foreach (SnakeJointObject jo in jointArray)
            {
                var node = jo.node;
                node.position = position;
            }

            _points.Clear();
            _points.Add(new SnakePointObject(node.position, 0));

            _skeletonBody.update(0);
        }

        /// <summary>
        /// The base call moves only the head, so the same offset is applied to the other segments
        /// to keep the chain's shape; a head moved from (0,0) to (3,1) shifts every segment by
        /// (3,1).
        /// </summary>
        public override void resetBodyPosition(Vector3 position)
        {
            Vector3 old = node.position;
            base.resetBodyPosition(position);
            Vector3 offset = node.position - old;

            SnakeJointObject[] jointArray = _joints.ToArray;
            foreach (SnakeJointObject jo in jointArray)
            {
                var node = jo.node;
                if (node == this.node)
                {
                    continue;
                }
                node.position += offset;
            }
        }

        /// <summary>
        /// Lays the segments in a straight line behind the head, opposite to radian, with the gaps
        /// createNode uses: head-to-body after joint zero, tail-to-body before the last joint, and
        /// one body length elsewhere.
        /// </summary>
        public override void resetRadian(float radian)
        {
            int count = _joints.Count;
            Vector3 position = this.position;
            float dis = 0;

            for (int i = 0; i < count; i++)
            {
                SnakeJointObject jointObject = _joints[i];
                var node = jointObject.node;
                node.position = position + FloatConvert.toV3(radian + FC.PI) * dis;
                fixAngle(radian, node);

                if (i == 0)
                {
                    dis += (SnakeHeadLength + SnakeBodyLength) * FloatConvert.toMP(0.5f);
                }
                else if (i + 2 == count)
                {
                    dis += (SnakeTailLength + SnakeBodyLength) * FloatConvert.toMP(0.5f);
                }
                else
                {
                    dis += FloatConvert.toMP(SnakeBodyLength);
                }
            }

            _points.Clear();
            // The path is rebuilt as 100 evenly spaced points from the head back along that line,
            // each storing the step dis / 100, so updatePoint continues from a straight body.
            count = 100;
            float detDis = dis / count;
            for (int i = 0; i < count; i++)
            {
                float newDis = detDis * i;
                Vector3 pos = position + FloatConvert.toV3(radian + FC.PI) * newDis;
                _points.Add(new SnakePointObject(pos, detDis));
            }

            _skeletonBody.update(0);
        }

        public override bool checkDeathAnimation(string name)
        {
            // Only head_death is treated as the death animation name.
            return StringConvert.equals(name, "head_death");
        }
    }
}
