/// <summary>
/// Twelve step values, from None = 0 through Boom = 11.
/// </summary>
public enum OpenCGStep
{
    None = 0,
    ShipPlay,
    StartPrepare,
    ShowButton,
    Start,
    CheckUnDo,
    Undo,
    Save,
    SaveEnd,
    Ignore,
    CheckUnIgnore,
    Boom,
}
