/*
 * Holds story-playback flags and the story step lists loaded from upgradeShipStory.json.
 * _popOption is a PlayStoryOption bit set. Add sets flags with OR, Remove clears them with
 * AND-NOT, and the Check methods test whether any of the given bits overlap. GetStoryConfig
 * returns the list stored under a key in the "config" section. When given a ship id, it builds the
 * key from the StoryUpgradeShipId prefix.
 */
using System;
using System.Collections.Generic;

public class UpgradeShipStoryDataHandler : DataHandler<UpgradeShipStoryDataHandler, Dictionary<String, Object>> {
	public const string StoryUpgradeShipRecordShow = "StoryUpgradeShipRecordShow";
	public const string StoryUpgradeShipStep = "StoryUpgradeShipId";
	public const string StoryOpenCGStep = "StoryOpenCG";
	public const string StoryTypeAnimation = "animation";
	public const string StoryTypeText = "text";
	public PlayStoryOption _popOption;

	public UpgradeShipStoryDataHandler() {
		this._configRelativeURL = "upgradeShipStory.json";
		this.LoadConfig();
	}

	public void AddPlayStoryOption (PlayStoryOption popOption) {
		this._popOption |= popOption;
	}

	public void RemovePlayStoryOption (PlayStoryOption popOption) {
		this._popOption &= ~popOption;
	}

	/// <summary>
	/// True if any of the given flags is set, not only when all of them are.
	/// </summary>
	public bool CheckInPlayStoryOption (PlayStoryOption popOption) {
		return (this._popOption & popOption) != 0;
	}

	/// <summary>
	/// True while either the explore animation flag or the unlock-area animation flag is set.
	/// </summary>
	public bool CheckInAreaPlay() {
		return (this._popOption & PlayStoryOption.PlayStoryOptionExploreAnimation) != 0
			|| (this._popOption & PlayStoryOption.PlayStoryOptionUnlockAreaAnimation) != 0;
	}

	public List<Object> GetStoryConfig(int shipId) {
		// For example, ship 3 gives the key "StoryUpgradeShipId3".
		string key = UpgradeShipStoryDataHandler.StoryUpgradeShipStep + shipId;
		var config = DictionaryConvert.dictionaryValue<String, Object>(this._config, "config", null);
		return DictionaryConvert.listValue<String, Object>(config, key, null);
	}
	public List<Object> GetStoryConfig(string key) {
		var config = DictionaryConvert.dictionaryValue<String, Object>(this._config, "config", null);
		return DictionaryConvert.listValue<String, Object>(config, key, null);
	}
}
