using UnityEngine;
using System.Collections;

public class Spawner : MonoBehaviour {
	/// singleton's palce holder
	private static Spawner s_spawner;

	/// A list of object caches taht are available for spawning objects.
	/// One cache per prefab. Each cache holds onto a specified number of sid
	/// objects for reuse
	public ObjectCache[] m_caches;

	/// Hashtable to put cahced objects in while they are in use
	private Hashtable m_activeCachedObjects;

	/// Initializes the caches
	void Awake( )
	{
		// The last Spawner to wake becomes the single instance used by the static calls.
		s_spawner = this;

		int totalObjects = 0;
		for( int index = 0; index < m_caches.Length; index++ )
		{
			m_caches[ index ].Initialize( );
			// The table is sized to the sum of all cache sizes, the most objects that can be in
			// use at once.
			totalObjects += m_caches[ index ].m_cacheSize;
		}

		m_activeCachedObjects = new Hashtable( totalObjects );
	}

	/// Use Spawn() instead of Instantiate to create instances of the object.
	/// This method maintains a cache of objects for each type ( aka,
	/// prefab ). As it's needed gameobjects are pulled out of the cache.
	/// Whenever an object is released, it's returned to the cache for reuse.
	/// The size of the cache places an upper limit on the number of objects
	/// of each type that can be in use at one time.
	/// This is logically identical to Instantiate so you can call both Destroy()
	/// and Despawn() on spawned instances of any GameObject
	/// @param derived static call no need.
	/// @param prefab The memory of the prefab's place holder :D
	/// @param position The position in world space to use for the cached object
	/// @param rotation The rotation to use for the cached object
	/// @return The cached object anyway if the object wasn't cached(done by using Instantiate)
	public static GameObject Spawn( GameObject prefab, Vector3 position, Quaternion rotation )
	{
		// Get the cache for the specified prefab ( only if awake has compeleted its job )
		ObjectCache matchingCache = null;
		if( s_spawner )
		{
			for( int index = 0; index < s_spawner.m_caches.Length; index++ )
			{
				// The search does not stop at a match, so with duplicate prefabs the last cache
				// wins.
				if( s_spawner.m_caches[ index ].m_prefab == prefab )
				{
					matchingCache = s_spawner.m_caches[ index ];
				}
			}
		}

		// If there's no matching cache, create the object the hard way
		if( matchingCache == null )
		{
			return Instantiate( prefab, position, rotation ) as GameObject;
		}

		// Get the next available ready-to-use object from the cache
		GameObject cachedObject = matchingCache.GetNextObjectInCache( );

		// Position and activate it
		cachedObject.transform.position = position;
		cachedObject.transform.rotation = rotation;
		// Position and rotation are set before activation so the object never shows at its old
		// place.
		cachedObject.SetActive( true );

		// Keep track of the cached object so that we can recycle it later
		s_spawner.m_activeCachedObjects[ cachedObject ] = true;

		return cachedObject;
	}

	/// Use Spawner.Destroy() instead of Object.Destroy() for any object that might have been created with Spawn().
	/// It will determine if an object is cached based on information
	/// stored in the Spawner on Spawn(). If the object being destroyed is
	/// cached, it will be returned to the cache. If it is not cached,
	/// Destroy() will be called for the object.
	/// @param derived This is a static call
	/// @param objectToDestroy The in use cached object
	public static void Destroy( GameObject objectToDestroy )
	{
		// Destroy objects if they aren't cached
		if( s_spawner && s_spawner.m_activeCachedObjects.ContainsKey( objectToDestroy ) )
		{
			objectToDestroy.SetActive( false );
			// Entries stay in the table marked false, so the object is still known as cached.
			s_spawner.m_activeCachedObjects[ objectToDestroy ] = false;
		}
		else
		{
			UnityEngine.Object.Destroy( objectToDestroy );
		}
	}
}
