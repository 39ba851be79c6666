using UnityEngine;
using UnityEngine.UI;

/** <summary> Detects if the user is connected to the internet to play the game. </summary> */
public class CheckInternetConnection : Photon.PunBehaviour
{
    /** <summary> Connection diagnostic user interface. </summary> */
    [SerializeField] GameObject DialogUI;

    /// <summary>
    /// Disconnects and connection failures show the diagnostic dialog, and connecting to Photon or
    /// to the master server hides it again.
    /// </summary>
    public override void OnDisconnectedFromPhoton()
    {
        base.OnDisconnectedFromPhoton();
        DialogUI.SetActive(true);
    }
    
    public override void OnConnectionFail(DisconnectCause cause)
    {
        base.OnConnectionFail(cause);
        DialogUI.SetActive(true);
    }
    
    public override void OnConnectedToPhoton()
    {
        base.OnConnectedToPhoton();
        DialogUI.SetActive(false);
    }
    
    public override void OnConnectedToMaster()
    {
        base.OnConnectedToMaster();
        DialogUI.SetActive(false);
    }
}
