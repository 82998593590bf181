/*
 * Two-beam variant; the configured splitRate sets how the space height is divided between them.
 */
namespace GamePlay
{
	public class MageSplitMiddleBullet : MageSplitBullet
	{
		protected override void prepareCreate()
		{
			base.prepareCreate();

			_hasSa1 = true;
			_hasSa2 = true;
		}
	}
}
