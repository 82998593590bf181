/*
 * A base FairyGUI window for full-screen popups. OnInit builds the content pane from PackageName
 * and ResourceName, then adds a mask node behind it, an optional top bar, and a full-screen button
 * on top that OnShown hides again. Closing goes through ClosePopupWindow, which either hides this
 * window or asks PopupDataHandler to hide all windows; the overridden hide animation removes and
 * disposes the window at once. Removal from stage leaves any blur painting mode, posts a hide
 * notification keyed by ResourceName and, when CheckPopup is set, runs PopupDataHandler's
 * follow-up popup checks.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using MidaRel;
using QuavoLin.NotificationCenter;
using UnityEngine.SceneManagement;

public class PopupWindow : Window
{
    /// <summary>
    /// Read only in OnInit, so it must be set before the window is initialized.
    /// </summary>
    public bool HadTopUI = true;
    protected Desc_Base.MainTopUI _topView;
    protected GButton _holdBackButton;

    /// <summary>
    /// PackageName and ResourceName must be set before OnInit, which creates the content pane from
    /// them; ResourceName also tags the show and hide notifications and tells windows apart in
    /// GetMyFloorGObject.
    /// </summary>
    public string PackageName;
    public string ResourceName;
    public bool HadGaussianBlur = false;
    /// <summary>
    /// ClosePopupWindow overwrites this, so at removal it holds whatever the last close call asked
    /// for.
    /// </summary>
    public bool CheckPopup = true;
    private bool _getGaussianBlurNow;
    public float BackgroundAlpha = 0.3f;

    /// <summary>
    /// Zero means no painting mode is active; LeaveGaussianBlur only leaves painting mode when this
    /// is nonzero.
    /// </summary>
    private int _enterPaintingModeId;
    private Desc_Base.UI_CommonMaskNode _backgroundNode;
    private GObject _gaussianBlurGObject;

    public Desc_Base.MainTopUI TopView
    {
        get { return _topView; }
    }

    public Desc_Base.UI_CommonMaskNode BackgroundNode
    {
        get { return _backgroundNode; }
    }

    public bool ClosePopupTriggerGuide = true;
    public bool OnShowPopupTriggerGuide = true;
    /// <summary>
    /// Set when a close is requested, so GetMyFloorGObject skips a window that is on its way out.
    /// </summary>
    public bool Closeing = false;

    public override void Dispose()
    {
        // Unregisters this window from NotificationCenter before base disposal tears the window
        // down.
        NotificationCenter.Default.RemoveRegister(this);
        base.Dispose();
    }

    public void OnRemovedFromStageEvent()
    {
        // The blur is released first, so the painting mode on the object beneath ends before the
        // notifications and popup checks run.
        LeaveGaussianBlur();

        if (ClosePopupTriggerGuide)
        {
            NotificationCenter.Default.Post("PopupWindowOnHideNotification", null, ResourceName);
        }

        if (CheckPopup)
        {
            PopupDataHandler.Instance.CheckPopupOption(false);
            PopupDataHandler.Instance.TriggerPopupOption(ClosePopupTriggerGuide);
            PopupDataHandler.Instance.TriggerMapOption();
        }
    }

    //离开高斯模糊静态
    public void LeaveGaussianBlur()
    {
        if (_gaussianBlurGObject != null && _enterPaintingModeId != 0)
        {
            _gaussianBlurGObject.displayObject.LeavePaintingMode(_enterPaintingModeId);
            _enterPaintingModeId = 0;
            _backgroundNode.m_icon.filter = null;
        }

        // Cleared even when no painting mode was entered, so a later blur starts from a fresh
        // lookup.
        _gaussianBlurGObject = null;
    }

    protected override void OnInit()
    {
        base.OnInit();

        Closeing = false;
            
        // Registered once in OnInit, so the handler runs every time the window leaves the stage.
        onRemovedFromStage.Add(OnRemovedFromStageEvent);

        contentPane = UIPackage.CreateObject(PackageName, ResourceName).asCom;
        // The window is made full screen before the mask is sized, because the mask copies the
        // content pane's width and height.
        MakeFullScreen();

        // The close button is optional; a pane without a child named closeButton simply gets no
        // click handler.
        var btnClose = contentPane.GetChild("closeButton");
        if (btnClose != null)
        {
            btnClose.onClick.Add(CloseBtnEvent);
        }

        #region 创建遮罩

        _backgroundNode = UIPackage.CreateObject("Desc_Base", "CommonMaskNode") as Desc_Base.UI_CommonMaskNode;
        // Index 0 draws the mask behind the content pane. The relations keep it matched on resize,
        // and SetSize gives it the starting size.
        AddChildAt(_backgroundNode, 0);
        _backgroundNode.AddRelation(contentPane, RelationType.Width);
        _backgroundNode.AddRelation(contentPane, RelationType.Height);
        _backgroundNode.SetSize(contentPane.width, contentPane.height);
        _backgroundNode.m_background.alpha = BackgroundAlpha;

        #endregion

        if (HadTopUI)
        {
            //顶部UI
            _topView = UIPackage.CreateObject("Desc_Base", "MainTopUI") as Desc_Base.MainTopUI;
            // Added after the content pane, so it draws above it and stays pinned to the pane's
            // top edge.
            AddChild(_topView);
            _topView.AddRelation(contentPane, RelationType.Width);
            _topView.AddRelation(contentPane, RelationType.Top_Top);
            _topView.ReloadUI();
            _topView.ReloadLocation(UIProtocol.ResourceLocationTypeMiddle);
        }

        // Added last, so it covers everything and takes input until OnShown hides it.
        _holdBackButton = UIPackage.CreateObject("Desc_Base", "FullScreenButton") as GButton;

        AddChild(_holdBackButton);
        _holdBackButton.AddRelation(contentPane, RelationType.Width);
        _holdBackButton.AddRelation(contentPane, RelationType.Height);
           
        // This only sets visibility, so changing HadGaussianBlur later needs another call.
        CheckHadGaussianBlur();
    }

    public void CheckHadGaussianBlur()
    {
        //是否显示高斯模糊
        if (HadGaussianBlur)
        {
            _backgroundNode.m_icon.visible = true;
        }
        else
        {
            _backgroundNode.m_icon.visible = false;
        }
    }

    /// <summary>
    /// There is no show animation; the window calls OnShown straight away.
    /// </summary>
    protected override void DoShowAnimation()
    {
        OnShown();
    }

    protected override void DoHideAnimation()
    {
        // Passing true makes the FairyGUI root remove and dispose the window at once instead of
        // animating out.
        CloseAndDispose();
    }

    protected override void OnShown()
    {
        if (OnShowPopupTriggerGuide)
        {
            NotificationCenter.Default.Post("PopupWindowOnShowNotification", null, ResourceName);
        }

        _holdBackButton.visible = false;
    }

    protected override void OnHide()
    {

    }

    public virtual void CloseBtnEvent()
    {
        ClosePopupWindow();
    }

    public virtual void ClosePopupWindow(bool checkPopup = true)
    {
        ClosePopupWindow(false, checkPopup);
    }

    /// <summary>
    /// When cleanStack is true, PopupDataHandler.HideAllWindow takes over and Hide is not called on
    /// this window directly.
    /// </summary>
    public virtual void ClosePopupWindow(bool cleanStack, bool checkPopup = true)
    {
        Closeing = true;

        CheckPopup = checkPopup;
        if (cleanStack)
        {
            PopupDataHandler.Instance.HideAllWindow(); //清栈
        }
        else
        {
            Hide();
        }
    }

    public void CloseAndDispose()
    {
        root.HideWindowImmediately(this, true);
    }

    public void ShowInformation(string content, int fontSize = 50, bool hadBackground = true)
    {
        _ShowInformation(content, fontSize, hadBackground);
    }

    public void ShowInformationDefault(string content, bool hadBackground = true)
    {
        _ShowInformation(content, 50, hadBackground);
    }

    private void _ShowInformation(string content, int fontSize, bool hadBackground)
    {
        var node = UIPackage.CreateObject("Desc_Base", "ShowInformationNode") as Desc_Base.ShowInformationNode;

        node.SetTextTitle(content, fontSize);
        node.m_background.visible = hadBackground;
        // The node starts fully transparent so the first tween can fade it in.
        node.alpha = 0;
        AddChild(node);
        

        // This centres the node horizontally. For example, a pane 1080 wide and a node 400 wide
        // give x = 340; on a pane 1920 high the node starts at y = 960.
        float _posX = ( this.contentPane.actualWidth - node.actualWidth) /2;

        node.xy = new Vector2(_posX, this.contentPane.actualHeight * 0.5f);

        var tweenParms = DOTween.Sequence().SetTarget(this);
        // The node fades in over 0.2s, rises to 40% of the height over 0.5s and waits 0.2s. It
        // then fades out while moving to 30% over 0.5s, 1.4s in all, and is removed and disposed
        // at the end.
        tweenParms.Append(node.TweenFade(1f, 0.2f)).Append(node.TweenMove(new Vector2(_posX, this.contentPane.actualHeight * 0.4f), 0.5f)).AppendInterval(0.2f).Append(node.TweenFade(0f, 0.5f)).Join(node.TweenMove(new Vector2(_posX, this.contentPane.actualHeight * 0.3f), 0.5f)).OnComplete(() =>
        {
            RemoveChild(node, true);
        });
    }

    /// <summary>
    /// 从主场景里面获取一个UI  现在是弹窗底部高斯模糊用
    /// </summary>
    /// <returns></returns>
    private GComponent GetUIMainNode()
    {
        // Returns the UI of the first root GameObject named UIPanel in the active scene. It
        // returns null if there is no such object or it has no UIPanel component.
        Scene scene = SceneManager.GetActiveScene();
        GameObject[] gameObjects = scene.GetRootGameObjects();
        GameObject uiGameObject = null;
        foreach (var go in gameObjects)
        {
            if (go.name.Equals("UIPanel"))
            {
                uiGameObject = go;
                break;
            }
        }

        if (uiGameObject == null)
        {
            return null;
        }
        else
        {
            var uiPanel = uiGameObject.GetComponent<UIPanel>();
            if (uiPanel == null)
            {
                return null;
            }
            else
            {
                return uiPanel.ui;
            }
        }
    }

    /// <summary>
    /// 获得自身层以下的GObject
    /// </summary>
    /// <returns></returns>
    private GObject GetMyFloorGObject()
    {
        // Scans the root's children from the top down and returns the highest popup that has a
        // different ResourceName and is not closing. If none is found it falls back to the main
        // scene UI, which may itself be null.
        int childCount = GRoot.inst.numChildren;
        for (int i = childCount - 1; i >= 0; i--)
        {
            GObject child = GRoot.inst.GetChildAt(i);
            if (child is PopupWindow)
            {
                var window = child as PopupWindow;
                if (!window.ResourceName.Equals(ResourceName) &&!window.Closeing)
                {
                    return child;
                }              
            }

        }

        var uiMainNode = GetUIMainNode();
        if (uiMainNode != null)
        {
            return uiMainNode;
        }

        return null;
    }

    private void UpdateStatus(object param)
    {
        //是否显示高斯模糊
        if (!HadGaussianBlur)
        {
            return;
        }

        // The blur copy runs only while a request is pending, and every link down to the native
        // texture must exist.
        if (!_getGaussianBlurNow)
        {
            return;
        }
            
        if (_gaussianBlurGObject == null)
        {
            return;
        }
        if (_gaussianBlurGObject.displayObject.paintingGraphics == null)
        {
            return;
        }
        if (_gaussianBlurGObject.displayObject.paintingGraphics.texture == null)
        {
            return;
        }
            
        if (_gaussianBlurGObject.displayObject.paintingGraphics.texture.nativeTexture == null)
        {
            return;
        }
            
        Texture nativeTexture = _gaussianBlurGObject.displayObject.paintingGraphics.texture.nativeTexture;
        if (nativeTexture != null)
        {
            // The NTexture covers the whole native texture, and a blur size of 1 softens it in the
            // mask icon.
            Rect rec = new Rect(0, 0, nativeTexture.width, nativeTexture.height);
            _backgroundNode.m_icon.texture = new NTexture(nativeTexture, rec);

            var filter = new GaussianBlurFilter();
            filter.blurSize = 1f;
            _backgroundNode.m_icon.filter = filter;
               
        }
        else
        {
            Debug.Log("高斯模糊背景加载失败");
        }

        // Clearing the flag makes the copy happen once per request rather than on every status
        // update.
        _getGaussianBlurNow = false;
    }

}
