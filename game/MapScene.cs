/*
 * Lets each map scene loaded additively report its root transform to MapManager, which collects it
 * after the load.
 */
using UnityEngine;

public class MapScene : MonoBehaviour
{   
    /************************************************/
    private void Start()
    {        
        MapManager.Instance.LoadedMapTr = transform;
    }
    /************************************************/
}
