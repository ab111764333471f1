/*
 * Fades an emission glow in and out on the materials of an object's renderers, using DOTween color
 * tweens on "_EmissionColor". Start caches the materials once, so ToggleHighlight affects only
 * renderers found at Start.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HighlightObject : MonoBehaviour
{
    [SerializeField] bool autoGetRenderers = true;
    [SerializeField] List<Renderer> renderers;
    List<Material> materials = new();

    [SerializeField] Color shineColor = new Color(0.9360849f, 0.9811321f, 0.4387326f, 0.6117647f);
    [SerializeField] bool highlighted;

    // Start is called before the first frame update
    void Start()
    {
        if (autoGetRenderers)
        {
            // GetComponentsInChildren already includes this object's own Renderer, so the Contains
            // check stops it being added twice, and the null test skips objects with none.
            renderers = new List<Renderer>(GetComponentsInChildren<Renderer>());
            if (!renderers.Contains(GetComponent<Renderer>())&&GetComponent<Renderer>())
                renderers.Add(GetComponent<Renderer>());
        }
        foreach(Renderer obj in renderers)
        {
            // Renderer.materials gives this renderer its own material instances, so the glow does
            // not spread to other objects that share the material.
            materials.AddRange(obj.materials);
        }
    }

    public void ToggleHighlight(bool state)
    {
        highlighted = state;
        if (state)
        {
            foreach (Material mat in materials)
            {
                // Killing running tweens first stops a half-done fade-out from disabling emission
                // after a new fade-in has started.
                mat.DOKill();
                mat.EnableKeyword("_EMISSION");
                mat.SetColor("_EmissionColor", Color.black);
                mat.DOColor(shineColor, "_EmissionColor", 0.25f).SetEase(Ease.InOutSine);
            }
        }
        else
        {
            foreach (Material mat in materials)
            {
                // Emission is disabled only after the fade to black ends.
                mat.DOKill();
                mat.DOColor(Color.black, "_EmissionColor", 0.25f).SetEase(Ease.InOutSine).OnComplete(delegate { mat.DisableKeyword("_EMISSION"); });
            }
        }
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
