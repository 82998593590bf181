/*
 * Builds the 2D physics collision matrix for the unit layers. ignoreLayer() first switches off
 * collision for every pair of layer numbers from UnitLayer.ControlBody up to 27, then walks one
 * array per layer and switches collision back on for each listed partner. Because Physics2D keeps
 * a single flag per pair of layers, a pair enabled from either side collides both ways, so the
 * arrays add up to a union rather than acting as one-sided rules. The arrays are public and
 * writable, but a change only takes effect the next time ignoreLayer() runs.
 */
using System.Linq;
using UnityEngine;

public static class UnitIgnoreLayer
{
    /// <summary>
    /// The blanket disable must run before the re-enabling calls, since running it afterwards would
    /// switch every listed pair off again.
    /// </summary>
    public static void ignoreLayer()
    {
        //已知，所有层次不可碰撞
        for (var from = UnitLayer.ControlBody; (int)from < 28; from++)
        {
            // Both loops step the enum by one, so every integer from ControlBody's value to 27 is
            // visited, named member or not, while layer numbers below that value or from 28 up
            // keep whatever collision settings they already had.
            for (var to = UnitLayer.ControlBody; (int)to < 28; to++)
            {
                Physics2D.IgnoreLayerCollision((int)from, (int)to, true);
            }
        }

        // ControlBody's array is empty and no other array lists it, so it stays out of collision
        // with every layer in the handled range.
        ignoreLayer(UnitLayer.ControlBody, ControlBody);
        ignoreLayer(UnitLayer.Hero, Hero);
        ignoreLayer(UnitLayer.HeroOnlyBoss, HeroOnlyBoss);
        ignoreLayer(UnitLayer.HeroCenter, HeroCenter);
        ignoreLayer(UnitLayer.HeroAsSource, HeroAsSource);
        ignoreLayer(UnitLayer.Boss, Boss);
        ignoreLayer(UnitLayer.Space, Space);
        ignoreLayer(UnitLayer.SpaceOnlyHero, SpaceOnlyHero);
        ignoreLayer(UnitLayer.Item, Item);
        ignoreLayer(UnitLayer.Monster, Monster);
        ignoreLayer(UnitLayer.AttackBullet, AttackBullet);
        ignoreLayer(UnitLayer.AttackBulletIgnoreSpecial, AttackBulletIgnoreSpecial);
        ignoreLayer(UnitLayer.SpecialAttackBullet, SpecialAttackBullet);
        ignoreLayer(UnitLayer.SpecialAttackBulletIgnoreSpecial, SpecialAttackBulletIgnoreSpecial);
        ignoreLayer(UnitLayer.SpecialAttackBulletOnlyBullet, SpecialAttackBulletOnlyBullet);
        ignoreLayer(UnitLayer.DefenseBullet, DefenseBullet);
        ignoreLayer(UnitLayer.DefenseBulletIgnoreSpecial, DefenseBulletIgnoreSpecial);
        ignoreLayer(UnitLayer.SpecialDefenseBullet, SpecialDefenseBullet);
        ignoreLayer(UnitLayer.SpecialDefenseBulletIgnoreSpecial, SpecialDefenseBulletIgnoreSpecial);
        ignoreLayer(UnitLayer.VikingFollowBullet, VikingFollowBullet);
    }

    /// <summary>
    /// Re-enables collision between layer and each entry of ignoreLayers, and an empty array leaves
    /// the layer as the blanket pass set it.
    /// </summary>
    private static void ignoreLayer(UnitLayer layer, UnitLayer[] ignoreLayers)
    {
        foreach (var to in ignoreLayers)
        {
            Physics2D.IgnoreLayerCollision((int)layer, (int)to, false);
        }
    }


    public static UnitLayer[] ControlBody = new UnitLayer[0];

    public static UnitLayer[] Hero =
    {
        UnitLayer.Space,
        UnitLayer.Boss,
        UnitLayer.Item
    };

