/*
 * Loads the loading-screen packages: the shared description and icon packages, plus one art
 * package chosen from the battle stage type and the current area. RemovePackage unloads the same
 * set, reusing the name that Load picked, so it belongs after Load.
 */
using UnityEngine;
using FairyGUI;
using QuavoLin;
using Desc_Loading;

class LoadingUISource : IUISource {
    private string _resourceName;

    private bool _loaded;

    public LoadingUISource() {
    }

    public string fileName { get; set; }
    public bool loaded {
        get {
            return _loaded;
        }
    }

    public void Load(UILoadCallback callback) {
        CacheManager.AddPackage("Desc_Loading");

        _resourceName = string.Empty;

        AreaData areaData = AreaDataHandler.Instance.GetCurrentAreaData();
        string stageType = BattleDataHandler.Instance.stageType;
        // Space ship dash stages use Loading5, or Loading6 past area 3.
        if (stageType == "spaceShipDash") {
            _resourceName = "Resource_Loading5";
            if (areaData.AreaId > 3) {
                _resourceName = "Resource_Loading6";
            }
        }
        else {
            // Other stages use Loading1 by default; areas 2 and 3 alternate on the parity of the
            // flight-shoot battle count, so area 2 with count 5 gives Loading7, and areas past 3
            // use Loading4.
            int count = BattleDataHandler.Instance.GetFlightShootBattleCount();
            _resourceName = "Resource_Loading1";
            if (areaData.AreaId == 3) {
                int index = count % 2 == 0 ? 3 : 4;
                _resourceName = string.Format("Resource_Loading{0}", index);
            }
            else if (areaData.AreaId == 2) {
                int index = count % 2 == 0 ? 3 : 7;
                _resourceName = string.Format("Resource_Loading{0}", index);
            }
            else if (areaData.AreaId > 3) {
                _resourceName = "Resource_Loading4";
            }
        }

        CacheManager.AddPackage("Resource_Icon");

        if (_resourceName != null) {
            CacheManager.AddPackage(_resourceName);
        }

        _loaded = true;
        callback();
    }

    public void RemovePackage() {
        CacheManager.RemovePackage("Desc_Loading");
        CacheManager.RemovePackage("Resource_Icon");

        if (_resourceName != null) {
            CacheManager.RemovePackage(_resourceName);
        }
    }
}
