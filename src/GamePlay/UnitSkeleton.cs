/*
 * Builds 2D polygon colliders that follow the region attachments of Spine skeletons on a unit.
 * UnitSkeletonBody owns one SkeletonPartGroup per SkeletonAnimation, and each group owns one
 * SkeletonPartFixture per slot whose attachment name matches the body name; each fixture asks the
 * unit to create a PolygonCollider2D, then reshapes it or rebuilds it. A group moves between
 * Prepare and Stay. In Stay it checks every 0.1 seconds and rebuilds its parts when no part has a
 * collider, while fixtures refresh at most every 0.05 seconds. Lists and vertex buffers come from
 * DataUtils pools and are handed back in stop and removeAllGroup, after which the object must not
 * be used.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    public class UnitSkeletonBody
    {
        /// <summary>
        /// Pooled list from DataUtils, returned to the pool by removeAllGroup.
        /// </summary>
        private ExtendList<SkeletonPartGroup> _groups;
        public Unit unit;
        private UnitNode _unitNode;
        /// <summary>
        /// Always _groups[0] or null after add, remove and removeAllGroup; getCenter reads its
        /// center.
        /// </summary>
        public SkeletonPartGroup _firstGroup;
        public string name;
        public bool isPause;
        public bool continuous;
        private float _prepareTime;

        public UnitSkeletonBody()
        {
            _groups = SingletonData<DataUtils>.Instance.popSaPartGroup();
            this.isPause = false;
            this.continuous = true;
            // Base name matched against attachment names by SkeletonPartFixture.getBodyUserData,
            // so only slots called "polygon", "images/polygon" or their "Useless" forms get
            // colliders.
            this.name = "polygon";
            this.prepareTime = 0.5f;
        }

        public UnitSkeletonBody(Unit unit) : this()
        {
            this.unit = unit;
        }

        public UnitNode unitNode
        {
            get
            {
                return _unitNode;
            }
            set
            {
                _unitNode = value;
                foreach (var group in _groups.ToArray)
                {
                    group.unitNode = unitNode ? unitNode : this.unit.node;
                }
            }
        }

        public float prepareTime
        {
            get
            {
                return _prepareTime;
            }
            set
            {
                _prepareTime = value;
                foreach (var group in _groups.ToArray)
                {
                    group.prepareTime = _prepareTime;
                }
            }
        }

        /// <summary>
        /// A null or already-added SkeletonAnimation is ignored. The new group copies the body's
        /// current name, continuous flag and prepareTime.
        /// </summary>
        public void addGroup(SkeletonAnimation sa)
        {
            if (sa == null)
                return;

            int index = _groups.FindIndex(s => s.sa == sa);
            if (!IntConvert.isNotFound(index))
                return;

            SkeletonPartGroup group = new SkeletonPartGroup();
            group.unit = this.unit;
            group.unitNode = this.unitNode ? this.unitNode : this.unit.node;
            group.sa = sa;
            group.name = name;
            group.continuous = continuous;
            // Setting Prepare here builds the parts at once and moves the group to Stay if any
            // were found. Because this comes before prepareTime is copied, a group that finds no
            // parts keeps a Prepare delay of 0 and retries on its first update.
            group.status = SkeletonPartGroupStatus.Prepare;
            group.prepareTime = this.prepareTime;
            _groups.Add(group);

            _firstGroup = _groups.Count > 0 ? _groups[0] : null;
        }

        /// <summary>
        /// Stops the matching group, which returns its fixtures to the pool, then drops it and
        /// updates _firstGroup.
        /// </summary>
        public void removeGroup(SkeletonAnimation sa)
        {
            int index = _groups.FindIndex(s => s.sa == sa);
            if (IntConvert.isNotFound(index))
                return;

            SkeletonPartGroup group = _groups[index];
            group.stop();
            _groups.RemoveAt(index);

            _firstGroup = _groups.Count > 0 ? _groups[0] : null;
        }

        /// <summary>
        /// Nothing happens while paused or while the unit is not visible, so colliders stop
        /// refreshing in those states.
        /// </summary>
        public void update(float dt)
        {
            if (this.isPause)
                return;

            if (!this.unit.visible)
                return;
            
            foreach (var group in _groups.ToArray)
            {
                group.update(dt);
            }
            //centers
            this.unit.centerOfMass = Vector2.zero;
        }

        /// <summary>
        /// Puts every group back into Prepare; a group that still has parts skips the rebuild and
        /// goes straight back to Stay.
        /// </summary>
        public void createAllGroupParts()
        {
            foreach (var group in _groups.ToArray)
            {
                group.status = SkeletonPartGroupStatus.Prepare;
            }
        }

        public void deleteAllGroupParts()
        {
            foreach (var group in _groups.ToArray)
            {
                group.status = SkeletonPartGroupStatus.Over;
            }
        }

        [SLua.DoNotToLua]
        public void removeAllGroup()
        {
            foreach (var group in _groups.ToArray)
            {
                group.stop();
            }
            _groups.Clear();
            _firstGroup = null;
            this.unit = null;
            this.unitNode = null;

            SingletonData<DataUtils>.Instance.pushSaPartGroup(_groups, true);
            _groups = null;
        }

        [SLua.DoNotToLua]
        public void updateUserBody(SkeletonAnimation sa, string userData)
        {
            foreach (var group in _groups.ToArray)
            {
                if (group.sa == sa)
                {
                    group.updateUserBody(userData);
                    break;
                }
            }
        }

        /// <summary>
        /// While paused or with no groups this is the unit's own bodyCenter; otherwise it is the
        /// first group's center as of its last update.
        /// </summary>
        public Vector3 getCenter()
        {
            if (isPause || _groups.Count == 0)
            {
                return unit.bodyCenter;
            }
            return _firstGroup.getCenter();
        }
    }

    /// <summary>
    /// Tracks the collider parts of one SkeletonAnimation, rebuilding them when none of them holds
    /// a collider.
    /// </summary>
    public class SkeletonPartGroup
    {
        private UnitNode _unitNode;
        public SkeletonAnimation sa;
        public Unit unit;
        public string name;
        public string forceBodyUserData;
        public bool continuous;
        private ExtendList<SkeletonPartFixture> _parts;
        private float _currentDelay;
        private float _delay;
        public float prepareTime;
        private SkeletonPartGroupStatus _status;
        private Vector3 _center;

        public SkeletonPartGroup()
        {
            _parts = SingletonData<DataUtils>.Instance.popSaPartFixture();
            this.forceBodyUserData = null;
        }
        
        public UnitNode unitNode
        {
            get
            {
                return _unitNode;
            }
            set
            {
                _unitNode = value;
                foreach (var part in _parts.ToArray)
                {
                    part.unitNode = unitNode;
                }
            }
        }

        public SkeletonPartGroupStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                _currentDelay = 0;
                if (_status == SkeletonPartGroupStatus.Prepare)
                {
                    _delay = this.prepareTime;
                    createParts();
                    if (_parts.Count == 0)
                    {
                        return;
                    }
                    status = SkeletonPartGroupStatus.Stay;
                }
                else if (_status == SkeletonPartGroupStatus.Stay)
                {
                    _delay = 0.1f;
                }
                else if (_status == SkeletonPartGroupStatus.Over)
                {
                    deleteParts();
                }
            }
        }

        private void createParts()
        {
            if (sa == null || _parts.Count > 0)
            {
                return;
            }
            var skeleton = sa.skeleton;
            foreach (Slot slot in skeleton.DrawOrder)
            {
                if (slot.Attachment == null)
                    continue;
                if (!(slot.Attachment is RegionAttachment))
                    continue;
                string bodyUserData = SkeletonPartFixture.getBodyUserData(this.name, slot.Attachment.Name);
                if (bodyUserData == null)
                    continue;
                
                SkeletonPartFixture part = new SkeletonPartFixture();
                part.continuous = this.continuous;
                part.name = this.name;
                part.unit = this.unit;
                part.unitNode = this.unitNode;
                part.slot = slot;
                part.sa = sa;
                part.bodyUserData = bodyUserData;
                part.forceBodyUserData = forceBodyUserData;
                _parts.Add(part);
            }
        }

        public void update(float dt)
        {
            if (_status == SkeletonPartGroupStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = SkeletonPartGroupStatus.Prepare;
                }
            }
            else if (_status == SkeletonPartGroupStatus.Stay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    bool update = true;
                    foreach (var part in _parts.ToArray)
                    {
                        if (part.colliderExist)
                        {
                            update = false;
                            break;
                        }
                    }
                    if (update)
                    {
                        deleteParts();
                        status = SkeletonPartGroupStatus.Prepare;
                    }
                    else
                    {
                        status = SkeletonPartGroupStatus.Stay;
                    }
                }
            }

            foreach (var part in _parts.ToArray)
            {
                part.updateFixture(dt);
            }
            updateCenter();
        }

        private void deleteParts()
        {
            foreach (var part in _parts.ToArray)
            {
                part.stop();
            }
            _parts.Clear();
        }

        public void updateUserBody(string userData)
        {
            foreach (var part in _parts.ToArray)
            {
                part.forceBodyUserData = userData;
            }
            this.forceBodyUserData = userData;
        }

        public Vector3 getCenter()
        {
            return _center;
        }

        private void updateCenter()
        {
            int count = 0;
            float centerX = 0;
            float centerY = 0;
            foreach (var part in _parts.ToArray)
            {
                if (!part.colliderExist)
                    continue;
                count++;
                centerX += part.centerX;
                centerY += part.centerY;
            }
            Vector3 unitCenter = unit.bodyCenter;
            _center = count == 0 ? unitCenter : new Vector3(unitCenter.x + centerX / count, unitCenter.y + centerY / count);
        }

        [SLua.DoNotToLua]
        public void stop()
        {
            this.status = SkeletonPartGroupStatus.Over;
            this.unit = null;
            this.unitNode = null;
            this.sa = null;

            SingletonData<DataUtils>.Instance.pushSaPartFixture(_parts, true);
            _parts = null;
        }
    }

    /// <summary>
    /// Keeps one PolygonCollider2D in step with a single slot's region attachment.
    /// </summary>
    public class SkeletonPartFixture
    {
        private PolygonCollider2D collider;
        public bool colliderExist;
        public Slot slot;
        public UnitNode unitNode;
        public SkeletonAnimation sa;
        public Unit unit;
        public string name;
        public string bodyUserData;
        public string forceBodyUserData;
        public bool continuous;
        private float _currentDelay;
        private float _delay;

        private float[] _verts;
        private Vector2[] _vectors;

        public SkeletonPartFixture()
        {
            this.collider = null;
            this.colliderExist = false;
            _delay = 0.05f;
            // The timer starts at the delay, so the first updateFixture call builds the collider
            // at once.
            _currentDelay = _delay;
            _verts = SingletonData<DataUtils>.Instance.popSkeletonVerts();
            _vectors = SingletonData<DataUtils>.Instance.popSkeletonVertors();
        }

        public float centerY { get; private set; }
        public float centerX { get; private set; }

        public void createFixture(string userData)
        {
            if (colliderExist)
                return;
            PolygonCollider2DShape shape = new PolygonCollider2DShape();
            collider = unit.createFixture(shape, userData);
            colliderExist = true;

            //获取数据
            updateFixtureTransform();
        }

        public void updateFixtureTransform()
        {
            setColliderPointsLocal(collider);
        }

        public void updateFixture(float dt)
        {
            if (slot.Attachment == null)
            {
                deleteFixture();
                return;
            }
            if (!(slot.Attachment is RegionAttachment))
            {
                deleteFixture();
                return;
            }
            _currentDelay += dt;
            if (_currentDelay < _delay)
            {
                return;
            }
            _currentDelay = 0;
            string userData = this.bodyUserData;
            if (this.forceBodyUserData != null)
            {
                userData = this.forceBodyUserData;
            }
            if (continuous)
            {
                if (colliderExist)
                {
                    updateFixtureTransform();
                }
                else
                {
                    createFixture(userData);
                }
            }
            else
            {
                deleteFixture();
                createFixture(userData);
            }
        }

        public void deleteFixture()
        {
            if (!colliderExist)
                return;
            if (unit != null)
            {
                unit.deleteFixture(collider);
            }
            UnityEngine.Object.DestroyImmediate(collider);
            collider = null;
            colliderExist = false;
        }

        public static string getBodyUserData(string baseName, string checkName)
        {
            if (!checkName.Contains(baseName))
                return null;
            if (StringConvert.equals(checkName, baseName))
                return Lowercase.Body;
            string name_1 = "images/" + baseName;
            if (StringConvert.equals(checkName, name_1))
                return Lowercase.Body;

            string name_2 = "images/" + baseName + "Useless";
            if (StringConvert.equals(checkName, name_2))
                return Lowercase.Other;
            string name_3 = baseName + "Useless";
            if (StringConvert.equals(checkName, name_3))
                return Lowercase.Other;
            return null;
        }

        private string getBodyUserData()
        {
            return getBodyUserData(name, slot.Attachment.Name);
        }

        private void setColliderPointsLocal(UnityEngine.PolygonCollider2D collider)
        {
            // A region attachment has four corners, written as x,y pairs into verts, so verts
            // holds at least 8 floats and points at least 4.
            int step = 4;
            Vector2[] points = _vectors;   //骨骼控制的绑定点
            float[] verts = _verts;   //骨骼控制的绑定点
            float x = 0;
            float y = 0;
            SkeletonAnimation _sa = sa;
            Unit _unit = unit;
            RegionAttachment regionAttachment = (RegionAttachment)slot.Attachment;
            regionAttachment.ComputeWorldVertices(slot.Bone, verts, 0, 2);   //verts中保存的是绑定点在世界坐标中的坐标，因此我们要把它转换到本地坐标中
            for (int i = 0; i < step; i++)
            {
                Vector3 point = _sa.tf.TransformPoint(verts[i * 2], verts[i * 2 + 1], 0);
                point = _unit.node.tf.InverseTransformPoint(point);  //因为这里的AnimationBuildTarget为Unit_node。所以这里为我们得到的结果为相对于Unit_node的坐标
                points[i] = new Vector2(point.x, point.y);  //得到了这4个顶点的位置
                x += point.x;
                y += point.y;
            }
            collider.SetPath(0, points);  //最后设置好路径
            // The center is the mean of the four corners in unit-node local space, which
            // SkeletonPartGroup.updateCenter adds to the unit's bodyCenter.
            this.centerX = x / step;
            this.centerY = y / step;
        }

        [SLua.DoNotToLua]
        public void stop()
        {
            deleteFixture();
            this.unit = null;
            this.unitNode = null;
            this.sa = null;
            this.slot = null;

            SingletonData<DataUtils>.Instance.pushSkeletonVerts(_verts, true);
            _verts = null;
            SingletonData<DataUtils>.Instance.pushSkeletonVertors(_vectors, true);
            _vectors = null;
        }
    }
}
