/*
 * A HallBoss that swaps its three chase-transform triggers for Ninja skills. Each runs through
 * triggerChase with the same false flag and the Transform category.
 */
namespace GamePlay
{
	public class Ninja : HallBoss
	{
		public override void triggerPrepareChase()
		{
			triggerChase("NinjaPrepareChase", false, "prepareChase", global::CommonDefine.Transform);
		}

		public override void triggerTransformChase()
		{
			triggerChase("NinjaTransformChase", false, "transformChase", global::CommonDefine.Transform);
		}

		public override void triggerTransform()
		{
			triggerChase("NinjaTransform", false, "transform", global::CommonDefine.Transform);
		}
	}
}
