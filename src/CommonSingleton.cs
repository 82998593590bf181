/*
 * Static helpers for timestamps, font sizing, zlib (RFC 1950) compression with Base64 decoding,
 * reading Android streaming assets, and comparing version strings. ValueDecode chains Base64
 * decoding, Gzuncompress and UTF-8 decoding, and Gzcompress performs the matching compression for
 * the byte step. Both zlib methods drive an Ionic.Zlib ZlibCodec by hand through a 1024-byte
 * buffer, copying each filled chunk into a MemoryStream. The methods share no state.
 */
using System;
using UnityEngine;
using Ionic.Zlib;
using System.IO;
using System.Text;
internal sealed class CommonSingleton  {

	public CommonSingleton()
    {
		
    }
    /// <summary>
    /// Returns the seconds elapsed since the caller-supplied epoch, rounded to three decimals
    /// (milliseconds) and formatted with the current culture. Dates before the epoch give a
    /// negative value.
    /// </summary>
    public static string DateTimeToGreenwichTimestamp(DateTime dateTime,DateTime unixDateTime)
    {
        double intResult = (dateTime - unixDateTime).TotalSeconds;
        return Math.Round(intResult,3).ToString();
    }

    /// <summary>
    /// Same value as DateTimeToGreenwichTimestamp, but kept as a double.
    /// </summary>
    public static double DateTimeToGreenwichTimestampToDouble(DateTime dateTime,DateTime unixDateTime)
    {
        double intResult = (dateTime - unixDateTime).TotalSeconds;
        return Math.Round(intResult,3);
    }

    public static void PrintDataToJsonString(object data){
        string dataString = JsonParse.SerializeObject(data);
        Debug.Log("PrintDataToJsonString string:" + dataString + string.Empty);
    }


    /// <summary>
    /// Text of up to maxLength characters gets maxFontSize, and longer text shrinks in proportion;
    /// the result is then scaled by 1.2 and rounded. Example: maxFontSize 30, maxLength 10 and 15
    /// characters give 20, returned as 24.
    /// </summary>
    public static int FontSizeCompute(string str,float maxFontSize,int maxLength)
    {
        int length = str.Length;
        float fontSize = (length <= maxLength ? maxFontSize : ((maxFontSize*maxLength)/length));
        return (int)Math.Round(fontSize*1.2,0);
    }

    /// <summary>
    /// Expects Base64 of a zlib stream holding UTF-8 text; invalid Base64 throws FormatException.
    /// </summary>
    public static string ValueDecode(string value)
    {
        byte[] data = Convert.FromBase64String(value);
        byte[] baretval = Gzuncompress(data);
        return Encoding.UTF8.GetString(baretval);
    }

    public static byte[] Gzuncompress(byte[] data)
    {
        // The 1024-byte output buffer is reused for every Inflate call, so each chunk is copied
        // out before the next call overwrites it.
        int bufferSize = 1024;
        byte[] myRead = new byte[bufferSize];
        bool expectRfc1950Header = true;
        using (MemoryStream s2 = new MemoryStream())
        {
            ZlibCodec compressor = new ZlibCodec();
            compressor.InitializeInflate(expectRfc1950Header);
            compressor.InputBuffer = data;
            compressor.AvailableBytesIn = data.Length;
            compressor.NextIn = 0;
            compressor.OutputBuffer = myRead;
            // Runs in two passes. With None, inflating continues while input remains or while the
            // last call filled the whole buffer. With Finish, it repeats until a call produces no
            // output, which drains anything the codec still holds.
            FlushType[] types = new FlushType[]{FlushType.None,FlushType.Finish};
            foreach (FlushType type in types)
            {
                int outByteCount = 0;
                do
                {
                    do
                    {
                        compressor.AvailableBytesOut = bufferSize;
                        compressor.NextOut = 0;
                        compressor.Inflate(type);
                        outByteCount = bufferSize - compressor.AvailableBytesOut;
                        if (outByteCount > 0)
                        {
                            s2.Write(myRead, 0, outByteCount);
                        }
                    }
                    while (type == FlushType.None && (compressor.AvailableBytesIn != 0 || compressor.AvailableBytesOut == 0));
                }
                while (type == FlushType.Finish && outByteCount != 0);
            }

            compressor.EndInflate();

            return s2.ToArray();
        }
    }

