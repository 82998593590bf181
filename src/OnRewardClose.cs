/// <summary>
/// Runs after the last reward window of a queue closes.
/// </summary>
public delegate void OnRewardClose();
