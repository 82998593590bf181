/*
 * Mostly logs Photon PUN callbacks, and also ticks the shared PhotonUtils singleton every frame
 * and handles reconnection. The two failure callbacks, OnFailedToConnectToPhoton and
 * OnConnectionFail, set a flag that the next OnDisconnectedFromPhoton consumes. That callback
 * clears the flag and reconnects, rejoining the room only when PhotonUtils reports Stay. Joining a
 * room writes Prepare into that same status, so this component and PhotonUtils share that state.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon;
using UnityEngine;

/// <summary>
/// Logs Photon callbacks, drives PhotonUtils each frame and reconnects after an unexpected disconnect.
/// </summary>
public class PhotonBehaviour : PunBehaviour
{
	/// <summary>
	/// The status field of this shared singleton is read here to choose the kind of reconnect and
	/// written here when a room is joined.
	/// </summary>
	private PhotonUtils _photonUtils;

	/// <summary>
	/// Set by a failure callback and consumed by the next disconnect callback, so one failure leads
	/// to at most one reconnect call.
	/// </summary>
	private bool _reconnectOnDisconnect;

	private void Start()
	{
		// Fetched in Start, so Update and the callbacks assume Start has already run.
		_photonUtils = SingletonData<PhotonUtils>.Instance;
	}

	private void Update()
	{
		// Forwards the scaled frame time, so PhotonUtils timing slows or pauses along with
		// Time.timeScale.
		_photonUtils.update(Time.deltaTime);
	}

	public override void OnConnectedToPhoton()
	{
		Debug.Log("PhotonBehaviour.OnConnectedToPhoton");
	}

	public override void OnLeftRoom()
	{
		Debug.Log("PhotonBehaviour.OnLeftRoom");
	}

	public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{
		Debug.Log("PhotonBehaviour.OnMasterClientSwitched");
	}

	public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
	{
		Debug.Log("PhotonBehaviour.OnPhotonCreateRoomFailed");
	}

	public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		Debug.Log("PhotonBehaviour.OnPhotonJoinRoomFailed");
	}

	public override void OnCreatedRoom()
	{
		Debug.Log("PhotonBehaviour.OnCreatedRoom");
	}

	public override void OnJoinedLobby()
	{
		Debug.Log("PhotonBehaviour.OnJoinedLobby");
	}

	public override void OnLeftLobby()
	{
		Debug.Log("PhotonBehaviour.OnLeftLobby");
	}

	public override void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		Debug.Log("PhotonBehaviour.OnFailedToConnectToPhoton:" + cause);
		// Only sets the flag; the reconnect itself waits until the disconnect callback runs.
		_reconnectOnDisconnect = true;
	}

	public override void OnDisconnectedFromPhoton()
	{
		Debug.Log("PhotonBehaviour.OnDisconnectedFromPhoton");
		// A disconnect requested on purpose is not preceded by a failure callback and stays.
		if (!_reconnectOnDisconnect)
		{
			return;
		}
		// Cleared before reconnecting, so a later disconnect reconnects again only if a new
		// failure callback sets the flag again.
		_reconnectOnDisconnect = false;
		// In Stay status the client reconnects and rejoins the room; otherwise it reconnects to
		// the server only.
		if (_photonUtils.status == PhotonUtilsStatus.Stay)
		{
			PhotonNetwork.ReconnectAndRejoin();
		}
		else
		{
			PhotonNetwork.Reconnect();
		}
	}

	public override void OnConnectionFail(DisconnectCause cause)
	{
		Debug.Log("PhotonBehaviour.OnConnectionFail:" + cause);
		// Sets the same flag as a failed connect, here for a connection lost after it was
		// established.
		_reconnectOnDisconnect = true;
	}

	public override void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		Debug.Log("PhotonBehaviour.OnPhotonInstantiate");
	}

	public override void OnReceivedRoomListUpdate()
	{
		Debug.Log("PhotonBehaviour.OnReceivedRoomListUpdate");
		// The room list is read fresh from PhotonNetwork on each update; only the room names are
		// logged and nothing is kept.
		RoomInfo[] roomList = PhotonNetwork.GetRoomList();
		foreach (RoomInfo roomInfo in roomList)
		{
			Debug.Log("PhotonBehaviour.OnReceivedRoomListUpdate.roomName:" + roomInfo.Name);
		}
	}

	public override void OnJoinedRoom()
	{
		Debug.Log("PhotonBehaviour.OnJoinedRoom");
		// Entering a room always resets the status to Prepare.
		_photonUtils.status = PhotonUtilsStatus.Prepare;
	}

	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		Debug.Log("PhotonBehaviour.OnPhotonPlayerConnected");
	}

	public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		Debug.Log("PhotonBehaviour.OnPhotonPlayerDisconnected");
	}

	public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		Debug.Log("PhotonBehaviour.OnPhotonRandomJoinFailed");
	}

	public override void OnConnectedToMaster()
	{
		Debug.Log("PhotonBehaviour.OnConnectedToMaster");
	}

	public override void OnPhotonMaxCccuReached()
	{
		Debug.Log("PhotonBehaviour.OnPhotonMaxCccuReached");
	}

	public override void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
	{
		Debug.Log("PhotonBehaviour.OnPhotonCustomRoomPropertiesChanged");
	}

	public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
	{
		Debug.Log("PhotonBehaviour.OnPhotonPlayerPropertiesChanged");
	}

	public override void OnUpdatedFriendList()
	{
		Debug.Log("PhotonBehaviour.OnUpdatedFriendList");
	}

	public override void OnCustomAuthenticationFailed(string debugMessage)
	{
		Debug.Log("PhotonBehaviour.OnCustomAuthenticationFailed");
	}

	public override void OnCustomAuthenticationResponse(Dictionary<string, object> data)
	{
		Debug.Log("PhotonBehaviour.OnCustomAuthenticationResponse");
	}

	public override void OnWebRpcResponse(OperationResponse response)
	{
		Debug.Log("PhotonBehaviour.OnWebRpcResponse");
	}

	public override void OnOwnershipRequest(object[] viewAndPlayer)
	{
		Debug.Log("PhotonBehaviour.OnOwnershipRequest");
	}

	public override void OnLobbyStatisticsUpdate()
	{
		Debug.Log("PhotonBehaviour.OnLobbyStatisticsUpdate");
	}

	public override void OnPhotonPlayerActivityChanged(PhotonPlayer otherPlayer)
	{
		Debug.Log("PhotonBehaviour.OnPhotonPlayerActivityChanged");
	}

	public override void OnOwnershipTransfered(object[] viewAndPlayers)
	{
		Debug.Log("PhotonBehaviour.OnOwnershipTransfered");
	}
}
