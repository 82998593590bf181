/*
 * Keeps a clock aligned with the server. Setting ServerTime stores the gap between the server
 * timestamp and the device's UTC timestamp. NowTime, LocalTime, millisecondTime and time all add
 * that gap to the device clock. A single instance, created eagerly, is shared through Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;

public class NTPManger
{
	private static readonly NTPManger _instance = new NTPManger();
	private double _networkOffset;
	private double _serverTime;
	private NTPMangerStep _step;

	public const int serverTimeZone = 8;
	public DateTime UnixDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	private NTPManger()
	{
	}

	public double ServerTime {
		get {
			return _serverTime;
		}

		set {
			this._serverTime = value;
			var time = CommonSingleton.DateTimeToGreenwichTimestamp (DateTime.UtcNow, UnixDateTime);
			// Example: a server value of 1000 against a device value of 990 gives an offset of 10,
			// which NowTime then adds as 10 seconds.
			this._networkOffset = _serverTime - double.Parse(time);
		}
	}

	public DateTime NowTime {
		get
		{
			DateTime now = DateTime.UtcNow.AddSeconds(_networkOffset);
			return now;
		}
	}

	public DateTime LocalTime {
		get {
			int time = DataHandler<UserDataHandler, Dictionary<string, object>> .Instance.GetTimeZone ();

			// Shifts UTC into the server zone, then by the user's zone difference in hours. With a
			// user zone of 9, the result is UtcNow plus 9 hours plus the offset.
			DateTime now = System.DateTime.UtcNow.AddHours(serverTimeZone).AddSeconds(_networkOffset + ((time - serverTimeZone) * 3600));
			return now;
		}

	}

	public int time {
		get {
			// The cast truncates the fractional part of millisecondTime.
			return (int)millisecondTime;
		}

	}

	public double millisecondTime {
		get {
			return CommonSingleton.DateTimeToGreenwichTimestampToDouble (NowTime, UnixDateTime);
		}

	}

	private void SetStep(NTPMangerStep step)
	{
		this._step = step;
		switch (_step) {
		case NTPMangerStep.StepNone:
			break;
		case NTPMangerStep.StepCheckTime:

			break;
		default:
			break;
		}
	}

	private string GetOpenDeviceTime()
	{
		string timeStr = "0";
		timeStr = "0";

		return timeStr;
	}

	public void CheckTime()
	{
		this.SetStep(NTPMangerStep.StepCheckTime);
	}
        
	public static NTPManger Instance
	{
		get {
			return _instance;
		}
	}
}
