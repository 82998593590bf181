using Spine;

namespace GamePlay
{
	public static class INodeUpdate
	{
		/// <summary>
		/// Puts the node where the bone is in its skeleton, turned and scaled as the bone.
		/// </summary>
		public static void updatePropertyByBone(INode node, Bone bone)
		{
			node.position = new UnityEngine.Vector3(bone.WorldX, bone.WorldY);
			node.rotation = bone.WorldRotationX;
			node.scaleX = bone.WorldScaleX;
			node.scaleY = bone.WorldScaleY;
		}
	}
}
