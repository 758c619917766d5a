/*
 * Gives each subclass T one shared component: Instance returns the cached object, else finds an
 * active one, else creates a GameObject carrying T.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {

    private static T m_Instance;
    private static bool _IsDestory = false;

    protected MonoSingleton() { }

    public static T Instance {
        get 
        {
		    // Once OnApplicationQuit has run, this returns null rather than creating a new object
		    // during shutdown.
		    if (_IsDestory) {
                return null;
            }

            if (m_Instance) {
                return m_Instance;
            }

            // Search for existing instance.
            m_Instance = FindObjectOfType(typeof(T)) as T;

            if ( m_Instance == null ) {
                m_Instance = (new GameObject(typeof(T).ToString(), typeof(T))).GetComponent<T>();
                if (m_Instance == null) {
                    Debug.LogError("MonoSingleton: Problem during the creation of " + typeof(T).ToString());
                }
            }
		    
            return m_Instance;
        }
    }

    protected virtual void Awake() {
        // Only the first Awake claims the slot and survives scene loads; later copies are not
        // cached.
        if (m_Instance == null) {
            // Set static instance.
            m_Instance = this as T;
            // Ensure that it lives through scene changes.
            DontDestroyOnLoad(gameObject);
        }
    }

    protected virtual void OnApplicationQuit() {
        _IsDestory = true;
        m_Instance = null;
    }
}
