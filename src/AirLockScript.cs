/*
 * Pressing F during a physics step starts an asynchronous wait of twice milliseconds, so 2000 ms
 * with the default; the door and airlock references are set in the inspector.
 */
using UnityEngine;

public class AirLockScript : MonoBehaviour
{
    public DoorTrigger DoorA;
    public DoorTrigger DoorB;
    
    private int milliseconds = 1000;
    
    public GameObject CycleAirLock;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    async void FixedUpdate()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            await System.Threading.Tasks.Task.Delay(milliseconds * 2);
        }
    }
}
