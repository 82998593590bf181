/*
 * Runs a guide step's NPC dialogue as a status machine over the text entries configured in the
 * step. StepPrepare loads the texts and resets the guide layer, StepProcess starts the sequence,
 * and ProcessUpdateStatus advances it each time it is called, while setting TextStatus fires side
 * effects of its own. Each entry is shown in, typed out character by character, and then waits for
 * a mask touch. A touch either skips the typing or moves to the next entry, playing a show-out
 * animation first when the location changes. After the last entry's show-out the step completes,
 * and subclasses override the virtual events to point gestures at UI targets.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using DG.Tweening;
public class NPCGuideStep : GuideStep
{
    /// <summary>
    /// Raw text entries copied from the step config's textList; each one is read back by index as a
    /// dictionary.
    /// </summary>
    protected List<object> _textList;
    /// <summary>
    /// Index of the entry on screen; it is compared with Count - 1 to detect the last entry.
    /// </summary>
    protected int PlayTextIndex;
    private NPCGuideStepStatus _textStatus;
    /// <summary>
    /// Typing effect for the current entry; it becomes null once typing finishes or is skipped, and
    /// then ProcessUpdateStatus prints nothing more.
    /// </summary>
    private FairyGUI.TypingEffect _typingEffect;
    private float _npcDelayTime;
    private bool _hadTexts;
    public NPCGuideStep()
    {
        // Every instance registers for mask touches, so the handler checks IsGuidingStep to react
        // only for the active step.
        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("TouchGuideLayerMaskNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
        {
            this.TouchGuideLayerMaskEvent();
        });
        this._textList = new List<object>();
        this.TextStatus  = NPCGuideStepStatus.None;
    }

    /// <summary>
    /// Setting the status runs its side effects at once, before ProcessUpdateStatus sees the new
    /// value: ShowText sets the touch status to Normal, ShowTextPrepare starts the NPC animation,
    /// and ShowOutPrepare and ShowTextEnd call their overridable hooks.
    /// </summary>
    public NPCGuideStepStatus TextStatus
    {
        get { return this._textStatus; }
        set
        {
            this._textStatus = value;
            GlobalController.Instance.GuideLog(this.GuideData, "NPCGuideStep setTextStatus " + this._textStatus );
            if(this._textStatus == NPCGuideStepStatus.ShowText)
            {
                GlobalController.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Normal);
            }
            else if (this._textStatus == NPCGuideStepStatus.ShowTextPrepare)
            {
                this.ShowTextPrepareEvent();
            }
            else if(this._textStatus == NPCGuideStepStatus.ShowOutPrepare)
            {
                this.ShowOutPrepareEvent();
            }
            else if (this._textStatus == NPCGuideStepStatus.ShowTextEnd)
            {
                this.ShowTextEndEvent();
            }
        }
    }

    public virtual void InitTexts()
    {
        this._textList.Clear();
        
        List<object> textList = DictionaryConvert.listValue(this.Config, "textList");
        if (textList != null)
        {
            this._textList.AddRange(textList);
        }
        // An empty or missing textList leaves _hadTexts false, and StepProcess then skips the
        // dialogue.
        this._hadTexts = this._textList.Count > 0;
        this.PlayTextIndex = 0;
    }

    public Dictionary<string, object> GetTextData(int index)
    {
        return ListConvert.dictionaryValue(this._textList, index);
    }


    public T GetTopWindow<T>() where T : FairyGUI.Window
    {
        PopupDataHandler handler = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance;
        // The as-cast yields null when the top popup is not a T, and the subclasses end the step
        // on that null.
        return handler.GetTopWindow() as T;
    }

    public Desc_EduMain.UI_EduMainNode GetEduMain()
    {
        return GlobalController.Instance.EduMainNode;
    }

    public override void StepPrepare()
    {
        base.StepPrepare();
        this.InitTexts();

        GlobalController.Instance.ResetGuideLayer();
    }


    public override void StepProcess()
    {
        base.StepProcess();
        // With no texts the status stays None, so updates idle and mask touches are ignored;
        // nothing in this class then completes the step.
        if (this._hadTexts)
        {
            this.TextStatus = NPCGuideStepStatus.ShowInPrepare;
        }
        else
        {
            this.TextStatus = NPCGuideStepStatus.None;
        }

        
    }

    public override void StepEnd()
    {
        // Resetting to None before the base call makes later updates and mask touches inert for
        // this step; StepComplete does the same.
        this.TextStatus = NPCGuideStepStatus.None;
        base.StepEnd();
    }

    public override void StepComplete()
    {
        this.TextStatus = NPCGuideStepStatus.None;
        base.StepComplete();
    }

    /// <summary>
    /// Only ShowInPrepare, ShowIn, ShowText and ShowOut are acted on here; ShowTextPrepare,
    /// ShowTextEnd and ShowOutPrepare wait for an animation callback or a touch to change the
    /// status.
    /// </summary>
    protected override void ProcessUpdateStatus()
    {

        if (this.TextStatus == NPCGuideStepStatus.None)
        {
        }
        else if (this.TextStatus == NPCGuideStepStatus.ShowInPrepare)
        {
            GlobalController.Instance.ResetGuideLayer();
            this.ShowInPrepareEvent();
        }
        else if (this.TextStatus == NPCGuideStepStatus.ShowIn)
        {
            this.ShowInEvent();
        }
        else if (this.TextStatus == NPCGuideStepStatus.ShowTextPrepare)
        {
            //nothing
        }
        else if (this.TextStatus == NPCGuideStepStatus.ShowText)
        {
            if (this._typingEffect != null)
            {
                // Print returns false once every character is out, which ends the typing phase.
                if (this._typingEffect.Print() == false)
                {
                    this.NPCTextAnimationFinish();
                }
            }
        }
        else if (this.TextStatus == NPCGuideStepStatus.ShowTextEnd)
        {
            //nothing
        }
        else if (this.TextStatus == NPCGuideStepStatus.ShowOutPrepare)
        {
            //nothing 这有隐含的功能，会等待一个动画完毕后，开始 切换 text。
        }
        else if (this.TextStatus == NPCGuideStepStatus.ShowOut)
        {
            this.ShowOutEvent();
        }
        

    }

    /// <summary>
    /// Reads the current entry's fields, rewrites the dialog text and subscript, and starts a fresh
    /// typing effect on the dialog's text field; missing booleans default to false and npcDelayTime
    /// to 0.
    /// </summary>
    private void ReloadNpcMainView()
    {
        Dictionary<string, object> textData = this.GetTextData(this.PlayTextIndex);
        bool hadNPC = DictionaryConvert.boolValue(textData, "hadNpc", false);

        string text = DictionaryConvert.stringValue(textData, "text");

        string location = DictionaryConvert.stringValue(textData, "location");

        bool textLeftAlign = DictionaryConvert.boolValue(textData, "textLeftAlign", false);

        bool hadSubscript = DictionaryConvert.boolValue(textData, "hadSubscript", false);

        this._npcDelayTime = DictionaryConvert.floatValue(textData, "npcDelayTime", 0);

        if (GlobalController.Instance.HadGuideLayer())
        {
            GlobalController.Instance.GuideLayer.ReloadNPCDialogText(hadNPC, text, location, textLeftAlign);
            GlobalController.Instance.GuideLayer.HadSubscript = hadSubscript;
            if (this._typingEffect != null)
            {
                this._typingEffect = null;
            }
            Desc_Base.UI_NpcDialogNode dialogNode = GlobalController.Instance.GuideLayer.GetNpcDialogNode();
            this._typingEffect = new FairyGUI.TypingEffect(dialogNode.m_npcText);
            this._typingEffect.Start();
        }
    }

    /// <summary>
    /// 准备显示
    ///  1.重设 npc 资讯
    ///  2.重设npc 动画座标
    /// </summary>
    public virtual void ShowInPrepareEvent()
    {
        this.ReloadNpcMainView();
        this.RestNPCAnimationView();
        // ShowIn is picked up by the next update, which moves on to ShowTextPrepare and so to the
        // NPC animation.
        this.TextStatus = NPCGuideStepStatus.ShowIn;
    }

    public virtual void ShowInEvent()
    {
        this.TextStatus = NPCGuideStepStatus.ShowTextPrepare;
    }

    public virtual void ShowTextPrepareEvent()
    {
        this.PlayNPCAnimation();
    }

    public virtual void ShowOutEvent()
    {
        this.StepComplete();
        this.TextStatus = NPCGuideStepStatus.None;
    }

    public virtual void ShowOutPrepareEvent()
    {

    }

    /// <summary>
    /// A subclass can return false to ignore touches after a text has finished, which holds the
    /// dialogue until something else moves it on.
    /// </summary>
    public virtual bool CanTouchEvent()
    {
        return true;
    }

    public virtual void ShowTextEndEvent()
    {

    }

    /// <summary>
    /// Example: with locations left, left, right, a touch after entry 0 swaps the text in place,
    /// while a touch after entry 1 blocks touches and plays the show-out, whose callback advances
    /// the index. From the touch handler the next entry always exists, because that handler calls
    /// this only while PlayTextIndex &lt; Count - 1.
    /// </summary>
    public virtual void NPCTextTouchFinish()
    {
        int nextIndex = this.PlayTextIndex + 1;
        Dictionary<string, object> nextTextData = this.GetTextData(nextIndex);
        string nextSlotType = DictionaryConvert.stringValue(nextTextData, "location");
        Dictionary<string, object> textData = this.GetTextData(this.PlayTextIndex);
        string currentSlotType = DictionaryConvert.stringValue(textData, "location");
        if (!nextSlotType.Equals(currentSlotType))
        {
            GlobalController.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Block);
            this. PlayShowOutAnimation(currentSlotType, false);
        }
        else
        {
            this.PlayTextIndex = this.PlayTextIndex + 1;
            this.ReloadNpcMainView();
            this.TextStatus = NPCGuideStepStatus.ShowIn;
        }
    }

    public virtual void NPCTextAnimationFinish()
    {
        if (this._typingEffect != null)
        {
            this._typingEffect = null;
        }
        GlobalController.Instance.GuideLayer.UpdateSubscript();
        this.TextStatus = NPCGuideStepStatus.ShowTextEnd;
    }

    /// <summary>
    /// On the last entry the show-out runs with end set to true, so its callback completes the step
    /// through ShowOut instead of advancing.
    /// </summary>
    public virtual void NPCTextFinishAndComplete()
    {
        Dictionary<string, object> textData = this.GetTextData(this.PlayTextIndex);
        string slotType = DictionaryConvert.stringValue(textData, "location");
        this. PlayShowOutAnimation(slotType, true);
    }

    public virtual void NPCTextShowOutAnimationComplete()
    {
        this.TextStatus = NPCGuideStepStatus.ShowOut;
    }

    /// <summary>
    /// A touch during typing cancels it and writes the whole text at once. A touch after typing
    /// moves on, or finishes the dialogue on the last entry (index 2 of 3 entries satisfies index
    /// &gt;= Count - 1), or completes the step directly when there were no texts.
    /// </summary>
    private void TouchGuideLayerMaskEvent()
    {
        GlobalController.Instance.GuideLog(this.GuideData,"TouchGuideLayerMaskEvent 当前状态 TextStatus "+ this._textStatus);
        if(this.TextStatus == NPCGuideStepStatus.None)
        {
            return;
        }
        // Steps that are not currently being guided ignore the shared notification.
        bool isGuiding = this.IsGuidingStep();
        if(isGuiding == false)
        {
            return;
        }
        if(this.TextStatus == NPCGuideStepStatus.ShowText)
        {
            if(this._typingEffect != null)
            {
                this._typingEffect.Cancel();
                Dictionary<string, object> textData = this.GetTextData(this.PlayTextIndex);
                bool hadNPC = DictionaryConvert.boolValue(textData, "hadNpc", false);
                string text = DictionaryConvert.stringValue(textData, "text");
                string location = DictionaryConvert.stringValue(textData, "location");
                bool textLeftAlign = DictionaryConvert.boolValue(textData, "textLeftAlign", false);
                if (GlobalController.Instance.HadGuideLayer())
                {
                    GlobalController.Instance.GuideLayer.ReloadNPCDialogText(hadNPC, text, location, textLeftAlign);
                }
                this.NPCTextAnimationFinish();
            }
        }
        else if(this.TextStatus == NPCGuideStepStatus.ShowTextEnd)
        {
            bool canTouch = this.CanTouchEvent();
            GlobalController.Instance.GuideLog(this.GuideData, "TouchGuideLayerMaskEvent 当前状态  CanTouchEvent " + canTouch);
            if (canTouch)
            {
                if (this._hadTexts)
                {
                    if (this.PlayTextIndex >= this._textList.Count -1)
                    {
                        this.NPCTextFinishAndComplete();
                    }
                    else
                    {
                        this.NPCTextTouchFinish();
                    }
                }
                else
                {
                    this.StepComplete();
                }
            }
        }

    }

    public void RestNPCAnimationView()
    {
        Dictionary<string, object> textData = this.GetTextData(this.PlayTextIndex);
        string slotType = DictionaryConvert.stringValue(textData, "location");

        GlobalController.Instance.GuideLayer.NPCDialogAnimationPrepare(slotType);

    }

    public void PlayNPCAnimation()
    {
        Desc_Base.GuideNodeLayer layer = GlobalController.Instance.GuideLayer;
        Dictionary<string, object> textData = this.GetTextData(this.PlayTextIndex);
        string slotType = DictionaryConvert.stringValue(textData, "location");
        FairyGUI.GObject targetDialog = layer.m_tempNpcNode;
        // Both right variants use the second NPC node; any other location, left included, uses the
        // first.
        if (slotType.Equals( NPCLocation.NPCLocationRight) || slotType.Equals(NPCLocation.NPCLocationRightShort))
        {
            targetDialog = layer.m_tempNpcNode1;
        }
        // A dialog box at x 0 skips the animation and goes straight to typing.
        if(layer.m_npcDialogBoxNode.x == 0f)
        {
            this.TextStatus = NPCGuideStepStatus.ShowText;
            return;
        }
        layer.PlayNPCAnimation(this._npcDelayTime, targetDialog, () => {
            this.TextStatus = NPCGuideStepStatus.ShowText;
        });
    }

    /// <summary>
    /// The animation callback either completes the dialogue (end) or advances the index and
    /// restarts at ShowInPrepare; in both cases it restores normal touches and re-prepares the
    /// animation for the location just left.
    /// </summary>
    public void PlayShowOutAnimation(string location,bool end)
    {
        this.TextStatus = NPCGuideStepStatus.ShowOutPrepare;
       
        Desc_Base.GuideNodeLayer layer = GlobalController.Instance.GuideLayer;
        layer.PlayShowOutAnimation(location, () => {
            if (end)
            {
                this.NPCTextShowOutAnimationComplete();
            }
            else
            {
                this.PlayTextIndex = this.PlayTextIndex + 1;
                this.TextStatus = NPCGuideStepStatus.ShowInPrepare;
            }
            GlobalController.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Normal);

            GlobalController.Instance.GuideLayer.NPCDialogAnimationPrepare(location);

        });
        
    }
    /// <summary>
    /// 设置手势和方框的显示
    /// </summary>
    /// <param name="targetObj"> 真正点击的对象</param>
    /// <param name="areaObj">点击对象范围,是可点击范围</param>
    /// <param name="gesturesTypeString"> 手掌 动画，没设定为null</param>
    public void SetGestures(FairyGUI.GObject targetObj,FairyGUI.GObject areaObj,string gesturesTypeString = null)
    {
        
        // A null argument falls back to the config's gesturesTypeString; hadGestures, hadEffect
        // and notTouch come only from the config and default to false.
        if(gesturesTypeString == null)
        {
            gesturesTypeString = DictionaryConvert.stringValue(this.Config, "gesturesTypeString");
        }
       
        bool hadGestures = DictionaryConvert.boolValue(this.Config, "hadGestures", false);
        bool hadEffect = DictionaryConvert.boolValue(this.Config, "hadEffect", false);
        bool notTouch = DictionaryConvert.boolValue(this.Config, "notTouch", false);
        GlobalController.Instance.GuideLayer.PlayGesturesNode(gesturesTypeString, hadGestures,hadEffect);
        GlobalController.Instance.GuideLayer.PointToTarget(targetObj, areaObj, notTouch);
    }
}
