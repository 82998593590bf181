/// <summary>
/// A listener of PhotonUtils: gets each event the other client raised, already decompressed.
/// </summary>
public interface PhotonClientDelegate
{
    void receiveMessage(byte eventCode, byte[] eventData);
}
