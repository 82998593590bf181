/*
 * Three skill keys as static strings in lower camel case.
 */
using UnityEngine;

public static class UnitSkill
{
    public static string FollowAttack = "followAttack";
    public static string PropSkill = "propSkill";
    public static string QualitySkill = "qualitySkill";
}
