/// <summary>
/// Called by a DelayObject each time its delay has passed.
/// </summary>
public delegate void DelayObjectUpdate();

/// <summary>
/// A timer run by update(dt): onUpdateCall fires each time currentDelay reaches delay. With reset
/// on, currentDelay starts again from 0 and the timer repeats; with reset off it fires once and
/// waits until currentDelay is set back. totalDelay adds up all the time given to update.
/// </summary>
public class DelayObject
{
	public DelayObjectUpdate onUpdateCall;

	public float delay;

	public float currentDelay;

	public float totalDelay;

	public bool reset = true;

	public void update(float dt)
	{
		totalDelay += dt;
		if (!reset && currentDelay >= delay)
		{
			return;
		}
		currentDelay += dt;
		if (currentDelay < delay)
		{
			return;
		}
		if (reset)
		{
			currentDelay = 0f;
		}
		if (onUpdateCall != null)
		{
			onUpdateCall();
		}
	}
}
