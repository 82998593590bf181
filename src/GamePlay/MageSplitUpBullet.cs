/*
 * Single-beam variant: only the second beam exists, spanning the whole space height.
 */
namespace GamePlay
{
	public class MageSplitUpBullet : MageSplitBullet
	{
		protected override void prepareCreate()
		{
			base.prepareCreate();

			_hasSa1 = false;
			_hasSa2 = true;
			_splitRate = 1f;
		}
	}
}