    public static byte[] Gzcompress(byte[] data)
    {
        int bufferSize = 1024;
        byte[] myWriteData = new byte[bufferSize];
        int dataLength = data.Length;
        bool wantRfc1950Header = true;
        using (MemoryStream s1 = new MemoryStream())
        {
            ZlibCodec compressor = new ZlibCodec();
            // Uses BestCompression with a zlib header, which is the form Gzuncompress expects.
            compressor.InitializeDeflate(CompressionLevel.BestCompression,wantRfc1950Header);
            compressor.InputBuffer = data;
            compressor.AvailableBytesIn = dataLength;
            compressor.NextIn = 0;
            compressor.OutputBuffer = myWriteData;
            FlushType[] types = new FlushType[]{FlushType.None,FlushType.Finish};
            foreach (FlushType type in types)
            {
                int outByteCount = 0;
                do
                {
                    do
                    {
                        compressor.AvailableBytesOut = bufferSize;
                        compressor.NextOut = 0;
                        compressor.Deflate(type);
                        outByteCount = bufferSize - compressor.AvailableBytesOut;
                        if (outByteCount > 0)
                        {
                            s1.Write(myWriteData, 0, outByteCount);
                        }
                    }
                    while (type == FlushType.None && (compressor.AvailableBytesIn != 0 || compressor.AvailableBytesOut == 0));
                }
                while (type == FlushType.Finish && outByteCount != 0);
            }

            compressor.EndDeflate();
            s1.Flush();

            return s1.ToArray();
        }
    }

    /// <summary>
    /// Android平台，单独读资源文件
    /// </summary>
    /// <returns>The all text streaming assets.</returns>
    /// <param name="relativeURL">Relative URL.</param>
    public static string ReadAllTextStreamingAssets(string relativeURL)
    {
        string filePath = null;
        string content = null;
        // Builds a jar URL into the assets folder of the application package, where Android keeps
        // streaming assets.
        filePath = "jar:file://" + UnityEngine.Application.dataPath + "!/assets/" + relativeURL;
        if(filePath != null)
        {
            // A URL is read through WWW, which can open files inside the package; a plain path
            // would be read directly from disk.
            if (filePath.Contains("://"))
            {
                using (WWW www = new WWW(filePath))
                {
                    // Spins until the request finishes, so the calling thread is blocked for the
                    // whole read.
                    while (!www.isDone) { }
                    content = www.text;
                }
            }
            else
            {
                content = System.IO.File.ReadAllText(filePath);
            }
        }

        return content;
    }

    /// <summary>
    /// Returns true only when the given version is newer than Application.version; equal versions
    /// and null return false.
    /// </summary>
    public static bool compareAppVersion(string version)
    {
        if(version == null)
        {
            return false;
        }

        bool result = false;
        string appVersion = Application.version;
        string [] appVersions = appVersion.Split(new Char[] {'.'});
        string [] versions =  version.Split(new Char[] {'.'});
        // Components are compared numerically from the left, and a missing component counts as 0.
        // App version 1.2 against 1.2.1 returns true, and 1.10 beats 1.9 because 10 > 9.
        int maxLength = Math.Max(appVersions.Length,versions.Length);
        for(int i = 0; i < maxLength; i++)
        {
            int appVersionInt = 0 ;
            int versionInt = 0;
            if(i < appVersions.Length)
            {
                appVersionInt = ObjectConvert.toInt(appVersions[i]);
            }
            if(i < versions.Length)
            {
                versionInt = ObjectConvert.toInt(versions[i]);
            }
            // The first differing component decides; when every component is equal, the loop ends
            // with false.
            if(versionInt > appVersionInt)
            {
                result = true;
                break;
            }else if(versionInt < appVersionInt)
            {
                result = false;
                break;
            }
        }
        return result;
    }
}
