/*
 * Single-beam variant: only the first beam exists, spanning the whole space height.
 */
namespace GamePlay
{
	public class MageSplitDownBullet : MageSplitBullet
	{
		protected override void prepareCreate()
		{
			base.prepareCreate();

			_hasSa1 = true;
			_hasSa2 = false;
			_splitRate = 0;
		}
	}
}
