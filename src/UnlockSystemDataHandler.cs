/*
 * Tracks which game systems the player has unlocked, and reads unlock requirements from
 * unlockSystem.json. SetUnlockSystem merges incoming key/value pairs into the user data, queues a
 * one-time explore message when the spaceShipExplore key arrives, and then posts "ReloadData". The
 * product, spaceship-reward, system and gift-pack lookups each resolve an unlockId under the
 * "config" section. They then fetch the matching requirement dictionary from the "unlock" section
 * through GetUnlockConfig(int). GetUnlockString turns such a requirement into a localized
 * description of the ship and part levels, wrapped in a colour tag.
 */
using System;
using System.Collections.Generic;

internal sealed class UnlockSystemDataHandler : DataHandler<UnlockSystemDataHandler, Dictionary<String, Object>> {
	public const string SystemFriendBoss = "friendBoss";
	public const string SystemFriendBossSacrifice = "friendBossSacrifice";
	public const string SystemHonourShop = "honourShop";
	public const string SystemSpaceShipProduce = "spaceShipProduce";
	public const string SystemSpaceShipAttire = "spaceShipAttire";
	public const string SystemFosterageMonster = "fosterageMonster";
	public const string SystemFixItem = "fixItem";
	public const string SystemFriendRequestWindow = "friendRequestWindow";
	public const string SystemAutoExplore = "autoExplore";
	public const string SystemFacebookGift = "facebookGift";
	public const string SystemSpaceShipExplore = "spaceShipExplore";
	public const string SystemFacebookLike = "facebookLike";
	public const string SystemAds = "ads";
	public const string SystemDaily = "dailyReward";

	public UnlockSystemDataHandler() {
		this._configRelativeURL = "unlockSystem.json";
		this._tableName = "unlockSystem";
		this.LoadConfig();
	}

	/// <summary>
	/// Each entry overwrites the stored value for its key, and keys absent from data keep their old
	/// values. "ReloadData" is posted once, after the loop, even when data is empty.
	/// </summary>
	public void SetUnlockSystem(Dictionary<String, Object> data) {
		foreach (var kvp in data) {
			this._userData[kvp.Key] = kvp.Value;
			// The check looks only at the key, not the value. The HasMessageData guard stops
			// repeated calls from queuing a second explore message.
			if (kvp.Key == UnlockSystemDataHandler.SystemSpaceShipExplore
				&& !DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.HasMessageData("areaAnimation", "exploreUnlock")) {
				DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.AddViewMessage("areaAnimation", "exploreUnlock");
			}
		}
		QuavoLin.NotificationCenter.NotificationCenter.Default.Post("ReloadData", null, null, false);
	}

	/// <summary>
	/// A system with no stored entry reads as locked, because the default passed is false.
	/// </summary>
	public bool IsSystemUnlocked(string system) {
		return DictionaryConvert.boolValue<String, Object>(this._userData, system, false);
	}

	/// <summary>
	/// Reads config.products["&lt;productId&gt;"]. A product with no entry returns null. An entry
	/// with no unlockId falls back to 0, and unlock entry "0" is then looked up.
	/// </summary>
	public Dictionary<String, Object> GetProductUnlockConfig(int productId) {
		var productConfigs = DictionaryConvert.dictionaryValue<String, Object>(DictionaryConvert.dictionaryValue<String, Object>(this._config, "config", null), "products", null);
		var config = DictionaryConvert.dictionaryValue<String, Object>(productConfigs, Convert.ToString(productId), null);
		if (config == null)
		{
			return null;
		}
		var unlockId = DictionaryConvert.intValue<String, Object>(config, "unlockId", 0);
		return GetUnlockConfig(unlockId) ;
	}

	/// <summary>
	/// Returns 0 as the fallback when no unlockId is read for this reward.
	/// </summary>
	public int GetSpaceShipRewardUnlockId(int spaceShipRewardId) {
		var rewardConfigs = DictionaryConvert.dictionaryValue<String, Object>(DictionaryConvert.dictionaryValue<String, Object>(this._config, "config", null), "spaceShipReward", null);
		var config = DictionaryConvert.dictionaryValue<String, Object>(rewardConfigs, Convert.ToString(spaceShipRewardId), null);		
		var unlockId = DictionaryConvert.intValue<String, Object>(config, "unlockId", 0);
		return unlockId;
	}


