using UnityEngine;

/// <summary>
/// Asks the generator for an order only when none is shown, unless forced.
/// </summary>
public class OrderGetButton : MonoBehaviour
{
    [SerializeField]
    private GeneratePackageOrder orderGenerator;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void AskForOrder(bool force = false)
    {
        if (!orderGenerator.orderDisplayed || force)
        {
            orderGenerator.GenerateNewOrder();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
