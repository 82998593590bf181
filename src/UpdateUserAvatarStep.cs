/// <summary>
/// Avatar update steps, mostly in Check and Do pairs, from None = 0 to HanderCompleteStep = 9.
/// </summary>
public enum UpdateUserAvatarStep
{
    None = 0,
    CheckPlatformUserPictureStep,
    DoPlatformDownUserPictureStep,
    CheckUserPictureUploadStep,
    DoUserPictureUploadStep,
    CheckCanUpdateAvatarStep,
    DoUpdateAvatarStep,
    LoadUserPictureStep,
    RetryLoadUserPictureStep,
    HanderCompleteStep,
}
