using QuavoLin;

namespace GamePlay
{
	using UnityEngine;
	using FairyGUI;
	using DG.Tweening;

	/// <summary>
	/// Mini-boss bar. Same images and scale as the elite bar, with its own nameId.
	/// </summary>
	public class MiniBossProgressNodeObject : ProgressNodeObject
	{
		public MiniBossProgressNodeObject()
		{
		}

		/**
		 * 存活数量显示名字
		 */
		protected override byte nameId
		{
			get { return ProgressNodeObject.NameIdMiniBossProgressNodeObject; }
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
			// 5/7 scale, matching the elite bar.
			background.scale = new Vector2(0.71428573f, 0.71428573f);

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
			// Same scale as the background so the two stay aligned.
			progress.scale = new Vector2(0.71428573f, 0.71428573f);

			base.createProgressNode();
		}
	}
}
