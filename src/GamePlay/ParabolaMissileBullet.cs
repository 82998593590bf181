/*
 * Creates a boss missile that flies a declining parabola locus with a random looping animation.
 * When "changeLocusByVertex" is true, it checks its distance to the "vertex" point on each frame.
 * The first time it comes within toMP(0.1), it may start a new parabola aimed at the current
 * position of "enemyUnit". This check runs at most once, because _hasChangeLocus is set before any
 * target test.
 */
using UnityEngine;

using GamePlay;

namespace GamePlay
{
	public class ParabolaMissileBullet : BossBullet
	{
		/// <summary>
		/// The flags and vertex are read once in prepareCreate. _hasChangeLocus makes the redirect
		/// a one-time event.
		/// </summary>
		private bool _changeLocusByVertex;
		private Vector3 _vertex;
		private bool _hasChangeLocus;

		public ParabolaMissileBullet ()
		{
		}

		protected override void prepareCreate()
		{
			base.prepareCreate ();

			this._vertex = DictionaryConvert.vector3Value (_config, "vertex");
			this._changeLocusByVertex = DictionaryConvert.boolValue (_config, "changeLocusByVertex", false);
			this._hasChangeLocus = false;

			this._animeType = UnitAnimeType.Skeleton;
			this._animeSkeletonName = "eft_ammo_73";
		}

		protected override void createNode() {
			base.createNode ();

			// The animation is one of the "ammo" tracks, numbered IntConvert.toCCRandomIndex(3) +
			// 1.
			int i = IntConvert.toCCRandomIndex (3) + 1;
			string track = "ammo" + i;
			
			this.sa.setAnimationForTrack (0, track, true, 0);
		}

		protected override void createExtraParts()
		{
			base.createExtraParts ();

			this.triggerLocus (this.config, LocusType.DecliningParabolaLocus);
			this._checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceBStrings;
			
		}

		public override void update (float dt)
		{
			base.update(dt);

			if (this._hasChangeLocus) {
				return ;
			}
			if (!this._changeLocusByVertex) {
				return ;
			}

			float distance = Vector3.Distance(this._vertex, this.damageCenter);
			if (distance > FloatConvert.toMP(0.1f)) {
				return ;
			}

			// The flag is set before the target check, so a missing or deleting target also gives
			// up for good.
			this._hasChangeLocus = true;

			Unit target = DictionaryConvert.objectValue(_config, "enemyUnit") as Unit;
			if (target == null || target.waitingDelete) {
				return ;
			}

			Vector3 vec = DictionaryConvert.vector3Value(_config, "startVec");
			Vector3 tempTargetVec = target.damageCenter;
			// A redirect needs two conditions. The vertex's x must lie strictly between the
			// target's x and the start's x. The target and the start must also lie on the same
			// side of the vertex vertically.
			if (tempTargetVec.x < this._vertex.x && this._vertex.x < vec.x 
			    || tempTargetVec.x > this._vertex.x && this._vertex.x > vec.x) {
				if ( (tempTargetVec.y - this._vertex.y) * (vec.y - this._vertex.y) > 0) {
					// The new start mirrors the target's x across the vertex at the target's
					// height. Example: vertex (5,10), start (0,0), target (8,2). Here 8 > 5 > 0,
					// and (2-10)*(0-10) = 80 > 0, so the new start is (2,2) and the new target is
					// (8,2).
					_config ["startVec"] = new Vector3 (tempTargetVec.x - (tempTargetVec.x - this._vertex.x) * 2, tempTargetVec.y);
					_config ["targetVec"] = tempTargetVec;
					
					triggerLocus (this.config, LocusType.DecliningParabolaLocus);
				}
			}
		}
	}
}
