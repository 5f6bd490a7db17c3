// Stands in for third-party camera image effects (a CRT filter and a mobile glitch shader); they draw nothing, only their enabled flag and values are kept.
using UnityEngine;

public class BaseCRTEffect : MonoBehaviour { }

public class CRTEffect : BaseCRTEffect { }

public class MobileGlitchCameraShader : MonoBehaviour
{
    public float GlitchInterval = 1f;
    public float GlitchRate = 1f;
}
