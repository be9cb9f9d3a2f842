/*
 * Base for scene singletons: Instance finds the first active object of type T on first access and
 * caches it. CheckInstance destroys any other copy's GameObject, and subclasses with their own
 * Awake call it and run setup only when it returns true.
 */
using UnityEngine;

/// <summary>シングルトンパターンで使用するための基底クラス</summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
    private static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                // On a miss, FindObjectOfType is called again on each access until an object of
                // type T exists.
                instance = (T)FindObjectOfType(typeof(T));

                if (instance == null) {
                    Debug.LogError(typeof(T) + "is nothing");
                }
            }

            return instance;
        }
    }

    void Awake() {
        CheckInstance();
    }

    /// <summary>Return true if the instance is not duplicated.</summary>
    protected bool CheckInstance() {
        if (this == Instance) {
            return true;
        }
        Destroy(gameObject);
        return false;
    }
}
