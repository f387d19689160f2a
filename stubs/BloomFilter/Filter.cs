// Stand-in for the BloomFilter plug-in: a Bloom filter (k hashes over a bit array sized from the capacity).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BloomFilter
{
    public class Filter<T>
    {
        private const double ErrorRate = 0.001;

        private readonly BitArray m_Bits;
        private readonly int m_HashCount;

        public Filter(int capacity)
        {
            // m = -n ln p / (ln 2)^2, k = m/n ln 2
            int n = Math.Max(1, capacity);
            int m = (int)Math.Ceiling(-n * Math.Log(ErrorRate) / (Math.Log(2) * Math.Log(2)));
            m_Bits = new BitArray(Math.Max(m, 8));
            m_HashCount = Math.Max(1, (int)Math.Round((double)m_Bits.Length / n * Math.Log(2)));
        }

        public void Add(T item)
        {
            ulong hash = Hash(item);
            for (int i = 0; i < m_HashCount; i++)
            {
                m_Bits[Index(hash, i)] = true;
            }
        }

        public bool Contains(T item)
        {
            ulong hash = Hash(item);
            for (int i = 0; i < m_HashCount; i++)
            {
                if (!m_Bits[Index(hash, i)])
                {
                    return false;
                }
            }
            return true;
        }

        // Double hashing: index i = h1 + i * h2 over the two halves of a 64-bit hash.
        private int Index(ulong hash, int i)
        {
            uint h1 = (uint)hash;
            uint h2 = (uint)(hash >> 32) | 1;
            return (int)((h1 + (ulong)i * h2) % (ulong)m_Bits.Length);
        }

        private static ulong Hash(T item)
        {
            if (item is string text)
            {
                // FNV-1a 64 over the characters
                ulong h = 14695981039346656037UL;
                foreach (char c in text)
                {
                    h = (h ^ c) * 1099511628211UL;
                }
                return h;
            }
            ulong x = (ulong)(uint)EqualityComparer<T>.Default.GetHashCode(item);
            // splitmix64 finaliser spreads the 32-bit hash code over 64 bits
            x += 0x9E3779B97F4A7C15UL;
            x = (x ^ (x >> 30)) * 0xBF58476D1CE4E5B9UL;
            x = (x ^ (x >> 27)) * 0x94D049BB133111EBUL;
            return x ^ (x >> 31);
        }
    }
}
