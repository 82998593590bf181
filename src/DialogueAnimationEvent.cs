/// <summary>
/// Runs when a dialogue animation of the opening CG has ended.
/// </summary>
public delegate void DialogueAnimationEvent();
