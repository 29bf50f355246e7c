// A plain stand-in for Unity's UI and TextMeshPro, not the real packages: the text and image the
// scripts set, with nothing drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
