/*
 * Tracks the usable objects inside its trigger and marks the one nearest the player, measured on
 * the ground plane, as usable. Entering and leaving the trigger update the list and recompute, and
 * Update recomputes every frame. Only the chosen object gets IsUsable true. The previous one is
 * unset when the choice changes, and disabling the finder unsets it and clears the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerUsableFinder : MonoBehaviour
{
    [SerializeField] Transform playerPosition;
    public List<UsableObject> objectsInRange = new();
    public UsableObject objectToUse = null;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<UsableObject>())
        {
            objectsInRange.Add(other.gameObject.GetComponent<UsableObject>());
            CalculateClosest();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponent<UsableObject>())
        {
            objectsInRange.Remove(other.gameObject.GetComponent<UsableObject>());
            CalculateClosest();
        }
    }

    void CalculateClosest()
    {
        // An object 1000 units or more away is never chosen.
        float lowestDist = 1000;
        UsableObject closest = null;
        foreach(UsableObject obj in objectsInRange)
        {
            Vector3 distance = playerPosition.position - obj.transform.position;
            // Height is dropped, so an object on a shelf above is compared by horizontal distance
            // alone.
            distance.y = 0;
            if (distance.magnitude < lowestDist)
            {
                lowestDist = distance.magnitude;
                closest = obj;
            }
        }
        if (objectsInRange.Count == 0)
        {
            if (objectToUse != null) objectToUse.IsUsable = false;
            objectToUse = null;
            return;
        }

        // IsUsable is reassigned only when the closest object changes, so the highlight tween is
        // not restarted every frame.
        if (closest != objectToUse)
        {
            if (objectToUse != null) objectToUse.IsUsable = false;
            objectToUse = closest;
            // If the object's UseEnabled is false, IsUsable stores false, so it stays
            // unhighlighted while still being objectToUse.
            closest.IsUsable = true;
        }
    }

    public void OnDisable()
    {
        if (objectToUse != null) objectToUse.IsUsable = false;
        objectToUse = null;
        objectsInRange.Clear();
    }
    // Update is called once per frame
    void Update()
    {
        // The player moves, so the closest object is found again each frame.
        CalculateClosest();
    }
}
