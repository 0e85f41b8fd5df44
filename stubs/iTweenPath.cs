// Stand-in for iTweenPath, iTween's editor component that keeps a named list of path nodes on a
// game object. Written from the game's calls: GetPath(name) gives the nodes of the enabled path of
// that name among those present in the scene.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    /// <summary>The name GetPath looks the nodes up by (any letter case), e.g. "A1" or "L_a1".</summary>
    public string pathName = "";

    /// <summary>The path's points, first to last, in world units.</summary>
    public List<Vector3> nodes = new List<Vector3>();

    // Paths that are enabled in the scene, in the order they came in; the latest wins a name.
    static readonly List<iTweenPath> registered = new List<iTweenPath>();

    void Awake()
    {
        Register();
    }

    void OnEnable()
    {
        Register();
    }

    void OnDisable()
    {
        registered.Remove(this);
    }

    void OnDestroy()
    {
        registered.Remove(this);
    }

    void Register()
    {
        registered.Remove(this);
        registered.Add(this);
    }

    /// <summary>
    /// A copy of the nodes of the enabled, active path named so (letter case ignored), or null
    /// with a logged error when there is none.
    /// </summary>
    public static Vector3[] GetPath(string requestedName)
    {
        registered.RemoveAll(p => p == null);
        if (requestedName != null)
        {
            for (int i = registered.Count - 1; i >= 0; i--)
            {
                iTweenPath p = registered[i];
                if (p.enabled && p.gameObject.activeInHierarchy && p.nodes != null
                    && string.Equals(p.pathName, requestedName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return p.nodes.ToArray();
                }
            }
        }
        Debug.LogError("iTweenPath: no path named \"" + requestedName + "\" in the scene.");
        return null;
    }
}
