/*
 * Tracks which units a damaging skill is touching and decides, per damage type, when each one is
 * hurt. beginContact and endContact keep one DamageUnitObject per touched unit, holding a contact
 * count, the last contact and a tick delay; update runs timed ticks for the multiple type. Every
 * check and damage trigger is forwarded to the listener; without a listener the checks pass and
 * the triggers do nothing. The owner sets damageType and the tuning fields, and stop clears the
 * entries and drops unit and listener.
 */
using QuavoLin;

namespace GamePlay
{
    public class DamageObject
    {
        public Unit unit;
        /// <summary>
        /// None ignores contacts entirely; Single, Continue, multipleSingle and multiple each
        /// choose different bookkeeping below.
        /// </summary>
        public DamageType damageType;
        public ExtendList<DamageUnitObject> damageUnits;
        /// <summary>
        /// Seconds between ticks for the multiple type.
        /// </summary>
        public float damageFrequency;
        /// <summary>
        /// When false, a first contact records the unit without hurting it.
        /// </summary>
        public bool triggerDamageWhenContact;
        /// <summary>
        /// The last contact point seen, updated before each contact-driven hit.
        /// </summary>
        public UnityEngine.Vector3 animatePoint;
        /// <summary>
        /// When true, each contact phase disables the physics contact, whatever the damage type.
        /// </summary>
        public bool ignorePresolveContact;
        public DamageObjectDelegate listener;

        public DamageObject()
        {
            damageType = DamageType.None;
            damageUnits = new ExtendList<DamageUnitObject>();
            damageFrequency = 1.0f;
            triggerDamageWhenContact = true;
            ignorePresolveContact = false;

            animatePoint = UnityEngine.Vector3.zero;
        }

        /// <summary>
        /// Drops the stored contact of each entry; later ticks then fall back to checkContactUnit.
        /// </summary>
        public void deleteContact()
        {
            foreach (DamageUnitObject damageUnitObj in damageUnits.ToArray) {
                damageUnitObj.cts = null;
            }
        }

        public void deleteDamageUnit()
        {
            damageUnits.Clear();
        }

        public void stop()
        {
            deleteDamageUnit();

            unit = null;
            listener = null;
        }

        public void update(float dt)
        {
            updateMultiple(dt);
        }

        /// <summary>
        /// Ticks only when there are entries, the type is multiple and the listener allows it. Each
        /// live entry adds dt to its delay and is hit once the delay reaches damageFrequency while
        /// it still has contacts; its delay then restarts at 0. For example, with damageFrequency
        /// 1.0 and dt 0.4 a fresh entry starts at 1.0, is hit on the first tick (1.4), then again
        /// three ticks later (0.4, 0.8, 1.2).
        /// </summary>
        void updateMultiple(float dt)
        {
            if (damageUnits.Count == 0) {
                return;
            }
            if (damageType != DamageType.multiple) {
                return;
            }
            if (!canUpdateDamage()) {
                return;
            }

            bool caclulateWaiting = false;

            foreach (DamageUnitObject obj in damageUnits.ToArray) {
                Unit unit = obj.unit;
                // Units marked for deletion are skipped now and removed after the loop.
                if (unit.waitingDelete) {
                    caclulateWaiting = true;
                } else {
                    float delay = obj.delay + dt;
                    int contacts = obj.contacts;
                    // Entries left at zero contacts by endContact keep adding to their delay, so a
                    // unit that returns is hit on the next tick.
                    if (delay >= damageFrequency && contacts > 0) {
                        Contact contact = obj.cts;
                        updateDeleteAnimatePoint(contact);
                        // With a stored contact the full contact check is used; without one only
                        // the unit is checked.
                        if (contact != null) {
                            if (checkContact(contact)) {
                                triggerTargetDamageByParameters(unit, obj);
                            }
                        } else {
                            if (checkContactUnit(unit)) {
                                triggerTargetDamageByParameters(unit, obj);
                            }
                        }

                        delay = 0.0f;
                    }

                    obj.delay = delay;
                }
            }

            if (caclulateWaiting) {
                damageUnits.RemoveAll((DamageUnitObject x) => {
                    return x.unit.waitingDelete;
                });
            }

            // Runs after the removal, so the listener sees the pruned list.
            updateMultipleTimes(dt);
        }

        public void updateDeleteAnimatePoint(Contact contact)
        {
            if (contact == null) {
                return;
            }
            animatePoint = contact.contactPoint;
        }

        void triggerTargetDamage(Unit unit)
        {
            if (listener != null) {
                listener.triggerTargetDamage(unit);
            }
        }

        void triggerTargetDamageByParameters(Unit unit, DamageUnitObject parameters)
        {
            if (listener != null) {
                listener.triggerTargetDamageByParameters(unit, parameters);
            }
        }

        void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            if (listener != null) {
                listener.triggerTargetDamageByContact(unit, contact);
            }
        }

