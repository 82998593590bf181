/*
 * Keeps all AnimationActivate behaviour unchanged; it declares no members.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GamePlay
{
    public class TheSingerActivate : AnimationActivate
    {
    }
}
