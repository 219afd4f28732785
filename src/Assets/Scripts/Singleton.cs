/* Usage
 * Inherit your class from Singleton<T> instead of MonoBehavior
 * 
 * Notes
 * - The instance is created automatically when first accessed
 * - A created instance is persistent over scene changes
 * To access the singleton: <Type>.Instance.<Method>
 * Example: GameLogic.Instance.EndGame();
 */

using UnityEngine;

/// <summary>
/// Lazy singleton per type T. It returns an instance from the scene, or creates one on first
/// access.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance = null;

    private static object _lock = new object();

    // When Unity quits, it destroys objects in a random order.
    // In principle, a Singleton is only destroyed when application quits.
    // If any script calls Instance after it have been destroyed, 
    //   it will create a buggy ghost object that will stay on the Editor scene
    //   even after stopping playing the Application. Really bad!
    // So, this was made to be sure we're not creating that buggy ghost object.
    private static bool _applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            /// If our quitting flag is set, exit.
            if (_applicationIsQuitting)
            {
                return null;
            }

            /// Lock our Singleton object.
            lock (_lock)
            {
                /// If our instance is null, try to find the object that this script is
                /// attached to OR create a new one.
                if (_instance == null)
                {
                    // Search for existing instance.
                    _instance = (T)FindObjectOfType(typeof(T));

                    // Check for multiple instances
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        // With duplicates present, one is returned and the others are left in
                        // place.
                        Debug.LogError("[Singleton] Something went really wrong" +
                            " - there should never be more than 1 singleton!" +
                            " Reopening the scene might fix it.");
                        return _instance;
                    }

                    // If the instance is still null at this point, create one.
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        // AddComponent runs T's Awake immediately, so work such as
                        // DataManager.Load finishes before Instance returns.
                        _instance = singleton.AddComponent<T>();
                        singleton.name = typeof(T).ToString();

                        // Only an instance created here survives scene loads. One found in the
                        // scene does not.
                        DontDestroyOnLoad(singleton);
                    }
                }

                return _instance;
            }
        }
    }


    private void OnDestroy()
    {
        _applicationIsQuitting = true;
    }
}
