using UnityEngine;

/// <summary>
/// Spawn point for StorageManager; IsUsed marks it taken for the current round.
/// </summary>
public class PositionMarker : MonoBehaviour
{
    public bool IsUsed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
