/*
 * Swaps this object's SpriteRenderer sprite between the inside and outside sprites when the tower
 * view changes.
 */
using UnityEngine;

public class InsideOutsideSprite : AInsideOutsideComponent
{
    public Sprite inside;
    public Sprite outside;

    public override void SetInside()
    {
        SetSprite(inside);
    }

    public override void SetOutside()
    {
        SetSprite(outside);
    }

    private void SetSprite(Sprite s) {
        GetComponent<SpriteRenderer>().sprite = s;
    }
}
