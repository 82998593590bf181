/*
 * Holds at most one ship per battle, built from the BattleInput's ship config and exposed as
 * currentShipData. shipExist is set only when that ship exists and the boss team reports a sprint
 * level group, so battleData's boss team must be ready before reload.
 */
namespace GamePlay
{
    using System;
    using System.Collections.Generic;

    public class ShipTeamData
    {
        public List<ShipData> teamData { get; private set; }

        public BattleData battleData;
        public bool shipExist;
        public string shipSpineKey;
		public int shipId;

		public ShipData currentShipData
        {
            get
            {
                return ((this.teamData.Count <= 0) ? null : this.teamData[0]);
            }
        }
		
		public ShipTeamData()
		{
            this.teamData = new List<ShipData>();
		}
		
		public ShipTeamData( BattleData battleData) : this()
		{
			this.battleData = battleData;
		}
		
		public void reloadWithSource( BattleInput battleInput)
		{
            this.teamData.Clear();
            // Reset first, so a reload without ship config leaves no ship and shipExist false.
            this.shipExist = false;

			Dictionary<string, object> config = battleInput.GetShipData ();
			if( config == null )
				return;
			
			ShipData data = new ShipData( this.battleData, config);
			data.reloadWithSource( config );
			this.teamData.Add(data);
			
			ShipData shipData = this.currentShipData;
			bool isGroupExist = this.battleData.bossTeamData.checkSprintLevelGroupExist();
			this.shipExist = ( shipData != null ) && isGroupExist;

		}
		public void cleanup()
		{
            foreach (ShipData data in this.teamData)
            {
                data.cleanup();
            }
			this.battleData = null;
		}
	}
}
