// Stand-in for TextMesh Pro's UI text component.
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// A UI text.
    /// </summary>
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
