using DG.Tweening;
using UnityEngine;

namespace Desc_SpaceShip
{
    /// <summary>
    /// One ship ability with its icon and value. The item's name is the ability key ("fuel") and
    /// must be set before BattleConfig.
    /// </summary>
    public class ShipAbilityItem : UI_ShipAbilityItem
    {
        private object _battleConfig;

        /// <summary>
        /// The ship's value of this ability; setting it shows the icon and the value.
        /// </summary>
        public object BattleConfig
        {
            get { return _battleConfig; }
            set
            {
                _battleConfig = value;
                m_abilityNode.m_abilityIcon.url = SpaceShipData.GetAbilityUrl(name);
                m_countLabel.text = ObjectConvert.toString(Common.FuelTOIntValue(ObjectConvert.toFloat(_battleConfig)));
            }
        }

        /// <summary>
        /// Counts the value up from the value before the upgrade to the current one, shows the
        /// gain, and then runs the callback.
        /// </summary>
        public void PlayUpgradeAnimation(object formerBattleConfig, TweenCallback callback)
        {
            int former = Common.FuelTOIntValue(ObjectConvert.toFloat(formerBattleConfig));
            int current = Common.FuelTOIntValue(ObjectConvert.toFloat(_battleConfig));

            m_upgradeCountLabel.text = string.Format("+{0}", current - former);
            m_upgradeCountLabel.visible = true;
            m_effectIcon.visible = true;
            m_countLabel.text = ObjectConvert.toString(former);

            DOTween.To(() => (float)former, x => m_countLabel.text = ObjectConvert.toString(Mathf.RoundToInt(x)), (float)current, 0.5f)
                .SetTarget(this)
                .OnComplete(() =>
                {
                    m_upgradeCountLabel.visible = false;
                    m_effectIcon.visible = false;
                    if (callback != null)
                    {
                        callback();
                    }
                });
        }
    }
}
