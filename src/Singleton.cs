using UnityEngine;

/// <summary>
/// Instance is the active T in the scene, found once and cached; a destroyed cache counts as none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
