using System.Collections.Generic;
using Spine.Unity;
using Desc_Icon;

namespace Desc_SpaceShip
{
    /// <summary>
    /// Name, grade and model of the current ship in the production popup.
    /// </summary>
    public class NewShipInfoNode : UI_NewShipInfoNode
    {
        private SkeletonAnimation _spaceShipSa;

        public void Reload()
        {
            // The old model is destroyed first, so repeated reloads do not stack models.
            if (_spaceShipSa != null)
            {
                UnityEngine.Object.Destroy(_spaceShipSa.gameObject);
                _spaceShipSa = null;
            }

            SpaceShipData spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
            m_titleLabel.text = Common.LocalizedStringForKey(spaceShipData.Name);
            (m_grade as GradeNode).Count = spaceShipData.AreaId;

            string sname = "SpaceShip" + ObjectConvert.toString(spaceShipData.SpaceShipId);
            m_icon.SetScale(2f, 2f);
            _spaceShipSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(sname, 0.5f, m_icon);
            _spaceShipSa.setAnimationForTrack(0, "main_normal_hold", true, 0f);
            m_icon.SetScale(-1.5f, 1.5f);
        }
    }
}
