/*
 * Generic base that caches the first object of type T found in the scene. A destroyed instance
 * tests false and is searched for again, and SetNull clears the cache.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour
						where T : MonoBehaviour
{
	
		private static T ms_Singleton;
	
		public static T GetSingleton (bool createIfNotExist)
		{
				if (!ms_Singleton)
						ms_Singleton = (T)FindObjectOfType (typeof(T));
				return ms_Singleton;
		}
		
		public static T GetSingleton ()
		{
				return GetSingleton (false);
		}
		public static void SetNull ()
		{
				ms_Singleton = null;
		}
}
