/// <summary>
/// Three loading step states; LoadingStepBegin = 0 is the default value.
/// </summary>
public enum LoadingStepStatus
{
    LoadingStepBegin = 0,   //开始
    LoadingStepWaiting,     //等待完成
    LoadingStepComplete,    //完成
}
