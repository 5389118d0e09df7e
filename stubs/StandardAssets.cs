// Stand-ins for Unity Standard Assets (AutoCam, Blur, ColorCorrectionCurves, CameraShake) and the
// post-processing stack (MobileColorGrading): camera rendering effects, not rebuilt. Plain components with
// no effect.
namespace UnityStandardAssets.Cameras
{
    public sealed class AutoCam : UnityEngine.MonoBehaviour { }
}

namespace UnityStandardAssets.ImageEffects
{
    public sealed class Blur : UnityEngine.MonoBehaviour { }

    public sealed class ColorCorrectionCurves : UnityEngine.MonoBehaviour
    {
        public float saturation = 1f;
    }
}

namespace UnityStandardAssets.Effects
{
    public sealed class CameraShake : UnityEngine.MonoBehaviour { }
}

namespace UnityEngine.PostProcessing
{
    public sealed class MobileColorGrading : MonoBehaviour { }
}
