// Stand-in for the Colorful camera effects (Grayscale, LensDistortionBlur, WhiteBalance): nothing
// is drawn; each keeps the values the game sets.
using UnityEngine;

namespace Colorful
{
    public class Grayscale : MonoBehaviour
    {
        public float Amount = 1;
    }

    public class LensDistortionBlur : MonoBehaviour
    {
        public float CubicDistortion;
    }

    public class WhiteBalance : MonoBehaviour
    {
        public Color White = new Color(0.5f, 0.5f, 0.5f, 1);
    }
}
