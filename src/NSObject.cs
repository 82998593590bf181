using System;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// Base of the copyable data objects. The constructor runs init, so a subclass creates its
/// containers there. A class with its own copy gets a fresh instance from base.copy (through its
/// parameterless constructor, or with only init run when it has none), to which the override
/// copies its fields; a class without one is copied field by field, as shallowCopy does.
/// </summary>
public abstract class NSObject{
	
	protected NSObject(){
		init ();
	}
	
	public virtual void init(){
	}
	
	public virtual object copy(){
		if (GetType ().GetMethod ("copy", Type.EmptyTypes).DeclaringType == typeof(NSObject)) {
			return MemberwiseClone ();
		}
		ConstructorInfo constructor = GetType ().GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (constructor != null) {
			return constructor.Invoke (null);
		}
		NSObject instance = (NSObject)RuntimeHelpers.GetUninitializedObject (GetType ());
		instance.init ();
		return instance;
	}
	
	public virtual object shallowCopy(){
		return MemberwiseClone ();
	}
}
