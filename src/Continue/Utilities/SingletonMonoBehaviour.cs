using UnityEngine;

namespace Continue.Utilities
{
	/// <summary>
	/// A generic Singleton implementation that can be used to look up instances for any MonoBehaviour.
	/// </summary>
	public sealed class SingletonMonoBehaviour<T> where T : MonoBehaviour
	{ 
		static SingletonMonoBehaviour()
		{
		}

		/// <summary>
		/// The private constructor means this type is used only through its static Instance.
		/// </summary>
		private SingletonMonoBehaviour()
		{
		}

		public static T Instance
		{
			get
			{
				// The search runs only while nothing is cached. Unity's null check also treats a
				// destroyed object as null, which triggers a fresh search.
				if (SingletonMonoBehaviour<T>.instance == null)
				{
					SingletonMonoBehaviour<T>.instance = Object.FindObjectOfType(typeof(T)) as T;

					if (SingletonMonoBehaviour<T>.instance == null)
					{
						Debug.LogError("Could not find a singleton of type " + typeof(T) + ".");
					}
				}
				return SingletonMonoBehaviour<T>.instance;
			}
		}

		static private T instance;
	}
}
