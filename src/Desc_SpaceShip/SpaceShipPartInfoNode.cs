/*
 * Shows a popup describing one spaceship part. Assigning PartData fills the icon from the part's
 * first battle-config skill and the text from a per-part localized key, then sizes the node. It
 * also points the arrow up or down by part id, so the popup can sit below or above the tapped
 * icon.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class SpaceShipPartInfoNode : UI_SpaceShipPartInfoNode
    {
        SpaceShipPartData _partData;
        public SpaceShipPartInfoNode()
        {
        }

        public SpaceShipPartData PartData
        {
            set
            {
                _partData = value;
                Reload();
            }
            get
            {
                return _partData;
            }
        }

        void Reload()
        {
            // Only the first key of the current battle config is used as the skill id; when that
            // yields null, the icon is left as it was.
            var dic = _partData.GetCurrentBattleConfig();
            var skillId = ListConvert.stringValue(DictionaryConvert.getKeysList(dic), 0);
            if (skillId != null)
            {
                var skillIconUrl = SpaceShipData.GetAbilityUrl(skillId);
                icon = skillIconUrl;
            }
            text = Common.LocalizedStringForKey(string.Format("Spaceshippart{0}Desc", _partData.PartId), true);

            // Width is kept; height is the taller of title and icon plus 132 of padding.
            SetSize(this.size.x, Mathf.Max(m_title.size.y, m_icon.size.y) + 132 );

            var menu = m_menu as Desc_SplitUI.PopupMenu;
            // Parts below id 4 get an upward arrow anchored on the top edge, the rest a downward
            // arrow on the bottom edge; 210 is the arrow's x in node units.
            if (_partData.PartId < 4)
            {
                menu.Direction = Desc_SplitUI.ArrowDirection.Top;
                menu.AnchorPoint = new Vector2(210, 0);
            }
            else
            {
                menu.Direction = Desc_SplitUI.ArrowDirection.Bottom;
                menu.AnchorPoint = new Vector2(210, this.size.y);
            }

            // Turns the anchor into a normalized pivot used as the anchor point, so setting xy
            // places the arrow tip; e.g. width 420 and anchor (210,0) give pivot (0.5,0).
            SetPivot(menu.AnchorPoint.x / this.size.x, menu.AnchorPoint.y / this.size.y, true);
        }
        public void TriggerBatchingState()
        {
            // Removing first keeps a single per-frame CheckBatchingState registration when this is
            // called repeatedly; the update then runs until Dispose removes it.
            Timers.inst.Remove(CheckBatchingState);
            Timers.inst.AddUpdate(CheckBatchingState);
        }

        void CheckBatchingState(object param = null)
        {
            InvalidateBatchingState();
        }
        public override void Dispose()
        {
            Timers.inst.Remove(CheckBatchingState);
            base.Dispose();
        }

    }


}
