/*
 * Shows a fuel gauge whose length grows with fuel capacity and whose fill follows percent.
 * initFuel sets the type, which picks the icon, then the capacity, which sets the length and the
 * red threshold, then the starting fill. Each percent write picks Yellow, Red or Clear status. The
 * status setter swaps textures, runs the red flashing and a Spine warning effect, and plays a
 * burst when the gauge empties. animePercent alone moves the fill, so it can be tweened apart from
 * the status.
 */
using FairyGUI;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;

namespace AttackUI{
    public class FuelNode:UI_FuelNode,IAttackUI
    {
        private SkeletonAnimation _effectSa;

        /// <summary>
        /// Fraction below which the gauge turns red. It is set to 5 / fuel, which is 5 units of
        /// fuel at any capacity.
        /// </summary>
        private float _changePercent;
        private float _fuel;
        private FuelNodeStatus _status;
        private float _percent;
        private float _animePercent;
        private string _fuelNodeTypeString;
        private FuelNodeType _type;

        public FuelNode(){}

        private float fuel{
            get{
                return _fuel;
            }
            set{
                _fuel = value;

                // Capacity 45 to 450 maps linearly to a length of 700 to 1334. For example, fuel
                // 247.5 gives progress 0.5 and width 1334 * (0.475 * 0.5 + 0.525) ≈ 1017. Values
                // outside the range are not clamped.
                float maxWidth = 1334f;
                float minWidth = 700f;
                float bili = minWidth / maxWidth;

                float maxProgress = 450f;
                float minProgress = 45f;

                float progress = (value - minProgress) / (maxProgress - minProgress);
                float width = maxWidth * ((1f - bili) * progress + bili);

                // The frame, background and light layers get different margins from the same
                // width, and each right cap is placed at the end of its middle piece.
                m_nodeMid.width = width + 47f;
                m_nodeRight.position = new Vector3(m_nodeMid.position.x + m_nodeMid.width * 1f,m_nodeRight.position.y);

                m_bgMid.width = width - 2f;
                m_bgRight.position = new Vector3(m_bgMid.position.x + m_bgMid.width * 1f,m_bgRight.position.y);

                m_lightBgMid.width = width - 7f;
                m_lightBgRight.position = new Vector3(m_lightBgMid.position.x + m_lightBgMid.width * 1f,m_lightBgRight.position.y);

                _changePercent = 5f / _fuel;

                // Resetting to full also sets status and animePercent through the percent setter.
                percent = 1f;
            }
        }

        private FuelNodeStatus status{
            get{
                return _status;
            }
            set{
                if(_status == value){
                    return;
                }
                // Leaving Red stops the flash and restores white. The warning effect is removed at
                // once unless the new status is Clear, whose branch plays the effect's closing
                // animation instead.
                if(_status == FuelNodeStatus.Red){
                    m_nodeMid.stopActionByTag(CommonDefine.Animate);
                    m_nodeMid.color = Color.white;
                    if(value != FuelNodeStatus.Clear && _effectSa != null){
                        _effectSa.graph.removeFromParent();
                        _effectSa = null;
                    }
                }
                _status = value;
                string fuelNodeTypeStr = _fuelNodeTypeString;
                string fuelLevelStr = null;
                if(_status == FuelNodeStatus.Yellow){
                    fuelLevelStr = "Yellow";
                    fuelNodeTypeStr = "Hero";
                }else if(_status == FuelNodeStatus.Red){
                    fuelLevelStr = "Red";
                    fuelNodeTypeStr = "Hero";

                    // The flash loops forever, switching the middle to a tint and back every 1/6
                    // s, which is one cycle per 1/3 s.
                    Sequence sequence = DOTween.Sequence();
                    sequence.target = m_nodeMid;
                    sequence.id = CommonDefine.Animate;
                    sequence.AppendInterval(0.16666667f);
                    GImage gImage = m_nodeMid;
                    sequence.AppendCallback(delegate(){
                        gImage.color = new Color(1f,0.6470588f,1f);
                    });
                    sequence.AppendInterval(0.16666667f);
                    sequence.AppendCallback(delegate(){
                        gImage.color = Color.white;
                    });
                    sequence.SetLoops(-1);

                    // A full-screen warning effect placed at the parent's bottom-left, playing
                    // uibg1 then uibg2. It is kept in _effectSa so a later status change can
                    // remove it.
                    SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_1");
                    parent.AddChild(sa.graph);
                    sa.graph.position = new Vector2(0f,GRoot.inst.height);
                    sa.runSeriesAnimation(new string[]{"uibg1","uibg2"});
                    sa.graph.scale = new Vector2(2f,2f);

                    _effectSa = sa;
                }else if(_status == FuelNodeStatus.Clear){
                    fuelLevelStr = "Red";
                    fuelNodeTypeStr = "Hero";

                    // A burst played once at the icon and removed after its ui2 animation.
                    SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_1");
                    AddChild(sa.graph);
                    sa.graph.scale = new Vector2(2f,2f);
                    sa.graph.sortingOrder = 1;
                    sa.graph.position = m_icon.position;
                    sa.runRemoveActionByAnimationWithGraph("ui2");

                    if(_effectSa != null){
                        _effectSa.runRemoveActionByAnimationWithGraph("uibg3");
                        _effectSa = null;
                    }
                }
                // Both caps use the Fuel1 texture and the middle uses Fuel2, in the chosen colour.
                m_nodeLeft.texture = UIPackage.GetItemAsset("AttackUI",fuelNodeTypeStr + "Fuel1" + fuelLevelStr) as NTexture;
                m_nodeMid.texture = UIPackage.GetItemAsset("AttackUI",fuelNodeTypeStr + "Fuel2" + fuelLevelStr) as NTexture;
                m_nodeRight.texture = UIPackage.GetItemAsset("AttackUI",fuelNodeTypeStr + "Fuel1" + fuelLevelStr) as NTexture;
            }
        }

