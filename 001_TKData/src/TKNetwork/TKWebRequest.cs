using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using LitJson;

namespace TKNetwork
{
    /// <summary>
    /// One queued web request: URL, parameters as a string, response callback and retry count.
    /// </summary>
    class CRequestParma
    {
        public CRequestParma(string reqUrl, StringBuilder reqParam, Action<JsonData> onSeverResponse, bool recordSessionId)
        {
            m_reqUrl = reqUrl;
            // Copied to a string here, so later edits to the builder do not change the queued
            // request.
            m_reqParam = reqParam.ToString();
            m_onSeverResponse = onSeverResponse;
            m_recordSessionId = recordSessionId;

            RetryCount = 1;
        }



        public string m_reqUrl
        {
            get;
            set;
        }
        public string m_reqParam
        {
            get;
            set;
        }
        public Action<JsonData> m_onSeverResponse
        {
            get;
            set;
        }
        public bool m_recordSessionId
        {
            get;
            set;
        }

        public int RetryCount
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Request queue shared across threads. Every change to the list goes through a lock on the
    /// list itself.
    /// </summary>
    class NetWebRequestList : Singleton<NetWebRequestList>
    {
        public NetWebRequestList()
        {
            m_pRequestList = new List<CRequestParma>();
        }

        public bool IsCache
        {
            get
            {
                return m_pRequestList.Count > 0;
            }
        }

        /// <summary>
        /// Removes and returns the oldest request, or null when the queue is empty.
        /// </summary>
        public CRequestParma TakeStuRequest()
        {
            lock (m_pRequestList)
            {
                CRequestParma tempParma = null;
                if (m_pRequestList.Count > 0)
                {
                    tempParma = m_pRequestList[0];
                    m_pRequestList.RemoveAt(0);
                }

                return tempParma;
            }
        }

        public void AddStuRequest(string reqUrl, StringBuilder reqParam, Action<JsonData> onSeverResponse, bool recordSessionId)
        {
            lock (m_pRequestList)
            {
                m_pRequestList.Add(new CRequestParma(reqUrl, reqParam, onSeverResponse, recordSessionId));
            }
        }

        public void AddStuRequest(CRequestParma p)
        {
            lock (m_pRequestList)
            {
                m_pRequestList.Add(p);
            }
        }

        /// <summary>
        /// Inserts at a chosen position. For example, index 0 makes this request the next one
        /// taken.
        /// </summary>
        public void InsertIdx(int idx, CRequestParma temp)
        {
            lock (m_pRequestList)
            {
                m_pRequestList.Insert(idx, temp);
            }
        }

        List<CRequestParma> m_pRequestList;

        public CRequestParma m_pCurrentParma;
    }
}
