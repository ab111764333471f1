/*
 * Drives a box's flap animation and shows a share of its inside objects that matches how full it
 * is. Setting Open fires the animator's "Switch" trigger and blocks further changes until
 * FullyOpened or FullyClosed is called. Those calls clear the block, set the animator's state
 * bools and raise OnOpened or OnClosed. Setting CurrentQuantity recomputes the fill ratio and
 * refreshes which inside objects are active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PackageOpenable : MonoBehaviour
{
    Animator animator;

    [SerializeField] bool open;
    [SerializeField] bool opened;
    [SerializeField] bool transition;
    [SerializeField] bool startOpen = false;
    public bool Openable = true;

    [Space]
    [SerializeField] List<GameObject> objectsInside = new();
    public int FullQuantity;
    int currentQuantity;
    public int Score;
    public bool Filled = false;
    [SerializeField][Range(0,1)] float filledRatio;

    public bool Opened
    {
        get
        {
            return opened;
        }

        set
        {
            opened = value;
            animator.SetBool("Opened", !opened);
            animator.SetBool("Closed", opened);
        }
    }

    public bool Open 
    {
        get 
        {
            return open;
        }

        set
        {
            // While a transition runs, or if the box is not Openable, the assignment is dropped,
            // not queued.
            if (transition || !Openable) return;
            transition = true;
            open = value;
            animator.SetTrigger("Switch");
        }
    }

    public int CurrentQuantity
    {
        get
        {
            return currentQuantity;
        }
        set
        {
            currentQuantity = value;
            // A FullQuantity of 0 divides by 1 instead. For example, 3 of 4 gives 0.75, and 3 with
            // FullQuantity 0 gives 3, which shows every object.
            filledRatio = (float)currentQuantity / (FullQuantity == 0 ? 1 : FullQuantity);
            RefreshContents();
        }
    }

    public UnityEvent OnOpened;
    public UnityEvent OnClosed;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("Opened", true);
        if (startOpen)
        {
            animator.SetTrigger("Switch");
        }
        RefreshContents();
    }

    [ContextMenu("Toggle Opening")]
    public void ToggleOpenedState()
    {
        Open = !Open;
    }
    public void FullyOpened()
    {
        transition = false;
        Opened = true;
        OnOpened.Invoke();
    }
    public void FullyClosed()
    {
        transition = false;
        Opened = false;
        OnClosed.Invoke();
    }

    [ContextMenu("Manual Refresh")]
    public void RefreshContents()
    {
        for(int i = 0; i < objectsInside.Count; i++)
        {
            // With 8 inside objects and a ratio of 0.75, the floor is 6, so indices 0 to 5 show
            // and 6 to 7 hide.
            if (i >= Mathf.FloorToInt(filledRatio * objectsInside.Count))
            {
                objectsInside[i].SetActive(false);
            }
            else
            {
                objectsInside[i].SetActive(true);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
