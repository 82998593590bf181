/// <summary>
/// Two step values: StepNone = 0 and StepCheckTime = 1.
/// </summary>
public enum NTPMangerStep
{
    StepNone = 0,
    StepCheckTime,
}
