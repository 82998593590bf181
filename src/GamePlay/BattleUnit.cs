/*
 * Gives a battle unit three jobs: counting contacts with room walls, resolving animation names and
 * timings for named tracks, and running a pooled list of CommonSkill objects. Awake takes a skill
 * list from the DataUtils pool and sets up the track dictionaries, createNow loads skills from the
 * "skillConfig" entry, update ticks them each frame, and deleteExtraParts stops them and returns
 * the list to the pool. Wall contacts adjust per-side counters and are forwarded to skillManager,
 * and the suppression counters let a skill switch wall collision off. Subclasses supply the
 * animation configs, configData and the real track-setting logic, because the base versions return
 * null or 0.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	public class BattleUnit : Unit
	{
		/// <summary>
		/// Counts contacts with every wall collider, while the per-side counters below count only
		/// the four plain wall names and never the Extra variants.
		/// </summary>
		public int numSpaceContacts = 0;
		public int numSpaceLSContacts = 0;		// number space contacts with left
		public int numSpaceRSContacts = 0;		// number space contacts with right
		public int numSpaceBSContacts = 0;		// number space contacts with bottom
		public int numSpaceTSContacts = 0;		// number space contacts with top
		
		public int presolveContactEnemyCount;
		/// <summary>
		/// The four suppression counters rise and fall together through increaseContactSpace and
		/// decreaseContactSpace; while a counter is above zero, presolveContactWithSpace disables
		/// contacts with that side.
		/// </summary>
		public int presolveContactCSLCount;		// 是否碰上了LS， 若碰上， 技能的ContactSpace -> false
		public int presolveContactCSRCount;		// 是否碰上了RS， 若碰上， 技能的ContactSpace -> false
		public int presolveContactCSTCount;		// 是否碰上了TS， 若碰上， 技能的ContactSpace -> false
		public int presolveContactCSBCount;		// 是否碰上了BS， 若碰上， 技能的ContactSpace -> false

		public BattleUnitData unitData;
		/// <summary>
		/// Both bones are looked up in createSkeletonAnimation and are null when the skeleton has
		/// no bone of that name; deleteNode clears them again.
		/// </summary>
		protected Bone _buff1Bone;
		protected Bone _buff2Bone;

		// track and state info
		protected Dictionary<string, float> _trackDelayInfo;
		/// <summary>
		/// Maps an animation name to the track key it was started for, so stateComplete can turn a
		/// finished animation back into its config in _animes.
		/// </summary>
		protected Dictionary<string, string> _trackNames;
		
		/// <summary>
		/// stateComplete reads this by direct index, so every track name recorded in _trackNames
		/// needs an entry here.
		/// </summary>
		protected Dictionary<string, UnitAnimeObject> _animes;
		
		protected string _track;
		/// <summary>
		/// Taken from the DataUtils pool in Awake and set to null once triggerStopCommonSkills
		/// returns it with recycle set.
		/// </summary>
		protected ExtendList<CommonSkill> _commonSkills;
		
		private bool _disableTrigger = false;

		#region clean the black screen on the room
		/// <summary>
		/// Writes its keys into the caller's dictionary, overwriting any it already holds, and
		/// spawns the clean bullet at getRoomVec(0.5f, 0.5f). It then adds a second skeleton of the
		/// same spine key to the foreground node at the origin and plays "resource2" through
		/// runRemoveActionByAnimation.
		/// </summary>
		public void cleanScreen(Dictionary<string, object> parameters)
		{
			Vector3 roomOrigin = getRoomVec(0.5f, 0.5f);
			Vector3 point = roomOrigin;
			
			parameters["point"] = point;
			parameters["sourceUnit"] = this;
			parameters["spineKey"] = "eft_resource_17";
			parameters["track"] = "resource1";
			parameters["loop"] = false;
			
			unitMgr.createUnit(UnitGroup.Bullet, "HeroCleanBullet", parameters);
			
			INode spaceForground = baseNode.getChild(ShowTag.BattleSpaceForegroundNode);
			SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_resource_17");
			spaceForground.addChild(sa, Floor.TenthFloor);
			sa.position = Vector3.zero;
			sa.runRemoveActionByAnimation("resource2");
		}
		#endregion

		#region contact space
		/// <summary>
		/// Matches the collider by comparing its string hash with precomputed constants, so a plain
		/// side and its Extra variant are handled alike; colliders outside the four groups are left
		/// enabled.
		/// </summary>
		public void presolveContactWithSpace(Contact contact)
		{
			string colliderName = contact.otherColliderName;
			int hashCode = colliderName.GetHashCode();
			if (hashCode == Lowercase.LeftHashCode || hashCode == Lowercase.ExtraLeftHashCode)
			{
				// 左边有墙体
				if (presolveContactCSLCount > 0)
				{
					contact.setEnabled(false);
				}
			}
			else if (hashCode == Lowercase.RightHashCode || hashCode == Lowercase.ExtraRightHashCode)
			{
				// 右边有墙体
				if (presolveContactCSRCount > 0)
				{
					contact.setEnabled(false);
				}
			}
			else if (hashCode == Lowercase.TopHashCode || hashCode == Lowercase.ExtraTopHashCode)
			{
				// 上方有墙体
				if (presolveContactCSTCount > 0)
				{
					contact.setEnabled(false);
				}
			}
			else if (hashCode == Lowercase.BottomHashCode || hashCode == Lowercase.ExtraBottomHashCode)
			{
				// 下方有墙体
				if (presolveContactCSBCount > 0)
				{
					contact.setEnabled(false);
				}
			} 
		}

		public void beginContactWithSpace(Contact contact)
		{
			string colliderName = contact.otherColliderName;
			int hashCode = colliderName.GetHashCode();
			// skillManager is told first, then the counters change, and presolve runs last so a
			// contact that starts while suppressed is disabled at once.
			skillManager.beginContactWithSpace(contact);
			
			if (hashCode == Lowercase.LeftHashCode)
			{
				numSpaceLSContacts++;
			}
			else if (hashCode == Lowercase.RightHashCode)
			{
				numSpaceRSContacts++;
			}
			else if (hashCode == Lowercase.BottomHashCode)
			{
				numSpaceBSContacts++;
			}
			else if (hashCode == Lowercase.TopHashCode)
			{
				numSpaceTSContacts++;
			}

			numSpaceContacts++;
			presolveContactWithSpace(contact);
		}
		
		public void endContactWithSpace(Contact contact)
		{
			string colliderName = contact.otherColliderName;
			int hashCode = colliderName.GetHashCode();
			// Mirrors beginContactWithSpace, so every end must match an earlier begin for the
			// counters to return to zero.
			skillManager.endContactWithSpace(contact);
			
			if (hashCode == Lowercase.LeftHashCode)
			{
				numSpaceLSContacts--;
			}
			else if (hashCode == Lowercase.RightHashCode)
			{
				numSpaceRSContacts--;
			}
			else if (hashCode == Lowercase.BottomHashCode)
			{
				numSpaceBSContacts--;
			}
			else if (hashCode == Lowercase.TopHashCode)
			{
				numSpaceTSContacts--;
			}

			numSpaceContacts--;
			presolveContactWithSpace(contact);
		}

		/// <summary>
		/// Calls must be paired with decreaseContactSpace. The counters are not clamped: a decrease
		/// followed by an increase leaves them at 0, so nothing is suppressed.
		/// </summary>
		public void increaseContactSpace()
		{
			presolveContactCSBCount++;
			presolveContactCSTCount++;
			presolveContactCSLCount++;
			presolveContactCSRCount++;
		}

		public void decreaseContactSpace()
		{
			presolveContactCSBCount--;
			presolveContactCSTCount--;
			presolveContactCSLCount--;
			presolveContactCSRCount--;
		}
		#endregion
		
		#region get animation info from animation config
		public string getAnimateName(string track)
		{
			UnitAnimeObject config = getAnimateConfig(track);
			return getAnimateName(config);
		}
		
		/// <summary>
		/// With spliceAnimate set, the configured name is used as a format string; for example
		/// "walk_{0}" with an other-info value of "2" becomes "walk_2".
		/// </summary>
		protected string getAnimateName(UnitAnimeObject config)
		{
			if (config == null)
			{
				return null;
			}
			string animateName = config.animateName;
			if (config.spliceAnimate)
			{
				UnitSpliceObject spliceObject = configData.getSpliceObject(config.configKey);
				string value = getStringFromOtherInfo(spliceObject.key, spliceObject.defaultValue);
				animateName = string.Format(animateName, value);
			}
			
			return animateName;
		}
		
		/// <summary>
		/// The base returns null, so until a subclass overrides this, getAnimateName gives null and
		/// getAnimateDelay gives 0.
		/// </summary>
		public virtual UnitAnimeObject getAnimateConfig(string track)
		{
			return null;
		}
		#endregion
		
		#region
		/// <summary>
		/// Returns the named bone's position when the other config for key has a "bone" entry, and
		/// bodyCenter otherwise.
		/// </summary>
		public virtual Vector3 getBulletPoint(string key)
		{
			Dictionary<string, object> values = configData.getOtherConfig(key).toDictionary();
			object result;
			if (values.TryGetValue("bone", out result))
			{
				return sa.getBonePosition(baseNode.gameObject, result.toString());
			}
			return bodyCenter;
		}
		#endregion
		
		#region get and set animations' delay
		/// <summary>
		/// The delay is the full duration of the Spine animation. It is 0 when there is no config,
		/// when the name is None, or when the skeleton data has no animation of that name.
		/// </summary>
		public float getAnimateDelay(string track)
		{
			string animateName = getAnimateName(track);
			UnitAnimeObject animateConfig = getAnimateConfig(track);
			if (animateConfig == null)
			{
				return 0f;
			}
			
			float duration = 0f;
			if (!animateName.equals(Lowercase.None))
			{
				Spine.Animation animation = sa.skeleton.Data.FindAnimation(animateName);
				
				if (animation != null)
				{
					duration = animation.Duration;	
				}
			}
			
			return duration;
		}
		
		/// <summary>
		/// An entry in _trackDelayInfo takes precedence over the duration computed from the
		/// animation; a null track gives 0.
		/// </summary>
		public float getTrackAnimateDelay(string track)
		{
			if (track == null)
			{
				return 0f;
			}
			
			float value;
			if (_trackDelayInfo.TryGetValue(track, out value))
			{
				return value;
			}
			
			return getAnimateDelay(track);
		}
		#endregion
		
		#region current enemy and target
		public Unit getCurrentEnemy()
		{
			// Each call fetches a SkillTarget of the enemy type and points its dataSource at this
			// unit before querying.
			SkillTarget target = SkillTarget.getSkillTarget(SkillTarget.TargetEnemy);
			target.dataSource = this;
			return target.getFirstTarget();
		}

		public List<Unit> getCurrentEnemys()
		{
			SkillTarget target = SkillTarget.getSkillTarget(SkillTarget.TargetEnemy);
			target.dataSource = this;
			return target.getTargets();
		}

		public List<Unit> getCurrentTarget(string t)
		{
			SkillTarget target = SkillTarget.getSkillTarget(t);
			target.dataSource = this;
			return target.getTargets();
		}
		#endregion

		#region get anime and track by status
		public virtual string getTrackByStatus(string track)
		{
			return track;
		}
		
		public virtual string getAnimeByStatus(string anime)
		{
			return anime;
		}
		#endregion
		
		public override Vector3 getAnimateBodyCenter()
		{
			if (_buff1Bone != null)
			{
				// Bone coordinates are in skeleton space, so they go to world space through sa and
				// then into baseNode's local space.
				Vector3 point = new Vector3(_buff1Bone.WorldX, _buff1Bone.WorldY, 0);
				point = sa.convertToWorldSpace(point);
				point = baseNode.convertToNodeSpace(point);
				return point;
			}
			
			return base.getAnimateBodyCenter();
		}
		
		public override Vector3 getAnimateBodyHead()
		{
			if (_buff2Bone != null)
			{
				Vector3 point = new Vector3(_buff2Bone.WorldX, _buff2Bone.WorldY, 0);
				point = sa.convertToWorldSpace(point);
				point = baseNode.convertToNodeSpace(point);
				return point;
			}
			
			return base.getAnimateBodyHead();
		}

		#region set track and cache its name - anime
		public string track
		{
			get
			{
				return _track;
			}
			set
			{
				// The setter drops the float that setTrack returns.
				setTrack(value);
			}
		}
		
		private void initTrack()
		{
			_trackDelayInfo = new Dictionary<string, float>();
			_trackNames = new Dictionary<string, string>();
		}

		public float setTrackByStatus(string track)
		{
			return setTrack(getTrackByStatus(track));
		}
		
		public float setTrackByStatus(string track, bool force)
		{
			return setTrack(getTrackByStatus(track), force);
		}
		
		public float setTrack(string track)
		{
			return setTrack(track, false);
		}
		
		public float setTrack(string track, bool force)
		{
			return setTrack(track, force, true);
		}
		
		/// <summary>
		/// Every string overload above ends here, by default with force false and needCheckPrevent
		/// true; the base does nothing and returns 0.
		/// </summary>
		public virtual float setTrack(string track, bool force, bool needCheckPrevent)
		{
			return 0;
		}

		/// <summary>
		/// Starts the first track whose animation name is neither null nor None; for example, with
		/// {"attack2", "attack"} and "attack2" mapped to None, it sets "attack". It returns 0 if no
		/// track qualifies.
		/// </summary>
		public float setTrackFromTracks(string[] tracks, bool force = false)
		{
			foreach (string track in tracks)
			{
				string animeName = getAnimateName(track);
				
				if (animeName == null ||
				    animeName.equals(Lowercase.None))
				{
					continue;
				}
				
				return setTrack(track, force);
			}
			
			return 0;
		}
		
		public virtual TrackEntry setTrack(int trackIndex, string animateName, bool loop, float ts, string trackName = null)
		{
			return setTrack(sa, trackIndex, animateName, loop, ts, trackName);
		}
		
		/// <summary>
		/// timeScale is set on the whole skeleton, not on the one track, and the animation starts
		/// at time 0.
		/// </summary>
		public TrackEntry setTrack(SkeletonAnimation sa, int trackIndex, string animateName, bool loop, 
		                           float ts, string trackName = null)
		{
			if (trackName != null)
			{
				_trackNames[animateName] = trackName;
			}
			
			TrackEntry entry = sa.setAnimationForTrack(trackIndex, animateName, loop, 0);
			
			sa.timeScale = ts;
			
			return entry;
		}
		
		public virtual TrackEntry setTrack(int trackIndex, string animateName, 
		                                   bool loop, float ts, float time, string trackName = null)
		{
			return setTrack(sa, trackIndex, animateName, loop, ts, time, trackName);
		}
		
		/// <summary>
		/// Same as the overload without a time, except that playback starts at the given time.
		/// </summary>
		public virtual TrackEntry setTrack(SkeletonAnimation sa, int trackIndex, string animateName, 
		                                   bool loop, float ts, float time, string trackName = null)
		{
			if (trackName != null)
			{
				_trackNames[animateName] = trackName;
			}
			
			TrackEntry entry = sa.setAnimationForTrack(trackIndex, animateName, loop, time);
			
			sa.timeScale = ts;
			
			return entry;
		}
		
		/// <summary>
		/// stateComplete treats a null result as an animation not started through a named track.
		/// </summary>
		public string getAnimateTrack(string animateName)
		{
			return _trackNames.objectValue(animateName);
		}
		#endregion
		
		#region static contact type
		public virtual bool disableDamage { get; set; }
		
		/// <summary>
		/// The setter returns early when the value is unchanged and otherwise pushes the new value
		/// to every current skill; triggerCommonSkill copies it onto skills added later.
		/// </summary>
		public bool disableTrigger
		{
			set
			{
				if (_disableTrigger == value)
				{
					return;
				}
				
				_disableTrigger = value;
				
				foreach (CommonSkill exeSkill in _commonSkills.ToArray)
				{
					exeSkill.disableTrigger = _disableTrigger;
				}
			}
			get
			{
				return _disableTrigger;
			}
		}

		/// <summary>
		/// The base returns null, yet getAnimateName with splicing, getBulletPoint and loadDisplay
		/// all dereference it, so subclasses that use those paths must override it.
		/// </summary>
		public virtual IUnitConfigData configData
		{
			get { return null; }
		}
		#endregion
		
		#region unit life circle
		protected override void Awake()
		{
			base.Awake();
			
			// Runs in Awake so the skill list and dictionaries exist before any contact, track or
			// skill call.
			_commonSkills = DataUtils.Instance.popCommonSkill();
			
			_animes = new Dictionary<string, UnitAnimeObject>();
			initTrack();
		}
		
		public override void createNow(Dictionary<string, object> parameters)
		{
			base.createNow(parameters);
			
			// Skills are loaded only after base creation has finished.
			triggerLoadSkillConfig();
		}
		
		#region delete self
		protected override void deleteNode()
		{
			_buff1Bone = null;
			_buff2Bone = null;
			
			base.deleteNode();
		}
		
		protected override void deleteExtraParts()
		{
			// Stops the skills and hands the list back to the pool, after which _commonSkills is
			// null.
			triggerStopCommonSkills(true);
			
			base.deleteExtraParts();
		}
		#endregion
		#endregion
		
		#region create node
		protected SkeletonAnimation createSkeletonAnimation(INode node, string spineKey)
		{
			SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey(spineKey);
			
			node.addChild(sa, Floor.FirstFloor);
			// Every Spine event on this skeleton is forwarded to runAnimationEvent; each call to
			// this method also replaces the cached buff bones.
			sa.state.Event += (Spine.TrackEntry trackEntry, Spine.Event e) => {
				runAnimationEvent(e);
			};
			
			_skeletonBody.addGroup(sa);
			
			_buff1Bone = sa.skeleton.FindBone("buff1");
			_buff2Bone = sa.skeleton.FindBone("buff2");
			
			return sa;
		}
		#endregion
		
		/// <summary>
		/// For a non-looping config that has followers, starts the first follower whose animation
		/// is not None, passing needCheckPrevent false. skillManager.completeAnimation runs only
		/// for animations with a recorded track.
		/// </summary>
		protected virtual void stateComplete(Spine.TrackEntry trackEntry)
		{
			string track = getAnimateTrack(trackEntry.Animation.Name);

			if (track == null)
			{
				return;
			}
			
			UnitAnimeObject config = _animes[track];
			if (!config.loop &&
			    config.nextExist)
			{
				// then trigger the next animate
				string next = null;
				// For example, with next ["skill_b", "idle"] and "skill_b" mapped to None, "idle"
				// is chosen.
				foreach (string anime in config.next)
				{
					string animateName = getAnimateName(anime);
					if (!animateName.equals(Lowercase.None))
					{
						next = anime;
						break;
					}
				}
				
				if (next != null)
				{
					this.setTrack(next, false, false);
				}
			}
			
			skillManager.completeAnimation();
		}
		
		#region load and trigger basic skills - and suicide condition
		/// <summary>
		/// "skillConfig" may be a list of dictionaries or a single dictionary. Each key except "id"
		/// becomes a skill name with its value as a list; for example {"id":1,"onHit":[...]} adds
		/// one skill named "onHit".
		/// </summary>
		protected virtual void triggerLoadSkillConfig()
		{
			if (!_config.ContainsKey("skillConfig"))
			{
				return;
			}
			
			object info = _config["skillConfig"];
			List<object> arrays = info.toList();
			if (arrays != null)
			{
				foreach (object o in arrays)
				{
					Dictionary<string, object> i = o.toDictionary();
					foreach (KeyValuePair<string, object> p in i)
					{
						string key = p.Key;
						if (key.equals("id"))
						{
							continue;
						}
						triggerCommonSkill(new UnitSkillConfigObject(key, p.Value.toList()));
					}
				}
			}
			else
			{
				Dictionary<string, object> results = info.toDictionary();
				foreach (KeyValuePair<string, object> p in results)
				{
					string key = p.Key;
					if (key.equals("id"))
					{
						continue;
					}
					triggerCommonSkill(new UnitSkillConfigObject(key, p.Value.toList()));
				}
			}
		}

		protected void loadDisplay(string displayType)
		{
			UnitOtherDisplaySkillObject[] values = configData.getDisplaySkills(displayType);
			if (values == null)
			{
				return;
			}

			foreach (UnitOtherDisplaySkillObject o in values)
			{
				string tag = o.tag;
				string className = o.className;
				Dictionary<string, object> parameters = o.parameters;

				// For SmokeDisplay the parameters are copied before sa and node are injected, so
				// the shared config dictionary is left unchanged.
				if (parameters != null && className.equals("SmokeDisplay"))
				{
					parameters = parameters.copy();
					parameters["skeletonAnimation"] = sa;
					parameters["scaleNode"] = node;
				}

				triggerSkillInterval(className, tag, false, parameters);
			}
		}

		protected void triggerStopCommonSkills(bool recycle = false)
		{
			// Iterates over a ToArray snapshot. With recycle false the list is only cleared and
			// stays usable.
			foreach (CommonSkill exSkill in _commonSkills.ToArray)
			{
				exSkill.stop();
			}
			
			if (recycle)
			{
				DataUtils.Instance.pushCommonSkill(_commonSkills);
				_commonSkills = null;
			}
			else
			{
				_commonSkills.Clear();
			}
		}

		public override void update(float dt)
		{
			base.update(dt);
			// Once deleteLater is set, skills stop being ticked.
			if (deleteLater)
			{
				return;
			}

			if (checkCanUpdateCommonSkill())
			{
				foreach (CommonSkill exSkill in _commonSkills.ToArray)
				{
					exSkill.update(dt);
				}
			}
		}
		#endregion

		#region common skill related
		public virtual void triggerCommonSkill(UnitSkillConfigObject parameters)
		{
			string skill = parameters.skill;
			// Removing any skill of the same name first means at most one skill per name is kept;
			// init skills fire only after the new skill is in the list.
			this.removeCommonSkillByName(skill);

			CommonSkill exSkill = new CommonSkill();
			exSkill.disableTrigger = disableTrigger;
			
			exSkill.unit = this;
			exSkill.skillName = skill;
			
			exSkill.loadConfig(parameters);
			_commonSkills.Add(exSkill);
			
			// if init...
			exSkill.triggerInitSkills();
		}

		protected void removeCommonSkillByName(string configName)
		{
			bool res = false;
			// Every match is stopped first, and RemoveAll runs only if at least one skill matched.
			foreach (CommonSkill exSkill in _commonSkills.ToArray)
			{
				if (exSkill.skillName == configName)
				{
					exSkill.stop();
					res = true;
				}
			}

			if (res)
			{
				_commonSkills.RemoveAll(x => x.skillName == configName);
			}
		}

		/// <summary>
		/// Subclasses can return false to pause skill updates without stopping the skills.
		/// </summary>
		public virtual bool checkCanUpdateCommonSkill()
		{
			return true;
		}
		#endregion
	}
}
