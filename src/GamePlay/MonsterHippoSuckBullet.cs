/*
 * Cone-shaped field that absorbs enemy bullets, counts them and turns the count into a damage
 * stage for a later attack. While in Defense it shows two particle effects, and each contact that
 * destroys a bullet sends that bullet to this point with the Suck delete animation and adds one to
 * _currentCount. An outside call to triggerOver moves it to Over. Over clears the particles, maps
 * the count onto the thresholds in the config's "count" list, stores the stage on the source unit
 * under MonsterHippoSuckCountIndex and deletes the bullet.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class MonsterHippoSuckBullet : MonsterBullet
    {
        /// <summary>
        /// Key shared with MonsterHippoSprayBullet, which reads the stored stage back from the
        /// source unit.
        /// </summary>
        public static string MonsterHippoSuckCountIndex = "MonsterHippoSuckCountIndex";
		
		private float _length;
        private float _angle;

        private int _currentCount;
		
		private MonsterHippoSuckBulletStatus _status;
		
		public MonsterHippoSuckBullet()
		{
		}
		
		private MonsterHippoSuckBulletStatus status
		{
			get
			{
				return _status;
			}
			
			set
			{
				if(_status == value)
				{
					return;
				}
				
				_status = value;
				
				if(_status == MonsterHippoSuckBulletStatus.Defense)
				{
                    // Starts from stage 0, which stays in place if no threshold is reached in
                    // Over.
                    _numberObject.numberIndex = 0;

                    INode fAnimateNode = baseNode.getChild(ShowTag.BattleForeBossAnimateNode);

                    Dictionary<string, object> fData1 = new Dictionary<string, object>();
                    fData1["parentNode"] = fAnimateNode;
                    fData1["bone"] = "root";
                    fData1["hasParticle"] = true;
                    fData1["fixPosition"] = true;
                    fData1["name"] = "sucked2.plist";
                    // The two displays share the ParticleDisplay tag, so Over can remove both with
                    // one call.
                    triggerSkillInterval("HeroParticleDisplay", CommonDefine.ParticleDisplay, false, fData1);

                    Dictionary<string, object> fData2 = new Dictionary<string, object>();
                    fData2["parentNode"] = fAnimateNode;
                    fData2["bone"] = "root";
                    fData2["hasParticle"] = true;
                    fData2["fixPosition"] = true;
                    fData2["name"] = "sucked3.plist";
                    triggerSkillInterval("HeroParticleDisplay", CommonDefine.ParticleDisplay, false, fData2);
				}
				else if(_status == MonsterHippoSuckBulletStatus.Over)
				{
                    removeSkillByTag(CommonDefine.ParticleDisplay);

                    // Chooses the highest index whose threshold is at most _currentCount and stops
                    // at the first threshold above it. Example: count [0, 3, 6] with 4 bullets
                    // absorbed gives index 1. An empty list leaves the stage at 0.
                    List<object> fCountArray = DictionaryConvert.listValue(_config, "count");

                    for(int i = 0; i < fCountArray.Count; ++i)
                    {
                        if(_currentCount >= ObjectConvert.toInt(fCountArray[i]))
                        {
                            _numberObject.numberIndex = i;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Must run before deleteLater so the spray bullet created afterwards finds the
                    // stage on the source unit.
                    sourceUnit.setOtherInfo(MonsterHippoSuckCountIndex, _numberObject.numberIndex);

					deleteLater = true;
				}
			}
		}
		
		protected override void prepareCreate()
		{
			base.prepareCreate();

            canResistEnemyBullet = true;

            maskType = BulletMaskType.DisableAllBulletMask | BulletMaskType.DisableAllBulletMask;

            _length = DictionaryConvert.floatValue(_config, "length").toMP();
            _angle = DictionaryConvert.floatValue(_config, "angle").toRadian();
		}
		
		protected override void createFixture()
		{
            Vector2[] fPoints = new Vector2[3];
            fPoints[0] = Vector2.zero;
            // Builds a triangle with its apex at the origin that reaches _length along +x and
            // opens by _angle. Example: length 4 and angle 90 degrees give tan 45° = 1, so the
            // points are (0,0), (4,-4) and (4,4).
            fPoints[1] = new Vector2(_length, -_length * Mathf.Tan(_angle / 2));
            fPoints[2] = new Vector2(_length, _length * Mathf.Tan(_angle / 2));

            PolygonCollider2DShape fPolygonCollider2DShape = new PolygonCollider2DShape();
            fPolygonCollider2DShape.points = fPoints;

            createFixture(fPolygonCollider2DShape);
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts();

            _damageObject.damageType = DamageType.Single;
            _checkContactSpaceStrings = null;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _numberObject.numberType = NumberType.Multistage;

			status = MonsterHippoSuckBulletStatus.Defense;
		}

        /// <summary>
        /// The only shown way to reach Over; its caller decides when suction ends.
        /// </summary>
        public void triggerOver()
        {
            status = MonsterHippoSuckBulletStatus.Over;
        }

        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            // During Defense only bullets that are still alive reach the base contact handling;
            // all other units are ignored.
            if(_status == MonsterHippoSuckBulletStatus.Defense)
            {
                if(unit.group != UnitGroup.Bullet)
                {
                    return;
                }

                if(unit.deleteLater)
                {
                    return;
                }
            }

            base.triggerTargetDamageByContact(unit, contact);

            // Counts only bullets that the base call just marked for deletion, since the check
            // above let through only bullets not yet marked.
            if(_status == MonsterHippoSuckBulletStatus.Defense && unit.group == UnitGroup.Bullet && unit.deleteLater)
            {
                Bullet fBullet = (Bullet)unit;
                fBullet.deleteAnimeType = BulletDeleteAnimeType.Suck;
                fBullet.suckPoint = position;

                ++_currentCount;
            }
        }
    }
}
