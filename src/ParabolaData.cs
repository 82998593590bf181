/// <summary>
/// Coefficients of the parabola y = ax^2+bx+c.
/// </summary>
public struct ParabolaData{
	public float a;
	public float b;
	public float c;
}
