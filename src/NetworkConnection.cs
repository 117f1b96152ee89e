/*
 * Polls Application.internetReachability and raises onConnectionLost or onConnectionRestored only
 * on a change into or out of NotReachable. isConnected reports the last polled state.
 */
using UnityEngine;


public class NetworkConnection : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: NetworkConnection:\t";
    /// <summary>
    /// Because the start value counts as reachable, a first poll with no connection raises
    /// onConnectionLost, and isConnected returns true before any poll.
    /// </summary>
    private static NetworkReachability NetworkStatus = NetworkReachability.ReachableViaCarrierDataNetwork;
    private static UIHelper uiHelper;
    private static NetworkReachability PreviousStatus;

    public delegate void ConnectionStatus();
    public static event ConnectionStatus onConnectionLost;
    public static event ConnectionStatus onConnectionRestored;

    void Start()
    {
        Debug.Log("Bravivia: NetworkConnection:\tStarting Network Monitor: " + NetworkStatus);
        // The first poll runs two seconds after Start, then one runs every five seconds.
        InvokeRepeating("CheckingConnection", 2, 5);
    }

    void CheckingConnection()
    {

        PreviousStatus = NetworkStatus;
        NetworkStatus = Application.internetReachability;
        if (NetworkStatus == NetworkReachability.NotReachable)
        {
            Debug.Log("cno connection" + PreviousStatus);
            if (PreviousStatus != NetworkReachability.NotReachable)
            {
                onConnectionLost?.Invoke();
                Debug.Log("cno connection");
            }
        }
        else
        {
            // A switch between carrier and Wi-Fi raises no event.
            if (PreviousStatus == NetworkReachability.NotReachable)
            {

                onConnectionRestored?.Invoke();
            }
        }
    }

    public static bool isConnected()
    {
        if (NetworkStatus == NetworkReachability.NotReachable)
            return false;

        return true;
    }
}
