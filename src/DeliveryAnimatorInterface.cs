/*
 * Drives a character's Animator from gameplay code: each property setter stores its value and
 * writes the matching Animator parameter, and Update copies CharacterController.isGrounded into
 * the "Grounded" bool. When doDebugValues is on, Update also feeds the inspector display fields
 * through those same setters every frame and reads the tags of layer 0's current state into the
 * isIn flags for viewing. The Animator is fetched in Start, so no property may be set before Start
 * has run.
 */
using UnityEngine;

public class DeliveryAnimatorInterface : MonoBehaviour
{
    private Animator animator;
    [SerializeField]
    private bool doDebugValues;

    [Space]
    [SerializeField] private CharacterController controller;

    [Space]

    [SerializeField]
    [Range(0, 1)]
    private float displayWalkSpeed;
    private float _walkSpeed;
    public float WalkSpeed
    {
        get { return _walkSpeed; }
        set { 
            // Values outside 0..1 are clamped before they reach the Animator, e.g. 1.4 becomes 1
            // and -0.2 becomes 0.
            _walkSpeed = Mathf.Clamp(value, 0, 1);
            animator.SetFloat("WalkSpeed", _walkSpeed);
        }
    }

    [SerializeField]
    private bool displayPushing;
    private bool _pushing;
    public bool Pushing
    {
        get { return _pushing; }
        set {
            _pushing = value;
            animator.SetBool("Pushing", _pushing);
        }
    }

    [SerializeField]
    private bool displayCheering;
    private bool _cheering;
    public bool Cheering
    {
        get { return _cheering; }
        set {
            _cheering = value;
            animator.SetBool("Cheer", _cheering);
        }
    }

    [SerializeField]
    private bool displaySad;
    private bool _sad;
    public bool Sad
    {
        get { return _sad; }
        set {
            _sad = value;
            animator.SetBool("Sad", _sad);
        }
    }

    [SerializeField]
    private bool displayUse;
    private bool _use;
    public bool Use
    {
        get { return _use; }
        set {
            _use = value;

            // Only a true value fires the trigger; setting false just clears the stored flag,
            // which is what ResetUseBool does.
            if(_use)
                animator.SetTrigger("Use");
        }
    }

    [SerializeField]
    private bool displayJump;
    private bool _jump;
    public bool Jump
    {
        get { return _jump; }
        set {
            _jump = value;

            // As with Use, every assignment of true sets the trigger again, so the debug loop
            // keeps firing it each frame while displayJump is checked.
            if(_jump)
                animator.SetTrigger("Jump");
        }
    }

    private bool _onGround;
    public bool OnGround
    {
        get { return _onGround; }
        set {
            _onGround = value;
            animator.SetBool("Grounded", _onGround);
        }
    }

    [Space]

    [SerializeField]
    private bool isInMoving;
    [SerializeField]
    private bool isInPushing;
    [SerializeField]
    private bool isInJumping;
    [SerializeField]
    private bool isInCheering;
    [SerializeField]
    private bool isInSad;
    [SerializeField]
    private bool isInUsing;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();

        // A controller assigned in the inspector wins; the sibling component is only a fallback,
        // and with neither Update skips the grounded check.
        if (!controller)
        {
            controller = GetComponent<CharacterController>();
        }
    }

    public void ResetJumpBool()
    {
        Jump = false;
    }
    public void ResetUseBool()
    {
        Use = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (controller)
            OnGround = controller.isGrounded;

        // The inspector values overwrite whatever gameplay set earlier in the frame, so debug mode
        // takes over these animation parameters.
        if (doDebugValues)
        {
            WalkSpeed = displayWalkSpeed;
            Pushing = displayPushing;
            Cheering = displayCheering;
            Sad = displaySad;
            Use = displayUse;
            Jump = displayJump;

            // Each flag checks only the state currently playing on layer 0, not a state being
            // transitioned into.
            isInMoving = animator.GetCurrentAnimatorStateInfo(0).IsTag("MOVING");
            isInPushing = animator.GetCurrentAnimatorStateInfo(0).IsTag("PUSHING");
            isInJumping = animator.GetCurrentAnimatorStateInfo(0).IsTag("JUMP");
            isInCheering = animator.GetCurrentAnimatorStateInfo(0).IsTag("CHEERING");
            isInSad = animator.GetCurrentAnimatorStateInfo(0).IsTag("SAD");
            isInUsing = animator.GetCurrentAnimatorStateInfo(0).IsTag("USING");
        }
    }
}
