// Stand-in for Unity's UI components (CanvasGroup, UnityEngine.UI.Image and Button): they keep
// their values for the host to show and click.
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// The alpha of a group of UI elements.
    /// </summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A coloured UI image, filled by fillAmount.
    /// </summary>
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    /// <summary>
    /// A UI button; the host's click invokes onClick.
    /// </summary>
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
