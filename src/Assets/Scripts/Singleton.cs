/*
 * Generic MonoBehaviour singleton base with lazy lookup: Instance returns the cached component, or
 * else one found in the scene, or else adds one to a GameObject named after the type, found or
 * newly created. OnApplicationQuit clears the cache and sets applicationIsQuitting, after which
 * Instance returns null instead of creating objects.
 */
using UnityEngine;
using System.Collections.Generic;			// set up a list

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// Static per closed generic type, so each T has its own cached instance and quitting flag.
	/// </summary>
	private static T _instance;
	public static bool applicationIsQuitting;
	
	public static T Instance 
	{ 
		get 
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType( typeof( T ) ) as T;
				
				if( _instance == null )
				{
					string name = typeof(T).ToString();
					
					if ( applicationIsQuitting )
					{
						Debug.Log("APPLICATION IS QUITTING");
						return null;
					}
					
					GameObject parent = GameObject.Find(name);
					
					if ( parent == null )
					{
						parent = new GameObject();
						parent.name = name;
					}
					
					_instance = parent.AddComponent<T>();
				}
			}
			
			return _instance;
		} 
	}
	
	public virtual void OnApplicationQuit()  
	{
		_instance = null;
		applicationIsQuitting = true;
	}

	protected void SetParent(string parentGOName)
	{
		if ( parentGOName != null )
		{
			GameObject parent = GameObject.Find(parentGOName);
			
			if ( parent == null )
			{
				parent = new GameObject();
				parent.name = parentGOName;
			}
			
			transform.parent = parent.transform;
		}
	}
}
