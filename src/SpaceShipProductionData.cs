/*
 * Models timed production of a spaceship. Reload runs whenever SpaceShipId is set: it reads the
 * storage cap, cycle length and base and per-part yields from config, and the current amount and
 * last settle time from saved data. The derived properties compute progress from server time
 * (NTPManger.Instance.time). Reload also reschedules the production notification.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaceShipProductionData {

	private int _spaceShipId;
	private int _maxPartCount;
	private int _storage;
	private int _produceTime;
	private int _basicCount;
	private int _additionCount;
	private string _objectName;
	private int _produceCount;
	private int _everyDayCount;

	private int _current;
	private int _settleTime;

	private int _currentProduceTimes;
	private int _currentProduceCount;

	public SpaceShipProductionData()
	{
	}

	public int SpaceShipId {
		get { return _spaceShipId; }
		set { _spaceShipId = value;

			Reload (); 
		}
	}

	/// <summary>
	/// Reload does not set this, so set it before reading ProduceCount or any property built on it.
	/// </summary>
	public int MaxPartCount {
		get { return _maxPartCount; }
		set { _maxPartCount = value; }
	}

	// 读取缓存的数据，因为需要SpaceShipId来读取
	public int Storage {
		get { return _storage; }
	}

	public int ProduceTime {
		get { return _produceTime; }
	}

	public int BasicCount {
		get { return _basicCount; }
	}

	public int AdditionCount {
		get { return _additionCount; }
	}

	public string ObjectName {
		get { return _objectName; }
	}

	public int ProduceCount {
		get {
			// Example: basicCount 10 with 3 parts and additionCount 2 gives 16 per cycle.
			_produceCount = _basicCount + _maxPartCount * _additionCount;
			return _produceCount;
		}
	}

	public int EveryDayCount {
		get {
			// This is the per-cycle yield times the number of cycles per day. Example: 16 every
			// 3600 seconds gives 16 * 86400 / 3600 = 384.
			return ProduceCount * 3600 * 24 / _produceTime;
		}
	}

	public int Current {
		get { return _current; }
	}

	public int SettleTime {
		get { return _settleTime; }
	}

	public int CurrentProduceTimes {
		get {
			// Integer division counts only completed cycles since the settle time. Example: 7300
			// seconds elapsed with 3600-second cycles gives 2.
			_currentProduceTimes = (NTPManger.Instance.time - SettleTime) / ProduceTime;
			return _currentProduceTimes;
		}
	}

	public int CurrentProduceCount {
		get {
			// The amount is capped at Storage. Example: current 5 plus 2 cycles of 16 is 37, which
			// a storage of 30 limits to 30.
			_currentProduceCount = Mathf.Min (Current + CurrentProduceTimes * ProduceCount, Storage);
			return _currentProduceCount;
		}
	}

	public int FullTime {
		get {
			// Needed cycles are rounded up, then converted to time after the settle time. Example:
			// storage 30, current 5 and yield 16 give ceil(25 / 16) = 2, so the result is settle +
			// 7200.
			return Mathf.CeilToInt ((float)(Storage - Current) / ProduceCount) * ProduceTime + SettleTime;
		}
	}

	public int NextTime 
	{
		get 
		{
			// This is the end time of the cycle in progress.
			return SettleTime + CurrentProduceTimes * ProduceTime + ProduceTime;
		}
	}

	public void Reload()
	{
		Dictionary<string, object> config = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetProductionConfig(SpaceShipId);

        if (config == null)
        {
            return;
        }
        
        _storage = DictionaryConvert.intValue(config, "storage");
        _produceTime = DictionaryConvert.intValue(config, "produceTime");

		_basicCount = DictionaryConvert.intValue (config, "basicCount");
		_additionCount = DictionaryConvert.intValue (config, "additionCount");
		_objectName = DictionaryConvert.stringValue (config, "objectName");

		Dictionary<string, object> data = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetProductionData();
		_current = DictionaryConvert.intValue (data, "current");
		_settleTime = DictionaryConvert.intValue (data, "settleTime");

		// With no saved settle time, counting starts from now.
		if (_settleTime == 0)
		{
			_settleTime = NTPManger.Instance.time;
		}

        SingletonData<NotificationDataHandler>.Instance.ScheduleSpaceShipProduction();
	}
}
