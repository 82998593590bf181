/*
 * Shows a confirm dialog for notification registration with optional text and optional OK and
 * cancel callbacks. The UI source loads the two packages synchronously when the window asks, and
 * Dispose removes them after the base window is disposed. Either button first closes the window
 * and then runs its own callback, at most once.
 */
using FairyGUI;
using Desc_RegisterNotification;
using UnityEngine;
using QuavoLin;

/// <summary>
/// Load adds both packages, marks the source loaded and calls the callback before returning;
/// RemovePackage drops the same two.
/// </summary>
internal class RegisterNotificationUISource : IUISource
{
    private bool _loaded;

    public RegisterNotificationUISource()
    {

    }

    public string fileName { get; set; }
    
    public bool loaded
    {
        get { return _loaded; }
    }

    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Resource_RegisterNotification");
        CacheManager.AddPackage("Desc_RegisterNotification");

        _loaded = true;
        callback();
    }

    public void RemovePackage()
    {
        CacheManager.RemovePackage("Resource_RegisterNotification");
        CacheManager.RemovePackage("Desc_RegisterNotification");
    }
}

public class RegisterNotificationMainWindow : PopupWindow
{
    //--------------------VARIABLES-------------------------
    private RegisterNotificationUISource _uiSource;
    private UI_RegisterNotificationMainNode _mainNode;
    private UI_RegisterNode _node;
    private string _content;

    public event RegisterNotificationOkEvent _okEvent;
    
    public event RegisterNotificationCancelEvent _cancelEvent;

    /// <summary>
    /// Both callbacks may be null, in which case the buttons only close the window.
    /// </summary>
    public RegisterNotificationMainWindow(string content, 
                                          RegisterNotificationOkEvent okEvent = null, 
                                          RegisterNotificationCancelEvent cancelEvent = null)
    {
        _uiSource = new RegisterNotificationUISource();
        this.AddUISource(_uiSource);

        this.PackageName = "Desc_RegisterNotification";
        this.ResourceName = "RegisterNotificationMainNode";
        this.HadTopUI = false;
        this.HadGaussianBlur = true;

        _content = content;
        _okEvent = okEvent;
        _cancelEvent = cancelEvent;
    }
    
    #region Disposable
    public override void Dispose()
    {
        base.Dispose();
        
        _uiSource.RemovePackage();
    }
    #endregion
    
    #region PopupWindow
    protected override void OnInit()
    {
        base.OnInit();
        
        _mainNode = this.contentPane as UI_RegisterNotificationMainNode;
        _node = _mainNode.m_node;

        _node.m_okButton.onClick.Add(OkEvent);
        _node.m_cancelButton.onClick.Add(CancelEvent);
        
        // A null content leaves the label with the text it already has in the package.
        if (_content != null)
        {
            _node.m_contentLabel.text = _content;
        }
    }
    #endregion

    public Desc_RegisterNotification.UI_RegisterNotificationMainNode MainNode
    {
        get
        {
            return _mainNode;
        } 
    }

    #region Event
    /// <summary>
    /// The callback is cleared after it runs, so a second click cannot invoke it again; the other
    /// button's callback is left untouched.
    /// </summary>
    private void CancelEvent()
    {
        CloseBtnEvent();
        if (_cancelEvent != null)
        {
            _cancelEvent.Invoke();
            _cancelEvent = null;
        }
    }

    private void OkEvent()
    {
        CloseBtnEvent();
        if (_okEvent != null)
        {
            _okEvent.Invoke();
            _okEvent = null;
        }
    }
    #endregion
}
