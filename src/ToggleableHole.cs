/*
 * Switches its controller's SpriteShape to insideShape or outsideShape when the tower view
 * changes.
 */
using UnityEngine;
using UnityEngine.U2D;

public class ToggleableHole : AInsideOutsideComponent
{
    public SpriteShape insideShape;
    public SpriteShape outsideShape;
    public SpriteShapeController shapeController;

    public override void SetInside()
    {
        shapeController.spriteShape = insideShape;
    }

    public override void SetOutside()
    {
        shapeController.spriteShape = outsideShape;
    }
}
