using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets the player carry an item at the hold position and throw it forward on release.
/// </summary>
[RequireComponent(typeof(UsableObject))]
public class PickupItem : MonoBehaviour
{
    Rigidbody rb;
    bool initialRbGravity;
    [SerializeField] PlayerController controller;
    public bool IsHeld;

    LayerMask originalLayer;
    LayerMask heldLayer;
    bool listenerSet;
    bool previousFrameSet;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        if (!listenerSet)
        {
            // Guards against subscribing PickedUp twice to the use event.
            GetComponent<UsableObject>().OnUse.AddListener(PickedUp);
            listenerSet = true;
        }
        // NameToLayer returns a layer index, stored here in a LayerMask field and read back as an
        // int when applied.
        heldLayer = LayerMask.NameToLayer("Held");
        if (!controller) controller = FindObjectOfType<PlayerController>();
    }

    public void ToggleHeldState()
    {
        if (IsHeld)
        {
            Dropped();
        }
        else
        {
            PickedUp();
        }
    }

    public void PickedUp()
    {
        IsHeld = true;
        // Blocks further use while holding, which also disables the usable finder.
        controller.useBlocker = true;
        originalLayer = gameObject.layer;
        gameObject.layer = heldLayer;
        initialRbGravity = rb.useGravity;
        rb.useGravity = false;
        // Prevents the same key press that picked the item up from dropping it in Update this
        // frame.
        previousFrameSet = true;
    }

    public void Dropped()
    {
        IsHeld = false;
        controller.useBlocker = false;
        gameObject.layer = originalLayer;
        rb.useGravity = initialRbGravity;
        // The throw impulse doubles, from 5 to 10, while running or in the air.
        int forceAmount = Input.GetKey(InputStyle.RunKey) || !controller.GetComponent<CharacterController>().isGrounded ? 10 : 5;
        rb.AddForce(controller.transform.forward * forceAmount, ForceMode.Impulse);
    }

    private void OnDestroy()
    {
        // Clears the finder's references so they are not left pointing at this destroyed object.
        if (controller.usableFinder.objectToUse == GetComponent<UsableObject>())
        {
            controller.usableFinder.objectToUse = null;
        }
        controller.usableFinder.objectsInRange.Remove(GetComponent<UsableObject>());
        // An item destroyed in hand, as a new round does, frees the player to use again.
        if (IsHeld) controller.useBlocker = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsHeld)
        {
            Vector3 position = controller.GetHoldPosition();
            // Moves a quarter of the remaining distance each frame, so follow speed depends on
            // frame rate.
            transform.position = Vector3.Lerp(transform.position, position, 0.25f);
            if (Input.GetKeyDown(InputStyle.UseKey) && !previousFrameSet) Dropped();
            previousFrameSet = false;
        }
    }
}
