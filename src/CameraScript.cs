/*
 * Gives each player a camera that only its owner sees, keeps that camera on the player and steps
 * its orthographic zoom with the scroll wheel.
 */
using UnityEngine;
using Unity.Netcode;

public class CameraScript : NetworkBehaviour
{
    
    [SerializeField] private Transform playerTransformLocation;
    [SerializeField] private Transform cameraTransformLocation;

    [SerializeField] bool CameraPlayerFollow = true;
    int OrthoSize = 5;
    [SerializeField] bool ZoomIn = true, ZoomOut = true;
    
    
    public GameObject cameraHolder;

    public override void OnNetworkSpawn()
    {
        // Every spawned player copy carries a camera holder, so only the owner's stays active and
        // each client renders from its own player.
        cameraHolder.SetActive(IsOwner);
        base.OnNetworkSpawn();
        Debug.Log("Successfull Set Camera Owner");
    }
    void Update()
    {
        if (CameraPlayerFollow)
        {
            cameraTransformLocation.transform.localPosition = playerTransformLocation.transform.localPosition + Vector3.back * 11;
        }

        // OrthoSize counts steps from 5, so the zoom moves one unit per frame and stays within 1
        // to 10, whatever size the camera started at.
        if (Input.GetAxis("Mouse ScrollWheel") > 0f && ZoomIn && OrthoSize > 1)
        {
            GetComponent<Camera>().orthographicSize -= 1; OrthoSize -= 1;
        }
        if (Input.GetAxis("Mouse ScrollWheel") < 0f && ZoomOut && OrthoSize < 10)
        {
            GetComponent<Camera>().orthographicSize += 1; OrthoSize += 1;
        }
    }
}
