using UnityEngine;

/// <summary>
/// No behaviour beyond empty Unity callbacks.
/// </summary>
public class PointingDirection : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
