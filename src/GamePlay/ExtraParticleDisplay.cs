/*
 * Adds nothing to SkillInterval but an empty public constructor.
 */
using UnityEngine;

namespace GamePlay {
    public class ExtraParticleDisplay : SkillInterval {
	    public ExtraParticleDisplay() {
	    }
    }
}
