/// <summary>
/// States of an ad request: initial, requested, succeeded or failed.
/// </summary>
public enum AdsStatus
{
    Init = 0,
    Request,
    Success,
    Failed,
}
