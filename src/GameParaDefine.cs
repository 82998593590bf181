/*
 * Holds mutable static settings: one float interval and several string keys, none of which are
 * read or checked here.
 */
using UnityEngine;

public class GameParaDefine {

 	public static float kEnterBackgroundReloadAppTimeInterval = 10f;
    
	public static string kGameHeroMoveRateX = "heroMoveRateX";
	public static string kGameHeroMoveRateY = "heroMoveRateY";

    public static string kSupercellMagicTTF = "CCYouBlockhead";

	public static string UISpriteManager 	= "UISpriteManager";
	public static string UIExtraManager 	= "UIExtraManager";
	public static string EduMenuUIManager 	= "EduMenuUIManager";
}
