/*
 * Wraps the Photon client as a singleton that connects, joins a two-player room, sends byte-array
 * events and hands received events to registered listeners. Payloads go through
 * ProtocolUtils.Compress and Decompress only for event codes marked true in EventCodeCompressData.
 * OnInit must run before any listener is added, because it creates the listener list and
 * subscribes OnEvent to PhotonNetwork.OnEventCall. The room name remembered by joinOrCreateRoom is
 * what rejoinRoom and leaveRoom act on. While status is Prepare, update moves it to Wait once both
 * players are in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using UnityEngine;
using Object = UnityEngine.Object;
using ExitGames.Client.Photon;


public class PhotonUtils: SingletonData<PhotonUtils>{
    
    /// <summary>
    /// Only unit updates are compressed. The indexer lookup throws KeyNotFoundException for any
    /// code other than 1 to 5, so a new event code must be added here before it is sent or
    /// received.
    /// </summary>
    private static readonly Dictionary<byte,bool> EventCodeCompressData = new Dictionary<byte, bool>(){
        {PhotonUtils.EventCodeUnitUpdate,true},
        {PhotonUtils.EventCodeUnitRemove,false},
        {PhotonUtils.EventCodeBuff,false},
        {PhotonUtils.EventCodeTimestamp,false},
        {PhotonUtils.EventCodeUIAnimation,false},
    };


    static readonly string appVersion = "1.0";
    static readonly int maxPlayers = 2;
    /// <summary>
    /// One shared options object caps every room created here at 2 players.
    /// </summary>
    static readonly RoomOptions roomOptions = new RoomOptions(){MaxPlayers = (byte)maxPlayers};
    ExtendList<PhotonClientDelegate> _listeners;

    public const byte EventCodeUnitUpdate = 1;
    public const byte EventCodeUnitRemove = 2;
    public const byte EventCodeBuff = 3;
    public const byte EventCodeTimestamp = 4;
    public const byte EventCodeUIAnimation = 5;

    private void OnInitEvent(){
        _listeners = new ExtendList<PhotonClientDelegate>();
        PhotonNetwork.OnEventCall += this.OnEvent;
    }

    /// <summary>
    /// Adding a listener that is already present does nothing, so a listener registered twice is
    /// still called once per event.
    /// </summary>
    public void addReceiveListener(PhotonClientDelegate listener){
        if(!_listeners.Contains(listener)){
            _listeners.Add(listener);
        }
    }

    public void removeReceiveListener(PhotonClientDelegate listener){
        if(_listeners.Contains(listener)){
            _listeners.Remove(listener);
        }
    }

    public void sendMessage(byte eventCode,byte[] eventData, bool sendReliable = false){
        bool sendCompress = EventCodeCompressData[eventCode];
        byte[] sendData = eventData;
        if(EventCodeCompressData[eventCode]){
            sendData = ProtocolUtils.Compress(eventData);
        }

        PhotonNetwork.RaiseEvent(eventCode, sendData, sendReliable, RaiseEventOptions.Default);

        Debug.Log(sendData == null ? 
            string.Format("sendMessage, eventCode:{0}, compress before:{1}, after:{2}",eventCode, 0, 0) :
            string.Format("sendMessage, eventCode:{0}, compress before:{1}, after:{2}",eventCode, eventData.Length, sendData.Length)
        );
    }

    public void sendMessageBuff(byte[] eventData)
    {
        sendMessage(PhotonUtils.EventCodeBuff, eventData, false);
    }

    public void sendMessageTimestamp(ushort timestamp)
    {
        if (SingletonData<Director>.Instance.operateMode != OperateMode.Operator)
        {
            return;
        }
        // BitConverter turns the ushort into 2 bytes in the machine's byte order. Timestamps go
        // out reliably, unlike buff messages, and only from the Operator side.
        byte[] eventData = System.BitConverter.GetBytes(timestamp);
        sendMessage(PhotonUtils.EventCodeTimestamp, eventData, true);
    }

    public void OnEvent(byte eventCode, object content, int senderid){
        byte[] buffer = content as byte[];
        byte[] recvData = buffer;
        
        // This reads the same table as sendMessage, so both ends must agree on which codes are
        // compressed.
        if(EventCodeCompressData[eventCode]){
            recvData = ProtocolUtils.Decompress(buffer);
        }
        Debug.Log("receiveMessage, eventCode:"+eventCode+", decompress before:"+buffer.Length+", after:"+recvData.Length);

        foreach(var listener in _listeners.ToArray){
            listener.receiveMessage(eventCode, recvData);
        }

    }


    public bool connected{
        get{
            return PhotonNetwork.connectedAndReady;            
        }
    }

    protected override void OnInit()
    {
        OnInitEvent();
        _currentRoomName = null;
    }


    public void connect(){
        PhotonNetwork.autoJoinLobby = true;
        PhotonNetwork.ConnectToRegion(CloudRegionCode.cn, appVersion);
    }

    public void disconnect(){
        PhotonNetwork.Disconnect();
    }

    public void update(float dt){
        if(status == PhotonUtilsStatus.Prepare){
            updatePrepare(dt);
        }
    }

    private void updatePrepare(float dt){//等待2个客户端都进入
        // Runs from update only while status is Prepare. With maxPlayers at 2, status flips to
        // Wait when the second player appears.
        if(PhotonNetwork.playerList.Length == maxPlayers){
            status = PhotonUtilsStatus.Wait;
        }
    }

    string _currentRoomName;    
    public PhotonUtilsStatus status;

    public void joinOrCreateRoom(string roomName){
        // Skips when not connected, or when already inside a room this class joined.
        // _currentRoomName is set only when the request is accepted; joinRoom never sets it, so
        // rejoinRoom and leaveRoom ignore rooms entered that way.
        if(!connected || (_currentRoomName != null && PhotonNetwork.inRoom)){
            return;
        }
        if(PhotonNetwork.JoinOrCreateRoom(roomName, roomOptions, TypedLobby.Default)){
            _currentRoomName = roomName;
            Debug.Log("createRoom:"+_currentRoomName +" success");
        }else{
            Debug.Log("createRoom:"+_currentRoomName +" fail");
        }
    }

    public void joinRoom(string roomName){
        PhotonNetwork.JoinRoom(roomName);
    }

    public void rejoinRoom(){
        if(_currentRoomName == null){
            return;
        }
        PhotonNetwork.ReJoinRoom(_currentRoomName);
    }

    public void leaveRoom(string roomName){
        if(_currentRoomName == null){
            return;
        }
        if(PhotonNetwork.LeaveRoom()){
            _currentRoomName = null;
        }
    }

}
