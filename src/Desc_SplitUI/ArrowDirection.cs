/*
 * Enumerates four arrow directions clockwise, from Top as 0 through Left as 3.
 */
using UnityEngine;

namespace Desc_SplitUI
{
    public enum ArrowDirection
    {
        Top = 0,
        Right = 1,
        Bottom = 2,
        Left = 3,   
    }
}
