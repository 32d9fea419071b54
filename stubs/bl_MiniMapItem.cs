// Stand-in for the minimap asset's item: cacheItem is the object's marker on the map, made in Start.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    public GameObject cacheItem;

    void Start()
    {
        cacheItem = new GameObject(name + "Marker");
    }
}
