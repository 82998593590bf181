/*
 * Creates and removes the optional community unit attached to the boss. It is created once, only
 * when the config carries a community control entry. It is released through the communityUnit
 * setter, which keeps communityExist in sync.
 */
namespace GamePlay {
	public partial class Boss {
		public void createCommunity() {
			// Guards against creating a second community unit.
			if(communityExist) {
				return;
			}
			var communityConfig = DictionaryConvert.dictionaryValue(_config, Lowercase.CommunityControl);
			if(communityConfig != null) {
				communityUnit = new CommunityUnit();
				communityUnit.createNode(this, communityConfig);
			}
		}
		public void removeCommunity() {
			if(communityExist) {
				communityUnit.removeNode();
				communityUnit = null;
			}
		}
	}//class
}//namespace