        /// <summary>
        /// Multiple-type contacts skip checkContact here and are checked on each tick instead.
        /// </summary>
        public void beginContact(Contact contact)
        {
            if (ignorePresolveContact) {
                contact.setEnabled(false);
            }

            if (damageType == DamageType.None) {
                return;
            }

            updateDeleteAnimatePoint(contact);

            Unit unit = contact.otherUnit;
            // For these types a contact that fails checkContact is dropped without creating an
            // entry.
            if (damageType == DamageType.Single || 
                damageType == DamageType.Continue || 
                damageType == DamageType.multipleSingle) {
                    if (!checkContact(contact)) {
                        return;
                    }
            }

            // A unit already in the list is ignored, so a Single skill hurts each unit once per
            // touch; endContact removes the entry so that a new touch can hurt it again.
            if (damageType == DamageType.Single) {
                int index = damageUnits.FindIndex((DamageUnitObject x) => {
                    return x.unit == unit;
                });
                if (!index.isNotFound()) {
                    return;
                }

                if (triggerDamageWhenContact) {
                    triggerTargetDamageByContact(unit, contact);
                }

                damageUnits.Add(new DamageUnitObject(unit));
                beginContactBySingle(contact);
            } else if (damageType == DamageType.Continue || 
                damageType == DamageType.multipleSingle || 
                damageType == DamageType.multiple) {
                    int index = damageUnits.FindIndex((DamageUnitObject s) => {
                        return s.unit == unit;
                    });
                    // A first contact creates an entry whose delay is preset to damageFrequency,
                    // so the first multiple tick fires at once; Continue and multipleSingle also
                    // hit immediately. Later overlapping contacts only raise the count and replace
                    // the stored contact.
                    if (index.isNotFound()) {
                        DamageUnitObject unitObj = new DamageUnitObject();
                        unitObj.unit = unit;
                    unitObj.contacts = 1;
                    unitObj.delay = damageFrequency;
                    unitObj.cts = contact;

                    damageUnits.Add(unitObj);
                    addDamageUnit(unitObj);

                    if (damageType == DamageType.Continue || damageType == DamageType.multipleSingle) {
                        if (triggerDamageWhenContact) {
                            triggerTargetDamageByContact(unit, contact);
                        }
                    }
                } else {
                    DamageUnitObject unitObj = damageUnits[index];
                    unitObj.contacts += 1;
                    unitObj.cts = contact;
                }
            }
        }

        public void presolveContact(Contact contact)
        {
            if (ignorePresolveContact) {
                contact.setEnabled(false);
            }
        }

        /// <summary>
        /// Single drops the unit's entry. Continue and multiple decrement the count and call
        /// removeDamageUnit when it reaches zero; Continue then deletes the entry, while multiple
        /// keeps it at zero contacts with its delay intact. Two overlapping contacts give a count
        /// of 2, so only the second end reaches zero. multipleSingle entries are not touched here.
        /// </summary>
        public void endContact(Contact contact)
        {
            if (ignorePresolveContact) {
                contact.setEnabled(false);
            }

            if (damageType == DamageType.None) {
                return;
            }

            if (damageType == DamageType.Single) {
                Unit unit = contact.otherUnit;
                damageUnits.RemoveAll((DamageUnitObject s) => {
                    return s.unit == unit;
                });
            } else if (damageType == DamageType.Continue || damageType == DamageType.multiple) {
                Unit unit = contact.otherUnit;

                int index = damageUnits.FindIndex((DamageUnitObject s) => {
                    return s.unit == unit;
                });
                if (!index.isNotFound()) {
                    DamageUnitObject unitObj = damageUnits[index];
                    int contactCount = unitObj.contacts - 1;
                    if (contactCount == 0) {
                        removeDamageUnit(unitObj);

                        if (damageType == DamageType.Continue) {
                            damageUnits.RemoveAt(index);
                        } else if (damageType == DamageType.multiple) {
                            unitObj.contacts = contactCount;
                        }
                    } else {
                        unitObj.contacts = contactCount;
                    }
                }
            }
        }

        /// <summary>
        /// The listener decides when there is one; with no listener, as after stop, these checks
        /// all pass.
        /// </summary>
        bool canUpdateDamage()
        {
            if (listener != null) {
                return listener.canUpdateDamage();
            }
            return true;
        }

        bool checkContact(Contact contact)
        {
            if (listener != null) {
                return listener.checkContact(contact);
            }
            return true;
        }

        bool checkContactUnit(Unit unit)
        {
            if (listener != null) {
                return listener.checkContactUnit(unit);
            }
            return true;
        }

        void beginContactBySingle(Contact contact)
        {
            if (listener != null) {
                listener.beginContactBySingle(contact);
            }
        }

        void addDamageUnit(DamageUnitObject parameters)
        {
            if (listener != null) {
                listener.addDamageUnit(parameters);
            }
        }

        void removeDamageUnit(DamageUnitObject parameters)
        {
            if (listener != null) {
                listener.removeDamageUnit(parameters);
            }
        }

        void updateMultipleTimes(float dt)
        {
            if (listener != null) {
                listener.updateMultipleTimes(dt);
            }
        }
    }
}
