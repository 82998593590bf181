/// <summary>
/// A bool shared by reference, so every holder sees the same flag.
/// </summary>
public class BoolObject
{
	public bool result;

	public BoolObject(bool result)
	{
		this.result = result;
	}
}
