/*
 * Renders the tower post effect: it sends the isInside setting to Hidden/TowerEffectShader as
 * _isInside and blits the source to the destination through that shader.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class TowerEffectRenderer : PostProcessEffectRenderer<TowerEffect> {
    public override void Render(PostProcessRenderContext context) {
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/TowerEffectShader"));
        sheet.properties.SetInt("_isInside", settings.isInside);

        RuntimeUtilities.BlitFullscreenTriangle(context.command, context.source, context.destination, sheet, 0);
    }
}