	/// <summary>
	/// Unlike the product lookup, an unlockId of 0 is treated here as "no requirement" and gives
	/// null.
	/// </summary>
	public Dictionary<String, Object> GetSpaceShipRewardUnlockConfig(int spaceShipRewardId) {
		var unlockId = GetSpaceShipRewardUnlockId(spaceShipRewardId);
		if (unlockId == 0)
			return null;
		return GetUnlockConfig(unlockId) ;
	}

	/// <summary>
	/// The system name is a key directly under "config", not a nested section. For example, "ads"
	/// reads config.ads.unlockId.
	/// </summary>
	public Dictionary<String, Object> GetUnlockConfig(string system) {
		var systemConfigs = DictionaryConvert.dictionaryValue<String, Object>(DictionaryConvert.dictionaryValue<String, Object>(this._config, "config", null), system, null);		
		var unlockId = DictionaryConvert.intValue<String, Object>(systemConfigs, "unlockId", 0);
		return GetUnlockConfig(unlockId) ;
	}
	public Dictionary<String, Object> GetGiftPackUnlockConfig(string giftId) {
		var giftConfigs = DictionaryConvert.dictionaryValue<String, Object>(DictionaryConvert.dictionaryValue<String, Object>(this._config, "config", null), "giftPack", null);
		var config = DictionaryConvert.dictionaryValue<String, Object>(giftConfigs, Convert.ToString(giftId), null);
		if (config == null)
		{
			return null;
		}
		var unlockId = DictionaryConvert.intValue<String, Object>(config, "unlockId", 0);
		return GetUnlockConfig(unlockId) ;
	}
	/// <summary>
	/// Unlock entries are keyed by the decimal string of the id, so 12 looks up "12".
	/// </summary>
	public Dictionary<String, Object> GetUnlockConfig(int unlockId) {
		var unlockConfigs = DictionaryConvert.dictionaryValue<String, Object>(this._config, "unlock", null);
		return DictionaryConvert.dictionaryValue<String, Object>(unlockConfigs, Convert.ToString(unlockId), null);
	}

