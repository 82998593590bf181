/*
 * Keeps game units in one bucket per UnitGroup value and drives their per-frame phases.
 * UnitManager.update first turns finished delayed-creation requests into units, then updates the
 * group controllers, then the units; midUpdate, lateUpdate and fixedUpdate pass straight through
 * to every bucket. Units flagged deleteLater are removed only in lateUpdate, after their own
 * lateUpdate call, so flagging a unit defers its removal to that phase. createUnit can also attach
 * a unit to a shared UnitGroupControlObject, found or created by the class and index in userInfo's
 * "groupControl" entry.
 */
using System.Collections.Generic;
using System;

namespace GamePlay
{
    /// <summary>
    /// Holds the units of one UnitGroup and forwards each update phase to them in list order.
    /// </summary>
    public class UnitsControlObject
    {
        /// <summary>
        /// Public, and also returned by UnitManager.getUs, so callers can add to or remove from
        /// this list outside the Add/Insert methods.
        /// </summary>
        public ExtendList<Unit> units = new ExtendList<Unit>();

        public UnitsControlObject() {
        }

        [SLua.DoNotToLua]
        public void Add(Unit item)
        {
            units.Add(item);
        }

        [SLua.DoNotToLua]
        public void Insert(int index, Unit item)
        {
            units.Insert(index, item);
        }

        [SLua.DoNotToLua]
        public void prepareUpdate(float dt)
        {
        }

        [SLua.DoNotToLua]
        public void update(float dt)
        {
            if (units.Count == 0)
            {
                return;
            }
            // The loop runs over ToArray rather than over the live list.
            foreach (Unit unit in units.ToArray)
            {
                unit.update(dt);
            }
        }

        [SLua.DoNotToLua]
        public void midUpdate(float dt)
        {
            if (units.Count == 0)
            {
                return;
            }
            foreach (Unit unit in units.ToArray)
            {
                unit.midUpdate(dt);
            }
        }

        [SLua.DoNotToLua]
        public void lateUpdate(float dt)
        {
            if (units.Count == 0)
            {
                return;
            }
            // Records whether any unit was flagged, so the RemoveAll pass over the whole list runs
            // only on frames that need it.
            bool exist = false;
            foreach (Unit unit in units.ToArray)
            {
                unit.lateUpdate(dt);
                // A flagged unit still gets this frame's lateUpdate call before deleteByUpdate
                // runs.
                if (unit.deleteLater)
                {
                    unit.deleteByUpdate();
                    exist = true;
                }
            }
            if (exist)
            {
                // Removal comes after the loop, so the list is not changed while units are still
                // being visited.
                units.RemoveAll(x => x.deleteLater);
            }
        }

        [SLua.DoNotToLua]
        public void fixedUpdate(float dt)
        {
            if (units.Count == 0)
            {
                return;
            }
            foreach (Unit unit in units.ToArray)
            {
                unit.fixedUpdate(dt);
            }
        }

        [SLua.DoNotToLua]
        public void deleteAllUnits()
        {
            if (units.Count == 0)
            {
                return;
            }
            foreach (Unit unit in units.ToArray)
            {
                unit.deleteNow();
            }
            units.Clear();
        }
    }

    public class UnitManager
    {
        /// <summary>
        /// One bucket per UnitGroup value, indexed by (int)group, so every group value used must
        /// lie in 0 to UnitGroup.Count - 1.
        /// </summary>
        private UnitsControlObject[] _units;
        /// <summary>
        /// Delayed creation requests queued by prepareCreateUnit and turned into units by
        /// updatePrepareCreateUnit.
        /// </summary>
        private ExtendList<UnitCreateObject> _prepareCreateUnits;
        /// <summary>
        /// Group controllers, kept per UnitGroup index like _units and searched by createUnit.
        /// </summary>
        private ExtendList<UnitGroupControlObject>[] _unitGroupControls;
        public BaseNode baseNode = null;
        /// <summary>
        /// Mirrors hero != null and is kept in step only by setHero.
        /// </summary>
        public bool heroExist = false;

