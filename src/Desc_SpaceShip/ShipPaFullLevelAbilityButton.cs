namespace Desc_SpaceShip
{
    /// <summary>
    /// Ability shown in place of the cost button when a part is at its full level. The name is
    /// the ability key ("fuel") and must be set before BattleConfig.
    /// </summary>
    public class ShipPaFullLevelAbilityButton : UI_ShipPaFullLevelAbilityButton
    {
        private object _battleConfig;

        public object BattleConfig
        {
            get { return _battleConfig; }
            set
            {
                _battleConfig = value;
                m_fuelIcon.url = SpaceShipData.GetAbilityUrl(name);
                m_countLabel.text = ObjectConvert.toString(Common.FuelTOIntValue(ObjectConvert.toFloat(_battleConfig)));
            }
        }
    }
}
