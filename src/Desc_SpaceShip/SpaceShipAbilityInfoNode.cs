namespace Desc_SpaceShip
{
    /// <summary>
    /// Popup with the name and description of one ship ability; Key is the ability key.
    /// </summary>
    public class SpaceShipAbilityInfoNode : UI_SpaceShipAbilityInfoNode
    {
        private string _key;

        public string Key
        {
            get { return _key; }
            set
            {
                _key = value;
                m_title.text = Common.LocalizedStringForKey(_key);
                m_desc.text = Common.LocalizedStringForKey(string.Format("{0}Desc", _key));
            }
        }
    }
}
