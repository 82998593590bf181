/*
 * Exposes a spaceship id and robot index list read from unlock data gathered over ReloadData
 * calls.
 */
using System.Collections.Generic;

public class AreaMapUnlockData
{
	private Dictionary<string, object> _config = new Dictionary<string, object>();

	public int SpaceShipId;

	public List<object> RobotIndexs;

	public void ReloadData(Dictionary<string, object> data)
	{
		if (data == null)
		{
			return;
		}
		// _config is never cleared, so entries from earlier calls stay.
		DictionaryConvert.addEntriesFromDictionary(_config, data);
		SpaceShipId = DictionaryConvert.intValue(_config, "spaceShipId");
		RobotIndexs = DictionaryConvert.listValue(_config, "robotIndex");
	}
}
