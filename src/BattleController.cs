/*
 * Loads three UI packages when the battle object wakes, unloads the same three when it is
 * destroyed, and turns on multi-touch once it starts.
 */
using UnityEngine;
using FairyGUI;

public class BattleController : MonoBehaviour
{
    void OnDestroy()
    {

        CacheManager.RemovePackage("AttackUI");
        CacheManager.RemovePackage("SensitivityUI");
        CacheManager.RemovePackage("BattleBmfont");
    }
    void Awake()
    {

        CacheManager.AddPackage("AttackUI", null);
        CacheManager.AddPackage("SensitivityUI", null);
        CacheManager.AddPackage("BattleBmfont", null);

    }

    void Start()
    {
        GlobalController.Instance.SetMultiTouchEnabled(true);
    }

    void Update()
    {

	}
}
