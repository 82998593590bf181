/*
 * Makes a flying hero or monster bob in place. On start it clears stick input and velocity, sets
 * the isFlyFloat flag and picks a float animation. Each update then cycles through four float
 * steps, pushing with a fixed velocity whose sign alternates between steps. Each step lasts half
 * of the chosen animation's length. The skill never reports done, so stop, which clears the flag,
 * is the only way out, and units of other groups get no setup.
 */
using UnityEngine;

namespace GamePlay
{
public class FlyFloat : SkillInterval
{
    /// <summary>
    /// Source of the bob velocity; startWithUnit scales it by FloatConvert.toDP(1) into _speed.
    /// </summary>
    private Vector3 kFloatingOffset = Vector3.zero;

    private float _skillElapsed;
    private float _skillDuration;

    private Vector3 _speed;
    
    private HeroFlyFloatStep _step;

    public FlyFloat()
        : base()
    {

    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        if (this.unit.group == UnitGroup.Hero)
        {
            Hero hero = (Hero)this.unit;
            hero.stickDirection = Vector3.zero;
            hero.removeLinearVelocity();

            hero.isFlyFloat = true;

            float trackInterval = 0;
            string track = hero.track;
            // Coming out of forward or backward flight plays a transition sequence; otherwise the
            // plain float track is set directly. The returned animation length drives the step
            // timing.
            if (track.equals(HeroTrack.FlyMove))
            {
                string[] animates = DataUtils.HeroFlyMoveOFAnimates;
                trackInterval = hero.setTrackFromTracks(animates, false);
            }
            else if (track.equals(HeroTrack.FlyBack))
            {
                string[] animates = DataUtils.HeroFlyBackOFAnimates;
                trackInterval = hero.setTrackFromTracks(animates, false);
            }
            else
            {
                trackInterval = hero.setTrack(HeroTrack.FlyFloat);
            }
            // Example: a 1.2 s animation gives 0.6 s per step, so a full up-and-down cycle of four
            // steps takes 2.4 s.
            _skillDuration = trackInterval / 2;
            Vector3 offset = kFloatingOffset;
            _speed = offset * FloatConvert.toDP(1);
            _step = HeroFlyFloatStep.Up;
            _skillElapsed = 0;
        }
        else if (this.unit.group == UnitGroup.Monster)
        {
            Monster monster = (Monster)this.unit;
            monster.stickDirection = Vector3.zero;
            monster.removeLinearVelocity();

            monster.isFlyFloat = true;

            float trackInterval = 0;
            if (monster.track.equals(MonsterTrack.PetCombineMove))
            {
                string[] animates = { MonsterTrack.PetCombineMoveToFloat, MonsterTrack.PetCombineFloat };
                trackInterval = monster.setTrackFromTracks(animates, false);
            }
            else
            {
                trackInterval = monster.setTrack(MonsterTrack.PetCombineFloat);
            }
            _skillDuration = trackInterval / 2;
            Vector3 offset = kFloatingOffset;
            _speed = offset * FloatConvert.toDP(1);
            _step = HeroFlyFloatStep.Up;
            _skillElapsed = 0;
        }
    }

    public override void stop()
    {
        if (unit.group == UnitGroup.Hero)
        {
            Hero hero = (Hero)unit;
            hero.isFlyFloat = false;
        }
        else if (unit.group == UnitGroup.Monster)
        {
            Monster monster = (Monster)unit;
            monster.isFlyFloat = false;
        }
        base.stop();
    }

    public override bool isDone()
    {
        return false;
    }

    public override void update(float dt)
    {
        base.update(dt);

        _skillElapsed += dt;

        // The timer restarts at zero instead of carrying the overshoot into the next step, and the
        // step index wraps from past DownReverse back to Up.
        if (_skillElapsed >= _skillDuration)
        {
            _step += 1;
            if (_step > HeroFlyFloatStep.DownReverse)
            {
                _step = HeroFlyFloatStep.Up;
            }

            _skillElapsed = 0;
        }

        // Up and DownReverse push along _speed, while UpReverse and Down push the opposite way.
        // The velocity is reapplied on every frame, not only when the step changes.
        switch (_step)
        {
            case HeroFlyFloatStep.Up:
            case HeroFlyFloatStep.DownReverse:
                unit.updateLinearVelocity(_speed);
                break;
            case HeroFlyFloatStep.UpReverse:
            case HeroFlyFloatStep.Down:
                unit.updateLinearVelocity(_speed * -1.0f);
                break;
            default:
                break;
        }
    }
}

}
