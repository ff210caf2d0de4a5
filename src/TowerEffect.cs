/*
 * Post-processing settings exposing isInside, 0 or 1, which TowerEffectRenderer passes to its
 * shader.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(TowerEffectRenderer), PostProcessEvent.AfterStack, "Custom/TowerEffect", true)]
public class TowerEffect : PostProcessEffectSettings {
    [Tooltip("Is inside"), Range(0, 1)]
    public IntParameter isInside = new IntParameter { value = 0 };
}
