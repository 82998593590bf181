/*
 * Moves a flying hero or monster toward target points derived from touch input. Each touch vector
 * becomes a MoveTargetData queued in FlyMoveTarget. update steers the unit toward the first
 * unreached target, snaps it there once it arrives or overshoots, and then drops finished entries.
 * FlyMoveTargetTouchData carries input in through initialize and resetElapsed, and its moving flag
 * decides when the skill ends: moving switching off clears the queue and makes isDone true. stop
 * clears the fly flag, the velocity and the queue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
/// <summary>
/// Input bag passed in as "touchData". The Exist flags record which fields were supplied, so that
/// resetElapsed applies only those.
/// </summary>
public class FlyMoveTargetTouchData
{
    public bool moving;
    public Vector3 touchVector;

    public bool movingExist;
    public bool touchVectorExist;

    public FlyMoveTargetTouchData()
    {

    }

    public void updateMoving(bool moving)
    {
        movingExist = true;
        this.moving = moving;
    }

    public void updateTouchVector(Vector3 vector)
    {
        touchVectorExist = true;
        touchVector = vector;
    }
}

/// <summary>
/// One queued move: a start point plus a target that is computed lazily from the touch vector, the
/// rates and the unit's position at first use.
/// </summary>
internal class MoveTargetData
{
    public Unit unit;
    internal float xMoveRate;
    internal float yMoveRate;
    internal Vector3 touchVector;

    internal Vector3 unitPos;
    private bool _updateTargetPos;
    private Vector3 _targetPos;
    /// <summary>
    /// When true, the computed target is kept as is instead of being passed through the unit's room
    /// adjustment.
    /// </summary>
    internal bool ignoreCompartment;

    /// <summary>
    /// Set by stop so that FlyMoveTarget's RemoveAll pass drops this entry.
    /// </summary>
    public bool deleteLater;

    public MoveTargetData()
    {
        _updateTargetPos = false;
        ignoreCompartment = false;
    }

    /// <summary>
    /// The first read computes and caches both _targetPos and unitPos. Later reads return the
    /// cached value even after the unit has moved.
    /// </summary>
    internal Vector3 targetPos
    {
        get
        {
            updateTargetPos();
            return _targetPos;
        }
    }

    private void updateTargetPos()
    {
        if (_updateTargetPos)
        {
            return;
        }
        // unitPos is captured here, not when the target is queued, so the start point is wherever
        // the unit is at the first update that reads targetPos.
        unitPos = unit.bodyCenter;

        Vector3 targetPos;
        // Example: rates 3 and 2 with touch (1, -1) put the target 3 units right of and 2 units
        // below the body centre.
        targetPos = unit.bodyCenter + new Vector3(xMoveRate * touchVector.x, yMoveRate * touchVector.y);
        if (unit.group == UnitGroup.Hero)
        {
            Hero hero = (Hero)unit;
            // A decelerating hero uses decelerateValue per axis in place of the configured rates;
            // a monster follows its hero's deceleration state.
            if (hero.isDecelerate)
            {
                targetPos = unit.bodyCenter + new Vector3(hero.decelerateValue.x * touchVector.x,
                    hero.decelerateValue.y * touchVector.y);
            }
        }
        else if (unit.group == UnitGroup.Monster)
        {
            Hero hero = ((Monster)unit).hero;
            if (hero.isDecelerate)
            {
                targetPos = unit.bodyCenter + new Vector3(hero.decelerateValue.x * touchVector.x,
                    hero.decelerateValue.y * touchVector.y);
            }
        }
        if (!ignoreCompartment)
        {
            // The target goes through getRoomAvailableVec for the unit's room before it is cached.
            targetPos = unit.getRoomAvailableVec(targetPos);
        }
        _targetPos = targetPos;

        _updateTargetPos = true;
    }

    /// <summary>
    /// Drops the unit reference and flags the entry for removal; the cached target is kept.
    /// </summary>
    public void stop()
    {
        unit = null;
        deleteLater = true;
    }
}

public class FlyMoveTarget : SkillInterval
{
    /// <summary>
    /// Pending targets in the order the touches arrived; update pursues only the first one not yet
    /// reached.
    /// </summary>
    private ExtendList<MoveTargetData> _moveTargets;

    private bool _normalOver;

    private FlyMoveTargetTouchData _touchData;

    /// <summary>
    /// Last applied moving value, which starts false; updateMoving reacts only when this changes.
    /// </summary>
    private bool _moving;

    public FlyMoveTarget()
        : base()
    {

    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        // Because _moving starts false, a touchData with moving false changes nothing here. The
        // skill then stays not done until moving turns true and later false again.
        _normalOver = false;

        _moveTargets = new ExtendList<MoveTargetData>();

        _touchData = parameters["touchData"] as FlyMoveTargetTouchData;
        updateMoving(_touchData.moving);
    }

    private void addMoveTarget(Vector3 touchVector)
    {
        // Zero touch vectors are skipped. The rates are read from OtherDataHandler at queue time,
        // so later rate changes do not affect targets already queued.
        if (touchVector == Vector3.zero)
        {
            return;
        }

        var moveTarget = new MoveTargetData();
        moveTarget.unit = unit;

        OtherDataHandler otherDataHandler = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance;
        moveTarget.xMoveRate = otherDataHandler.xMoveRate;
        moveTarget.yMoveRate = otherDataHandler.yMoveRate;

        moveTarget.touchVector = touchVector;

        _moveTargets.Add(moveTarget);
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        if (this.unit.group == UnitGroup.Hero)
        {
            Hero hero = (Hero)this.unit;
            
            hero.isFlyMove = true;

            string track = hero.track;

            if (track.equals(HeroTrack.FlyFloat))
            {
                if (hero.stickDirection.x < 0)
                {
                    string[] animates = DataUtils.HeroFlyBackPBAnimates;
                    hero.setTrackFromTracks(animates, false);
                }
                else if (hero.stickDirection.x > 0)
                {
                    string[] animates = DataUtils.HeroFlyMovePMAnimates;
                    hero.setTrackFromTracks(animates, false);
                }
            }
            else
            {
                if (hero.stickDirection.x < 0)
                {
                    hero.track = HeroTrack.FlyBack;
                }
                else if (hero.stickDirection.x > 0)
                {
                    hero.track = HeroTrack.FlyMove;
                }
            }
        }
        else if (this.unit.group == UnitGroup.Monster)
        {
            Monster monster = (Monster)this.unit;

            monster.isFlyMove = true;

            if (monster.isStatic)
                return;

            if (monster.track.equals(MonsterTrack.PetCombineFloat))
            {
                string[] animates = { MonsterTrack.PetCombineFloatToMove, MonsterTrack.PetCombineMove };
                monster.setTrackFromTracks(animates, false);
            }
            else
            {
                monster.track = MonsterTrack.PetCombineMove;
            }
        }

        // Queues the first touch after the track is chosen. For a static monster the early return
        // above skips this, so no target is queued.
        addMoveTarget(_touchData.touchVector);
    }

    public override void stop()
    {
        if (unit.group == UnitGroup.Hero)
        {
            Hero hero = (Hero)unit;
            hero.isFlyMove = false;
            hero.removeLinearVelocity();
        }
        else if (unit.group == UnitGroup.Monster)
        {
            Monster monster = (Monster)unit;
            monster.isFlyMove = false;
            monster.removeLinearVelocity();
        }
        
        cleanMoveTargets();
        base.stop();
    }

    public override void update(float dt)
    {
        base.update(dt);
        if (unit.group == UnitGroup.Hero)
        {
            Hero hero = (Hero)unit;
            Vector3 heroPos = hero.bodyCenter;
            // Facing is forced to the right on every frame while moving to targets.
            hero.direct = HeroDirect.Right;

            bool needDeleteMoveTarget = false;
            foreach (var moveTarget in _moveTargets.ToArray)
            {
                // Arrival test. If the unit is farther from the start than the target is, it has
                // overshot; a position that counts as similar to the target also counts as
                // arrived. Either way the unit is snapped onto the target and the entry is
                // flagged. targetPos is evaluated before unitPos is read, so the lazy cache is
                // filled first. Example: start (0,0), target (3,0) and unit at (3.2,0) give 3 <
                // 3.2, so the unit snaps to (3,0).
                if (Vector3.Distance(moveTarget.targetPos, moveTarget.unitPos) < Vector3.Magnitude(heroPos - moveTarget.unitPos))
                {
                    unit.removeLinearVelocity();
                    unit.setBodyPosition(moveTarget.targetPos);
                    moveTarget.stop();
                    needDeleteMoveTarget = true;
                }
                else if (heroPos.similar(moveTarget.targetPos))
                {
                    unit.removeLinearVelocity();
                    unit.setBodyPosition(moveTarget.targetPos);
                    moveTarget.stop();
                    needDeleteMoveTarget = true;
                }
                else
                {
                    // The first unreached target sets stickDirection to the unit vector of the
                    // start-to-target angle and sets a velocity toward it. The break leaves later
                    // targets for following frames.
                    float heroRadian = Vector3Convert.radian(moveTarget.unitPos, moveTarget.targetPos);
                    hero.stickDirection = new Vector3(Mathf.Cos(heroRadian), Mathf.Sin(heroRadian));
                    hero.updateLinearVelocity(hero.speed, moveTarget.targetPos);
                    break;
                }
            }

            if (needDeleteMoveTarget)
            {
                _moveTargets.RemoveAll((x) =>
                {
                    return x.deleteLater;
                });
            }
        }
        else if (unit.group == UnitGroup.Monster)
        {
            Monster monster = (Monster)unit;
            Vector3 monsterPos = monster.bodyCenter;
            // If the monster's hero has a combined monster, facing is set on the Combiner skill
            // found by tag instead of on the monster itself.
            var combiner = (Combiner)monster.skillManager.getSkillByTag(CommonDefine.MonsterCombiner);
            if (monster.hero.combineMonster != null)
            {
                combiner.direct = HeroDirect.Right;
            }
            else
            {
                monster.direct = HeroDirect.Right;
            }
            
            bool needDeleteMoveTarget = false;
            foreach (var moveTarget in _moveTargets.ToArray)
            {
                if (Vector3.Distance(moveTarget.targetPos, moveTarget.unitPos) < Vector3.Distance(monsterPos, moveTarget.unitPos))
                {
                    unit.removeLinearVelocity();
                    unit.setBodyPosition(moveTarget.targetPos);
                    moveTarget.stop();
                    needDeleteMoveTarget = true;
                }
                else if (monsterPos.similar(moveTarget.targetPos))
                {
                    unit.removeLinearVelocity();
                    unit.setBodyPosition(moveTarget.targetPos);
                    moveTarget.stop();
                    needDeleteMoveTarget = true;
                }
                else
                {
                    float monsterRadian = Vector3Convert.radian(moveTarget.unitPos, moveTarget.targetPos);
                    monster.stickDirection = new Vector3(Mathf.Cos(monsterRadian), Mathf.Sin(monsterRadian));
                    // Monsters move at their hero's speed, not at their own.
                    monster.updateLinearVelocity(monster.hero.speed, moveTarget.targetPos);
                    break;
                }
            }

            if (needDeleteMoveTarget)
            {
                _moveTargets.RemoveAll((x) =>
                {
                    return x.deleteLater;
                });
            }
        }
    }

    /// <summary>
    /// Runs when the skill is fired again while active. It applies only the touch fields marked
    /// present, queuing any new target behind the existing ones, then re-picks the fly track the
    /// same way FlyMove.resetElapsed does.
    /// </summary>
    public override void resetElapsed(Dictionary<string, object> parameters)
    {
        _touchData = parameters["touchData"] as FlyMoveTargetTouchData;
        if (_touchData.touchVectorExist)
        {
            addMoveTarget(_touchData.touchVector);
        }

        if (_touchData.movingExist)
        {
            updateMoving(_touchData.moving);
        }

        if (unit.group == UnitGroup.Hero)
        {
            Hero hero = (Hero)unit;

            string track = hero.track;
            if (track.equals(HeroTrack.FlyFloat) || track.equals(HeroTrack.FlyPrepare) || track.equals(HeroTrack.FlyMove) || track.equals(HeroTrack.FlyOver) ||
               track.equals(HeroTrack.FlyBackPrepare) || track.equals(HeroTrack.FlyBack) || track.equals(HeroTrack.FlyBackOver))
            {
                if (hero.stickDirection.x < 0)
                {
                    hero.track = HeroTrack.FlyBack;
                }
                else if (hero.stickDirection.x > 0)
                {
                    hero.track = HeroTrack.FlyMove;
                }
            }
        }
        else if (unit.group == UnitGroup.Monster)
        {
            Monster monster = (Monster)unit;

            string track = monster.track;
            if (track.equals(MonsterTrack.PetCombineMove) || track.equals(MonsterTrack.PetCombineMoveToFloat) || track.equals(MonsterTrack.PetCombineFloatToMove) || track.equals(MonsterTrack.PetCombineFloat))
            {
                monster.track = MonsterTrack.PetCombineMove;
            }
        }
    }

    public override bool isDone()
    {
        return _normalOver;
    }

    private void cleanMoveTargets()
    {
        foreach (var moveTarget in _moveTargets.ToArray)
        {
            moveTarget.stop();
        }
        _moveTargets.Clear();
    }

    /// <summary>
    /// Only a change of value has any effect. Moving turning false sets _normalOver, releases every
    /// target and makes isDone true; moving turning true clears _normalOver.
    /// </summary>
    private void updateMoving(bool moving)
    {
        if (_moving == moving)
        {
            return;
        }
        _moving = moving;
        _normalOver = !_moving;

        if (_normalOver)
        {
            cleanMoveTargets();
        }
    }
}

}
