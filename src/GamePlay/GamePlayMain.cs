/*
 * At scene start, passes a created UnitNode game object and a created RankHeadNode game object,
 * each with 5, to the director's awakeTrashMan, and only after that awakes BattleScene.
 */
using UnityEngine;
using DG.Tweening;

namespace GamePlay
{
    public class GamePlayMain : MonoBehaviour
    {
        // Use this for initialization
        void Start() 
        {
            SingletonData<Director>.Instance
                .awakeTrashMan(GameObjectCreate.create<UnitNode>(UnitNode.className).gameObject, 5);
            SingletonData<Director>.Instance
                .awakeTrashMan(GameObjectCreate.create<RankHeadNode>("RankHeadNode").gameObject, 5);
            SingletonData<Director>.Instance.awake<BattleScene>();
        }
       }
} // GamePlay
