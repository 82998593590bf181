namespace GamePlay
{
	/// <summary>
	/// Config and parameter keys of the battle units. A key is its name in lower camel case, as
	/// the units read it (for example Str_BoxItemId is "boxItemId"); Str_1 is the stage-1 key.
	/// </summary>
	public static class CCD
	{
		public static string Str_1 = "1";
		public static string Str_X = "x";
		public static string Str_Y = "y";
		public static string Str_List = "list";
		public static string Str_Interval = "interval";
		public static string Str_Locus = "locus";
		public static string Str_Letter = "letter";
		public static string Str_Total = "total";
		public static string Str_Weight = "weight";
		public static string Str_Count = "count";
		public static string Str_Energy = "energy";
		public static string Str_Type = "type";
		public static string Str_Units = "units";
		public static string Str_Fuel = "fuel";
		public static string Str_Magnet = "magnet";
		public static string Str_Gold = "gold";
		public static string Str_Duration = "duration";
		public static string Str_BoxItem = "boxItem";
		public static string Str_BoxItemId = "boxItemId";
		public static string Str_Obj = "obj";
		public static string Str_Transform = "transform";
		public static string Str_RetransForm = "retransform";
		public static string Str_Chase = "chase";
		public static string Str_Name = "name";
		public static string Str_Scale = "scale";
		public static string Str_Free = "free";
		public static string Str_CollisionSize = "collisionSize";
		public static string Str_Width = "width";
		public static string Str_Height = "height";
		public static string Str_Length = "length";
	}

	/// <summary>
	/// More unit parameter keys; CP* are the keys of a boss's resource config ("count" is a number
	/// without "total" and a min/max pair with it).
	/// </summary>
	public static class OtherDefine
	{
		public static string Point = "point";
		public static string attractByForce = "attractByForce";
		public static string spineKey = "spineKey";
		public static string animation = "animation";
		public static string SourceData = "sourceData";
		public static string UnitData = "unitData";
		public static string CustomIndex = "customIndex";
		public static string AnimateIndex = "animateIndex";
		public static string Score = "score";
		public static string Energy = "energy";
		public static string ShipEnergy = "shipEnergy";
		public static string Particle = "particle";
		public static string CPTotal = "total";
		public static string CPCount = "count";
		public static string CPDuration = "duration";
		public static string CPAnime = "anime";
	}

	/// <summary>
	/// Class names of the resource units a boss drops.
	/// </summary>
	public static class UnitName
	{
		public static string GoldCoin = "GoldCoin";
		public static string Score = "Score";
		public static string Item = "Item";
		public static string EventItem = "EventItem";
		public static string Energy = "Energy";
		public static string ResourceLightUnit = "ResourceLightUnit";
		public static string Fuel = "Fuel";
		public static string ShipEnergy = "ShipEnergy";
		public static string Magnet = "Magnet";
		public static string BoxItem = "BoxItem";
	}

	/// <summary>
	/// The unit type of a boss; contact handlers are named after it (beginContactWithBoss).
	/// </summary>
	public static class UnitType
	{
		public static string Boss = "Boss";
	}

	/// <summary>
	/// Class names of the skills every boss runs.
	/// </summary>
	public static class BossSkill
	{
		public static string DeathName = "Death";
		public static string BloodDisplayName = "BloodDisplay";
		public static string PrepareChaseName = "PrepareChase";
		public static string TransformChaseName = "TransformChase";
		public static string TransformName = "Transform";
		public static string RetransformName = "Retransform";
		public static string RetransformChaseName = "RetransformChase";
		public static string StageChaseName = "StageChase";
		public static string StageControlName = "StageControl";
	}

	/// <summary>
	/// Animations of the boss shield effect (eft_buff_12): appear, loop, disappear.
	/// </summary>
	public static class AniDefine
	{
		public static string Buff2 = "buff2";
		public static string Buff3 = "buff3";
		public static string Buff4 = "buff4";
	}

	/// <summary>
	/// Keys of the energy drop's weight config, and the parameter for its multiple.
	/// </summary>
	public static class EnergyDefine
	{
		public static string Green = "green";
		public static string Purple = "purple";
		public static string Multiple = "multiple";
	}

	public static class SoundDefine
	{
		public static string EnemyHit = "EnemyHit";
	}

	/// <summary>
	/// Text display type that BloodDisplay shows as a spine burst instead of a number.
	/// </summary>
	public static class TraceDataDefine
	{
		public static string sa = "sa";
	}

	/// <summary>
	/// Keys of a location config.
	/// </summary>
	public static class TypeDefine
	{
		public static string type = "type";
		public static string valueType = "valueType";
	}

	/// <summary>
	/// Priorities of queued fixture changes (Unit.addFixNextFunc); lower runs first, so old
	/// fixtures are destroyed before sensors are connected to the world.
	/// </summary>
	public static class FixtureDeal
	{
		public static int Distory = 1;
		public static int ConnectWorld = 3;
	}

	/// <summary>
	/// Config keys of the sunlight bullets.
	/// </summary>
	public static class NC
	{
		public static string K_WAIT_TIME = "waitTime";
		public static string K_RADIAN = "radian";
		public static string K_DURATION = "duration";
	}
}
