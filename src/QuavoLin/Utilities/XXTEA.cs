/*
 * The public string methods wrap two private block routines, Encrypt and Decrypt, which work in
 * place on uint arrays and return the same array. ToUInt32Array and ToByteArray convert between
 * bytes and little-endian words. Only the encrypting side appends the length word, and only the
 * decrypting side checks it.
 */
using System;
using System.Text;

namespace QuavoLin.Utilities
{
    /// <summary>
    /// XXTEA (Corrected Block TEA) over text: Encrypt takes the UTF-8 bytes of the text, adds
    /// their length as a last word, encrypts with the first 16 UTF-8 bytes of the key (padded
    /// with zeros) and gives Base64; Decrypt reverses it and gives null for data that does not
    /// decrypt to a valid length.
    /// </summary>
    public static class XXTEA
    {
        private const uint DELTA = 0x9E3779B9;

        public static string Encrypt(string data, string key)
        {
            uint[] v = ToUInt32Array(Encoding.UTF8.GetBytes(data), true);
            return Convert.ToBase64String(ToByteArray(Encrypt(v, KeyArray(key)), false));
        }

        public static string Decrypt(string data, string key)
        {
            byte[] bytes = Convert.FromBase64String(data);
            // Base64 text that decodes to no bytes gives null, while invalid Base64 makes
            // FromBase64String throw a FormatException.
            if (bytes.Length == 0)
            {
                return null;
            }
            byte[] result = ToByteArray(Decrypt(ToUInt32Array(bytes, false), KeyArray(key)), true);
            return result == null ? null : Encoding.UTF8.GetString(result);
        }

        private static uint[] KeyArray(string key)
        {
            byte[] k = new byte[16];
            byte[] given = Encoding.UTF8.GetBytes(key);
            // Key bytes past the 16th are dropped, so two keys with the same first 16 UTF-8 bytes
            // encrypt alike.
            Array.Copy(given, k, Math.Min(given.Length, 16));
            return ToUInt32Array(k, false);
        }

        private static uint MX(uint sum, uint y, uint z, int p, uint e, uint[] k)
        {
            // (p & 3) ^ e picks one of the four key words, so the word used changes with both the
            // position and the round.
            return (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[(uint)p & 3 ^ e] ^ z);
        }

        private static uint[] Encrypt(uint[] v, uint[] k)
        {
            int n = v.Length - 1;
            // Fewer than two words are returned unchanged, because the mixing below needs at least
            // two.
            if (n < 1)
            {
                return v;
            }
            uint z = v[n], y, sum = 0, e;
            // For example, 3 bytes of text pack into one data word plus the length word, so n = 1
            // and q = 6 + 52 / 2 = 32 rounds.
            int p, q = 6 + 52 / (n + 1);
            while (0 < q--)
            {
                sum = unchecked(sum + DELTA);
                e = sum >> 2 & 3;
                for (p = 0; p < n; p++)
                {
                    y = v[p + 1];
                    z = unchecked(v[p] += MX(sum, y, z, p, e, k));
                }
                y = v[0];
                // The loop leaves p at n, and v[n] is mixed with v[0], which closes the ring of
                // words.
                z = unchecked(v[n] += MX(sum, y, z, p, e, k));
            }
            return v;
        }

        private static uint[] Decrypt(uint[] v, uint[] k)
        {
            int n = v.Length - 1;
            if (n < 1)
            {
                return v;
            }
            uint z, y = v[0], sum, e;
            int p, q = 6 + 52 / (n + 1);
            // sum starts at q times DELTA, wrapped to 32 bits. DELTA is odd, so subtracting it
            // once per round brings sum to 0 only after exactly q rounds.
            sum = unchecked((uint)(q * DELTA));
            while (sum != 0)
            {
                e = sum >> 2 & 3;
                for (p = n; p > 0; p--)
                {
                    z = v[p - 1];
                    y = unchecked(v[p] -= MX(sum, y, z, p, e, k));
                }
                z = v[n];
                // The loop leaves p at 0 here, matching the p that Encrypt used for v[0] in its
                // first pass.
                y = unchecked(v[0] -= MX(sum, y, z, p, e, k));
                sum = unchecked(sum - DELTA);
            }
            return v;
        }

        private static uint[] ToUInt32Array(byte[] data, bool includeLength)
        {
            int length = data.Length;
            // The byte count is rounded up to whole words: 5 bytes give n = 2, and the upper three
            // bytes of word 1 stay zero.
            int n = (length & 3) == 0 ? length >> 2 : (length >> 2) + 1;
            uint[] result = new uint[includeLength ? n + 1 : n];
            if (includeLength)
            {
                result[n] = (uint)length;
            }
            for (int i = 0; i < length; i++)
            {
                // Bytes are packed little-endian: byte i goes to word i / 4 at bit 8 * (i % 4), so
                // bytes 01 02 make the word 0x0201.
                result[i >> 2] |= (uint)data[i] << ((i & 3) << 3);
            }
            return result;
        }

        private static byte[] ToByteArray(uint[] data, bool includeLength)
        {
            int n = data.Length << 2;
            if (includeLength)
            {
                int m = (int)data[data.Length - 1];
                n -= 4;
                // With 3 words, n becomes 8, so the stored length must be 5 to 8. A stored word
                // above int.MaxValue casts to a negative m and also fails the check.
                if (m < n - 3 || m > n)
                {
                    return null;
                }
                n = m;
            }
            byte[] result = new byte[n];
            for (int i = 0; i < n; i++)
            {
                result[i] = (byte)(data[i >> 2] >> ((i & 3) << 3));
            }
            return result;
        }
    }
}
