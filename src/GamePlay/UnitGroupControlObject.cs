/*
 * Base class for controllers that act on a group of units. It keeps the units added to it, a name
 * and hash code taken from its runtime type, and only a weak reference to its base node.
 */
using System;
using System.Collections.Generic;

namespace GamePlay{
	public class UnitGroupControlObject:NSObject{
		protected List<Unit> _units;
		public string name;
		public int nameHashCode;
		public bool deleteLater;
		public Dictionary<string, object> config;
		public string index;
		/// <summary>
		/// A weak reference does not keep the node alive; once the node is collected, baseNode
		/// returns null.
		/// </summary>
		private WeakReference _wrBaseNode;

		public UnitGroupControlObject()
		{

		}

		public BaseNode baseNode
		{
			get{ 
				return _wrBaseNode == null ? null : (BaseNode)_wrBaseNode.Target;
			}
			set{
				// Before the node is replaced, this object is removed from the old node's
				// noticeCenter; the cast assumes the old node is a BattleNode.
				if(baseNode)
				{
					BattleNode battleNode = (BattleNode)baseNode;
					battleNode.noticeCenter.RemoveRegister(this);
				}
				_wrBaseNode = value != null ? new WeakReference (value) : null;
			}
		}

		public override void init ()
		{
			base.init ();
			// The list is created in init, not in the constructor, so addUnit before init throws a
			// NullReferenceException.
			this._units = new List<Unit> ();
			this.deleteLater = false;
			this.name = this.GetType().Name;
			// GetType gives the name of the concrete subclass, not the name of this base class.
			this.nameHashCode = this.name.GetHashCode ();
		}

		public virtual void update(float dt)
		{
			
		}

		public virtual void addUnit(Unit unit)
		{
			this._units.Add (unit);
		}
	}
}
