/*
 * Plays a reward pickup on a Spine skeleton through Stay, Reward, Move, Disappear and Over. Reward
 * plays name + "1" and shows a "+count" label that tracks the score_ctrl bone. Move loops name +
 * "2", tweens the graph to targetPoint over 1 second and attaches a particle graph that tracks the
 * eft_ctrl bone. Disappear plays disappearName, and Over removes the graph, label and particles.
 * update advances only Reward, Move and Disappear; Stay and Over change only when status is set
 * from outside. sa, the animation names, count, targetPoint and particleName must be set before
 * those statuses are entered.
 */
using UnityEngine;
using Spine.Unity;
using FairyGUI;
using Spine;

namespace AttackUI
{
    class EventRewardObject
    {
        private EventRewardObjectStatus _status;

        public float count;

        public SkeletonAnimation sa;
        public byte id;
        public string name;

        public string stayName;

        public UI_EventRewardLabel label;

        public Bone bone;

        public Vector2 targetPoint;

        private GGraph particleGraph;
        public Bone eftBone;

        public string particleName;

        public string disappearName;

        private float _currentDelay;
        private float _delay;

        public EventRewardObject()
        {

        }

        public EventRewardObjectStatus status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;

                // Each status starts its own timer from zero.
                _currentDelay = 0f;

                if (_status == EventRewardObjectStatus.Stay)
                {
                    sa.setAnimationForTrack(0, stayName, false);
                }
                else if (_status == EventRewardObjectStatus.Reward)
                {
                    TrackEntry entry = sa.setAnimationForTrack(0, this.name + "1", false);

                    // Reward lasts exactly as long as its animation clip.
                    _delay = entry.Animation.Duration;

                    this.bone = sa.Skeleton.FindBone("score_ctrl");

                    label = UI_EventRewardLabel.CreateInstance();

                    label.m_label.text = string.Format("+{0}", this.count);

                    sa.graph.parent.AddChild(label);

                    // The bone's y is negated to match the graph's y direction, then mapped from
                    // graph space into the label's parent space.
                    Vector3 v = new Vector3(this.bone.WorldX, this.bone.WorldY * -1f);

                    v = sa.graph.LocalToGlobal(v);

                    v = label.parent.GlobalToLocal(v);

                    label.position = v;
                }
                else if (_status == EventRewardObjectStatus.Move)
                {
                    sa.setAnimationForTrack(0, this.name + "2", true);

                    _delay = 1f;

                    sa.graph.TweenMove(this.targetPoint, _delay);

                    // The label is removed here, so Over only removes one if Move was skipped.
                    label.removeFromParent();

                    label = null;

                    this.eftBone = sa.Skeleton.FindBone("eft_ctrl");

                    this.particleGraph = ParticleSystem_Init.getParticleSystemGGraph(particleName);

                    sa.graph.parent.AddChild(particleGraph);

                    Vector3 v = new Vector3(this.eftBone.WorldX, this.eftBone.WorldY * -1f);

                    v = sa.graph.LocalToGlobal(v);

                    v = this.particleGraph.parent.GlobalToLocal(v);

                    this.particleGraph.position = v;
                }
                else if (_status == EventRewardObjectStatus.Disappear)
                {
                    TrackEntry entry = sa.setAnimationForTrack(0, this.disappearName, false);

                    _delay = entry.Animation.Duration;
                }
                else if (_status == EventRewardObjectStatus.Over)
                {
                    sa.graph.removeFromParent();

                    if (label != null)
                    {
                        label.removeFromParent();
                    }

                    if (particleGraph != null)
                    {
                        particleGraph.removeFromParent();
                    }

                    this.bone = null;

                    this.eftBone = null;
                }
            }
        }

        /// <summary>
        /// The label and particle positions are recomputed every frame because the bones move with
        /// the animation. Each timed status hands over to the next when its delay elapses.
        /// </summary>
        public void update(float dt)
        {
            if (status == EventRewardObjectStatus.Reward)
            {
                Vector3 v = new Vector3(this.bone.WorldX, this.bone.WorldY * -1f);

                v = sa.graph.LocalToGlobal(v);

                v = label.parent.GlobalToLocal(v);

                label.position = v;

                _currentDelay = _currentDelay + dt;

                if (_currentDelay >= _delay)
                {
                    status = EventRewardObjectStatus.Move;
                }

            }
            else if (status == EventRewardObjectStatus.Move)
            {
                Vector3 v = new Vector3(this.eftBone.WorldX, this.eftBone.WorldY * -1f);

                v = sa.graph.LocalToGlobal(v);

                v = this.particleGraph.parent.GlobalToLocal(v);

                this.particleGraph.position = v;

                _currentDelay = _currentDelay + dt;

                if (_currentDelay >= _delay)
                {
                    status = EventRewardObjectStatus.Disappear;
                }
            }
            else if (status == EventRewardObjectStatus.Disappear)
            {
                _currentDelay = _currentDelay + dt;

                if (_currentDelay >= _delay)
                {
                    status = EventRewardObjectStatus.Over;
                }
            }
        }
    }
}
