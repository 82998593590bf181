/*
 * Grows a unit's collider and node over time at speed, up to the configured width and height. type
 * chooses whether growth runs along one axis or both, and the interval finishes once the elapsed
 * time reaches duration.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class TimeChangeShape : ChangeShape
	{
		protected ChangeShapeType _type;
		private float _speed;
		private float _width;
		private float _height;
		private CCNode _targetNode;

		public TimeChangeShape ()
		{
		}
		
		public override void initialize (Dictionary<string,object> parameters)
		{
			base.initialize(parameters);
			_speed = parameters.floatValue("speed", 0);
			_width = parameters.floatValue("width", 0);
			_height = parameters.floatValue("height", 0);
			_duration = parameters.floatValue("duration", 0);
			_type = (ChangeShapeType)parameters.intValue("type", 0);
            _targetNode = parameters.objectValue("node", null) as CCNode;
		}
		
		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);

            // Without a node in the parameters, the unit's own node is scaled.
            if (_targetNode == null)
            {
                _targetNode = this.unit.node;
            }
		}
		
		public override void update(float dt)
		{
			base.update (dt);
			
			float width = 0;
			float height = 0;
			Vector3 vec = Vector3.zero;
			if (_type == ChangeShapeType.All)
			{
				float radian = this.unit.radian;
				width = Mathf.Min(_speed*_elapsed*Mathf.Cos(radian), _width*Mathf.Cos(radian));
				height = Mathf.Min(_speed*_elapsed*Mathf.Sin(radian), _height*Mathf.Sin(radian));
                vec = new Vector3(width * 0.5f, height * 0.5f);
			}
			else if (_type == ChangeShapeType.Horizontal)
			{
				// Example: speed 200 and width 100 give width 50 at elapsed 0.25 and stay at 100
				// from 0.5 on; the offset of half the width keeps one edge fixed while the other
				// grows.
				width = Mathf.Min(_speed*_elapsed, _width);
				height = _height;
                vec = new Vector3(width * 0.5f, 0);
			}
			else if (_type == ChangeShapeType.Vertical)
			{
				width = _width;
				height = Mathf.Min(_speed*_elapsed, _height);
                vec = new Vector3(0, height * 0.5f);
			}

            _targetNode.scaleX = width/_targetNode.contentSize.x;
            _targetNode.scaleY = height/_targetNode.contentSize.y;
            createFixture(vec, width * 0.5f, height * 0.5f);
			if (_elapsed >= _duration)
			{
				// isDone reads this flag.
				_normalOver = true;
			}
		}
	}
}
