/*
 * Places a fresh set of objects at random scene markers each round. SpawnNewRound destroys the
 * previous round's objects, frees every marker, then spawns up to amountByType copies of each
 * prefab, each copy at a different unused marker. Start adds the scene's markers to the list.
 * Awake keeps the first instance as the static reference, and later copies leave it unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class StorageManager : MonoBehaviour
{
    public static StorageManager instance;

    [SerializeField] List<PositionMarker> positions = new();
    [SerializeField] List<GameObject> objectPrefabs = new();
    [SerializeField] List<GameObject> spawnedObjects = new();

    [SerializeField] int amountByType = 6;

    int usedCount;
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Scene markers are appended to any assigned in the inspector; a marker listed in both is
        // kept once.
        foreach (PositionMarker marker in FindObjectsOfType<PositionMarker>())
        {
            if (!positions.Contains(marker)) positions.Add(marker);
        }
    }

    public void SpawnNewRound()
    {
        DestroyOlds();
        ResetPositionUses();
        Instantiation();
    }

    void ResetPositionUses()
    {
        foreach(PositionMarker marker in positions)
        {
            marker.IsUsed = false;
        }
    }

    void DestroyOlds()
    {
        foreach(GameObject obj in spawnedObjects)
        {
            // Objects already destroyed elsewhere, such as items the assembler consumed, test as
            // false and are skipped.
            if (obj)
            {
                Destroy(obj);
            }
        }
        spawnedObjects = new();
    }

    void Instantiation()
    {
        usedCount = 0;
        foreach(GameObject obj in objectPrefabs)
        {
            for (int i = 0; i < amountByType; i++)
            {
                // Spawning stops once as many objects as markers have been placed. For example, 3
                // prefabs with 6 each and 10 markers place 6 of the first, 4 of the second and
                // none of the third.
                if (usedCount >= positions.Count) return;
                bool found = false;
                PositionMarker selected = null;
                while (!found)
                {
                    // The integer Random.Range excludes its upper bound, so the index stays inside
                    // the list. Draws repeat until an unused marker turns up.
                    int randomEntry = Random.Range(0, positions.Count);
                    if (!positions[randomEntry].IsUsed)
                    {
                        found = true;
                        selected = positions[randomEntry];
                    }
                }
                GameObject newObj = Instantiate(obj, selected.transform.position, selected.transform.rotation);
                spawnedObjects.Add(newObj);
                selected.IsUsed = true;
                usedCount++;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
