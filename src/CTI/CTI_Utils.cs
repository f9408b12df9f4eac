/*
 * Publishes one global shader vector that sets how translucent lighting fades out with distance.
 */
using UnityEngine;

namespace CTI
{

    public static class CTI_Utils
    {

        public static void SetTranslucentLightingFade(float TranslucentLightingRange, float FadeLengthFactor)
        {
            // The range is cut to 90% first; x is that squared and y equals 2 × range × fade
            // length, e.g. range 10 and factor 0.2 give 9 and 1.8, so x = 81 and y = 32.4.
            TranslucentLightingRange *= 0.9f;
            float FadeLength = TranslucentLightingRange * FadeLengthFactor;
            Shader.SetGlobalVector("_CTI_TransFade", new Vector2(TranslucentLightingRange * TranslucentLightingRange, FadeLength * FadeLength * (TranslucentLightingRange / FadeLength * 2.0f)));
        }
    }
}
