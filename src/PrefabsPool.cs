/*
 * Pre-creates a fixed number of copies of each prefab, 30, 500 or 10000 depending on which array
 * lists it, parks them at y = -1000 with a random yaw, and hands them out by prefab name. Creation
 * runs in a coroutine that pauses now and then, so loading is spread over frames; when every tier
 * is built it calls generate on the InitialLevel. Place cycles through each name's copies in turn,
 * so once all of them have been handed out the oldest copy is moved again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrefabsPool : MonoBehaviour
{
    public InitialLevel initialLevelWillBeCalledUponInitialization;
    public GameObject[] fewPrefabs;
    public GameObject[] somePrefabs;
    public GameObject[] manyPrefabs;

    private int fewCount = 30;
    private int someCount = 500;
    private int manyCount = 10000;

    private Dictionary<string, GameObject[]> collection;
    private Dictionary<string, int> cursor;

    int _currentInitialingPrefabType = 0;
    int _currentInitialingPrefabItem = 0;

    void Start()
    {
        StartCoroutine(initializeCoroutine());
    }

    IEnumerator initializeCoroutine() {
        // prepare storages for different object types
        Debug.Log("Pool Initialization Started");

        // Counts instantiations between pauses: the first pause comes after 1001 copies and later
        // pauses every 101, each waiting 0.01 s.
        int divide = 1000;

        collection = new Dictionary<string, GameObject[]>();
        cursor = new Dictionary<string, int>();

        while (_currentInitialingPrefabType < fewPrefabs.Length) {
            _currentInitialingPrefabItem = 0;
            string type = fewPrefabs[_currentInitialingPrefabType].name;

            // Dictionary.Add throws on a repeated key, which would stop the coroutine, so prefab
            // names must be unique across all three arrays.
            collection.Add(type, new GameObject[fewCount]);
            cursor.Add(type, 0);

            while (_currentInitialingPrefabItem < fewCount) {
                GameObject o = Instantiate(fewPrefabs[_currentInitialingPrefabType], new Vector3(0, -1000, 0), Quaternion.Euler(new Vector3(0, Random.value * 360, 0)));
                collection[type][_currentInitialingPrefabItem] = o;

                if (--divide < 0) {
                    divide = 100;
                    yield return new WaitForSeconds(0.01f);
                }
                
                _currentInitialingPrefabItem++;
            }

            _currentInitialingPrefabType++;
        }

        _currentInitialingPrefabType = 0;
        _currentInitialingPrefabItem = 0;

        while (_currentInitialingPrefabType < somePrefabs.Length) {
            _currentInitialingPrefabItem = 0;
            string type = somePrefabs[_currentInitialingPrefabType].name;

            collection.Add(type, new GameObject[someCount]);
            cursor.Add(type, 0);

            while (_currentInitialingPrefabItem < someCount) {
                GameObject o = Instantiate(somePrefabs[_currentInitialingPrefabType], new Vector3(0, -1000, 0), Quaternion.Euler(new Vector3(0, Random.value * 360, 0)));
                collection[type][_currentInitialingPrefabItem] = o;

                if (--divide < 0) {
                    divide = 100;
                    yield return new WaitForSeconds(0.01f);
                }

                _currentInitialingPrefabItem++;
            }

            _currentInitialingPrefabType++;
        }

        _currentInitialingPrefabType = 0;
        _currentInitialingPrefabItem = 0;

        while (_currentInitialingPrefabType < manyPrefabs.Length) {
            _currentInitialingPrefabItem = 0;
            string type = manyPrefabs[_currentInitialingPrefabType].name;

            collection.Add(type, new GameObject[manyCount]);
            cursor.Add(type, 0);

            while (_currentInitialingPrefabItem < manyCount) {
                GameObject o = Instantiate(manyPrefabs[_currentInitialingPrefabType], new Vector3(0, -1000, 0), Quaternion.Euler(new Vector3(0, Random.value * 360, 0)));
                collection[type][_currentInitialingPrefabItem] = o;
                
                if (--divide < 0) {
                    divide = 100;
                    yield return new WaitForSeconds(0.01f);
                }

                _currentInitialingPrefabItem++;
            }

            _currentInitialingPrefabType++;
        }

        Debug.Log("Pool Initialization Ended");

        // generate is called only after every tier is built, so any Place call made from then on
        // finds every name.
        initialLevelWillBeCalledUponInitialization.generate();
    }

    void Update()
    {
    }

    /// <summary>
    /// Lookup is by obj.name, so callers pass the prefab itself; Unity gives instances a (Clone)
    /// suffix, which would not match. Names from a tier that the coroutine has not built yet are
    /// absent.
    /// </summary>
    public GameObject Place(GameObject obj, Vector3 position) {
        string type = obj.name;
        GameObject obj_from_pool = null;
        if (!collection.ContainsKey(type)) {
            Debug.Log("????" + type);
        }
        obj_from_pool = collection[type][cursor[type]];
        collection[type][cursor[type]].transform.position = position;

        // Wraps the cursor: with 30 copies, index 29 is followed by 0, so the 31st Place reuses
        // the first copy.
        cursor[type] = (cursor[type] + 1) % collection[type].Length;

        Appearing[] appearingComponent = obj_from_pool.GetComponentsInChildren<Appearing>();

        // Each Appearing's visible flag is reset through disappear, which clears it only
        // sometimes.
        foreach (Appearing ac in appearingComponent) {
            ac.disappear();
        }

        return obj_from_pool;
    }
}
