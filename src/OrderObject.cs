using UnityEngine;

/// <summary>
/// Carries the order data identifying this item's colour type.
/// </summary>
public class OrderObject : MonoBehaviour
{
    public OrderItem data;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
