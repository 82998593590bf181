/// <summary>
/// 选择英雄经验，对话文本显示回调
/// </summary>
using UnityEngine;using System.Collections;
using FairyGUI;

public class SelectTargetHeroExpNPCDialogueStep : NPCGuideStep {
	private HeroUpgradeWindow MainView;
	/// <summary>
	/// This is false from StepPrepare until the dialogue text ends and the gesture is set, so
	/// CanTouchEvent refuses touches in the meantime.
	/// </summary>
	private bool _canTouchEvent;

	public SelectTargetHeroExpNPCDialogueStep() : base() {

	}

	public override void StepPrepare () {
		this._canTouchEvent = false;
		base.StepPrepare();
	}

	public override bool CanTouchEvent() {
		return this._canTouchEvent;
	}

	public override void ShowTextEndEvent() {
		base.ShowTextEndEvent();
		HeroUpgradeWindow window = this.GetTopWindow<HeroUpgradeWindow>();
		if(window == null) {
			this.StepEnd();
			return;
		}

		// This always targets the first child of the level item list. If that child is not a hero
		// item node, the cast yields null and the step ends.
		GObject firstBindNode = window.MainNode.m_heroFeatureNode.m_levelNode.m_itemListNode.GetChildAt(0);
		Desc_EduHeroMonster.UI_HeroItemNode node = firstBindNode as Desc_EduHeroMonster.UI_HeroItemNode;
		if(node == null) {
			this.StepEnd();
			return;
		}

		// The guide layer is set to Block before the gesture is placed. Here the whole item node,
		// not just its icon, is passed as the second gesture argument.
		GlobalController.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Block);
		GObject btn = node.m_icon;
		this.SetGestures(btn, node, null);

        this.MainView = window;
		GList glist = window.MainNode.m_heroFeatureNode.m_levelNode.m_itemListNode;
		if(this.CheckListHadScrollPane(glist) ) {
			glist.scrollPane.touchEffect = false;
		}

		this._canTouchEvent = true;
	}

	/// <summary>
	/// Restores scrolling on the same list that ShowTextEndEvent froze, finding it again through
	/// MainView.
	/// </summary>
	private void RestListTouchEffect() {
		if(this.MainView != null) {
			GList glist = this.MainView.MainNode.m_heroFeatureNode.m_levelNode.m_itemListNode;
			if(this.CheckListHadScrollPane(glist) ) {
				glist.scrollPane.touchEffect = true;
			}
		}
	}

	public override void StepComplete() {
		RestListTouchEffect();
		
		base.StepComplete();
	}

	public override void StepEnd() {
		RestListTouchEffect();
		
		base.StepEnd();
	}
}
