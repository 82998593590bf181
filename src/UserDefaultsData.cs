/*
 * Sets up a data handler for the userDefaults table with no relative config URL, and loads config
 * before user data.
 */
using UnityEngine;
using System;
using FairyGUI;
using BestHTTP;
using Random = UnityEngine.Random;
using System.Collections.Generic;

sealed class UserDefaultsData : DataHandler<UserDefaultsData, Dictionary<String, object>> 
{
	public UserDefaultsData()
	{
		_configRelativeURL = null;
		_tableName = "userDefaults";
        LoadConfig();

		ReloadUserData();
	}
}
