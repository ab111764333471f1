/*
 * Snaps a waiting box onto a fixed spot and fills it with order objects that come to rest in its
 * trigger. It listens to the generator on the displayer. OnGenerate starts waiting for a box.
 * OnOrderFilled releases the box and restores the physics flags saved when it was snapped. While a
 * box is in place, a resting object whose color matches an order line not yet valid is consumed
 * and reported to the displayer. OnTriggerExit frees the spot when the snapped box leaves.
 */
using UnityEngine;

public class PackageAssembler : MonoBehaviour
{
    [SerializeField] OrderDisplayer displayer;
    GeneratePackageOrder generator;
    [Space]
    [SerializeField] Transform boxSnapPosition;


    PackageOpenable currentBox;
    bool currentBoxGravity;
    bool currentBoxKinematic;
    public bool HasBox = false;

    public bool Active = true;
    public bool AwaitingBox = false;
    // Start is called before the first frame update
    void Start()
    {
        generator = displayer.GetComponent<GeneratePackageOrder>();
        // If an order was already displayed before this Start, OnGenerate has already fired, so
        // waiting starts here.
        if (generator.orderDisplayed) AwaitBox();
        generator.OnGenerate.AddListener(AwaitBox);
        generator.OnOrderFilled.AddListener(StopAwaiting);
    }

    void AwaitBox()
    {
        AwaitingBox = true;
    }

    void StopAwaiting()
    {
        AwaitingBox = false;
        // Puts back the gravity and kinematic flags saved at snapping and re-enables pickup, use
        // and the collider, so the filled box can be carried away.
        currentBox.GetComponent<Rigidbody>().useGravity = currentBoxGravity;
        currentBox.GetComponent<Rigidbody>().isKinematic = currentBoxKinematic;

        currentBox.GetComponent<PickupItem>().enabled = true;
        currentBox.GetComponent<UsableObject>().UseEnabled = true;
        currentBox.GetComponent<UsableObject>().enabled = true;
        currentBox.GetComponent<Collider>().enabled = true;
        // Filled is what PackageReceiver checks before it accepts a box. Resetting the quantity
        // hides its inside objects. Open = false is dropped if a flap animation is still running.
        currentBox.Filled = true;
        currentBox.CurrentQuantity = 0;
        currentBox.Open = false;
    }

    private void OnTriggerStay(Collider other)
    {
        if (!Active) return;
        if (other.transform.GetComponent<OrderObject>()&&HasBox)
        {
            OrderObject obj = other.transform.GetComponent<OrderObject>();
            // Objects still in the player's hand are skipped and count only once released.
            if (obj.GetComponent<PickupItem>().IsHeld) return;
            if(generator.currentOrderItem.Count == 0)
            {
                return;
            }
            if (displayer.currentPlacedElements.Count == 0)
            {
                return;
            }
            // Order lines and displayed elements are paired by index, so both lists must have the
            // same length.
            if (generator.currentOrderItem.Count != displayer.currentPlacedElements.Count)
            {
                return;
            }
            for (int i = 0; i < generator.currentOrderItem.Count; i++)
            {
                OrderItem item = generator.currentOrderItem[i];
                DisplayOrderElement display = displayer.currentPlacedElements[i];
                // The first line of the object's color whose element is not yet Valid takes the
                // object. If every line of that color is already valid, the object stays in the
                // trigger untouched.
                if (item.Type == obj.data.Type)
                {
                    if (!display.Valid) {
                        Destroy(obj.gameObject);
                        // Counted before AddedItem, which resets it to 0 when the order fills.
                        currentBox.CurrentQuantity += 1;
                        displayer.AddedItem(item.Type);
                        break;
                    }
                }
            }
            
        }
        if (other.transform.GetComponent<PackageOpenable>()&&!HasBox&&AwaitingBox)
        {
            PackageOpenable newBox = other.transform.GetComponent<PackageOpenable>();
            // A box the player is holding is ignored until it is dropped.
            if (newBox.GetComponent<PickupItem>().IsHeld) return;
            // These flags are saved here so StopAwaiting can restore them.
            currentBoxGravity = newBox.GetComponent<Rigidbody>().useGravity;
            currentBoxKinematic = newBox.GetComponent<Rigidbody>().isKinematic;
            newBox.Score = generator.CurrentOrderScore;
            newBox.GetComponent<Rigidbody>().useGravity = false;
            newBox.GetComponent<Rigidbody>().isKinematic = true;

            newBox.GetComponent<PickupItem>().enabled = false;
            newBox.GetComponent<UsableObject>().UseEnabled = false;
            newBox.GetComponent<UsableObject>().enabled = false;
            newBox.GetComponent<HighlightObject>().ToggleHighlight(false);
            newBox.transform.position = boxSnapPosition.position;
            newBox.transform.rotation = boxSnapPosition.rotation;
            currentBox = newBox;
            Guide.instance.GuideTo(2);
            // FullQuantity comes from the order total, so CurrentQuantity becomes a fill ratio of
            // that total.
            newBox.FullQuantity = generator.CurrentOrderItemAmount;
            newBox.GetComponent<Collider>().enabled = false;
            newBox.Open = true;
            HasBox = true;
            generator.BoxInPlace = true;
        }
        
    }

    /// <summary>
    /// Only the snapped box leaving, when picked up after filling, frees the place; another box
    /// passing through is ignored.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.GetComponent<PackageOpenable>() == currentBox && HasBox)
        { 
            HasBox = false;
            generator.BoxInPlace = false;
            currentBox = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
