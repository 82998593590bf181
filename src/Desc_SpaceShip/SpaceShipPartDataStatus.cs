namespace Desc_SpaceShip
{
    /// <summary>
    /// State of a ship part as sent in "status"; a part without one is Normal.
    /// </summary>
    public enum SpaceShipPartDataStatus
    {
        Normal = 0,     //正常
        Broken = 1,     //损坏
    }
}
