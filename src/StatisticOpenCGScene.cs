/// <summary>
/// Sent as "sceneId" of the open-CG statistic; 0 counts as missing.
/// </summary>
public enum StatisticOpenCGScene
{
    OpenCGSceneStep1 = 1,
    OpenCGSceneStep2 = 2,
    OpenCGSceneStep3 = 3,
    OpenCGSceneStep4 = 4,
    OpenCGSceneStep5 = 5,
}
