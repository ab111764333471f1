using UnityEngine;

/// <summary>
/// Opens the spawner's flaps, spawns a box, and closes the flaps 1.5 seconds later.
/// </summary>
public class BoxSpawner : MonoBehaviour
{
    PackageOpenable animate;
    [SerializeField] GameObject boxPrefab;
    [SerializeField] Transform boxSpawnPosition;

    // Start is called before the first frame update
    void Start()
    {
        animate = GetComponent<PackageOpenable>();
    }

    public void SpawnBox()
    {
        animate.Open = true;
        Instantiate(boxPrefab, boxSpawnPosition.position, boxSpawnPosition.rotation);
        // The method is invoked by name, so renaming CloseFlaps requires changing this string.
        Invoke("CloseFlaps", 1.5f);
    }

    void CloseFlaps()
    {
        animate.Open = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
