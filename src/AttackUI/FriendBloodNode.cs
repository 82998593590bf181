/*
 * Draws a staged friend health bar from split textures. stage picks the filled bar's texture set
 * and, one stage higher, the backing bar's set. percent stretches the filled middle and moves its
 * right cap.
 */
using FairyGUI;
using UnityEngine;

namespace AttackUI{
    public class FriendBloodNode:UI_FriendBloodNode
    {
        private int _stage;
        private float _percent;

        private string[] _bloodIndexes = new string[]{"1","2","3","4","5","6","7"};

        public FriendBloodNode(){
        }

        public int stage{
            set{
                // stage is capped at 7 and must be at least 1 when it changes. Stage 3 gives bar
                // textures ending in 3 and backing textures ending in 4, while stage 7 uses 7 for
                // both.
                int minStage = Mathf.Min(value,_bloodIndexes.Length);
                if(_stage == minStage) {
                    return;
                }
                _stage = minStage;
                string bloodLevelStr = _bloodIndexes[_stage - 1];
                m_barLeft.texture = UIPackage.GetItemAsset("Resource_SplitUI","FriendBloodBg" + bloodLevelStr) as NTexture;
                m_barMid.texture = UIPackage.GetItemAsset("Resource_SplitUI","FriendBloodBar" + bloodLevelStr) as NTexture;
                m_barRight.texture = UIPackage.GetItemAsset("Resource_SplitUI","FriendBloodBg" + bloodLevelStr) as NTexture;

                bloodLevelStr = _bloodIndexes[Mathf.Min(_stage + 1,_bloodIndexes.Length) - 1];
                m_bgLeft.texture = UIPackage.GetItemAsset("Resource_SplitUI","FriendBloodBg" + bloodLevelStr) as NTexture;
                m_bgMid.texture = UIPackage.GetItemAsset("Resource_SplitUI","FriendBloodBar" + bloodLevelStr) as NTexture;
                m_bgRight.texture = UIPackage.GetItemAsset("Resource_SplitUI","FriendBloodBg" + bloodLevelStr) as NTexture;
            }
            get{
                return _stage;
            }
        }

        public float percent{
            set{
                _percent = value;
                m_barMid.scaleX = _percent;
                // With a left cap 10 wide, a middle 200 wide and percent 0.5, the middle scales to
                // half and the right cap moves to x = 110.
                m_barRight.position = new Vector3(m_barLeft.width + m_barMid.width * _percent,m_barRight.position.y);
            }
            get{
                return _percent;
            }
        }
    }
}
