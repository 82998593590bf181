/*
 * Plays the ship upgrade story as a popup made of a list of steps, each either a sequence of Spine
 * clips or story text shown by the main node. UpgradeShipStoryUISource adds the two story
 * packages, and Dispose removes them. A per-frame timer drives a status field: Prepare rewinds to
 * the first step and switches to Run, Run plays the current step, Stay waits for a tap to load the
 * next step, and Over waits for a tap to close, which raises OnUnlockEnd.
 */
using Desc_UpgradeShipStory;
using FairyGUI;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;

internal class UpgradeShipStoryUISource : IUISource
{
    private bool _loaded = false;

    public UpgradeShipStoryUISource()
    {
    }

    public string fileName { get; set; }

    public bool loaded
    {
        get { return this._loaded; }
    }

    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Desc_UpgradeShipStory", null);
        CacheManager.AddPackage("Resource_UpgradeShipStory", null);

        this._loaded = true;
        callback.Invoke();
    }

    public void RemovePackage()
    {
        CacheManager.RemovePackage("Desc_UpgradeShipStory");
        CacheManager.RemovePackage("Resource_UpgradeShipStory");
    }
}

public class UpgradeShipStoryWindow : PopupWindow
{
    private UpgradeShipStoryUISource _uiSource;

    public event UpgradeShipStoryEnd OnUnlockEnd;

    private UI_UpgradeShipStoryMain _mainNode;

    public UI_UpgradeShipStoryMain MainNode
    {
        get { return _mainNode; }
    }

    private List<object> _storyStepList;

    private Dictionary<string, object> _storyConfig;

    private SkeletonAnimation _sa;

    private int _storyIndex;

    private int _animationIndex;

    private float _currentDelay;
    private float _delay;

    private string _type;

    private StoryGuidePopupNodeStatus _status;

    /// <summary>
    /// Setting Status runs the new state's entry action: Prepare sets _storyIndex to 0 and then
    /// sets Run, and Run loads the step at _storyIndex. Stay and Over only record the state.
    /// </summary>
    private StoryGuidePopupNodeStatus Status
    {
        get
        {
            return _status;
        }
        set
        {
            _status = value;
            if (_status == StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusPrepare)
            {
                _storyIndex = 0;

                Status = StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusRun;
            }
            else if (_status == StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusRun)
            {
                UpdateStoryIndex();
            }
            else if (_status == StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusStay)
            {
                //NOOP
            }
            else if (_status == StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusOver)
            {
            }
        }
    }

    public UpgradeShipStoryWindow(List<object> storyStepList)
    {
        this.HadTopUI = false;
        this.BackgroundAlpha = 0;

        _uiSource = new UpgradeShipStoryUISource();

        this.AddUISource(_uiSource);

        _storyStepList = storyStepList;

        this.PackageName = "Desc_UpgradeShipStory";
        this.ResourceName = "UpgradeShipStoryMain";

        this.OnShowPopupTriggerGuide = false;
        this.ClosePopupTriggerGuide = false;
    }

    public override void CloseBtnEvent()
    {
        if (OnUnlockEnd != null)
        {
            OnUnlockEnd();
        }
        base.CloseBtnEvent();
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();

        // Removes the per-frame callback added in OnInit so it stops using _mainNode after
        // disposal.
        FairyGUI.Timers.inst.Remove(this.UpdateAnimation);

        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();

        _mainNode = this.contentPane as UI_UpgradeShipStoryMain;

        // The method group binds to UpdateAnimation(object), the overload that fits the timer
        // callback, and not to the parameterless one that builds a skeleton.
        FairyGUI.Timers.inst.AddUpdate(this.UpdateAnimation);

        _mainNode.m_fullBtn.onClick.Add(this.FullTouchEvent);

        // Set last, because Prepare loads the first step at once and that needs _mainNode already
        // assigned.
        Status = StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusPrepare;
    }

