/*
 * Instantiates the assigned prefab as a child of this object, at most once per prefab across all
 * loaders.
 */
using UnityEngine;
using System.Collections;

public class SingletonLoader : MonoBehaviour
{
    public GameObject singletonPrefab;
    private GameObject _instance;
    private static ArrayList _alreadyLoadedSingletons = new ArrayList();
    
    public void Awake()
    {
        // A repeat loader destroys its whole GameObject, not just this component.
        if (_instance != null || _alreadyLoadedSingletons.Contains(singletonPrefab))
        {
            Destroy(gameObject);
            return;
        }
           
        _instance = (GameObject) Instantiate(singletonPrefab);
        _instance.transform.parent = transform;
        _alreadyLoadedSingletons.Add(singletonPrefab);
    }
}
