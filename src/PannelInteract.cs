using UnityEngine;

/// <summary>
/// Empty behaviour with no fields or logic; attaching it has no effect at runtime.
/// </summary>
public class PannelInteract : MonoBehaviour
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
