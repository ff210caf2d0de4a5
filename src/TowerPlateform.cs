using UnityEngine;

public class TowerPlateform : MonoBehaviour
{
    /// <summary>
    /// Holds a level width; this class runs no logic on it.
    /// </summary>
    public int levelWidth;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