	/// <summary>
	/// color is inserted after '#' in the opening colour tag. singleLine removes the line break
	/// between the ship line and the requirement line. A positive fullLevelPartCount takes
	/// precedence over specifyPartLevel.
	/// </summary>
	public string GetUnlockString(string color, Dictionary<String, Object> unlockConfig, bool singleLine = false) {
		var spaceShipId = DictionaryConvert.intValue<String, Object>(unlockConfig, "spaceShipId", 0);
		var fullLevelParCount = DictionaryConvert.intValue<String, Object>(unlockConfig, "fullLevelPartCount", 0);
		// Entries are sorted ascending by partLevel, with a missing level counting as 0. After the
		// sort the first and last entries hold the lowest and highest levels, and the later
		// equal-level checks compare only those two.
		var specifyPartLevel = ListConvert.copy<Object>(DictionaryConvert.listValue<String, Object>(unlockConfig, "specifyPartLevel", null));
		if(specifyPartLevel != null)
			specifyPartLevel.Sort(delegate(Object x, Object y) {
				var dictionaryX = ObjectConvert.toDictionary(x);
				var dictionaryY = ObjectConvert.toDictionary(y);
				return DictionaryConvert.intValue<String, Object>(dictionaryX, "partLevel", 0).CompareTo(DictionaryConvert.intValue<String, Object>(dictionaryY, "partLevel", 0));
			});

		var stringBuilder = new System.Text.StringBuilder();
		stringBuilder.AppendFormat(Common.LocalizedStringForKey("{0}星飞船"), spaceShipId);
		// The coloured requirement block appears only when there is a full-level count or a
		// specifyPartLevel list. An empty list still opens and closes the tag.
		if (fullLevelParCount > 0 || specifyPartLevel != null) 
		{
			if (singleLine == false)
				stringBuilder.AppendLine();
			stringBuilder.AppendFormat("[color=#{0}]", color);

			if (fullLevelParCount > 0)
				stringBuilder.AppendFormat(string.Format(Common.LocalizedStringForKey("{0}个部件满级"), fullLevelParCount));
			else 
			{
				// The "all parts at one level" wording needs three things: the list length equals
				// the ship's part count, every ship part id appears in the list, and the lowest
				// and highest sorted levels match.
				bool isAllPartSame = false;
				var spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<String, Object>>.Instance.GetSpaceShipDataById(spaceShipId);
				if (specifyPartLevel.Count == spaceShipData.Parts.Count) 
				{					
					var partLevel1 = DictionaryConvert.intValue<String, Object>(ListConvert.dictionaryValue<Object>(specifyPartLevel, 0), "partLevel", 0);
					var partLevel4 = DictionaryConvert.intValue<String, Object>(ListConvert.dictionaryValue<Object>(specifyPartLevel, specifyPartLevel.Count - 1), "partLevel", 0);
					// Because the list is sorted, first == last means every entry has the same
					// level.
					bool isLevelSame = partLevel1 == partLevel4;
					bool isPartSame = true;
					// Stops at the first ship part whose id is not in the list, which marks the
					// set as not matching.
					foreach (var kvp in spaceShipData.Parts)
					{
						var partData = kvp.Value;
						var partSame = false;
						for (int j = 0; j < specifyPartLevel.Count; j++)
						{
							var pd = ListConvert.dictionaryValue<Object>(specifyPartLevel, j);
							var partId = DictionaryConvert.intValue<String, Object>(pd, "partId", 0);
							if (partId == partData.PartId)
							{
								partSame = true;
								break;
							}
						}
						if (partSame == false)
						{
							isPartSame = false;
							break;
						}
					}
					isAllPartSame = isPartSame && isLevelSame;
				}
				if (isAllPartSame)
				{
					var partLevel = DictionaryConvert.intValue<String, Object>(ListConvert.dictionaryValue<Object>(specifyPartLevel, 0), "partLevel", 0);
					stringBuilder.AppendFormat(string.Format(Common.LocalizedStringForKey("所有部件{0}级"), partLevel));
				}
				else 
				{
					// Entries with partId 0 stand for "any part" and are collected separately from
					// the named parts.
					var anyPart = new List<Dictionary<string, object>>();
					for (int i = 0; i < specifyPartLevel.Count; i++)
					{
						var pd = ListConvert.dictionaryValue<Object>(specifyPartLevel, i);
						var partId = DictionaryConvert.intValue<String, Object>(pd, "partId", 0);
						if (partId == 0)
							anyPart.Add(pd);
					}
					if (anyPart.Count > 0)
					{
						var anypartLevel1 = DictionaryConvert.intValue<String, Object>(ListConvert.dictionaryValue<Dictionary<String, Object>>(anyPart, 0), "partLevel", 0);
						var partLevel4 = DictionaryConvert.intValue<String, Object>(ListConvert.dictionaryValue<Dictionary<String, Object>>(anyPart, anyPart.Count - 1), "partLevel", 0);
						// If all any-part entries share a level, one combined phrase is used. For
						// example, three entries at level 4 give count 3 and level 4. Otherwise
						// one phrase is written per entry, in ascending level order.
						if (anypartLevel1 == partLevel4)
						{
							stringBuilder.AppendFormat(string.Format(Common.LocalizedStringForKey("任意{0}个部件{1}级"), anyPart.Count, anypartLevel1));
						}
						else 
						{
							for (int i = 0; i < anyPart.Count; i++)
							{
								var pd = ListConvert.dictionaryValue<Dictionary<String, Object>>(anyPart, i);
								var partLevel = DictionaryConvert.intValue<String, Object>(pd, "partLevel", 0);
								stringBuilder.AppendFormat(string.Format(Common.LocalizedStringForKey("任意部件{0}级"), partLevel));
							}
						}

					}
					// Named parts come after the any-part phrases. The joining key is chosen by
					// index in the whole sorted list, so when an any-part entry sorts first, every
					// named part gets the joining form.
					for (int i = 0; i < specifyPartLevel.Count; i++)
					{
						var pd = ListConvert.dictionaryValue<Object>(specifyPartLevel, i);
						var partId = DictionaryConvert.intValue<String, Object>(pd, "partId", 0);
						var partLevel = DictionaryConvert.intValue<String, Object>(pd, "partLevel", 0);
						if (partId != 0)
						{
							var part = spaceShipData.GetPartData(partId);
							var tmpPartLevel = string.Format(Common.LocalizedStringForKey("Lv.{0}"), partLevel);
							if (i == 0)
								stringBuilder.AppendFormat(Common.LocalizedStringForKey("{0}{1}"), tmpPartLevel, Common.LocalizedStringForKey(part.Name));
							else
								stringBuilder.AppendFormat(Common.LocalizedStringForKey("和{0}{1}"), tmpPartLevel, Common.LocalizedStringForKey(part.Name));
						}
					}
				}
			}

			// Closes the colour tag that was opened before the requirement text.
			stringBuilder.Append("[/color]");
		}
			
		return stringBuilder.ToString();
	}
}
