/*
 * Moves a cloud along x at the speed given to Init and destroys it once its x passes deathX.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    private float speedX;
    private float deathX;

    public void Init(float speedX, float deathX) {
        this.speedX = speedX;
        this.deathX = deathX;
    }

    void Update()
    {
        transform.Translate(speedX * Time.deltaTime, 0.0f, 0.0f);
        if(transform.position.x > deathX) {
            Destroy(gameObject);
        }
    }
}
