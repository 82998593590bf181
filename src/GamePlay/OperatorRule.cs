/*
 * Sends this client's game state over Photon at fixed intervals, and ObserverRule in this document
 * decodes the same messages. Three DelayObjects each drive their own senders. The node object
 * sends changed node protocols as event 1 and removed node ids as event 2. The timestamp object
 * sends elapsed time. The UI object sends queued BUIProtocol operations as event 5. The
 * constructor creates the DelayObjects, start attaches the handlers, update advances each object
 * by dt, and stop detaches the handlers in reverse order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GamePlay
{
    public class OperatorRule : Rule
    {
        public OperatorRule(Dictionary<string, object> parameters = null)
            : base(parameters) 
        {
            initNode();
            initTimestamp();
            initUI();
        }

        #region Node
        /// <summary>
        /// Holds the ProtocolUtils nodeProtocols dictionary between startNode and stopNode;
        /// stopNode sets it to null.
        /// </summary>
        private Dictionary<ushort, INodeProtocol> _protocols;
        private DelayObject _nodeDelayObj;

        private void initNode()
        {
            _nodeDelayObj = new DelayObject();
        }

        /// <summary>
        /// The node DelayObject uses INodeProtocol.UpdateFrequency as its delay. Both senders are
        /// attached to this one object, so they share its pacing.
        /// </summary>
        private void startNode()
        {
            _protocols = SingletonData<ProtocolUtils>.Instance.nodeProtocols;

            _nodeDelayObj.delay = INodeProtocol.UpdateFrequency;
            // Delegate.Combine keeps the order handlers were added in, so on a shared call updates
            // go out before removals.
            _nodeDelayObj.onUpdateCall = (DelayObjectUpdate)Delegate.Combine(_nodeDelayObj.onUpdateCall, new DelayObjectUpdate(updateUpdateUnit));
            _nodeDelayObj.onUpdateCall = (DelayObjectUpdate)Delegate.Combine(_nodeDelayObj.onUpdateCall, new DelayObjectUpdate(updateRemoveUnit));
        }

        private void updateNode(float dt)
        {
            _nodeDelayObj.update(dt);
        }

        /// <summary>
        /// The message is an int count followed by one ushort per id. The removal list is cleared
        /// after sending, so each id is sent only once.
        /// </summary>
        private void updateRemoveUnit()
        {
            ExtendList<ushort> removeProtocol = SingletonData<ProtocolUtils>.Instance.nodeRemoveProtocols;
            if (removeProtocol.Count == 0)
            {
                return;
            }
            // message

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // bw.Write of an int writes 4 bytes, matching ReadInt32 on the receiving side. For
            // example, 3 ids make a message of 4 + 3 × 2 = 10 bytes.
            bw.Write(removeProtocol.Count);
            foreach (ushort protocol in removeProtocol.ToArray)
            {
                bw.Write(protocol);
            }
            SingletonData<PhotonUtils>.Instance.sendMessage(2, ms.ToArray());
            ms.Close();
            bw.Close();

            SingletonData<ProtocolUtils>.Instance.nodeRemoveProtocols.Clear();
        }

        /// <summary>
        /// The first pass only counts the protocols that need an update and whose node still has a
        /// parent, because the count header has to be written before the entries. Both passes must
        /// use the same filter, or the header will not match the entries that follow.
        /// </summary>
        private void updateUpdateUnit()
        {
            if (_protocols.Count == 0)
            {
                return;
            }

            ushort protocolCount = 0;
            foreach (KeyValuePair<ushort, INodeProtocol> e in _protocols)
            {
                INodeProtocol protocol = e.Value;
                if (!protocol.needUpdate)
                {
                    continue;
                }
                if (!protocol.node.parentExist)
                {
                    continue;
                }
                ++protocolCount;
            }
            if (protocolCount == 0)
            {
                return;
            }

            // message

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // The count is written as a ushort, which the receiver reads with ReadUInt16.
            bw.Write(protocolCount);
            foreach (KeyValuePair<ushort, INodeProtocol> e in _protocols)
            {
                INodeProtocol protocol = e.Value;
                if (!protocol.needUpdate)
                {
                    continue;
                }
                if (!protocol.node.parentExist)
                {
                    continue;
                }
                protocol.prepareWriteBytes(bw);
                byte[] bs = protocol.writeBytes();
                // The payload length is sent as a single byte through ProtocolConvert.toProByte,
                // matching the length byte the receiver reads.
                bw.Write(ProtocolConvert.toProByte(bs.Length));
                bw.Write(bs);
            }
            SingletonData<PhotonUtils>.Instance.sendMessage(1, ms.ToArray());
            ms.Close();
            bw.Close();
        }

        private void stopNode()
        {
            _protocols = null;
            // Delegate.Remove with a new delegate works because delegates compare equal when their
            // target and method match, so the handler attached in startNode is the one removed.
            _nodeDelayObj.onUpdateCall = (DelayObjectUpdate)Delegate.Remove(_nodeDelayObj.onUpdateCall, new DelayObjectUpdate(updateUpdateUnit));
            _nodeDelayObj.onUpdateCall = (DelayObjectUpdate)Delegate.Remove(_nodeDelayObj.onUpdateCall, new DelayObjectUpdate(updateRemoveUnit));
        }

        #endregion


        #region Timestamp

        private DelayObject _timestampObj;

        private void initTimestamp()
        {
            _timestampObj = new DelayObject();
        }

        /// <summary>
        /// Sets a 2-second delay and starts currentDelay at the full delay, unlike the node and UI
        /// DelayObjects, whose currentDelay is left as constructed.
        /// </summary>
        private void startTimestamp()
        {
            _timestampObj.delay = 2f;
            _timestampObj.currentDelay = _timestampObj.delay;
            _timestampObj.onUpdateCall = (DelayObjectUpdate)Delegate.Combine(_timestampObj.onUpdateCall, new DelayObjectUpdate(updateTimestamp));
        }

        private void updateTimestamp()
        {
            // The timer's totalDelay is converted to a ushort through ProtocolConvert.toProUShort
            // with the factor 100f and sent through PhotonUtils' timestamp call.
            ushort timestamp = ProtocolConvert.toProUShort(_timestampObj.totalDelay, 100f);
            SingletonData<PhotonUtils>.Instance.sendMessageTimestamp(timestamp);
        }

        private void stopTimestamp()
        {
            _timestampObj.onUpdateCall = (DelayObjectUpdate)Delegate.Remove(_timestampObj.onUpdateCall, new DelayObjectUpdate(updateTimestamp));
        }
        #endregion


        #region UI

        private DelayObject _uiDelayObj;

        private void initUI()
        {
            _uiDelayObj = new DelayObject();
        }

        private void startUI()
        {
            _uiDelayObj.delay = 0.5f;
            _uiDelayObj.onUpdateCall = (DelayObjectUpdate)Delegate.Combine(_uiDelayObj.onUpdateCall, new DelayObjectUpdate(updateUpdateUI));
        }

        private void updateUI(float dt)
        {
            _uiDelayObj.update(dt);
        }

        private void stopUI()
        {
            _uiDelayObj.onUpdateCall = (DelayObjectUpdate)Delegate.Remove(_uiDelayObj.onUpdateCall, new DelayObjectUpdate(updateUpdateUI));
        }

        /// <summary>
        /// Sends every keyed BUIProtocol and every listed one in a single event-5 message: a count
        /// byte, then for each protocol its prepared header, an Int16 length and the payload.
        /// Nothing is sent when both collections are empty.
        /// </summary>
        private void updateUpdateUI()
        {
            Dictionary<byte, BUIProtocol> protocols = SingletonData<ProtocolUtils>.Instance.buiProtocols;
            ExtendList<BUIProtocol> list = SingletonData<ProtocolUtils>.Instance.buiProtocolList;
            // The count covers both collections and is written as one byte through
            // ProtocolConvert.toProByte, which the receiver reads with ReadByte.
            int count = protocols.Count + list.Count;
            if (count == 0)
            {
                return;
            }

            // message
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // protocolCount:byte
            bw.Write(ProtocolConvert.toProByte(count));
            foreach (KeyValuePair<byte, BUIProtocol> e in protocols)
            {
                BUIProtocol protocol = e.Value;
                protocol.prepareWriteBytes(bw);
                byte[] bs = protocol.writeBytes();
                bw.Write(ProtocolConvert.toProShort(bs.Length));
                bw.Write(bs);
            }

            foreach (BUIProtocol protocol in list.ToArray)
            {
                protocol.prepareWriteBytes(bw);
                byte[] bs = protocol.writeBytes();
                bw.Write(ProtocolConvert.toProShort(bs.Length));
                bw.Write(bs);
            }

            SingletonData<PhotonUtils>.Instance.sendMessage(5, ms.ToArray());
            ms.Close();
            bw.Close();

            // Keyed protocols are sent once and then cleared. Listed protocols stay and are sent
            // again on every UI tick until their deleteLater flag is set.
            protocols.Clear();
            list.RemoveAll(x => x.deleteLater);
        }
        #endregion



        public override void start()
        {
            base.start();
            startNode();
            startTimestamp();
            startUI();
        }

        /// <summary>
        /// The timestamp DelayObject is advanced directly, while the node and UI objects go through
        /// their wrapper methods.
        /// </summary>
        public override void update(float dt)
        {
            base.update(dt);
            updateNode(dt);
            _timestampObj.update(dt);
            updateUI(dt);
        }

        /// <summary>
        /// Handlers are detached in the reverse of the order start attached them, before base stop
        /// runs.
        /// </summary>
        public override void stop()
        {
            stopUI();
            stopTimestamp();
            stopNode();
            base.stop();
        }
    }
}
