/*
 * Records one grid cell's coordinates and fill flag, holding its parent grid only through a weak
 * reference.
 */
using System;

namespace GamePlay
{
	public class SpaceOneGridData
	{
		private WeakReference _wrGridData;
		public int x;
		public int y;
		public bool filled;
		public SpaceOneGridData()
		{
		}
		
		
		public SpaceGridData gridData
		{
			get { return _wrGridData != null ? (SpaceGridData)_wrGridData.Target : null; }
			set { _wrGridData = value != null ? new WeakReference(value) : null; }
		}
	}
}
