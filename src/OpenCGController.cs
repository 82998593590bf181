/*
 * Drives an opening cutscene as two state machines ticked each frame from Update. Step sequences
 * the ship and smoke Spine animations, the two choice buttons, and the save, ignore and explosion
 * outcomes. Status cycles dialogue bubbles through appear, standby and disappear. Each property
 * setter does the entry work for its state, such as resetting timers and starting animations, and
 * may chain straight into another state. Update only counts time and switches state when a limit
 * is reached. Dialogue lines come from four play lists read in Start, and choosing save loads the
 * next scene and reports that the cutscene is finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FairyGUI;
using Spine.Unity;
using DG.Tweening;
using Desc_OpenCG;
using QuavoLin;

public class OpenCGController : MonoBehaviour
{
    UI_OpenCGMain _mainView;

    /// <summary>
    /// _currentTime counts up from zero each time Step enters a timed state. Update advances Step
    /// once it reaches _time, the duration that state set.
    /// </summary>
    float _currentTime = 0;
    float _time = 0;
    /// <summary>
    /// Each remaining timer pairs a limit read from config in Start with a running counter.
    /// _currentTextChangeTime serves both the standby hold and the gap between lines.
    /// </summary>
    float _undoTime = 0;
    float _currentUndoTime = 0;
    float _textChangeTime = 0;
    float _currentTextChangeTime = 0;
    float _textIntervalTime = 0;
    float _ignoreChangeTime = 0;
    float _ignoreUnDoChangeTime = 0;
    float _currentIgnoreUnDoChangeTime = 0;

    /// <summary>
    /// Dialogue line lists for each phase. Each entry is a dictionary read by UpdateDialogueView,
    /// and _textIdex points into the list chosen by _textStatus.
    /// </summary>
    List<object> _startPlayList;
    List<object> _undoPlayList;
    List<object> _savePlayList;
    List<object> _ignorePlayList;
    int _textIdex = 0;
    /// <summary>
    /// _ignoreIndex counts ignore presses since the last reset. It picks both the ignore line and
    /// the save animation.
    /// </summary>
    int _ignoreIndex = 0;
    /// <summary>
    /// True while a bubble is fully shown. The appear and disappear tweens set it when they
    /// complete.
    /// </summary>
    bool _dialogueAppear = false;

    /// <summary>
    /// _skeletonSa plays the ship and _skeletonSa1 plays the smoke overlay.
    /// </summary>
    SkeletonAnimation _skeletonSa;
    SkeletonAnimation _skeletonSa1;
    TextStatus _textStatus;
    DialogueStatus _status;
    OpenCGStep _step;

    /// <summary>
    /// Unity runs Awake before Start, so these packages are registered before Start builds the view
    /// and reads config. OnDestroy removes the same two.
    /// </summary>
    void Awake()
    {
        CacheManager.AddPackage("Desc_OpenCG");
        CacheManager.AddPackage("Resource_OpenCG");
    }

    void Start()
    {
        GlobalController.Instance.SetMultiTouchEnabled(false);
        
        _startPlayList = OpenCGDataHandler.Instance.GetPlayConfig("start");
        _undoPlayList = OpenCGDataHandler.Instance.GetPlayConfig("undo");
        _savePlayList = OpenCGDataHandler.Instance.GetPlayConfig("save");
        _ignorePlayList = OpenCGDataHandler.Instance.GetPlayConfig("ignore");
        // These five durations, in seconds, bound the waits counted in Update and UpdateDialogue.
        _undoTime = OpenCGDataHandler.Instance.GetConfigValue("undoTime").toFloat(0);
        _textChangeTime = OpenCGDataHandler.Instance.GetConfigValue("textChangeTime").toFloat(0);
        _ignoreChangeTime = OpenCGDataHandler.Instance.GetConfigValue("ignoreChangeTime").toFloat(0);
        _ignoreUnDoChangeTime = OpenCGDataHandler.Instance.GetConfigValue("ignoreUnDoChangeTime").toFloat(0);
        _textIntervalTime = OpenCGDataHandler.Instance.GetConfigValue("textIntervalTime").toFloat(0);

        _mainView = (UI_OpenCGMain)this.GetComponent<UIPanel>().ui;
        _mainView.MakeFullScreen();
        _mainView.m_ignoreButton.onClick.Add(this.IgnoreButtonEvent);
        _mainView.m_saveButton.onClick.Add(this.SaveButtonEvent);
        // The buttons start untouchable and the bubble starts at zero scale. PlayButtonInAnimation
        // makes the buttons touchable again only once they have slid in.
        _mainView.m_ignoreButton.touchable = false;
        _mainView.m_saveButton.touchable = false;
        _mainView.m_dialogueNode.scale = new Vector2(0, 0);
        _dialogueAppear = false;

        // The ship's track 0 starts on setup, and the smoke stays hidden until StartPrepare shows
        // it.
        _skeletonSa = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph("OpenCG", 2, _mainView.m_openCGSaNode.m_saNode);
        _skeletonSa.setAnimationForTrack(0, "setup", false, 0);
        _skeletonSa1 = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph("Smoke", 2, _mainView.m_smokeSaNode.m_saNode);
        _skeletonSa1.setAnimationForTrack(0, "smoke3", false, 0);
        _skeletonSa1.visible = false;

        // This must follow the skeleton setup, because entering None touches _skeletonSa1. It also
        // arms a 0.05 second delay before the ship animation.
        this.Step = OpenCGStep.None;

        // When the full-screen scale is not 1, both Spine nodes are scaled and centred on the root
        // using the ship node's size. For example, a 1600-wide root and a 1200-wide scaled node
        // give x = 200.
        float scale = GlobalController.Instance.FullScreenSaScale;
        if (scale != 1)
        {
            _mainView.m_openCGSaNode.scale = new Vector2(scale, scale);
            _mainView.m_smokeSaNode.scale = new Vector2(scale, scale);
            _mainView.m_smokeSaNode.x = (GRoot.inst.width - _mainView.m_openCGSaNode.actualWidth) / 2;
            _mainView.m_smokeSaNode.y  = (GRoot.inst.height - _mainView.m_openCGSaNode.actualHeight) / 2;
            _mainView.m_openCGSaNode.x = (GRoot.inst.width - _mainView.m_openCGSaNode.actualWidth) / 2;
            _mainView.m_openCGSaNode.y  = (GRoot.inst.height - _mainView.m_openCGSaNode.actualHeight) / 2;
        }
    }

    void PlayOpenCGAnimation()
    {
        this.Step = OpenCGStep.None;
    }

    /// <summary>
    /// Dialogue is ticked first, then the step timer. Dividing by Time.timeScale turns the scaled
    /// frame delta back into real seconds, so cutscene timing ignores changes in game speed. The
    /// main path runs None, ShipPlay, StartPrepare, ShowButton, Start, CheckUnDo and then Undo.
    /// </summary>
    void Update()
    {
        this.UpdateDialogue();
        float deltaTime = Time.deltaTime / Time.timeScale;
        _currentTime += deltaTime;

        switch (_step)
        {
            case OpenCGStep.None:
                if (_currentTime >= _time)
                {
                    this.Step = OpenCGStep.ShipPlay;
                }
                break;
            case OpenCGStep.ShipPlay:
                if (_currentTime >= _time)
                {
                    this.Step = OpenCGStep.StartPrepare;
                }
                break;
            case OpenCGStep.StartPrepare:
                if (_currentTime >= _time)
                {
                    this.Step = OpenCGStep.ShowButton;
                }
                break;
            case OpenCGStep.Start:
                if (_currentTime >= _time)
                {
                    this.Step = OpenCGStep.CheckUnDo;
                }
                break;
            case OpenCGStep.ShowButton:
                if (_currentTime >= _time)
                {
                    this.Step = OpenCGStep.Start;
                }
                break;
            // CheckUnDo has its own counter, reset on entry. Once the opening lines have had their
            // time, the idle prompt starts after _undoTime seconds.
            case OpenCGStep.CheckUnDo:
                _currentUndoTime += deltaTime;
                if (_currentUndoTime >= _undoTime)
                {
                    this.Step = OpenCGStep.Undo;
                }
                break;
            // Undo and Ignore have no timer. They leave through a button press or, for Ignore,
            // through the tween that Ignore starts.
            case OpenCGStep.Undo:
                break;
            case OpenCGStep.Save:
                if (_currentTime >= _time)
                {
                    this.Step = OpenCGStep.SaveEnd;
                }
                break;
            case OpenCGStep.Ignore:
                break;
            // After an ignore line, waiting _ignoreUnDoChangeTime returns to the cycling undo
            // prompts.
            case OpenCGStep.CheckUnIgnore:
                _currentIgnoreUnDoChangeTime += deltaTime;
                if (_currentIgnoreUnDoChangeTime >= _ignoreUnDoChangeTime)
                {
                    this.Step = OpenCGStep.Undo;
                }
                break;
            // When the explosion finishes, the cutscene restarts from None, so the whole sequence
            // loops.
            case OpenCGStep.Boom:
                if (_currentTime >= _time)
                {
                    this.Step = OpenCGStep.None;
                }
                break;
        }
    }

    /// <summary>
    /// Only Standby and DisappearEnd are timed here, because Appear and Disappear advance from
    /// tween callbacks. Standby holds a bubble for _textChangeTime, then DisappearEnd waits
    /// _textIntervalTime before the next Appear. Both share _currentTextChangeTime, which the
    /// Status setter zeroes on entry.
    /// </summary>
    void UpdateDialogue()
    {
        float deltaTime = Time.deltaTime / Time.timeScale;
        switch (_status)
        {
            case DialogueStatus.None:
                break;
            case DialogueStatus.Appear:
                break;
            case DialogueStatus.AppearEnd:
                break;
            case DialogueStatus.Standby:
                _currentTextChangeTime += deltaTime;
                if (_currentTextChangeTime >= _textChangeTime)
                {
                    this.Status = DialogueStatus.Disappear;
                }
                break;
            case DialogueStatus.Disappear:
                break;
            case DialogueStatus.DisappearEnd:
                _currentTextChangeTime += deltaTime;
                if (_currentTextChangeTime >= _textIntervalTime)
                {
                    this.Status = DialogueStatus.Appear;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Fills the bubble from one play-list entry. dialogueType selects the controller page and the
    /// placeholder node whose position and pivot the bubble copies. text is a localisation key
    /// written to both labels, and shipAnimation names a looping ship animation or the literal
    /// none. dialogueType and shipAnimation must be present, because Equals is called on them.
    /// </summary>
    void UpdateDialogueView(Dictionary<string, object> config)
    {
        string text = config.stringValue("text", null);
        string dialogueType = config.stringValue("dialogueType", null);
        string shipAnimation = config.stringValue("shipAnimation", null);

        _mainView.m_dialogueNode.m_type.selectedPage = dialogueType;
        _mainView.m_dialogueNode.m_diglogueNode.m_textLabel.text = Common.LocalizedStringForKey(text);
        _mainView.m_dialogueNode.m_diglogueNode2.m_textLabel.text = Common.LocalizedStringForKey(text);

        // Icons sit 62 units inside the top and bottom of the first label node. For example, a
        // node at y 100 with height 300 puts the left icon at 162 and the down icon at 338.
        _mainView.m_dialogueNode.m_leftIconNode.y = _mainView.m_dialogueNode.m_diglogueNode.y + 62;
        _mainView.m_dialogueNode.m_downIcon.y = _mainView.m_dialogueNode.m_diglogueNode.y + _mainView.m_dialogueNode.m_diglogueNode.actualHeight - 62;

        if (dialogueType.Equals("down"))
        {
            _mainView.m_dialogueNode.xy = _mainView.m_dialogueNodeWithDown.xy;
            _mainView.m_dialogueNode.pivot = _mainView.m_dialogueNodeWithDown.pivot;
        }
        else if (dialogueType.Equals("left"))
        {
            _mainView.m_dialogueNode.xy = _mainView.m_dialogueNodeWithLeft.xy;
            _mainView.m_dialogueNode.pivot = _mainView.m_dialogueNodeWithLeft.pivot;
        }
        else if (dialogueType.Equals("ignore"))
        {
            _mainView.m_dialogueNode.xy = _mainView.m_dialogueNodeWithIgnore.xy;
            _mainView.m_dialogueNode.pivot = _mainView.m_dialogueNodeWithIgnore.pivot;
        }

        // The looping ship animation replaces whatever track 0 was playing, including the start2
        // loop.
        if (!shipAnimation.Equals("none"))
        {
            Debug.Log("shipAnimation " + shipAnimation);
            _skeletonSa.setAnimationForTrack(0, shipAnimation, true);
        }
    }

    /// <summary>
    /// Waits textIntervalTime, then grows the bubble from zero. The left type gets a plain 5/30
    /// second scale-up, and other types overshoot to 1.1 and settle back, taking 10/30 seconds in
    /// all. On completion the bubble is marked shown and Status moves to AppearEnd, unless Status
    /// has meanwhile become None (as Boom sets it), so a late tween cannot restart dialogue.
    /// </summary>
    void PlayDialogueAppearAnimation(float textIntervalTime)
    {
        Sequence seq = DOTween.Sequence();
        seq.SetTarget(_mainView);
        _mainView.m_dialogueNode.scale = new Vector2(0, 0);
        if (_mainView.m_dialogueNode.m_type.selectedPage.Equals("left"))
        {
            seq.AppendInterval(textIntervalTime);
            seq.Append(_mainView.m_dialogueNode.TweenScale(new Vector2(1, 1), 5.0f / 30).SetEase(Ease.InOutSine));
            seq.OnComplete(() =>
            {
                _dialogueAppear = true;
                if (this.Status != DialogueStatus.None)
                {
                    this.Status = DialogueStatus.AppearEnd;
                }
            });
        }
        else
        {
            seq.AppendInterval(textIntervalTime);
            seq.Append(_mainView.m_dialogueNode.TweenScale(new Vector2(1.1f, 1.1f), 5.0f / 30).SetEase(Ease.InOutSine)).
                Append(_mainView.m_dialogueNode.TweenScale(new Vector2(1f, 1f), 5.0f / 30).SetEase(Ease.InOutSine));
            seq.OnComplete(() =>
            {
                _dialogueAppear = true;
                if (this.Status != DialogueStatus.None)
                {
                    this.Status = DialogueStatus.AppearEnd;
                }
            });
        }
    }

    /// <summary>
    /// Shrinks the bubble to zero over 5/30 seconds and then moves to DisappearEnd. This is skipped
    /// if Status has become None in the meantime.
    /// </summary>
    void PlayDialogueDisappearAnimation(DialogueAnimationEvent result = null)
    {
        Sequence seq = DOTween.Sequence();
        seq.SetTarget(_mainView);

        _mainView.m_dialogueNode.scale = new Vector2(1, 1);
        seq.Append(_mainView.m_dialogueNode.TweenScale(new Vector2(0,0), 5.0f / 30).SetEase(Ease.InOutSine));
        seq.OnComplete(() =>
        {
            _dialogueAppear = false;
            if (this.Status != DialogueStatus.None)
            {
                this.Status = DialogueStatus.DisappearEnd;
            }
        });
    }

    void PlayDialogueStandbyAnimation()
    {
    }

    /// <summary>
    /// Each button hops to a point 12 units off its resting placeholder, then settles on the
    /// placeholder, taking 10/30 seconds. Each becomes touchable only when its own sequence
    /// completes. ShowButton lasts only 8/30 seconds, so Start begins before the buttons finish.
    /// </summary>
    void PlayButtonInAnimation()
    {
        Sequence ignoreSeq = DOTween.Sequence();
        ignoreSeq.SetTarget(_mainView);
        ignoreSeq.Append(_mainView.m_ignoreButton.TweenMove(new Vector2(_mainView.m_ignoreButton1.x + 12, _mainView.m_ignoreButton1.y), 5.0f / 30).SetEase(Ease.InOutSine))
            .Append(_mainView.m_ignoreButton.TweenMove(_mainView.m_ignoreButton1.xy, 5.0f / 30).SetEase(Ease.InOutSine));
        ignoreSeq.OnComplete(() =>
        {
            _mainView.m_ignoreButton.touchable = true;
        });

        Sequence saveSeq = DOTween.Sequence();
        saveSeq.SetTarget(_mainView);
        saveSeq.Append(_mainView.m_saveButton.TweenMove(new Vector2(_mainView.m_saveButton1.x - 12, _mainView.m_saveButton.y), 5.0f / 30).SetEase(Ease.InOutSine))
            .Append(_mainView.m_saveButton.TweenMove(_mainView.m_saveButton1.xy, 5.0f / 30).SetEase(Ease.InOutSine));
        saveSeq.OnComplete(() =>
        {
            _mainView.m_saveButton.touchable = true;
        });
    }

    /// <summary>
    /// Snaps both buttons to their second placeholder positions at once and re-enables them.
    /// Touchability is left unchanged.
    /// </summary>
    void PlayButtonOutAnimation()
    {
        _mainView.m_saveButton.xy = _mainView.m_saveButton2.xy;
        _mainView.m_ignoreButton.xy = _mainView.m_ignoreButton2.xy;
        _mainView.m_ignoreButton.enabled = true;
        _mainView.m_saveButton.enabled = true;
    }

    /// <summary>
    /// Returns the entry at _textIdex in the list for the current _textStatus. It returns null when
    /// the index has run past the end or _textStatus matches no list, and Appear treats null as the
    /// end of a phase.
    /// </summary>
    Dictionary<string, object> GetStepTextConfig()
    {
        Dictionary<string, object> config = null;
        if (_textStatus == TextStatus.StartText)
        {
            if (_textIdex < _startPlayList.Count)
            {
                config = _startPlayList.dictionaryValue(_textIdex);
            }
        }
        else if (_textStatus == TextStatus.UndoText)
        {
            if (_textIdex < _undoPlayList.Count)
            {
                config = _undoPlayList.dictionaryValue(_textIdex);
            }
        }
        else if (_textStatus == TextStatus.IgnoreText)
        {
            if (_textIdex < _ignorePlayList.Count)
            {
                config = _ignorePlayList.dictionaryValue(_textIdex);
            }
        }
        else if (_textStatus == TextStatus.SaveText)
        {
            if (_textIdex < _savePlayList.Count)
            {
                config = _savePlayList.dictionaryValue(_textIdex);
            }
        }
        return config;
    }

    void IgnoreButtonEvent()
    {
        this.Step = OpenCGStep.Ignore;
        _ignoreIndex++;
    }

    void SaveButtonEvent()
    {
        this.Step = OpenCGStep.Save;
    }

    /// <summary>
    /// Loads the education main scene and reports the finished cutscene through the user data
    /// handler.
    /// </summary>
    void SaveEnd()
    {
        GlobalController.Instance.LoadNewScene((int)SceneManagerName.EduMain);
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "finishOpenCG", true }
        };
        UserDataHandler.Instance.WebFinishOpenCG(parameters);
    }

    /// <summary>
    /// Stops the view's actions, then unregisters the packages Awake added.
    /// </summary>
    void OnDestroy()
    {
        if (_mainView != null)
        {
            _mainView.stopAllActions(false);
        }
        CacheManager.RemovePackage("Desc_OpenCG");
        CacheManager.RemovePackage("Resource_OpenCG");
    }

    /// <summary>
    /// Setting Status runs that state's entry work, and several cases set Status again. One
    /// assignment can therefore chain through several states in the same call.
    /// </summary>
    DialogueStatus Status
    {
        get { return _status; }
        set
        {
            _status = value;
            switch (_status)
            {
                case DialogueStatus.None:
                    break;
                case DialogueStatus.Appear:
                    _currentTextChangeTime = 0;
                    // When no entry is left, the bubble goes to DisappearEnd if it is still shown,
                    // and otherwise dialogue stops at None. For example, with four start lines,
                    // the fifth Appear finds index 4 past the end and, since the bubble is already
                    // gone, ends in None.
                    Dictionary<string, object> config = this.GetStepTextConfig();
                    if (config == null)
                    {
                        this.Status = _dialogueAppear ? DialogueStatus.DisappearEnd : DialogueStatus.None;
                        return;
                    }
                    // A per-line delay before the bubble appears, read from the entry with a
                    // default of 0.
                    float textIntervalTime = config.floatValue("textIntervalTime", 0);
                    this.UpdateDialogueView(config);
                    this.PlayDialogueAppearAnimation(textIntervalTime);
                    break;
                case DialogueStatus.AppearEnd:
                    // Advancing here, once the line is fully shown, means the next Appear fetches
                    // the following entry. Undo lines wrap to 0, so the idle prompt cycles
                    // endlessly.
                    _textIdex++;
                    if (_textStatus == TextStatus.UndoText)
                    {
                        if (_textIdex >= _undoPlayList.Count)
                        {
                            _textIdex = 0;
                        }
                    }
                    this.Status = DialogueStatus.Standby;
                    break;
                case DialogueStatus.Standby:
                    _currentTextChangeTime = 0;
                    if (_textStatus == TextStatus.IgnoreText)
                    {
                        this.PlayDialogueStandbyAnimation();
                    }
                    break;
                case DialogueStatus.Disappear:
                    this.PlayDialogueDisappearAnimation();
                    break;
                case DialogueStatus.DisappearEnd:
                    _currentTextChangeTime = 0;
                    // DisappearEnd forces the bubble hidden and unrotated. Ignore text shows a
                    // single line and stops at None, while other phases wait for UpdateDialogue to
                    // trigger the next Appear.
                    _mainView.m_dialogueNode.scale = new Vector2(0, 0);
                    _mainView.m_dialogueNode.rotation = 0;
                    if (_textStatus == TextStatus.IgnoreText)
                    {
                        this.Status = DialogueStatus.None;
                    }
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Setting Step runs that step's entry work: it zeroes _currentTime, sets how long the step
    /// lasts in _time, starts animations and may chain to another step.
    /// </summary>
    OpenCGStep Step
    {
        get { return _step; }
        set
        {
            _step = value;
            Debug.Log("_step  " + _step);
            switch (_step)
            {
                // Entering None clears the ignore count and hides the smoke, so a loop after Boom
                // starts fresh. Each entry is also reported to statistics.
                case OpenCGStep.None:
                    _ignoreIndex = 0;
                    _currentTime = 0;
                    _time = 0.05f;
                    _skeletonSa1.visible = false;
                    _skeletonSa1.setAnimationForTrack(0, "smoke3", false);
                    Debug.Log("开始间隔时间");
                    DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.StatisticOpenCGSceneStep(StatisticOpenCGScene.OpenCGSceneStep2);
                    break;
                case OpenCGStep.ShipPlay:
                    var startEntry = _skeletonSa.setAnimationForTrack(0, "start1", false);
                    _currentTime = 0;
                    // Timed steps that play a one-shot Spine animation wait exactly that
                    // animation's duration.
                    _time = startEntry.Animation.Duration;
                    Debug.Log("飞船动画");
                    break;
                case OpenCGStep.StartPrepare:
                    _skeletonSa1.setAnimationForTrack(0, "smoke1", true);
                    string startAnimation = "start2";
                    _skeletonSa1.visible = true;
                    _skeletonSa.setAnimationForTrack(0, startAnimation, true);
                    _currentTime = 0;
                    // 70/60 is about 1.17 seconds of start2 and smoke1 looping before the buttons
                    // slide in.
                    _time = 70 / 60f;
                    break;
                case OpenCGStep.Start:
                    Debug.Log("开始说话");
                    _textIdex = 0;
                    _textStatus = TextStatus.StartText;
                    this.Status = DialogueStatus.Appear;
                    _currentTime = 0;
                    // Estimates how long the opening lines take, so that CheckUnDo starts after
                    // them. For example, 4 lines, a 2 s change time and a 0.5 s interval give time
                    // = 2*2 + 0.67 + 3*0.5 = 6.17, so _time = 1.67 + 0.5 + 6.17 = 8.33 seconds.
                    float time = (_startPlayList.Count - 2) * _textChangeTime + (20.0f / 30) + (_startPlayList.Count - 1) * _textIntervalTime;
                    _time = 2 * (25.0f / 30) + 15.0f / 30 + time;
                    break;
                case OpenCGStep.ShowButton:
                    _currentTime = 0;
                    _time = 8.0f / 30;
                    this.PlayButtonInAnimation();
                    DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.StatisticOpenCGSceneStep(StatisticOpenCGScene.OpenCGSceneStep3);
                    break;
                case OpenCGStep.CheckUnDo:
                    _currentUndoTime = 0;
                    break;
                case OpenCGStep.Undo:
                    // The starting undo line comes from toCCRandomIndex applied to the list's last
                    // index. From there, AppearEnd steps and wraps _textIdex through the list.
                    int index = _undoPlayList.Count - 1;
                    _textIdex = index.toCCRandomIndex();
                    _textStatus = TextStatus.UndoText;
                    this.Status = DialogueStatus.Appear;
                    break;
                case OpenCGStep.Save:
                    string saveAnimation = "save1";
                    // The save animation grows with ignore presses: 0 to 2 gives save1, 3 to 6
                    // gives save2, and 7 or more gives save3. For example, four presses give
                    // save2.
                    if (_ignoreIndex >= 0 && _ignoreIndex <= 2)
                    {
                        saveAnimation = "save1";
                    }
                    else if (_ignoreIndex >= 3 && _ignoreIndex <= 6)
                    {
                        saveAnimation = "save2";
                    }
                    else if (_ignoreIndex >= 7)
                    {
                        saveAnimation = "save3";
                    }
                    // Both buttons are disabled during the save. The step ends when the save
                    // animation finishes, which leads to SaveEnd.
                    _mainView.m_ignoreButton.enabled = false;
                    _mainView.m_saveButton.enabled = false;
                    var saveEntry = _skeletonSa.setAnimationForTrack(0, saveAnimation, false);
                    _currentTime = 0;
                    _time = saveEntry.Animation.Duration;
                    _textIdex = 0;
                    _textStatus = TextStatus.SaveText;
                    this.Status = DialogueStatus.Appear;
                    this.PlayButtonOutAnimation();
                    DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.StatisticOpenCGSceneStep(StatisticOpenCGScene.OpenCGSceneStep4);
                    break;
                case OpenCGStep.SaveEnd:
                    this.SaveEnd();
                    DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.StatisticOpenCGSceneStep(StatisticOpenCGScene.OpenCGSceneStep5);
                    break;
                case OpenCGStep.Ignore:
                    // While ignore lines remain, this shows the line for the press and locks both
                    // buttons for _ignoreChangeTime seconds. That tween targets this component
                    // rather than the view. Once the lines run out, the press triggers Boom
                    // instead.
                    if (_ignoreIndex < _ignorePlayList.Count)
                    {
                        _textIdex = _ignoreIndex;
                        _textStatus = TextStatus.IgnoreText;
                        this.Status = DialogueStatus.Appear;
                        _mainView.m_ignoreButton.enabled = false;
                        _mainView.m_saveButton.enabled = false;
                        Sequence seq = DOTween.Sequence();
                        seq.SetTarget(this);
                        seq.AppendInterval(_ignoreChangeTime);
                        seq.OnComplete(() =>
                        {
                            _mainView.m_ignoreButton.enabled = true;
                            _mainView.m_saveButton.enabled = true;
                            this.Step = OpenCGStep.CheckUnIgnore;
                        });
                    }
                    else
                    {
                        this.Step = OpenCGStep.Boom;
                    }
                    break;
                case OpenCGStep.CheckUnIgnore:
                    _currentIgnoreUnDoChangeTime = 0;
                    break;
                // Boom plays the explosion and smoke, clears all dialogue and ignore state, and
                // makes the buttons untouchable. After the boom duration, Update returns to None,
                // and the buttons become touchable again once they slide in at ShowButton.
                case OpenCGStep.Boom:
                    _skeletonSa1.setAnimationForTrack(0, "smoke2", false);
                    var boomEntry = _skeletonSa.setAnimationForTrack(0, "boom", false);
                    _currentTime = 0;
                    _time = boomEntry.Animation.Duration;
                    this.PlayButtonOutAnimation();
                    _mainView.m_ignoreButton.touchable = false;
                    _mainView.m_saveButton.touchable = false;

                    // Status is set to None once the bubble is hidden. Any appear or disappear
                    // tween still running then completes without changing state.
                    _dialogueAppear = false;
                    _ignoreIndex = 0;
                    _textIdex = 0;
                    _mainView.m_dialogueNode.scale = new Vector2(0, 0);
                    _mainView.m_dialogueNode.rotation = 0;
                    this.Status = DialogueStatus.None;
                    _textStatus = TextStatus.None;
                    break;
            }
        }
    }
}
