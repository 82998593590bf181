/*
 * Fires the hero's basic attack automatically on a timer and on touch, and reports to a listener.
 * The hero setter pulls the cooldown record from the hero, and update adds frame time until the
 * cooldown is reached. triggerCallBack then tells the listener either to attack or that the box is
 * disabled. disableCount and invisibleCount act as counters, so enable and visibility change only
 * when a count crosses zero.
 */
using GamePlay;
using AttackUI;
using FairyGUI;

namespace AttackUI
{
	public class AttackBoxSprite : UI_AttackBoxSprite, SkillBoxSprite,IAttackUI
	{
		private float _autoAttackDelay;
		public CooldownData cooldownData;

		private bool _enable;
		private GamePlay.HeroData _heroData;
		private int _disableCount;
		private int _invisibleCount;

		public OperationType operationType {
			get;
			set;
		}

		public bool enable {
			set {
				if (_enable == value) {
					return;
				}
				
				_enable = value;
				this.alpha = _enable ? 1.0f : 0.3f;
				
				// Re-enabling with a cooldown sets the delay to the full cooldown, so the next
				// update fires at once. Disabling resets the delay to 0.
				if (enable && (this.cooldownData != null)) {
					this._autoAttackDelay = this.cooldownData.cooldown;
				} else {
					this._autoAttackDelay = 0;
				}
			}
			
			get {
				return _enable;
			}
		}

		public HeroTeamData heroTeamData {
			get;
			set;
		}

		public GamePlay.HeroData heroData {
			get {
				return _heroData;
			}
			set {
				_heroData = value;
				this.handleHeroDataChanged ();
			}
		}
		
		public SkillBoxSpriteDelegate listener {
			get;
			set;
		}

		public BaseNode baseNode {
			get;
			set;
		}

		public int disableCount {
			
			get {
				return _disableCount;
			}
			set {
				if (_disableCount == value) {
					return;
				}

				_disableCount = value;
				// Any positive count disables the box. For example, when two sources have raised
				// the count to 2, both must release it, down to 0, before the box is enabled
				// again.
				this.enable = (_disableCount <= 0);
			}
		}

		public int invisibleCount {
			get {
				return _invisibleCount;
			}
			set {
				if (_invisibleCount == value) {
					return;
				}
				
				_invisibleCount = value;
				base.visible = (_invisibleCount <= 0);
			}
		}

		public void update(float dt){
			updateAttack (dt);
		}

		public UnityEngine.Vector3 touchLocation(InputEvent touch){
			UnityEngine.Vector3 position = FairyGUIConvert.convertToWorldSpace(this, touch.position);

			return position ;
		}

		public void touchEnded(EventContext context){
			triggerCallBack ();
		}

		public bool triggerCallBack(){
			if (!this.enable) {
				if (this.listener != null) {
					this.listener.skillBoxDisabled (this);
				}
				return false;
			}
			
			if (this.listener != null) {
				this.listener.skillBoxSpriteTouchEnd (this);
				return true;
			}

			return false;
		}

		public void useSkill(){
			// cooldownData must be set here. The cooldowning flag is raised only for a positive
			// cooldown.
			if (cooldownData.cooldown > 0) {
				cooldownData.cooldowning = true;
			} else {
				cooldownData.cooldowning = false;
			}
		}

		public void useSecondary(){
		}

		public void deleteNow() {
			FairyGUIChild.removeFromParent (this);
		}

		public void handleHeroDataChanged() {
			if (this.heroData != null) {
				this.cooldownData = heroData.attackCooldownData ;
			} else {
				this.cooldownData = null;
			}
		}

		private void updateAttack(float dt){
			bool autoAttack = !(!this.enable || (cooldownData == null));
			if (!autoAttack) {
				return;
			}
			
			// With a cooldown of 2.0 and dt of 0.5, the delay reaches 2.0 on the fourth frame,
			// fires, and restarts from 0, dropping any overshoot.
			this._autoAttackDelay += dt;
			if (this._autoAttackDelay >= this.cooldownData.cooldown) {
				this._autoAttackDelay = 0;
				this.triggerCallBack();
			}
		}

		public void initUI() {
			this.operationType = OperationType.Attack;
			// Raising the count from 0 to 1 hides the box until something lowers the count again.
			this.invisibleCount += 1;
		}
		
		public void cleanUI() {
			this.baseNode = null;
			this.listener = null;
			this.heroTeamData = null;
		}
		
		public BattleCacheManager cacheMgr { 
			get {
				BattleScene scene = baseNode.baseScene as BattleScene; 
				return scene.cacheMgr; 
			} 
		}
		
		public void battleBegin() {
			
		}
	}
}
