using UnityEngine;

/// <summary>
/// Singleton class that inherits from monobehavior. 
/// This allows us to build the singleton with a monobehavior.
/// </summary>
public class Singleton<T> : MonoBehaviour {

    private static T instance;

    public static T Instance
    {
        get
        {
            // Logs an error and still returns null, so callers get null when no instance is set.
            if (instance == null)
            {
                Debug.LogError("Singleton: no instance of " + typeof(T).ToString());
            }
            return instance;
        }
        // Subclasses must assign Instance before any other object reads it.
        protected set
        {
            instance = value;
        }

    }
}
