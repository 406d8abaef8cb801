/*
 * Opens two animated doors while any collider is inside the trigger and closes them once it
 * empties, with lock flags that can force them either way. Enter and exit events keep a count, and
 * Update compares that count with toggle1, the last state it commanded, so the plain open and
 * close calls happen only on a change.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour
{
    [SerializeField] DoorAnimated door;
    [SerializeField] DoorAnimated door2;
    [HideInInspector]public bool toggle1;
    /// <summary>
    /// A count rather than a flag keeps the doors open until the last of several overlapping
    /// colliders leaves.
    /// </summary>
    int nearCount;
    bool isNear => nearCount > 0;
    [SerializeField] public bool Doorlock;
    [SerializeField] public bool OverRide;

    [HideInInspector] public bool AirDoorlock;
    [HideInInspector] public bool AirOverRide;
    void Update()
    {
        if (toggle1 == true && isNear == false && Doorlock == false && AirDoorlock == false)
        {
            door.CloseDoor();
            door2.CloseDoor();
            toggle1 = false;
        }
        else if(toggle1 == false && isNear == true && Doorlock == false && AirDoorlock == false)
        {
            door.OpenDoor();
            door2.OpenDoor();
            toggle1 = true;
        }
        else if (OverRide == false && Doorlock == true)
        {
            door.CloseDoor();
            door2.CloseDoor();
            toggle1 = false;
        }
        else if(OverRide == true && Doorlock == true)
        {
            door.OpenDoor();
            door2.OpenDoor();
            toggle1 = true;
        }
        else if (AirOverRide == false && AirDoorlock == true)
        {
            door.CloseDoor();
            door2.CloseDoor();
            toggle1 = false;
        }
        else if (AirOverRide == true && AirDoorlock == true)
        {
            door.OpenDoor();
            door2.OpenDoor();
            toggle1 = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        nearCount++;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        nearCount--;
    }
}
