/// <summary>
/// The value is the page index of the AlertStatus controller of Desc_Base/AlertNode.
/// </summary>
public enum AlertWindowStatus
{
    Confirm = 0,    //确认 + 取消
    OkTitle = 1,    //确定
    OnlyOkBtn = 2,  //只有确定按钮
}
