/*
 * Keeps a short chat log shared over Photon: joins, leaves and host changes are broadcast as Chat
 * RPCs to all players, and each client appends the formatted line to messages.
 */
using UnityEngine;
using UnityEngine.UI;


public class AU_PhotonChat : Photon.MonoBehaviour 
{
	public UnityScript.Lang.Array messages = new UnityScript.Lang.Array();
	public bool changeToggle;
	private string inputField = string.Empty;
	private Vector2 scrollPosition = Vector2.zero;
	public int maxMessages = 10;
	public GUISkin Skin;
	[HideInInspector]
	public bool showChat = true;

	public void Start()
	{
		if (PhotonNetwork.room != null)
		{
			photonView.RPC("Chat", PhotonTargets.All, "<b>" + PhotonNetwork.player.name + " joined the game </b>", string.Empty);
		}
	}

	public void OnPhotonPlayerDisconnected(PhotonPlayer nPlayer)
	{
		// Only the master client announces the leave, so each player sees it once.
		if (PhotonNetwork.isMasterClient)
		{
			photonView.RPC("Chat", PhotonTargets.All, nPlayer.name + " left the game", string.Empty);
		}
	}

	public void OnMasterClientSwitched(PhotonPlayer nPlayer)
	{
		Debug.Log("OnMasterClientSwitched: " + nPlayer);
		if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
		{
			photonView.RPC("Chat", PhotonTargets.All, "New Session Host - " + nPlayer, string.Empty);
		}
	}

	[RPC]
	public void Chat(string message, string senderName)
	{
		string sender = string.Empty;
		scrollPosition.y = float.PositiveInfinity;
		if (senderName != null)
		{
			// An empty sender marks a system message tagged [SERVER]; a null one leaves the prefix
			// empty.
			if (senderName == string.Empty)
			{
				sender = "<b><color=orange>[SERVER]</color></b>";
			}
			else
			{
				sender = "<b><color=lime>" + senderName + "</color></b>";
			}
		}
		// With maxMessages 10 the oldest entry is dropped only once 11 are held, so the log peaks
		// at 11.
		if (messages.Count > maxMessages)
		{
			messages.RemoveAt(0);
		}
		messages.Add(sender + ": " + "<b>" + message + "</b>");
	}
}
