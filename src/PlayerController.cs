/*
 * Moves a CharacterController relative to the camera's yaw, handles jumping under gravity, and
 * uses the closest usable object. Each Update first shows or hides the usable finder, then checks
 * for a use press, then moves. A use starts a coroutine that blocks moving and using for useDelay
 * seconds. useBlocker, which a held item sets, blocks using and hides the finder. A smoothed walk
 * speed is fed to the animator interface.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    CharacterController controller;
    [SerializeField] DeliveryAnimatorInterface animInterface;
    public PlayerUsableFinder usableFinder;

    public bool CanMove = true;

    [SerializeField] float speed = 2;
    [SerializeField] float jumpHeight = 2;
    [SerializeField] float rotationSpeed = 2;

    [Space]
    [SerializeField] Transform followingCam;
    public bool useBlocker = false;
    [SerializeField] Transform holdPosition;

    [Space]
    [SerializeField] bool canUse = true;
    [SerializeField] float useDelay = 0.5f;

    private void Start()
    {
        controller = GetComponent<CharacterController>();
        originalStepOffset = controller.stepOffset;
        if (!animInterface)
        {
            // Prefers the component on this object and otherwise searches the children.
            if (!GetComponent<DeliveryAnimatorInterface>()) animInterface = GetComponentInChildren<DeliveryAnimatorInterface>();
            else animInterface = GetComponent<DeliveryAnimatorInterface>();
        }
        if (!usableFinder)
        {
            if (!GetComponent<PlayerUsableFinder>())
                usableFinder = GetComponentInChildren<PlayerUsableFinder>();
            else
                usableFinder = GetComponent<PlayerUsableFinder>();
        }
    }
    float ySpeed;
    float originalStepOffset;
    public void StartUsing()
    {
    }
    public void FinishUsing()
    {
    }
    public Vector3 GetHoldPosition()
    {

        return holdPosition.position;
    }
    public void Movement()
    {
        float spdMultiplier = Input.GetKey(InputStyle.RunKey) ? 1f : 0.5f;
        Vector3 velocity = Vector3.zero;
        // XOR is true only when exactly one key of a pair is held, so holding both opposite keys
        // counts as no input.
        bool verticalInput = Input.GetKey(InputStyle.UpKey) ^ Input.GetKey(InputStyle.DownKey);
        bool horizontalInput = Input.GetKey(InputStyle.LeftKey) ^ Input.GetKey(InputStyle.RightKey);
        if (CanMove)
        {
            var verticalAxis = (Input.GetKey(InputStyle.UpKey) ? 1 : 0) - (Input.GetKey(InputStyle.DownKey) ? 1 : 0);
            var horizontalAxis = (Input.GetKey(InputStyle.RightKey) ? 1 : 0) - (Input.GetKey(InputStyle.LeftKey) ? 1 : 0);

            // Sideways input is halved while forward and back stay full. For example, up plus
            // right gives (0.5, 0, 1).
            velocity = new(horizontalAxis * 0.5f, 0, verticalAxis);
        }

        // Clamp01 caps the input length at 1. (0.5, 0, 1) has length about 1.118, so it moves at
        // full speed times the multiplier. Sideways alone, at 0.5, moves at half that.
        float moveSpeed = Mathf.Clamp01(velocity.magnitude) * speed * spdMultiplier;
        velocity = Quaternion.AngleAxis(followingCam.transform.eulerAngles.y, Vector3.up) * velocity;
        // The vector is normalized after the speed has been taken from it, so from here on it
        // carries only direction.
        velocity.Normalize();

        ySpeed += Physics.gravity.y * Time.deltaTime;

        if (controller.isGrounded)
        {
            controller.stepOffset = originalStepOffset;
            // A small downward speed while grounded keeps the controller pressed to the floor, so
            // isGrounded stays true on the next frame.
            ySpeed = -0.5f;
            if (Input.GetKeyDown(InputStyle.JumpKey))
            {
                animInterface.Jump = true;
                ySpeed = jumpHeight;
            }
        }
        else
        {
            // stepOffset is zeroed in the air and restored on landing.
            controller.stepOffset = 0;
        }

        Vector3 calculatedMovementVector = velocity * moveSpeed;
        calculatedMovementVector.y = ySpeed;

        controller.Move(calculatedMovementVector * Time.deltaTime);

        if ((verticalInput || horizontalInput) && CanMove)
        {
            walkSpeedTarget = spdMultiplier;
            Vector3 rotateTarget = transform.position + velocity.normalized;
            Debug.DrawLine(transform.position, rotateTarget, Color.red, 0.1f);
            Quaternion rotation = Quaternion.AngleAxis(followingCam.transform.eulerAngles.y, Vector3.up);
            // The body turns toward the camera's yaw, not toward the move direction; rotateTarget
            // only feeds the debug line.
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 8 * Time.deltaTime);
        }
        else
        {
            walkSpeedTarget = 0;
        }
        // walkSpeed moves toward its target at 2 per second, so going from 0 to 0.5 takes about
        // 0.25 s, and the clamp keeps it within 0 to 1.
        walkSpeed += walkSpeed > walkSpeedTarget ? -2 * Time.deltaTime : walkSpeed < walkSpeedTarget ? 2 * Time.deltaTime : 0;
        walkSpeed = Mathf.Clamp(walkSpeed, 0, 1);
        animInterface.WalkSpeed = walkSpeed;
    }

    float walkSpeed = 0;
    float walkSpeedTarget = 0;

    public void Usage()
    {
        // A use needs the finder to have a current object with UseEnabled set, and neither the
        // cooldown nor useBlocker may be active.
        if (usableFinder && canUse && !useBlocker && Input.GetKeyDown(InputStyle.UseKey) && usableFinder.objectToUse && usableFinder.objectToUse.UseEnabled)
        {
            usableFinder.objectToUse.Use();

            StartCoroutine(UseDelayReactivate());
        }
    }

    IEnumerator UseDelayReactivate()
    {
        canUse = false;
        CanMove = false;
        animInterface.Use = true;
        yield return new WaitForSeconds(useDelay);
        CanMove = true;
        canUse = true;
    }

    void SetUsableFinderActivity()
    {
        // Deactivating the finder runs its OnDisable, which empties its list and unsets its
        // current object.
        usableFinder.gameObject.SetActive(canUse && !useBlocker);
    }
    // Update is called once per frame
    void Update()
    {
        SetUsableFinderActivity();
        Usage();
        Movement();
    }
}