    private void FullTouchEvent()
    {
        _mainNode.TouchBtnEvent();

        if (_status == StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusRun)
        {
            // Skips the current clip, because on the next frame _currentDelay is no longer below
            // _delay. With no clip, _delay is float.MaxValue; MaxValue + 1 rounds to MaxValue,
            // which still passes the check.
            _currentDelay = _delay + 1;
        }
        else if (_status == StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusStay)
        {
            Status = StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusRun;
        }
        else if (_status == StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusOver)
        {
            this.CloseBtnEvent();
        }
    }

    private void UpdateAnimation(object param = null)
    {
        if (_status == StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusRun)
        {
            if (_type == "animation")
            {
                UpdateAnimationRun();
            }
            else
            {
                _mainNode.ProcessUpdateTextRun();

                // A text step closes the window as soon as the main node reports End.
                if (_mainNode.TextStatus == NPCTextStepStatus.End)
                {
                    this.CloseBtnEvent();
                }
            }
        }
    }

    private void UpdateAnimationRun()
    {
        // Unscaled time keeps playback at real-time speed; with timeScale 0.5 and
        // deltaTime 0.01, 0.02 s is added.
        float deltaTime = Time.unscaledDeltaTime;

        _currentDelay += deltaTime;

        if (_currentDelay < _delay)
        {
            return;
        }
        if (UpdateAnimationIndex())
        {
            return;
        }

        // _storyIndex was advanced when the step began, so with 3 steps it is 3 after the last
        // one, which gives Over.
        if (_storyIndex >= _storyStepList.Count)
        {
            Status = StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusOver;
        }
        else
        {
            Status = StoryGuidePopupNodeStatus.StoryGuidePopupNodeStatusStay;
        }
    }

    private bool UpdateAnimationIndex()
    {
        // float.MaxValue keeps Run waiting, so if stepList is empty when a step starts, only a tap
        // moves it on.
        _currentDelay = 0;
        _delay = float.MaxValue;

        List<object> ctrlArray = DictionaryConvert.listValue(_storyConfig, "stepList");

        if (_animationIndex >= ctrlArray.Count)
        {
            return false;
        }
        string animationName = ListConvert.stringValue(ctrlArray, _animationIndex);

        // Plays the clip once on track 0 and waits for its Duration; for example, a 1.5 s clip
        // sets _delay to 1.5.
        Spine.TrackEntry tp = _sa.setAnimationForTrack(0, animationName, false);
        _delay = tp.Animation.Duration;

        _animationIndex++;

        return true;
    }

    private void UpdateStoryIndex()
    {
        _storyConfig = ListConvert.dictionaryValue(_storyStepList, _storyIndex);

        _type = DictionaryConvert.stringValue(_storyConfig, "type");
        if (_type == "animation")
        {
            UpdateAnimation();
        }
        else
        {
            DeleteSkeleton();

            _mainNode.UpdateStoryText(_storyConfig);
        }
    }

    private void UpdateAnimation()
    {
        DeleteSkeleton();

        string spineName = DictionaryConvert.stringValue(_storyConfig, "spineName");
        _sa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph(spineName, 2f);

        _sa.setAnimationForTrack(0, "start", false);
        this.AddChild(_sa.graph);

        // The graph is sized to the full screen and placed at y equal to the screen height, for
        // example y 1334 on a root 1334 high.
        _sa.graph.SetXY(0, GRoot.inst.height);
        _sa.graph.SetSize(GRoot.inst.width, GRoot.inst.height);

        // Advanced before the clips play, so later checks see the index of the next step.
        _storyIndex++;
        _animationIndex = 0;
        UpdateAnimationIndex();
    }

    private void DeleteSkeleton()
    {
        // Does nothing when no skeleton exists.
        if (_sa != null)
        {
            FairyGUIChild.removeFromParent(_sa.graph);
            _sa = null;
        }
    }
}
