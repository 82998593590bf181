/// <summary>
/// Int constants. NotFound is the index of nothing found; Type is the valueType of a config
/// position given in absolute units.
/// </summary>
public static class IC{
	public const int NotFound = -1;
	public const string Type = "int";
}
