/*
 * Holds a player's egg record; setting isNew also saves the flag under a key built from eggId, so
 * eggId must be assigned first.
 */
using UnityEngine;

public class MonsterEggData : NSObject
{
    public int eggId;
    public int count; //持有数量
    private bool _isNew;
    public bool isNew
    {
        get { return _isNew; }
        set
        {
            _isNew = value;
            string isNewKey = string.Format("monsterEggIsNewStatus{0}", eggId);
            Common.SetBoolToUserDefaults(_isNew, isNewKey);
        }
    }
    public int grade1;
    public int grade2;

    public int openCount;
}
