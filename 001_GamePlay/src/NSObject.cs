using System;

/// <summary>
/// Base of the copyable data objects. The constructor runs init, so a subclass creates its
/// containers there. copy makes a fresh instance through the constructor, to which an override
/// copies its fields; shallowCopy duplicates every field as it is.
/// </summary>
public abstract class NSObject{
	
	protected NSObject(){
		init ();
	}
	
	public virtual void init(){
	}
	
	public virtual object copy(){
		return Activator.CreateInstance (GetType ());
	}
	
	public virtual object shallowCopy(){
		return MemberwiseClone ();
	}
}
