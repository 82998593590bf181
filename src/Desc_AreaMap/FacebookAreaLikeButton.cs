/*
 * Runs a one-time intro for the area like button. When the button is visible, StartAnimation
 * checks a saved flag and either plays the box and like Spine clips in turn or jumps straight to
 * the looping end clip. The Status setter switches clips and records their durations, and a
 * per-frame UpdateStatus callback moves from box to like to end once each clip's time has passed.
 * Clicks open the like window, but the button stays untouchable until an end state is reached.
 */
namespace Desc_AreaMap
{
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;

public class FacebookAreaLikeButton : UI_FacebookAreaLikeButton
{

/// <summary>
/// User-defaults key recording that the intro has played, so later StartAnimation calls skip to the
/// end state.
/// </summary>
public const string FacebookAreaLikeButtonAnimation = "FacebookAreaLikeButtonAnimation";

private SkeletonAnimation _saNode;

public override void Dispose()
{
		base.Dispose();

		// The per-frame update registered in ConstructFromResource is removed together with the
		// button.
		Timers.inst.Remove (UpdateStatus);
}

public override void ConstructFromResource()
{
		base.ConstructFromResource();
		
		_status = FacebookAreaLikeButtonStatus.None;

		string saName = "eft_ui_168";
		_saNode = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph(saName, 2f, m_facebookLikeSaNode);
		m_facebookLikeSaNode.visible = false;

		// The button starts hidden and untouchable; it is shown elsewhere and becomes touchable
		// only when an end clip is set.
		this.touchable = false;
		this.visible = false;

		onClick.Add (FacebookLikeEvent);

		Timers.inst.AddUpdate (UpdateStatus);
}

private FacebookAreaLikeButtonStatus _status;
private FacebookAreaLikeButtonStatus Status
{
		get
		{
				return _status;
		}
		set
		{
				_status = value;

				// Any state other than None reveals the Spine node, and returning to None does not
				// hide it again.
				if (_status != FacebookAreaLikeButtonStatus.None)
				{
					m_facebookLikeSaNode.visible = true;
				}

				if (_status == FacebookAreaLikeButtonStatus.ShowBox)
				{
						_saNode.clearTracks();

						_currentTime = 0;
						// _time holds the clip length in seconds, which UpdateStatus compares
						// against the elapsed _currentTime.
						_time = _saNode.setAnimationForTrack(0, "ui1", false).Animation.Duration;
				}
				else if (_status == FacebookAreaLikeButtonStatus.ShowLike)
				{
						_saNode.clearTracks();
						
						_currentTime = 0;
						_time = _saNode.setAnimationForTrack(0, "ui2", false).Animation.Duration;
				}
				else if (_status == FacebookAreaLikeButtonStatus.ShowEnd)
				{
						_saNode.clearTracks();
						
						_currentTime = 0;
						_saNode.setAnimationForTrack(0, "ui3", true);
						// Looping end clips reset the state to None at once, so UpdateStatus stops
						// counting, and the button becomes clickable.
						_status = FacebookAreaLikeButtonStatus.None;

						this.touchable = true;
				}
				else if (_status == FacebookAreaLikeButtonStatus.ShowHideBox)
				{
						_saNode.clearTracks();
						
						_currentTime = 0;
						_saNode.setAnimationForTrack(0, "ui4", true);
						_status = FacebookAreaLikeButtonStatus.None;

						this.touchable = true;
				}
		}
}

private float _currentTime;
private float _time;
private void UpdateStatus(object param = null)
{
		if (_status == FacebookAreaLikeButtonStatus.None) { return; }

		// Dividing by timeScale counts time independent of the game's time scale, e.g. a 0.02 s
		// frame at scale 0.5 reports deltaTime 0.01 and still adds 0.02.
		var delta = Time.deltaTime / Time.timeScale;
		_currentTime = _currentTime + delta;

		if (_status == FacebookAreaLikeButtonStatus.ShowBox)
		{
				if (_currentTime >= _time)
				{
						Status = FacebookAreaLikeButtonStatus.ShowLike;
				}
		}
		else if (_status == FacebookAreaLikeButtonStatus.ShowLike)
		{
				if (_currentTime >= _time) { ReloadCloseStatus(); }
		}
}

public void StartAnimation()
{
		if (this.visible == true)
		{
				// The flag is saved before the intro starts, so the box-and-like clips play at
				// most once per saved defaults.
				bool isShow = Common.BoolFromUserDefaults(FacebookAreaLikeButtonAnimation);
				if (isShow == false) 
				{
						Common.SetBoolToUserDefaults(true, FacebookAreaLikeButtonAnimation);
						Status = FacebookAreaLikeButtonStatus.ShowBox;
				}
				else 
				{
						ReloadCloseStatus();
				}
		}
}

private void ReloadCloseStatus()
{
		bool loackStatus = Common.BoolFromUserDefaults("LoackSaveFacebookLikeCloseStatus");
		if (loackStatus == true) 
		{
				Status = FacebookAreaLikeButtonStatus.ShowEnd;
		}
		else
		{
				Status = FacebookAreaLikeButtonStatus.ShowEnd;
		}
}

private void FacebookLikeEvent()
{
		var win = new FacebookLikeMainWindow();
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(win);
}

}
}
