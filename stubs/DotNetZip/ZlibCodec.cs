// Stands in for DotNetZip's Ionic.Zlib.ZlibCodec (buffer-in, buffer-out zlib/deflate codec),
// handing the work on to System.IO.Compression: input is taken in whole at each call and the
// coded bytes are handed out, a buffer at a time, from the Finish calls on.
using System;
using System.IO;
using System.IO.Compression;

namespace Ionic.Zlib
{
    public enum FlushType
    {
        None = 0,
        Finish = 4
    }

    public enum CompressionLevel
    {
        BestCompression = 9
    }

    public sealed class ZlibCodec
    {
        private MemoryStream _input;
        private Stream _output;
        private bool _inflating;
        private bool _rfc1950Header;
        private System.IO.Compression.CompressionLevel _level;

        public byte[] InputBuffer;
        public int NextIn;
        public int AvailableBytesIn;
        public byte[] OutputBuffer;
        public int NextOut;
        public int AvailableBytesOut;

        public int InitializeInflate(bool expectRfc1950Header)
        {
            Start(true, expectRfc1950Header);
            return 0;
        }

        public int InitializeDeflate(CompressionLevel level, bool wantRfc1950Header)
        {
            Start(false, wantRfc1950Header);
            _level = level == CompressionLevel.BestCompression
                ? System.IO.Compression.CompressionLevel.SmallestSize
                : System.IO.Compression.CompressionLevel.Optimal;
            return 0;
        }

        public int Inflate(FlushType flush)
        {
            return Code(flush);
        }

        public int Deflate(FlushType flush)
        {
            return Code(flush);
        }

        public int EndInflate()
        {
            return End();
        }

        public int EndDeflate()
        {
            return End();
        }

        private void Start(bool inflating, bool rfc1950Header)
        {
            _inflating = inflating;
            _rfc1950Header = rfc1950Header;
            _input = new MemoryStream();
            _output = null;
        }

        // Returns 1 once the whole result has been handed out, else 0.
        private int Code(FlushType flush)
        {
            if (AvailableBytesIn > 0)
            {
                if (_output != null)
                {
                    throw new InvalidOperationException("ZlibCodec: input after Finish");
                }
                _input.Write(InputBuffer, NextIn, AvailableBytesIn);
                NextIn += AvailableBytesIn;
                AvailableBytesIn = 0;
            }
            // Nothing comes out before a Finish call in this stub, while DotNetZip's Inflate
            // writes output as input arrives, whatever the flush type.
            if (flush != FlushType.Finish)
            {
                return 0;
            }
            if (_output == null)
            {
                _input.Position = 0;
                _output = _inflating ? Decoder(_input) : Encode(_input.ToArray());
            }
            int count = _output.Read(OutputBuffer, NextOut, AvailableBytesOut);
            NextOut += count;
            AvailableBytesOut -= count;
            // Here 1 comes only from a call that reads no more bytes, one call after the last
            // bytes are handed out. DotNetZip's codec returns Z_STREAM_END (1) from the call that
            // ends the stream.
            return count == 0 ? 1 : 0;
        }

        private Stream Decoder(Stream source)
        {
            return _rfc1950Header
                ? new ZLibStream(source, CompressionMode.Decompress)
                : new DeflateStream(source, CompressionMode.Decompress);
        }

        private Stream Encode(byte[] data)
        {
            var result = new MemoryStream();
            using (Stream encoder = _rfc1950Header
                ? new ZLibStream(result, _level, true)
                : new DeflateStream(result, _level, true))
            {
                encoder.Write(data, 0, data.Length);
            }
            result.Position = 0;
            return result;
        }

        private int End()
        {
            if (_output != null)
            {
                _output.Dispose();
                _output = null;
            }
            _input = null;
            return 0;
        }
    }
}
