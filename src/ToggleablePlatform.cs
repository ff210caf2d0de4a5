/*
 * A platform the hammer can move between the inside and the outside of the tower. A Hammer-tagged
 * collider in its trigger shows the tooltip and arms OnHammerHit, which flips isInside and redraws
 * the platform for the current view. A platform on the side being viewed uses that side's shape.
 * Otherwise it uses farShape, which has its collider disabled.
 */
using UnityEngine;
using UnityEngine.U2D;

public class ToggleablePlatform : AInsideOutsideComponent
{
    public SpriteShape insideShape;
    public SpriteShape outsideShape;
    public SpriteShapeController shapeController;
    public PolygonCollider2D polygonCollider;
    public SpriteShape farShape;
    public GameObject tooltip;
    public bool isInside;

    private bool hitsHammer;
    private bool isPlayerInsideTower;

    public void Awake()
    {
        polygonCollider = GetComponent<PolygonCollider2D>();
    }

    public void OnHammerHit() {
        if (hitsHammer)
        {
            isInside = !isInside;
            Refresh();

        }

    }

    void Refresh() {
        if (isPlayerInsideTower)
        {
            SetInside();
        }
        else
        {
            SetOutside();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Hammer"))
        {
            hitsHammer = true;
            tooltip.SetActive(true);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Hammer"))
        {
            hitsHammer = false;
            tooltip.SetActive(false);
        }
    }




    public override void SetInside()
    {
        isPlayerInsideTower = true;
        // For example, viewing inside with isInside false draws farShape, so RefreshCollider
        // disables the collider.
        shapeController.spriteShape = (isInside) ? insideShape : farShape;
        RefreshCollider();
    }

    public override void SetOutside()
    {
        isPlayerInsideTower = false;
        shapeController.spriteShape = (isInside) ? farShape : outsideShape;
        RefreshCollider();
    }

    void RefreshCollider() {
        bool isFar = shapeController.spriteShape == farShape;
        polygonCollider.enabled = !isFar;
    }
}
