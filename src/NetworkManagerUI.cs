/*
 * Lets the player start a server, host or client, or shut the network down, through four buttons.
 * Click handlers are attached in Awake, and Start then shows the three start objects and hides the
 * disconnect one. Each start handler calls the NetworkManager singleton and swaps that visibility.
 * The disconnect handler shuts down and swaps it back, so only the actions that fit the current
 * state are offered.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity.Netcode;

public class NetworkManagerUI : NetworkBehaviour
{
    [SerializeField] private Button disconnectButton;
    [SerializeField] private Button serverButton;
    [SerializeField] private Button hostButton;
    [SerializeField] private Button clientButton;
    [SerializeField] GameObject dissconnectB, clientB, serverB, hostB;

    private void Start()
    {
        serverB.SetActive(true);
        hostB.SetActive(true);
        clientB.SetActive(true);
        dissconnectB.SetActive(false);
    }

    private void Awake()
    {
        serverButton.onClick.AddListener(() =>
        {
            NetworkManager.Singleton.StartServer();
            serverB.SetActive(false);
            hostB.SetActive(false);
            clientB.SetActive(false);
            dissconnectB.SetActive(true);
        });
        hostButton.onClick.AddListener(() =>
        {
            NetworkManager.Singleton.StartHost();
            serverB.SetActive(false);
            hostB.SetActive(false);
            clientB.SetActive(false);
            dissconnectB.SetActive(true);
        });
        clientButton.onClick.AddListener(() =>
        {
            NetworkManager.Singleton.StartClient();
            serverB.SetActive(false);
            hostB.SetActive(false);
            clientB.SetActive(false);
            dissconnectB.SetActive(true);
        });

        // Restores the visibility that Start sets, so the player can start again in any role.
        disconnectButton.onClick.AddListener(() =>
        {
            NetworkManager.Singleton.Shutdown();
            serverB.SetActive(true);
            hostB.SetActive(true);
            clientB.SetActive(true);
            dissconnectB.SetActive(false);
        });
    }
}
