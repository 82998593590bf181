/*
 * Drives free flight from the stick. startWithUnit flags the unit as flying, picks a forward or
 * back track from the sign of stickDirection.x and sets the velocity. update recomputes the
 * velocity every frame from the current stick, and resetElapsed re-picks the track when the skill
 * is fired again while running. The skill never reports done, so stop, which clears isFlyMove, is
 * the only exit. Hero and Monster are handled separately, and other groups are left untouched.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
public class FlyMove : SkillInterval
{
    public FlyMove()
        : base()
    {

    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        if (this.unit.group == UnitGroup.Hero)
        {
            Hero hero = (Hero)this.unit;
            
            hero.isFlyMove = true;

            string track = hero.track;

            // From a float pose, a transition sequence leads into the back or forward track. In
            // both branches a stick with x exactly 0 leaves the current track unchanged.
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

            var dic = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance;
            var xMoveRate = dic.xMoveRate;
            var yMoveRate = dic.yMoveRate;
            // Velocity is speed times stick times the configured axis rates. For example, speed 4,
            // stick (1, 0.5) and rates 1 and 0.5 give (4, 1).
            float x = hero.speed * hero.stickDirection.x * xMoveRate;
            float y = hero.speed * hero.stickDirection.y * yMoveRate;
            hero.updateLinearVelocity(new Vector3(x, y));
        }
        else if (this.unit.group == UnitGroup.Monster)
        {
            Monster monster= (Monster)this.unit;
            // Static monsters keep their track and get no velocity, both here and in update, and
            // they are not flagged isFlyMove here.
            if (monster.isStatic)
                return;

            // Monsters have a single move track; when coming from float they play the
            // float-to-move transition first.
            if (monster.track.equals(MonsterTrack.PetCombineFloat))
            {
                string[] animates = { MonsterTrack.PetCombineFloatToMove, MonsterTrack.PetCombineMove };
                monster.setTrackFromTracks(animates, false);
            }
            else
            {
                monster.track = MonsterTrack.PetCombineMove;
            }

            var dic = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance;
            var xMoveRate = dic.xMoveRate;
            var yMoveRate = dic.yMoveRate;
            float x = monster.speed * monster.stickDirection.x * xMoveRate;
            float y = monster.speed * monster.stickDirection.y * yMoveRate;
            monster.updateLinearVelocity(new Vector3(x, y));
        }
    }

    public override void stop()
    {
        if (unit.group == UnitGroup.Hero)
        {
            Hero hero = (Hero)unit;
            hero.isFlyMove = false;
        }
        else if (unit.group == UnitGroup.Monster)
        {
            Monster monster = (Monster)unit;
            monster.isFlyMove = false;
        }

        base.stop();
    }

    /// <summary>
    /// Recomputing every frame lets changes to the stick, the unit's speed or the shared rates take
    /// effect at once.
    /// </summary>
    public override void update(float dt)
    {
        base.update(dt);
        if (unit.group == UnitGroup.Hero)
        {
            Hero hero = (Hero)unit;
            var dic = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance;
            var xMoveRate = dic.xMoveRate;
            var yMoveRate = dic.yMoveRate;
            float x = hero.speed * hero.stickDirection.x * xMoveRate;
            float y = hero.speed * hero.stickDirection.y * yMoveRate;
            hero.updateLinearVelocity(new Vector3(x, y));
        }
        else if (unit.group == UnitGroup.Monster)
        {
            Monster monster= (Monster)unit;
            if (monster.isStatic)
                return;

            var dic = DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance;
            var xMoveRate = dic.xMoveRate;
            var yMoveRate = dic.yMoveRate;
            float x = monster.speed * monster.stickDirection.x * xMoveRate;
            float y = monster.speed * monster.stickDirection.y * yMoveRate;
            monster.updateLinearVelocity(new Vector3(x, y));
        }
    }

    /// <summary>
    /// Runs when the skill is fired again while active. The hero's track is switched only if it is
    /// already one of the fly tracks, so other animations are not overridden, and a zero stick x
    /// keeps the current track.
    /// </summary>
    public override void resetElapsed()
    {
        base.resetElapsed();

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
            // Any pet-combine flying track, transitions included, is snapped straight to the move
            // track.
            if (track.equals(MonsterTrack.PetCombineMove) || track.equals(MonsterTrack.PetCombineMoveToFloat) || track.equals(MonsterTrack.PetCombineFloatToMove) || track.equals(MonsterTrack.PetCombineFloat))
            {
                monster.track = MonsterTrack.PetCombineMove;
            }
        }
    }

    public override bool isDone()
    {
        return false;
    }
}
}