    //英雄底盘碰撞的东西
    public static UnitLayer[] HeroOnlyBoss =
    {
        UnitLayer.Boss
    };

    public static UnitLayer[] HeroCenter =
    {
        UnitLayer.Boss,
        UnitLayer.DefenseBullet,
        UnitLayer.SpecialDefenseBullet
    };

    public static UnitLayer[] HeroAsSource =
    {
        UnitLayer.Space,
        UnitLayer.Boss,
        UnitLayer.DefenseBullet,
        UnitLayer.SpecialDefenseBullet,
    };

    public static UnitLayer[] Boss =
    {
        UnitLayer.Hero,
        UnitLayer.Space,
        UnitLayer.Monster,
        UnitLayer.AttackBullet,
        UnitLayer.SpecialAttackBullet
    };

    public static UnitLayer[] Space =
    {
        UnitLayer.Hero,
        UnitLayer.Boss,
        UnitLayer.Monster,
        UnitLayer.AttackBullet,
        UnitLayer.SpecialAttackBullet,
        UnitLayer.DefenseBullet,
        UnitLayer.SpecialDefenseBullet
    };

    public static UnitLayer[] SpaceOnlyHero =
    {
        UnitLayer.Hero,
    };

    public static UnitLayer[] Item =
    {
        UnitLayer.Hero,
    };

    public static UnitLayer[] Monster =
    {
        UnitLayer.Boss,
        UnitLayer.Space
    };

    public static UnitLayer[] AttackBullet =
    {
        UnitLayer.Boss,
        UnitLayer.Space,
        UnitLayer.SpecialDefenseBullet
    };
    /// <summary>
    /// SpecialDefenseBullet's array does not list this layer either, so unlike AttackBullet this
    /// layer never collides with SpecialDefenseBullet.
    /// </summary>
    public static UnitLayer[] AttackBulletIgnoreSpecial =
    {
        UnitLayer.Boss,
        UnitLayer.Space
    };

    public static UnitLayer[] SpecialAttackBullet =
    {
        UnitLayer.Boss,
        UnitLayer.Space,
        UnitLayer.DefenseBullet,
        UnitLayer.SpecialDefenseBullet,
    };
    /// <summary>
    /// DefenseBullet's array does not list this layer, yet the pair still collides, because this
    /// array enables it and the flag applies both ways.
    /// </summary>
    public static UnitLayer[] SpecialAttackBulletIgnoreSpecial =
    {
        UnitLayer.Boss,
        UnitLayer.Space,
        UnitLayer.DefenseBullet,
    };
    public static UnitLayer[] SpecialAttackBulletOnlyBullet =
    {
        UnitLayer.Space,
        UnitLayer.DefenseBullet,
        UnitLayer.SpecialDefenseBullet
    };

    public static UnitLayer[] DefenseBullet =
    {
        UnitLayer.Hero,
        UnitLayer.Space,
        UnitLayer.SpecialAttackBullet
    };
    public static UnitLayer[] DefenseBulletIgnoreSpecial =
    {
       
        UnitLayer.Hero,
        UnitLayer.Space
    };

    public static UnitLayer[] SpecialDefenseBullet =
    {
        UnitLayer.Hero,
        UnitLayer.Space,
        UnitLayer.AttackBullet,
        UnitLayer.SpecialAttackBullet
    };
    
    public static UnitLayer[] SpecialDefenseBulletIgnoreSpecial =
    {
        
        UnitLayer.Hero,
        UnitLayer.Space,
        UnitLayer.AttackBullet
    };

    /// <summary>
    /// Lists its own layer, so two objects on VikingFollowBullet collide with each other, and no
    /// other array lists its own layer.
    /// </summary>
    public static UnitLayer[] VikingFollowBullet =
    {        
        UnitLayer.Hero,
        UnitLayer.Space,
        UnitLayer.Monster,
        UnitLayer.AttackBullet,
        UnitLayer.SpecialAttackBullet,
        UnitLayer.VikingFollowBullet
    };
}
