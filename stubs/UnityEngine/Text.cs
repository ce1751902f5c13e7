// Stand-in for the Unity engine: UI text, printed instead of drawn.

namespace UnityEngine.UI;

public class Text : Component
{
    string shownText;
    bool shown = true;

    public string text
    {
        get => shownText;
        set
        {
            shownText = value;
            // Text set while hidden is kept without printing, and showing it later prints no
            // value.
            if (shown)
            {
                Engine.Print($"{name}: text {value}");
            }
        }
    }

    public bool enabled
    {
        get => shown;
        set
        {
            if (shown != value)
            {
                Engine.Print($"{name}: text {(value ? "shown" : "hidden")}");
            }
            shown = value;
        }
    }
}
