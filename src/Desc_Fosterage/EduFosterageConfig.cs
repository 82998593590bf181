
/*
 * Declares a parameterless delegate for fosterage node events.
 */
namespace Desc_Fosterage
{
    public delegate void FosterageNodeEvent();
}
