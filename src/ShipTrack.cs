/*
 * Holds seven stage keys as static strings, each value spelled exactly like its own field name, so
 * field and key read alike.
 */
using UnityEngine;

public static class ShipTrack
{
    public static string FlyPrepare = "FlyPrepare";
    public static string FlyMove = "FlyMove";
    public static string FlyOver = "FlyOver";
    public static string FlyFloat = "FlyFloat";
    public static string FlyBackPrepare = "FlyBackPrepare";
    public static string FlyBack = "FlyBack";
    public static string FlyBackOver = "FlyBackOver";
}
