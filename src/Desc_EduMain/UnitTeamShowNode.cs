/*
 * Shows one team slot with a hero icon and a monster icon, each filled by its data setter or
 * switched to an "add" state when config is missing. TeamIndex selects the team controller page
 * and is passed to the component window opened when either icon is clicked, with the last flag
 * true for hero and false for monster.
 */
using System;
using System.Collections.Generic;
using Desc_Icon;
using FairyGUI;

namespace Desc_EduMain
{
	public class UnitTeamShowNode : UI_UnitTeamShowNode, IUnitIconNode
	{
		/// <summary>
		/// Used as a controller page name, e.g. 2 selects page "2".
		/// </summary>
		private Int32 _teamIndex = 0;

		private EduHeroData _heroData = null;
		private MonsterInstanceData _monsterData = null;

		private UI_UnitShowNode _heroIconNode = null;
		private UI_UnitShowNode _monsterIconNode = null;

		public EduHeroData HeroData {
			get {
				return this._heroData;
			}
			set {
				this._heroData = value;
				UI_UnitShowNode heroIconNode = (UI_UnitShowNode)this.m_hero;
				// A hero without config shows the add page in both controllers and skips grade,
				// level and icon. The value itself must not be null since .config is read.
				if(this._heroData.config == null)
				{
					heroIconNode.m_isAdd.selectedPage = "YES";
					heroIconNode.m_icon.m_isAdd.selectedPage = "YES";
					return;
				}
				heroIconNode.m_isAdd.selectedPage = "NO";
				heroIconNode.m_icon.m_isAdd.selectedPage = "NO";
				UI_GradeNode gradeNode = heroIconNode.m_gradeNode;
				(gradeNode as GradeNode).Count = this._heroData.grade;
				string levelString = Common.LocalizedStringForKey("Lv.{0}");
				heroIconNode.m_levelLabel.text = string.Format(levelString, this._heroData.level.ToString());
				// The icon path comes from the skin id, e.g. skinId 12 gives "HeroBigIcon12.png".
				heroIconNode.m_icon.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath($"HeroBigIcon{this._heroData.skinId}.png");
			}
		}
		public MonsterInstanceData MonsterData {
			get {
				return this._monsterData;
			}
			set {
				this._monsterData = value;
				UI_UnitShowNode monsterIconNode = (UI_UnitShowNode)this.m_monster;
				// A monster needs both its inner monsterData and that data's config to be shown.
				if(this._monsterData.monsterData == null ||  this._monsterData.monsterData.config == null)
				{
					monsterIconNode.m_isAdd.selectedPage = "YES";
					monsterIconNode.m_icon.m_isAdd.selectedPage = "YES";
					return;
				}
				monsterIconNode.m_isAdd.selectedPage = "NO";
				monsterIconNode.m_icon.m_isAdd.selectedPage = "NO";
				UI_GradeNode gradeNode = monsterIconNode.m_gradeNode;
				(gradeNode as GradeNode).Count = this._monsterData.grade;

				string levelString = Common.LocalizedStringForKey("Lv.{0}");
				monsterIconNode.m_levelLabel.text = string.Format(levelString, this._monsterData.level.ToString());
				// The skin id comes from the inner monsterData, not the instance.
				monsterIconNode.m_icon.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath($"MonsterBigIcon{this._monsterData.monsterData.skinId}.png");
			}
		}

		public Int32 TeamIndex {
			get {
				return this._teamIndex;
			}
			set {
				this._teamIndex = value;
				m_team.selectedPage = this._teamIndex.ToString();
			}
		}

		override public void ConstructFromResource () {
			base.ConstructFromResource ();
			// Cached only to attach click handlers; the setters cast m_hero and m_monster again.
			this._heroIconNode = (UI_UnitShowNode)this.m_hero;
			this._monsterIconNode = (UI_UnitShowNode)this.m_monster;

			this._heroIconNode.onClick.Add(this.HeroEvent);
			this._monsterIconNode.onClick.Add(this.MonsterEvent);
		}

		private void HeroEvent()
		{
			HeroMonsterComponentWindow window = new HeroMonsterComponentWindow("main", this._teamIndex, true);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
		}

		private void MonsterEvent()
		{
			HeroMonsterComponentWindow window = new HeroMonsterComponentWindow("main", this._teamIndex, false);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
		}
	}
}
