/// <summary>
/// Two touch modes of a guide node layer; a new field reads as Normal = 0.
/// </summary>
public enum GuideNodeLayerTouchStatus
{
    Normal = 0,     //可点击
    Block,          //屏蔽点击
}
