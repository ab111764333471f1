/*
 * Takes in a filled box that touches its trigger, freezes it, tweens it to a shown spot, waits one
 * second, then slides it to a hidden spot. When the last tween ends, the box's Score is added to
 * the game score, the box is destroyed and a new round starts. HasBox stays true from capture to
 * destruction, so a second box cannot be taken meanwhile.
 */
using UnityEngine;
using DG.Tweening;

public class PackageReceiver : MonoBehaviour
{
    [SerializeField] Transform shownPosition;
    [SerializeField] Transform hiddenPosition;

    public bool HasBox;
    PackageOpenable currentBox;
    bool boxInPosition;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.transform.GetComponent<PackageOpenable>() && !HasBox)
        {
            PackageOpenable package = other.transform.GetComponent<PackageOpenable>();
            // Unfilled boxes are ignored, so only boxes marked Filled by the assembler are
            // accepted.
            if (!package.Filled) return;
            HasBox = true;
            currentBox = package;
            package.GetComponent<Rigidbody>().useGravity = false;
            package.GetComponent<Rigidbody>().isKinematic = true;

            package.GetComponent<PickupItem>().enabled = false;
            package.GetComponent<UsableObject>().UseEnabled = false;
            package.GetComponent<UsableObject>().enabled = false;
            package.GetComponent<HighlightObject>().ToggleHighlight(false);
            package.GetComponent<Collider>().enabled = false;
            package.transform.DOMove(shownPosition.position, 0.5f); package.transform.DORotate(shownPosition.rotation.eulerAngles, 0.5f).OnComplete(delegate
            {
                // Invoke looks the method up by name, so renaming SlideInside breaks this call.
                Invoke("SlideInside", 1f);
            });
        }
    }
    void SlideInside()
    {
        // The rotation tween lasts 0.1 s longer than the move, so its OnComplete runs after the
        // box has arrived.
        currentBox.transform.DOMove(hiddenPosition.position, 2); currentBox.transform.DORotate(hiddenPosition.rotation.eulerAngles, 2.1f).OnComplete(delegate
        {
            GameManager.instance.GameScore += currentBox.Score;
            Destroy(currentBox.gameObject);
            currentBox = null;
            HasBox = false;
            GameManager.instance.NewRound();
        });
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
