// Stand-in for UnityEngine.Hash128 (Unity engine): a 128-bit value written as 32 hex digits, as asset bundle versions are.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    [Serializable]
    public struct Hash128 : IEquatable<Hash128>, IComparable<Hash128>
    {
        private uint m_u32_0, m_u32_1, m_u32_2, m_u32_3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
        {
            m_u32_0 = u32_0; m_u32_1 = u32_1; m_u32_2 = u32_2; m_u32_3 = u32_3;
        }

        public bool isValid => (m_u32_0 | m_u32_1 | m_u32_2 | m_u32_3) != 0;

        /// <summary>The 16 bytes in memory order (little-endian words), as Unity prints them.</summary>
        private byte[] ToBytes()
        {
            var b = new byte[16];
            BitConverter.TryWriteBytes(b.AsSpan(0), m_u32_0);
            BitConverter.TryWriteBytes(b.AsSpan(4), m_u32_1);
            BitConverter.TryWriteBytes(b.AsSpan(8), m_u32_2);
            BitConverter.TryWriteBytes(b.AsSpan(12), m_u32_3);
            return b;
        }

        private static Hash128 FromBytes(byte[] b)
        {
            return new Hash128(BitConverter.ToUInt32(b, 0), BitConverter.ToUInt32(b, 4),
                               BitConverter.ToUInt32(b, 8), BitConverter.ToUInt32(b, 12));
        }

        public override string ToString()
        {
            return Convert.ToHexString(ToBytes()).ToLowerInvariant();
        }

        /// <summary>Reads 32 hex digits (fewer are padded with zeros); anything else gives the invalid hash.</summary>
        public static Hash128 Parse(string hashString)
        {
            if (string.IsNullOrEmpty(hashString)) return default;
            string s = hashString.Length >= 32 ? hashString.Substring(0, 32) : hashString.PadRight(32, '0');
            var b = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                if (!byte.TryParse(s.AsSpan(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b[i]))
                    return default;
            }
            return FromBytes(b);
        }

        public static Hash128 Compute(string data)
        {
            return FromBytes(MD5.HashData(Encoding.UTF8.GetBytes(data ?? string.Empty)));
        }

        public bool Equals(Hash128 other)
        {
            return m_u32_0 == other.m_u32_0 && m_u32_1 == other.m_u32_1 && m_u32_2 == other.m_u32_2 && m_u32_3 == other.m_u32_3;
        }

        public override bool Equals(object obj) => obj is Hash128 h && Equals(h);
        public override int GetHashCode() => HashCode.Combine(m_u32_0, m_u32_1, m_u32_2, m_u32_3);

        public int CompareTo(Hash128 other)
        {
            int c = m_u32_0.CompareTo(other.m_u32_0);
            if (c == 0) c = m_u32_1.CompareTo(other.m_u32_1);
            if (c == 0) c = m_u32_2.CompareTo(other.m_u32_2);
            if (c == 0) c = m_u32_3.CompareTo(other.m_u32_3);
            return c;
        }
    }
}
