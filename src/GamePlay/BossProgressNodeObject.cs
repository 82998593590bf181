/*
 * Builds a boss health bar from a background image and a horizontal progress bar. Both are added
 * to the battle node's UI panel and stored in the inherited lists, so the base class can show,
 * fade, place and remove them together.
 */
using QuavoLin;

namespace GamePlay
{
	using UnityEngine;
	using FairyGUI;
	using DG.Tweening;

	public class BossProgressNodeObject : ProgressNodeObject
	{
		public BossProgressNodeObject()
		{
		}

		/**
		 * 存活数量显示名字
		 */
		protected override byte nameId
		{
			get { return ProgressNodeObject.NameIdBossProgressNodeObject; }
		}
		/**
		 * 创建背景
		 */
		protected override void createBackground()
		{
			FairyGUI.GImage background = FairyGUIInit.image("Other", "EliteMinionBloodBg");
			(baseNode as BattleNode).uiPanel.ui.AddChild(background);
			// The background sits on EleventhFloor, one layer below the bar on TwelfthFloor, so
			// the fill draws over it.
			background.sortingOrder = Floor.EleventhFloor;
			_backgrounds.Add(background);

			// Runs after the add so the base pass gives this image the current visibility and
			// opacity and counts it in contentSize.
			base.createBackground();
		}
		/**
		 * 创建进度节点
		 */
		protected override void createProgressNode()
		{
			FairyGUI.GProgressBar progress = FairyGUIInit.progressBar("Other", "EliteMinionBloodBar", FillMethod.Horizontal);
			progress.value = 100;
			(baseNode as BattleNode).uiPanel.ui.AddChild(progress);
			progress.sortingOrder = Floor.TwelfthFloor;
			_progressNodes.Add(progress);

			base.createProgressNode();
		}
	}
}
