// Stands in for FairyGUI's relations (RelationType, GObject.AddRelation): an object follows the
// size or position changes of its target by the same amount.
namespace FairyGUI
{
	public enum RelationType
	{
		Left_Center,
		Top_Top,
		Middle_Middle,
		Width,
		Height,
		Size
	}

	internal class Relation
	{
		readonly GObject _owner;
		readonly GObject _target;
		readonly RelationType _type;

		internal Relation(GObject owner, GObject target, RelationType type)
		{
			_owner = owner;
			_target = target;
			_type = type;
		}

		internal void Attach()
		{
			if (_owner._relations == null)
				_owner._relations = new System.Collections.Generic.List<Relation>();
			if (_target._dependents == null)
				_target._dependents = new System.Collections.Generic.List<Relation>();
			_owner._relations.Add(this);
			_target._dependents.Add(this);
		}

		internal void Detach()
		{
			_owner._relations.Remove(this);
			_target._dependents.Remove(this);
		}

		/// <summary>
		/// A parent's move carries its children along, so only a sibling's move is followed.
		/// </summary>
		internal void TargetMoved(float dx, float dy)
		{
			if (_target == _owner.parent)
				return;
			switch (_type)
			{
				case RelationType.Left_Center:
					_owner.x += dx;
					break;
				case RelationType.Top_Top:
				case RelationType.Middle_Middle:
					_owner.y += dy;
					break;
			}
		}

		internal void TargetResized(float dw, float dh)
		{
			switch (_type)
			{
				case RelationType.Left_Center:
					_owner.x += dw / 2;
					break;
				case RelationType.Middle_Middle:
					_owner.y += dh / 2;
					break;
				case RelationType.Width:
					_owner.width += dw;
					break;
				case RelationType.Height:
					_owner.height += dh;
					break;
				case RelationType.Size:
					_owner.SetSize(_owner.width + dw, _owner.height + dh);
					break;
			}
		}
	}
}
