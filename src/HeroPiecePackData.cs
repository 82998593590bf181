/*
 * Holds a hero piece pack's id, counts, rarities and an isNew flag.
 */
using UnityEngine;

public class HeroPiecePackData: NSObject
{
    public int packId;
    public int count;
    bool _isNew;
    public string rarity1;
    public string rarity2;
    public int openCount;

    public HeroPiecePackData() : base(){
        
    }

    public bool isNew {
        set { 
            _isNew = value;
            // The flag is saved under a key that includes packId, so set packId before isNew; for
            // example, pack 7 writes heroPiecePackIsNewStatus7.
            var desc = string.Format("heroPiecePackIsNewStatus{0}", this.packId);
            Common.SetBoolToUserDefaults(_isNew, desc);
        }

        get { return _isNew; }
    }
}
