/*
 * Keeps clouds drifting across the camera view. Start seeds eight clouds spread over the screen,
 * and Update counts down a random delay before spawning each further cloud to the left of the
 * view. Every cloud gets a random height within the view, a random scale, sprite and speed, and is
 * told to destroy itself well past the right edge.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudSpawner : MonoBehaviour
{
    public float minCloudSpeed;
    public float maxCloudSpeed;
    public float minCloudScale;
    public float maxCloudScale;
    public float minCloudCreationDelay;
    public float maxCloudCreationDelay;
    public Camera camera;
    public List<Sprite> cloudSprites;
    public GameObject cloudPrefab;
    private float nextCloudDelay;


    private void Start()
    {
        for(int i = 0; i < 8; i++) {
            InstantiateCloud(true);
        }
    }

    void Update()
    {
        nextCloudDelay -= Time.deltaTime;
        if (nextCloudDelay < 0)
        {
            InstantiateCloud(false);
            nextCloudDelay = Random.Range(minCloudCreationDelay, maxCloudCreationDelay);
        }
    }

    private void InstantiateCloud(bool anywhereOnScreen)
    {
        int direction = -1;
        float sizeY = camera.orthographicSize;
        float sizeX = camera.orthographicSize * camera.aspect;
        // With direction -1 this is camX + sizeX - 3*sizeX = camX - 2*sizeX, one full view width
        // left of the left edge. For example, camX 0, orthographic size 5 and aspect 2 give sizeX
        // 10 and offsetX -20.
        float offsetX = camera.transform.position.x + sizeX + 3 * direction * sizeX;
        if (anywhereOnScreen)
        {
            offsetX = camera.transform.position.x + sizeX + 3 * direction * Random.Range(0.0f, sizeX);

        }
        float offsetY = camera.transform.position.y - sizeY + Random.Range(0.0f, sizeY * 2.0f);
        GameObject newCloud = Instantiate(cloudPrefab, new Vector3(offsetX, offsetY, transform.position.z), Quaternion.identity, transform);
        newCloud.transform.localScale *= Random.Range(minCloudScale, maxCloudScale);
        newCloud.GetComponent<SpriteRenderer>().sprite = RandomCloudSprite();
        // The death x is five half-widths right of the spawn x: in the example above, -20 + 50 =
        // 30.
        newCloud.GetComponent<Cloud>().Init(-direction * Random.Range(minCloudSpeed, maxCloudSpeed), offsetX + sizeX * 5.0f);
        
    }

    private int RandomSign()
    {
        return Random.Range(0, 2) * 2 - 1;
    }

    private Sprite RandomCloudSprite()
    {
        return cloudSprites[Random.Range(0, cloudSprites.Count)];
    }
}
