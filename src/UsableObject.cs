/*
 * Marks an object as usable and passes use requests to OnUse listeners. An optional
 * HighlightObject shows the usable state. Each IsUsable assignment toggles the highlight.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class UsableObject : MonoBehaviour
{
    bool isUsable;
    public bool UseEnabled = true;
    public UnityEvent OnUse;

    HighlightObject highlighter;
    public bool IsUsable
    { 
        get 
        { 
            return isUsable; 
        } 
        set 
        {
            // For example, assigning true while UseEnabled is off stores false and fades the
            // highlight out.
            if (!UseEnabled) value = false;
            isUsable = value;
            SetUsableShader(isUsable); 
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (GetComponent<HighlightObject>()) highlighter = GetComponent<HighlightObject>();
    }

    void SetUsableShader(bool state)
    {
        if (highlighter)
        {
            highlighter.ToggleHighlight(state);
        }
    }

    public void Use()
    {
        OnUse.Invoke();
    }

    public void SetEnabled(bool state)
    {
        UseEnabled = state;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
