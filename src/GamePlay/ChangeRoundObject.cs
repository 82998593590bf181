/*
 * Shows a round-number banner built from two Spine animations of one asset plus a text label.
 * initUI must run before the other methods: it builds the hidden banner, with the label on a panel
 * inside the inner animation. startAnime shows the banner and records the outer animation's
 * length. update, called every frame, copies bone transforms onto the inner animation and the
 * panel, and once the elapsed time reaches that length, stopAnime hides the banner and calls
 * onStopCall.
 */
using System;
using FairyGUI;
using Spine.Unity;

namespace GamePlay 
{
	public class ChangeRoundObject
	{
		public BattleNode battleNode;
		/// <summary>
		/// Elapsed time, compared against _delay, the length returned by setAnimation for the outer
		/// animation.
		/// </summary>
		private float _currentDelay;
		private float _delay;
		/// <summary>
		/// Bone of the outer animation whose transform is copied onto the inner animation.
		/// </summary>
		private Spine.Bone _allBone;
		private SkeletonAnimation _bgSa;
		private SkeletonAnimation _sa;
		/// <summary>
		/// Bone of the inner animation whose transform is copied onto the label panel.
		/// </summary>
		private Spine.Bone _bone;
		private CCPanel _panel;
		private GTextField _label;
		public Action onStopCall;

		public ChangeRoundObject()
		{
			return;
		}
		public void initUI()
		{
			BattleScene scene = (BattleScene)this.battleNode.baseScene;
			this._bgSa = scene.cacheMgr.getSkeletonAnimationForKey("eft_ui_176", true);
			scene.addChild(this._bgSa, Floor.TopFloor);
			this._bgSa.position = SingletonData<Director>.Instance.viewCenter;
			// Doubles the banner size on pad devices.
			this._bgSa.scale = SingletonData<EngineUtils>.Instance.IsPad ? 2f : 1f;
			this._allBone = this._bgSa.Skeleton.FindBone("all");
			this._sa = scene.cacheMgr.getSkeletonAnimationForKey("eft_ui_176", false);
			this._bgSa.addChild(this._sa);
			this._bone = this._sa.Skeleton.FindBone("number");
			this._panel = CCPanel.panel();
			this._sa.addChild(this._panel);
			this._label = UIObjectFactory.NewObject("text").asTextField;
			this._label.text = "1";
			this._label.color = new UnityEngine.Color(1f, 0.03529412f, 1f);
			this._panel.ui.AddChild(this._label);
			this._label.textFormat.size = 90;
			this._label.stroke = 1;
			this._label.strokeColor = UnityEngine.Color.black;
			this._bgSa.visible = false;
			return;
		}
		/// <summary>
		/// Removes the outer animation, which parents the rest, and drops the other references and
		/// the stop callback.
		/// </summary>
		public void cleanUI()
		{
			this._bgSa.removeFromParent();
			this._allBone = null;
			this._sa = null;
			this._bone = null;
			this._panel = null;
			this._label = null;
			this.onStopCall = null;
			return;
		}
		public void startAnime(int round)
		{
			this._bgSa.visible = true;
			this._delay = this._bgSa.setAnimation("ui_2", false, 0, 0f);
			this._currentDelay = 0f;
			this._sa.setAnimation("ui_3", true, 0, 0f);
			this._label.text = round.ToString();
			// Centers the label on the panel origin by shifting it by half its size; width 120 and
			// height 90 put it at (-60, -45).
			this._label.position = new UnityEngine.Vector2(this._label.actualWidth*0.5f * -1f, this._label.actualHeight*0.5f * -1f);
			return;
		}
		public void stopAnime()
		{
			this._bgSa.visible = false;
			this._bgSa.clearTracks();
			this._sa.clearTracks();
			// onStopCall must be set here, and cleanUI clears it.
			this.onStopCall();
			return;
		}
		private void updateAnime(float dt)
		{
			this._sa.position = this._allBone.GetSkeletonSpacePosition();
			this._sa.rotation = this._allBone.WorldRotationX;
			this._sa.scaleX = this._allBone.WorldScaleX;
			this._sa.scaleY = this._allBone.WorldScaleY;
			this._panel.position = this._bone.GetSkeletonSpacePosition();
			this._panel.rotation = this._bone.WorldRotationX;
			this._panel.scaleX = this._bone.WorldScaleX;
			this._panel.scaleY = this._bone.WorldScaleY;
			return;
		}
		/// <summary>
		/// Does nothing while the banner is hidden; the banner stops on the first update whose
		/// accumulated time reaches _delay.
		/// </summary>
		public void update(float dt)
		{
			if (this._bgSa.visible == false)
			{
				return;
			}
			this.updateAnime(dt);
			this._currentDelay += dt;
			if (this._currentDelay < this._delay)
			{
				return;
			}
			this.stopAnime();
			return;
		}
	}
}
