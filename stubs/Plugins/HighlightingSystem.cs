// Stand-in for the Highlighting System plug-in (Deep Dream Games): Highlighter and HighlightingMobile; the glow is drawn, so only its state is kept.
using UnityEngine;

namespace HighlightingSystem
{
    public class HighlightingMobile : MonoBehaviour { }

    public class Highlighter : MonoBehaviour
    {
        public enum Mode { Off, On, Constant, Flashing }
        public Mode mode;
        public Color color, flashingColor;
        public float flashingFrequency;

        public void On(Color c) { mode = Mode.On; color = c; }
        public void ConstantOn(Color c) { mode = Mode.Constant; color = c; }
        public void ConstantOff() { if (mode == Mode.Constant) mode = Mode.Off; }
        public void FlashingOn(Color c1, Color c2, float freq) { mode = Mode.Flashing; color = c1; flashingColor = c2; flashingFrequency = freq; }
        public void FlashingOff() { if (mode == Mode.Flashing) mode = Mode.Off; }
        public void Die() { Destroy(this); }
    }
}
