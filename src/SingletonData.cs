/*
 * Lazily creates one T under a lock on first Instance access. The base constructor calls OnInit,
 * so derived setup runs before the derived constructor body.
 */
using System;

public abstract class SingletonData<T> where T : new()
{
	private static T _instance;

	private static object syncRoot = new object();

	protected abstract void OnInit();

	public static T Instance
	{
		get
		{
			lock (SingletonData<T>.syncRoot)
			{
				if (SingletonData<T>._instance == null)
				{
					SingletonData<T>._instance = Activator.CreateInstance<T>();
				}
			}
			return SingletonData<T>._instance;
		}
	}

	protected SingletonData()
	{
		OnInit();
	}
}