        public UnitManager()
        {
            _units = new UnitsControlObject[(int)UnitGroup.Count];
            _unitGroupControls = new ExtendList<UnitGroupControlObject>[(int)UnitGroup.Count];
            for (int i = 0; i < (int)UnitGroup.Count; i++)
            {
                _units[i] = new UnitsControlObject();
                _unitGroupControls[i] = new ExtendList<UnitGroupControlObject>();
            }

            _prepareCreateUnits = new ExtendList<UnitCreateObject>();

            // Runs on every UnitManager construction, including the one reached through the
            // baseNode overload.
            UnitIgnoreLayer.ignoreLayer();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the buckets exist before baseNode is stored.
        /// </summary>
        public UnitManager(BaseNode baseNode) : this()
        {
            this.baseNode = baseNode;
        }

        public Hero hero { get; private set; }
        public void setHero(Hero hero)
        {
            this.hero = hero;
            heroExist = this.hero == null ? false : true;
        }

        [SLua.DoNotToLua]
        public void prepareUpdate(float dt)
        {
            foreach (UnitsControlObject unitsControlObject in _units)
            {
                unitsControlObject.prepareUpdate(dt);
            }
        }

        [SLua.DoNotToLua]
        public void update(float dt)
        {
            // Pending creations run first, so a unit created here is already in its bucket when
            // the loop below updates that bucket in the same call.
            updatePrepareCreateUnit(dt);

            foreach (ExtendList<UnitGroupControlObject> unitGroups in _unitGroupControls)
            {
                updateUnitGroup(dt, unitGroups);
            }

            foreach (UnitsControlObject unitsControlObject in _units)
            {
                unitsControlObject.update(dt);
            }
        }

        /// <summary>
        /// Advances every pending request by dt; once one reports isDone it is created through
        /// createUnit with its group, class and parameters, then ended. Removal by isDone happens
        /// after the loop.
        /// </summary>
        private void updatePrepareCreateUnit(float dt)
        {
            if (_prepareCreateUnits.Count == 0)
            {
                return;
            }
            bool exist = false;
            foreach (UnitCreateObject p in _prepareCreateUnits.ToArray)
            {
                p.update(dt);
                if (p.isDone())
                {
                    createUnit(p.unitGroup, p.className, p.parameters);
                    p.end();
                    exist = true;
                }
            }
            if(exist)
            {
                _prepareCreateUnits.RemoveAll(x => x.isDone());
            }
        }

        /// <summary>
        /// Updates every controller in the list; controllers that end up with deleteLater set are
        /// removed after the loop.
        /// </summary>
        private void updateUnitGroup(float dt, ExtendList<UnitGroupControlObject> unitGroups)
        {
            if (unitGroups.Count == 0)
            {
                return;
            }
            bool existDeleteLater = false;
            foreach (UnitGroupControlObject unitGroup in unitGroups)
            {
                unitGroup.update(dt);
                if (unitGroup.deleteLater)
                {
                    existDeleteLater = true;
                }
            }
            if (existDeleteLater)
            {
                unitGroups.RemoveAll(x => x.deleteLater);
            }
        }

        private void updateUnit(float dt, ExtendList<Unit> units)
        {
            if (units.Count == 0)
            {
                return;
            }
            foreach (Unit unit in units.ToArray)
            {
                unit.update(dt);
            }
        }

        [SLua.DoNotToLua]
        public void midUpdate(float dt)
        {
            foreach (UnitsControlObject unitsControlObject in _units)
            {
                unitsControlObject.midUpdate(dt);
            }
        }

        [SLua.DoNotToLua]
        public void lateUpdate(float dt)
        {
            foreach (UnitsControlObject unitsControlObject in _units)
            {
                unitsControlObject.lateUpdate(dt);
            }
        }

        [SLua.DoNotToLua]
        public void fixedUpdate(float dt)
        {
            foreach (UnitsControlObject unitsControlObject in _units)
            {
                unitsControlObject.fixedUpdate(dt);
            }
        }

        public void deleteAllUnits()
        {
            foreach(ExtendList<UnitGroupControlObject> unitGroups in _unitGroupControls)
            {
                foreach (UnitGroupControlObject unitGroup in unitGroups)
                {
                    unitGroup.baseNode = null;
                }
                unitGroups.Clear();
            }
            foreach (UnitsControlObject unitsControlObject in _units)
            {
                unitsControlObject.deleteAllUnits();
            }
        }

        /// <summary>
        /// Deletes one group's units immediately and leaves that group's controllers in place.
        /// </summary>
        public void deleteUnits(UnitGroup group)
        {
            UnitsControlObject unitsControlObject = _units[(int)group];
            unitsControlObject.deleteAllUnits();
        }

        //保留hero的激光子弹
        public void deleteAllBullet(bool all = true)
        {
            // With all true the whole Bullet group is deleted at once; otherwise every bullet
            // except a HeroLaserBullet is only flagged, and goes away in the next lateUpdate.
            if (all)
            {
                deleteUnits(UnitGroup.Bullet);
            }
            else
            {
                ExtendList<Unit> us = getUs(UnitGroup.Bullet);
                foreach (Unit u in us.ToArray)
                {
                    if (u is HeroLaserBullet)
                    {
                        continue;
                    }
                    u.deleteLater = true;
                }
            }
        }

        [SLua.DoNotToLua]
        public List<Unit> getUnits(UnitGroup group)
        {
            return getUs(group).list;
        }

        [SLua.DoNotToLua]
        public ExtendList<Unit> getUs(UnitGroup group)
        {
            return _units[(int)group].units;
        }

        /// <summary>
        /// Returns null when the group is empty, otherwise the unit at position 0 of its bucket.
        /// </summary>
        public Unit getFirstUnit(UnitGroup group)
        {
            ExtendList<Unit> c = getUs(group);
            if (c.Count > 0)
            {
                return c[0];
            }
            return null;
        }

        [SLua.DoNotToLua]
        public Unit createUnit(UnitGroup unitGroup, string className, Dictionary<string, object> userInfo, int index = -1)
        {
            int i = (int)unitGroup;
            Unit u = Unit.getUnit(this.baseNode, unitGroup, className, userInfo);
            if ((int)unitGroup > -1 && (int)unitGroup < (int)UnitGroup.Count)
            {
                UnitsControlObject c = _units[i];
                if (index < 0)
                {
                    c.Add(u);
                }
                else
                {
                    c.Insert(index, u);
                }
            }
            bool hasUserInfo = userInfo != null;
            if (hasUserInfo && userInfo.ContainsKey("groupControl"))
            {
                Dictionary<string, object> groupControl = ObjectConvert.toDictionary(userInfo["groupControl"]);
                string groupControlClass = ObjectConvert.toString(groupControl["class"]);
                string groupControlIndex = ObjectConvert.toString(groupControl["index"]);
                UnitGroupControlObject ugc = null;
                foreach (UnitGroupControlObject unitGroupControl in _unitGroupControls[i])
                {
                    string a = unitGroupControl.name;
                    // Name and index must both match; two units created with the same class and
                    // the same index string share one controller.
                    if (a == groupControlClass && unitGroupControl.index == groupControlIndex)
                    {
                        ugc = unitGroupControl;
                        break;
                    }
                }
                if (ugc == null)
                {
                    ugc = SingletonData<DataUtils>.Instance.getObject<UnitGroupControlObject>(groupControlClass);
                    ugc.index = groupControlIndex;
                    ugc.baseNode = this.baseNode;
                    ugc.config = groupControl;
                    _unitGroupControls[i].Add(ugc);
                }
                ugc.addUnit(u);
            }
            return u;
        }

        [SLua.DoNotToLua]
        public void prepareCreateUnit(UnitGroup unitGroup, string className, Dictionary<string, object> parameters, float delay=0, int index = -1)
        {
            _prepareCreateUnits.Add(new UnitCreateObject(unitGroup, className, parameters, delay, index));
        }

        /// <summary>
        /// Returns true only if the Boss bucket holds a Boss whose basic type is BossType.Boss;
        /// other unit types and other boss types in that bucket are skipped.
        /// </summary>
        public bool checkExistBoss()
        {
            ExtendList<Unit> list = getUs(UnitGroup.Boss);
            foreach (Unit u in list.ToArray)
            {
                if (!(u is Boss))
                {
                    continue;
                }
                Boss b = (Boss)u;
                if (b.getBasicType() == BossType.Boss)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
