using UnityEngine;

/// <summary>
/// Spins the object around its Y axis in the menu.
/// </summary>
public class MenuRotateItem : MonoBehaviour
{
    [SerializeField]
    private float roateSpeed = 60;

    [SerializeField]
    private bool doRotate = true;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (doRotate)
        {
            // Degrees per second, scaled by frame time; it stops while the time scale is zero.
            transform.Rotate(0, roateSpeed * Time.deltaTime, 0);
        }
    }
}
