namespace GamePlay
{
	/// <summary>
	/// The INode counterpart of FairyGUI.FairyGUIChild.
	/// </summary>
	public static class INodeChild
	{
		/// <summary>
		/// Removes the node from its parent, unless it is already gone, and always clears the
		/// caller's reference.
		/// </summary>
		public static void removeFromParent<T>(ref T node) where T : INode
		{
			if (!node.isNull())
			{
				node.removeFromParent();
			}
			node = default(T);
		}

		public static void removeFromParent<T>(this T node) where T : INode
		{
			node.removeFromParent();
		}

		/// <summary>
		/// removeFromParent, unless the node is already gone.
		/// </summary>
		public static void removeFromParentAndCleanupHaveCheck(this INode node)
		{
			if (!node.isNull())
			{
				node.removeFromParent();
			}
		}
	}
}
