/*
 * Holds string tags for battle scene nodes, from background layers through ground, animation and
 * skeleton nodes to foreground, particle and UI nodes. Each value is its field name with Tag
 * appended, and all values differ, so every field names one node. The fields are static and
 * writable rather than const, so any assignment changes the tag for every later reader.
 */
using UnityEngine;

public static class ShowTag
{
    public static string BattleSpaceBackgroundNode = "BattleSpaceBackgroundNodeTag";
    public static string BattleSpaceBackgroundAnimeNode = "BattleSpaceBackgroundAnimeNodeTag";
    public static string BattleSpaceBackgroundInterNode = "BattleSpaceBackgroundInterNodeTag";
    public static string BackParticleNode = "BackParticleNodeTag";
    public static string BattleBackAnimateNode = "BattleBackAnimateNodeTag";
    public static string BattleBackBossAnimateNode = "BattleBackBossAnimateNodeTag";
    public static string BattleBackSkeletonNode = "BattleBackSkeletonNodeTag";
    public static string BattleSpaceGroundBackNode = "BattleSpaceGroundBackNodeTag";
    public static string BattleSpaceGroundInterNode = "BattleSpaceGroundInterNodeTag";
    public static string BattleSpaceGroundForeNode = "BattleSpaceGroundForeNodeTag";
    public static string BattleInterAnimateNode = "BattleInterAnimateNodeTag";
    public static string BattleForeSkeletonNode = "BattleForeSkeletonNodeTag";
    public static string BattleForeBossAnimateNode = "BattleForeBossAnimateNodeTag";
    public static string BattleForeAnimateNode = "BattleForeAnimateNodeTag";
    public static string BattleSpaceForegroundNode = "BattleSpaceForegroundNodeTag";
    public static string ForeParticleNode = "ForeParticleNodeTag";
    /// <summary>
    /// BattleSpaceBgNode and BattleSpaceBackgroundNode hold different values, so they are separate
    /// keys and one cannot stand in for the other.
    /// </summary>
    public static string BattleSpaceBgNode = "BattleSpaceBgNodeTag";
    public static string BattleSpaceUINode = "BattleSpaceUINodeTag";
}
