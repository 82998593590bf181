using UnityEngine;

namespace GamePlay
{
	public class EngineUtils : SingletonData<EngineUtils>
	{
		protected override void OnInit()
		{
		}

		/// <summary>
		/// True on a tablet-shaped screen, whose long side is less than 1.5 times the short side
		/// (4:3 is, 16:9 is not).
		/// </summary>
		public bool IsPad
		{
			get
			{
				float longSide = Mathf.Max(Screen.width, Screen.height);
				float shortSide = Mathf.Min(Screen.width, Screen.height);
				return shortSide > 0 && longSide / shortSide < 1.5f;
			}
		}
	}
}
