/*
 * Float mass values per unit kind, with BoxBoss and Minion sharing 50.
 */
using UnityEngine;

public static class UnitMass
{
    public static float Unit = 1;
    public static float Boss = 100;
    public static float BoxBoss = 50;
    public static float Minion = 50;
}
