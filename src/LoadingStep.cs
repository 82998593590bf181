/// <summary>
/// Steps of the loader, in the order they run: LoadController moves to the next value and reads
/// its progress table by the value.
/// </summary>
public enum LoadingStep
{
    StepNone = 0,
    StepGetServerConfig,
    StepOpenLinkWebSocket,
    StepConnectMessageServer,
    StepInitLocalData,
    StepLogin,
    StepCheckPack,
    StepGetRecordList,
    StepGetMyRankInfo,
    StepGetFackbookLikeStatus,
    StepGetMail,
    StepGetSurpriseFriendsList,
    StepGetSurpriseRevengeList,
    StepGetFostering,
    StepGetFosterageSlot,
    StepGetRecommendFriend,
    StepGetFriendSummary,
    StepSkipOpenCG,
    StepSkipGuide,
    StepInitGameScene,
    StepReplaceGameScene,
    StepFinish,
}
