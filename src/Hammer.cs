using UnityEngine;


/// <summary>
/// Has no behaviour; hammer contact is detected by the "Hammer" tag, not by this type.
/// </summary>
public class Hammer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
