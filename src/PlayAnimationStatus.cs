/// <summary>
/// Animation states from None = 0 through RewardToPieceHero = 5.
/// </summary>
public enum PlayAnimationStatus
{
    None = 0,
    PlayOpenBox,        //开箱动画
    PlayGet,            //获得动画
    Piece,              //碎片
    PieceToHero,        //碎片合成英雄
    RewardToPieceHero,  //奖励碎片合成英雄
}
