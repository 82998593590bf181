public enum FacebookLikeButtonStatus
{
}
