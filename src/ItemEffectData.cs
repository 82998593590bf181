/*
 * Read-only holder of an item effect's type, scene and value, set once in the constructor and
 * exposed through get-only properties.
 */
using System;
using UnityEngine;

public class ItemEffectData
{
    private string _type;
    private string _scene;
    // 数值
    private object _value;

    public ItemEffectData(string _type, string _scene, object _value)
    {
        this._type = _type;
        this._scene = _scene;
        this._value = _value;
    }


    public string Type

    {
        get { return _type; }
    }

    public string Scene
    {
        get { return _scene; }
    }

    /// <summary>
    /// The value is untyped, so callers convert it.
    /// </summary>
    public object Value
    {
        get { return _value; }
    }

}
