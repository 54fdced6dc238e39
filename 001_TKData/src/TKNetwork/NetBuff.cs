using System;

namespace TKNetwork
{
    /// <summary>
    /// Bytes received from the match socket and not yet parsed. The unread data always starts at
    /// index 0 of GetBuff, as Package.Parse reads it.
    /// </summary>
    public class NetBuff
    {
        byte[] m_buff = new byte[4096];
        int m_length = 0;

        public byte[] GetBuff()
        {
            return m_buff;
        }

        public int GetLength()
        {
            return m_length;
        }

        /// <summary>
        /// Appends count bytes of data from offset, growing the buffer when needed.
        /// </summary>
        public void AppendBuff(byte[] data, int offset, int count)
        {
            if (m_length + count > m_buff.Length)
            {
                Array.Resize(ref m_buff, Math.Max(m_buff.Length * 2, m_length + count));
            }
            Buffer.BlockCopy(data, offset, m_buff, m_length, count);
            m_length += count;
        }

        /// <summary>
        /// Drops the first len bytes; what follows moves to the front.
        /// </summary>
        public void DrainBuff(int len)
        {
            m_length -= len;
            Buffer.BlockCopy(m_buff, len, m_buff, 0, m_length);
        }

        public void Clear()
        {
            m_length = 0;
        }
    }
}
