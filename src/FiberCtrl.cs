using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is not a MonoBehaviour, on one object made on first use and kept
/// across scene loads.
/// </summary>
public class FiberCtrl : MonoBehaviour
{
    private static FiberCtrl _pool;

    public static FiberCtrl Pool
    {
        get
        {
            if (_pool == null)
            {
                GameObject go = new GameObject("FiberCtrl");
                DontDestroyOnLoad(go);
                _pool = go.AddComponent<FiberCtrl>();
            }
            return _pool;
        }
    }

    /// <summary>
    /// Starts the routine on the frame loop. Every caller passes false for flag; it changes nothing
    /// here.
    /// </summary>
    public void Run(IEnumerator routine, bool flag)
    {
        StartCoroutine(routine);
    }
}
