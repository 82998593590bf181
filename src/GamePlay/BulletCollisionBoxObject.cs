/*
 * A bullet's rectangular collision box: position, size and a value type. It can be built from
 * numbers or from a config dictionary with x, y, width and height keys, where valueType defaults
 * to FC.Type. copy copies every field onto the base copy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class BulletCollisionBoxObject : NSObject
    {
        public float x;
        public float y;
        public float w;
        public float h;
        public string valueType;
        public BulletCollisionBoxObject(float x, float y, float w, float h, string valueType)
        {
            this.x = x;
            this.y = y;
            this.w = w;
            this.h = h;
            this.valueType = valueType;
        }
        public BulletCollisionBoxObject(Dictionary<string, object> parameters)
        {
            this.x = parameters.floatValue("x");
            this.y = parameters.floatValue("y");
            this.w = parameters.floatValue("width");
            this.h = parameters.floatValue("height");
            this.valueType = parameters.stringValue("valueType", FC.Type);
        }

        /// <summary>
        /// Relies on base.copy() returning a BulletCollisionBoxObject.
        /// </summary>
        public override object copy()
        {
            var box = base.copy() as BulletCollisionBoxObject;
            box.x = x;
            box.y = y;
            box.w = w;
            box.h = h;
            box.valueType = valueType;
            return box;
        }
    }
}
