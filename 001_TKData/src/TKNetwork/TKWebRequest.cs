/*
 * Queues HTTP POST requests and sends them one at a time on a background thread that TKWebRequest
 * starts in its constructor. SendWebRequsetAsyn puts requests into the shared NetWebRequestList;
 * Loop takes them in order, posts the form body, reads the reply (gunzipping it when the header
 * says so) and parses it as JSON. ParseJsonData passes the "data" member to the request's callback
 * when the status code is 0 and otherwise to ProcessError. A failed send or response is re-queued
 * through Retry, and progress goes out through WebRequestNotify; for requests handled by Loop, all
 * of these callbacks run on the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.IO;
using LitJson;

namespace TKNetwork
{
    /// <summary>
    /// The parameters are turned into a string at construction, so later edits to the StringBuilder
    /// do not reach the queued request. RetryCount starts at 1, so a request is sent at most twice.
    /// </summary>
    class CRequestParma
    {
        public CRequestParma(string reqUrl, StringBuilder reqParam, Action<JsonData> onSeverResponse, bool recordSessionId)
        {
            m_reqUrl = reqUrl;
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
    /// FIFO queue shared by every TKWebRequest; each change to the list and each take from it
    /// happens under a lock on the list.
    /// </summary>
    class NetWebRequestList : Singleton<NetWebRequestList>
    {
        public NetWebRequestList()
        {
            m_pRequestList = new List<CRequestParma>();
        }

        /// <summary>
        /// True while any request is waiting.
        /// </summary>
        public bool IsCache
        {
            get
            {
                return m_pRequestList.Count > 0;
            }
        }

        /// <summary>
        /// Returns the oldest request and removes it, or null when the queue is empty.
        /// </summary>
        public CRequestParma TakeStuRequest()
        {
            lock (m_pRequestList)
            {
                CRequestParma requestParma = null;
                if (m_pRequestList.Count > 0)
                {
                    requestParma = m_pRequestList[0];
                    m_pRequestList.RemoveAt(0);
                }

                return requestParma;
            }
        }

        public void AddStuRequest(string reqUrl, StringBuilder reqParam, Action<JsonData> onSeverResponse, bool recordSessionId)
        {
            lock (m_pRequestList)
            {
                m_pRequestList.Add(new CRequestParma(reqUrl, reqParam, onSeverResponse, recordSessionId));
            }
        }

        public void AddStuRequest(CRequestParma requestParma)
        {
            lock (m_pRequestList)
            {
                m_pRequestList.Add(requestParma);
            }
        }

        /// <summary>
        /// idx must lie between 0 and the current count, or List.Insert throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void InsertIdx(int idx, CRequestParma requestParma)
        {
            lock (m_pRequestList)
            {
                m_pRequestList.Insert(idx, requestParma);
            }
        }

        List<CRequestParma> m_pRequestList;

        /// <summary>
        /// Set by Loop and ProcessRequest to the request being sent; ReSendWebRequestAsyn queues it
        /// again.
        /// </summary>
        public CRequestParma m_pCurrentParma;
    }

    /// <summary>
    /// What TKWebRequest reports through WebRequestNotify: a request starts or ends, or fails.
    /// </summary>
    public enum NetWebRequestCode
    {
        start,
        end,
        timeout,
        unKonwn,
        formatError,
    }

	public class TKWebRequest
	{
		private const int m_frameDt = 30;

		private HttpWebRequest m_webRequest;

		/// <summary>
		/// Static, so one session cookie is shared by all instances; only responses to requests
		/// with recordSessionId replace it.
		/// </summary>
		public static System.Net.Cookie m_cookieSession;

		public Action<NetWebRequestCode> WebRequestNotify;

		/// <summary>
		/// Receives the whole JSON object when the status code is not 0.
		/// </summary>
		public Action<JsonData> ProcessError;

		/// <summary>
		/// Called with the same "data" after each request's own callback succeeds.
		/// </summary>
		public Action<JsonData> ProcessResponseEvery;

		private Thread m_resThread;

		private NetWebRequestList m_requestListManger;

		public TKWebRequest()
		{
			this.m_requestListManger = Singleton<NetWebRequestList>.Instance;
			this.Start();
		}

		/// <summary>
		/// The caller's StringBuilder is changed: "a=1" becomes "a=1&amp;phpl=" plus the language,
		/// and an empty builder gets just the phpl pair.
		/// </summary>
		public void SendWebRequsetAsyn(string reqUrl, StringBuilder reqParam, Action<JsonData> onSeverResponse, bool recordSessionId = false)
		{
			reqParam.Append(((reqParam.Length <= 0) ? string.Empty : "&") + "phpl=" + Singleton<TKLocalization>.Instance.Language);
			this.m_requestListManger.AddStuRequest(reqUrl, reqParam, onSeverResponse, recordSessionId);
		}

		/// <summary>
		/// Sends on the calling thread without queueing, though a failed send is retried through
		/// the queue; the returned data is not parsed on this path.
		/// </summary>
		public void SendWebRequsetSync(string reqUrl, StringBuilder reqParam, Action<JsonData> onSeverResponse, bool recordSessionId = false)
		{
			reqParam.Append(((reqParam.Length <= 0) ? string.Empty : "&") + "phpl=" + Singleton<TKLocalization>.Instance.Language);
			this.OnSendWebRequset(new CRequestParma(reqUrl, reqParam, onSeverResponse, recordSessionId));
		}

		/// <summary>
		/// Puts the last taken request at the end of the queue again without resetting its
		/// RetryCount.
		/// </summary>
		public void ReSendWebRequestAsyn()
		{
			this.m_requestListManger.AddStuRequest(this.m_requestListManger.m_pCurrentParma);
		}

		/// <summary>
		/// Returns the parsed reply, or null after any failure, including one that was re-queued.
		/// GetWebResponse handles its own exceptions, so this catch only sees failures while
		/// building or writing the request.
		/// </summary>
		private JsonData OnSendWebRequset(CRequestParma requestParma)
		{
			string reqUrl = requestParma.m_reqUrl;
			string reqParam = requestParma.m_reqParam;
			bool recordSessionId = requestParma.m_recordSessionId;
			try
			{
				this.m_webRequest = (HttpWebRequest)WebRequest.Create(reqUrl);
				this.m_webRequest.Proxy = WebRequest.GetSystemWebProxy();
				this.m_webRequest.Timeout = 5000;
				this.m_webRequest.Method = "POST";
				this.m_webRequest.ContentType = "application/x-www-form-urlencoded";
				// A session request gets an empty cookie container so the server's cookies can be
				// read back; other requests send the saved session cookie, if there is one.
				if (recordSessionId)
				{
					this.m_webRequest.CookieContainer = new CookieContainer();
				}
				else if (TKWebRequest.m_cookieSession != null)
				{
					this.m_webRequest.CookieContainer = new CookieContainer();
					this.m_webRequest.CookieContainer.Add(TKWebRequest.m_cookieSession);
				}
				byte[] bytes = Encoding.UTF8.GetBytes(reqParam);
				// ContentLength is the UTF-8 byte count, which can exceed the character count.
				this.m_webRequest.ContentLength = bytes.Length;
				using (Stream requestStream = this.m_webRequest.GetRequestStream())
				{
					if (requestStream.CanTimeout) requestStream.WriteTimeout = 1000;
					requestStream.Write(bytes, 0, bytes.Length);
					requestStream.Close();
				}
				LogManager.Log("Client http request: " + reqUrl + "  reqParam:" + reqParam);
				return this.GetWebResponse(this.m_webRequest, requestParma);
			}
			catch (Exception ex)
			{
				// Retry re-queues this request while RetryCount is above zero; the failure is
				// reported only once retries run out.
				if (!this.Retry(requestParma))
				{
					LogManager.Log("null System.Exception");
					if (this.WebRequestNotify != null)
					{
						LogManager.Log(ex.Message);
						this.WebRequestNotify(NetWebRequestCode.unKonwn);
					}
				}
			}
			LogManager.Log("null onSendWebRequset");
			return null;
		}

		/// <summary>
		/// The status comes from "status", otherwise from "retcode", otherwise it counts as 1.
		/// Example: {"status":0,"data":{}} calls the callback and returns true; {"retcode":3} goes
		/// to ProcessError; {} raises formatError; status 0 without "data" returns false with no
		/// notification.
		/// </summary>
		private bool ParseJsonData(JsonData data, Action<JsonData> response)
		{
			if (data.Keys.Count > 0)
			{
				int retCode = (!data.Keys.Contains("status")) ? ((!data.Keys.Contains("retcode")) ? 1 : ((int)data["retcode"])) : ((int)data["status"]);
				if (retCode == 0)
				{
					if (data.Keys.Contains("data"))
					{
						try
						{
							response(data["data"]);
							this.ProcessResponseEvery?.Invoke(data["data"]);
							return true;
						}
						catch (Exception ex)
						{
							LogManager.LogError(ex.ToString());
							this.WebRequestNotify?.Invoke(NetWebRequestCode.unKonwn);
							return false;
						}
					}
				}
				else if (this.ProcessError != null)
				{
					this.ProcessError(data);
				}
				else
				{
					LogManager.LogWarning("server back error:" + data.ToString());
				}
			}
			else if (this.WebRequestNotify != null)
			{
				this.WebRequestNotify(NetWebRequestCode.formatError);
			}
			return false;
		}

		/// <summary>
		/// Runs for the life of the thread, polling every 30 ms while the queue is empty. start and
		/// end always bracket the send, whatever its result, and the reply is parsed after end.
		/// </summary>
		private void Loop()
		{
			Thread.Sleep(30);
			while (true)
			{
				CRequestParma requestParma = this.m_requestListManger.TakeStuRequest();
				if (requestParma != null)
				{
					this.m_requestListManger.m_pCurrentParma = requestParma;
					this.WebRequestNotify?.Invoke(NetWebRequestCode.start);
					JsonData data = this.OnSendWebRequset(requestParma);
					this.WebRequestNotify?.Invoke(NetWebRequestCode.end);
					if (data != null)
					{
						this.ParseJsonData(data, requestParma.m_onSeverResponse);
					}
					else
					{
						LogManager.Log("no do...");
					}
				}
				else
				{
					Thread.Sleep(30);
				}
			}
		}

		/// <summary>
		/// Handles at most one queued request on the calling thread; unlike Loop, end is raised
		/// only when ParseJsonData succeeds.
		/// </summary>
		public void ProcessRequest()
		{
			CRequestParma requestParma = this.m_requestListManger.TakeStuRequest();
			if (requestParma != null)
			{
				this.m_requestListManger.m_pCurrentParma = requestParma;
				if (this.WebRequestNotify != null)
				{
					this.WebRequestNotify(NetWebRequestCode.start);
				}
				JsonData data = this.OnSendWebRequset(requestParma);
				if (data != null)
				{
					if (this.ParseJsonData(data, requestParma.m_onSeverResponse) && this.WebRequestNotify != null)
					{
						this.WebRequestNotify(NetWebRequestCode.end);
					}
				}
				else
				{
					LogManager.Log("no do...");
				}
			}
		}

		/// <summary>
		/// The null check keeps a second call from starting a second worker thread.
		/// </summary>
		public void Start()
		{
			if (this.m_resThread == null)
			{
				this.m_resThread = new Thread(new ThreadStart(this.Loop));
				this.m_resThread.Start();
			}
		}

		/// <summary>
		/// Stops the worker with Thread.Abort and clears the field so Start can create a new
		/// thread.
		/// </summary>
		public void Clear()
		{
			if (this.m_resThread != null)
			{
				this.m_resThread.Abort();
				this.m_resThread = null;
			}
		}

		/// <summary>
		/// Reads and parses the reply. A WebException (such as a timeout or an error status) is
		/// retried, while any other exception, including invalid JSON, is reported as unKonwn
		/// without a retry.
		/// </summary>
		private JsonData GetWebResponse(WebRequest req, CRequestParma requestParma)
		{
			try
			{
				using (HttpWebResponse httpWebResponse = (HttpWebResponse)req.GetResponse())
				{
					System.Net.WebHeaderCollection headers = httpWebResponse.Headers;
					if (requestParma.m_recordSessionId && httpWebResponse.Cookies.Count > 0)
					{
						// Only the first cookie of the response is kept as the session.
						TKWebRequest.m_cookieSession = httpWebResponse.Cookies[0];
					}
					string responseText;
					using (Stream responseStream = httpWebResponse.GetResponseStream())
					{
						string contentEncoding = headers.Get("Content-Encoding");
						// The header must be exactly "gzip"; any other value is read as plain text
						// by StreamReader.
						if (contentEncoding == "gzip")
						{
							responseText = NetProtocolAnalysis.DecompressStreamGZip(responseStream);
						}
						else
						{
							using (StreamReader streamReader = new StreamReader(responseStream))
							{
								responseText = streamReader.ReadToEnd();
							}
						}
					}
					LogManager.Log(responseText);
					return JsonMapper.ToObject(responseText);
				}
			}
			catch (WebException ex)
			{
				// Closing the error response releases its connection before the retry.
				if (ex.Response != null) ex.Response.Close();
				if (!this.Retry(requestParma))
				{
					LogManager.Log("WebException ex");
					if (this.WebRequestNotify != null)
					{
						LogManager.Log(ex.Status.ToString());
						this.WebRequestNotify(NetWebRequestCode.timeout);
					}
				}
			}
			catch (Exception ex)
			{
				LogManager.Log("Exception ex");
				if (this.WebRequestNotify != null)
				{
					LogManager.Log(ex.ToString());
					this.WebRequestNotify(NetWebRequestCode.unKonwn);
				}
			}
			LogManager.Log("--- no catch ---");
			return null;
		}

		/// <summary>
		/// Decrements RetryCount on the failed request and re-queues it. Returns false once the
		/// count is zero or below.
		/// </summary>
		private bool Retry(CRequestParma requestParma)
		{
			if (requestParma.RetryCount > 0)
			{
				LogManager.Log("Retry Http Request");
				requestParma.RetryCount--;
				this.m_requestListManger.AddStuRequest(requestParma);
				return true;
			}
			return false;
		}
	}
}