        public float percent{
            set{
                // With fuel 100 the threshold is 0.05, so 0 gives Clear, 0.03 gives Red and 0.5
                // gives Yellow. A status write that matches the current status returns early.
                _percent = Mathf.Clamp01(value);
                if(FloatConvert.isZero(_percent)){
                    status = FuelNodeStatus.Clear;
                }else if(_percent < _changePercent){
                    status = FuelNodeStatus.Red;
                }else{
                    status = FuelNodeStatus.Yellow;
                }
                animePercent = _percent;
            }
            get{
                return _percent;
            }
        }

        public float animePercent{
            get{
                return _animePercent;
            }
            set{
                _animePercent = value;
                m_nodeMid.scaleX = _animePercent;
                // The right cap follows the scaled end. With the middle at x 20, width 1000 and
                // fill 0.4, the cap goes to x 420.
                m_nodeRight.position = new Vector3(m_nodeMid.position.x + m_nodeMid.width * _animePercent,m_nodeRight.position.y);
            }
        }

        private FuelNodeType type{
            set{
                if(value == _type){
                    return;
                }
                _type = value;
                if(_type == FuelNodeType.Ship){
                    _fuelNodeTypeString = "Ship";
                    m_icon.texture = UIPackage.GetItemAsset("AttackUI","FuelShipIcon") as NTexture;
                }else if(_type == FuelNodeType.Hero){
                    _fuelNodeTypeString = "Hero";
                    m_icon.texture = UIPackage.GetItemAsset("Resource_Base","FuelIcon") as NTexture;
                }else if(_type == FuelNodeType.Reward){
                    _fuelNodeTypeString = "Reward";
                    m_icon.texture = UIPackage.GetItemAsset("AttackUI","FuelRewardIcon") as NTexture;
                }
            }
        }

        /// <summary>
        /// animePercent is written after fuel because the fuel setter resets it to 1 through
        /// percent. In the other order the given value would be lost.
        /// </summary>
        public void initFuel(FuelNodeType type,float fuel,float animePercent = 1f){
            this.type = type;
            this.fuel = fuel;
            this.animePercent = animePercent;
        }

        public void updatePercent(FuelNodeType type,float percent){
            // Updates for another gauge type are ignored.
            if(type != _type){
                return;
            }
            this.percent = percent;
        }

        /// <summary>
        /// Waits 1/6 s, then tweens the fill to full over 1/6 s, ignoring Unity's time scale. The
        /// status does not change.
        /// </summary>
        public void runFullAnimeAction(){
            Sequence sequence = DOTween.Sequence();
            sequence.target = this;
            sequence.AppendInterval(0.16666667f);
            sequence.Append(DOTween.To(() => animePercent,x => animePercent = x,1f,0.16666667f).SetUpdate(true).SetTarget(this));
        }

        /// <summary>
        /// Each light piece loops fading to 0, 1, 0.5 and 1 in 1/6 s steps, one cycle per 2/3 s,
        /// until stopLightAnimate.
        /// </summary>
        public void startLightAnimate(){
            m_lightBgLeft.visible = true;
            m_lightBgMid.visible = true;
            m_lightBgRight.visible = true;

            Sequence sequence = DOTween.Sequence();
            sequence.target = m_lightBgLeft;
            sequence.Append(m_lightBgLeft.TweenFade(0f,0.16666667f));
            sequence.Append(m_lightBgLeft.TweenFade(1f,0.16666667f));
            sequence.Append(m_lightBgLeft.TweenFade(0.5f,0.16666667f));
            sequence.Append(m_lightBgLeft.TweenFade(1f,0.16666667f));
            sequence.SetLoops(-1);

            sequence = DOTween.Sequence();
            sequence.target = m_lightBgMid;
            sequence.Append(m_lightBgMid.TweenFade(0f,0.16666667f));
            sequence.Append(m_lightBgMid.TweenFade(1f,0.16666667f));
            sequence.Append(m_lightBgMid.TweenFade(0.5f,0.16666667f));
            sequence.Append(m_lightBgMid.TweenFade(1f,0.16666667f));
            sequence.SetLoops(-1);

            sequence = DOTween.Sequence();
            sequence.target = m_lightBgRight;
            sequence.Append(m_lightBgRight.TweenFade(0f,0.16666667f));
            sequence.Append(m_lightBgRight.TweenFade(1f,0.16666667f));
            sequence.Append(m_lightBgRight.TweenFade(0.5f,0.16666667f));
            sequence.Append(m_lightBgRight.TweenFade(1f,0.16666667f));
            sequence.SetLoops(-1);
        }

        public void stopLightAnimate(){
            m_lightBgLeft.visible = false;
            m_lightBgMid.visible = false;
            m_lightBgRight.visible = false;

            m_lightBgLeft.stopAllActions();
            m_lightBgMid.stopAllActions();
            m_lightBgRight.stopAllActions();
        }

        public void initUI(){}

        /// <summary>
        /// Stops the light loops, the red flash on the middle and this node's own actions. A
        /// warning effect held in _effectSa is not removed here.
        /// </summary>
        public void cleanUI(){
            stopLightAnimate();
            m_nodeMid.stopAllActions();
            this.stopAllActions();
        }

        public void battleBegin(){

        }

        public void update(float dt){

        }
    }
}
