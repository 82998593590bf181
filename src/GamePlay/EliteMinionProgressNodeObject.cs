/*
 * Builds a smaller elite minion health bar from the same image and bar assets as the other
 * variants. Background and fill are scaled by one shared factor so they keep lining up. Both go
 * into the inherited lists before the base calls, which then apply the current visibility and
 * opacity.
 */
using QuavoLin;

namespace GamePlay
{
	using UnityEngine;
	using FairyGUI;
	using DG.Tweening;

	public class EliteMinionProgressNodeObject : ProgressNodeObject
	{
		public EliteMinionProgressNodeObject()
		{
		}

		/**
		 * 存活数量显示名字
		 */
		protected override byte nameId
		{
			get { return ProgressNodeObject.NameIdEliteMinionProgressNodeObject; }
		}
		/**
		 * 创建背景
		 */
		protected override void createBackground()
		{
			FairyGUI.GImage background = FairyGUIInit.image("Other", "EliteMinionBloodBg");
			(baseNode as BattleNode).uiPanel.ui.AddChild(background);
			background.sortingOrder = Floor.EleventhFloor;
			_backgrounds.Add(background);
			// Uses the same factor as the bar below; different factors would make frame and fill
			// mismatch in size.
			background.scale = new Vector2(0.71428573f, 0.71428573f);

			base.createBackground();
		}
		/**
		 * 创建进度节点
		 */
		protected override void createProgressNode()
		{
			FairyGUI.GProgressBar progress = FairyGUIInit.progressBar("Other", "EliteMinionBloodBar", FillMethod.Horizontal);
			// Starts full; the percentage setter later writes into this same value.
			progress.value = 100;
			(baseNode as BattleNode).uiPanel.ui.AddChild(progress);
			progress.sortingOrder = Floor.TwelfthFloor;
			_progressNodes.Add(progress);
			progress.scale = new Vector2(0.71428573f, 0.71428573f);

			base.createProgressNode();
		}
	}
}
