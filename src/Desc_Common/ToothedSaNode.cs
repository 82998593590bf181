/*
 * Wraps a Spine animation and two particle systems inside placeholder nodes of the generated base
 * component. ConstructFromResource builds all three hidden and stopped, and PlayAnimation shows
 * and starts them together. PlayAnimation depends on ConstructFromResource having run first,
 * because it uses the fields created there.
 */
using FairyGUI;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace Desc_Common
{
    public class ToothedSaNode : UI_ToothedSaNode
    {
        private SkeletonAnimation _toothedSaSa;
        private ParticleSystem _toothedParticleNode1;
        private ParticleSystem _toothedParticleNode2;

        public ToothedSaNode () {

        }

        public override void ConstructFromResource() {
            base.ConstructFromResource();

            var saPath = "eft_ui_123";
            // The skeleton is attached under m_toothedSaNode, and that node stays hidden until
            // PlayAnimation is called.
            _toothedSaSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph (saPath, 2f, m_toothedSaNode);
            m_toothedSaNode.visible = false;

            _toothedParticleNode1 = ParticleSystem_Init.getParticleSystem("ParticleNewbest3", m_toothedParticleNode1);
            // The particles are stopped right after creation so they do not emit while their node
            // is hidden.
            _toothedParticleNode1.Stop ();
            m_toothedParticleNode1.visible = false;
            _toothedParticleNode2 = ParticleSystem_Init.getParticleSystem("ParticleNewbest4", m_toothedParticleNode2);
            _toothedParticleNode2.Stop ();
            m_toothedParticleNode2.visible = false;

        }

        public void PlayAnimation() {
            m_toothedSaNode.visible = true;
            m_toothedParticleNode1.visible = true;
            m_toothedParticleNode2.visible = true;
            // Track 0 plays "ui1" once with looping off, at the same moment both particle systems
            // start.
            _toothedSaSa.setAnimationForTrack (0, "ui1", false);
            _toothedParticleNode1.Play();
            _toothedParticleNode2.Play();

        }
    }

}
