/*
 * Sends queued HTTP GET requests one at a time through a three-state machine advanced by update.
 * connect only appends to the queue. The idle state moves on once the queue has an entry, the
 * connect state builds the URL and opens a WWW, and the wait state reports success, error or a
 * timeout to the head request's callback before removing it. update must be called repeatedly, for
 * example once per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class NetworkManager{

	private static NetworkManager m_pInstance = null;
	public static NetworkManager getInstance() {
		if ( m_pInstance == null ) {
			m_pInstance = new NetworkManager();
		}
		return m_pInstance;
	}

	/// <summary>
	/// nErrorID is a NetStatusID code; strText is the response body on success, and the error text
	/// or empty otherwise.
	/// </summary>
	public delegate void NetCallback(int nErrorID, string strText);

	private const int STATE_REQUEST_WAIT = 0;
	private const int STATE_CONNECT = 1;
	private const int STATE_CONNECT_WAIT = 2;

	private const float TIME_OUT = 60.0f;

	public class KeyValue{
		public const int VALUE_TYPE_STRING = 0;
		public const int VALUE_TYPE_INT = 1;

		public string strKey;
		public string strValue;
		public int nValueType;

		public KeyValue(string _strKey, string _strValue, int _nValueType){
			strKey = _strKey;
			strValue = _strValue;
			nValueType = _nValueType;
		}
	}

	public class WWWParam{

		public string baseUrl;

		/// <summary>
		/// Must hold at least one entry for the request to be sent, although its entries are not
		/// put into the URL.
		/// </summary>
		public List<NetworkManager.KeyValue> pList;

		public NetworkManager.NetCallback callback;
		//-- funcId 引数固定
		public int funcId;
		 public string regId;

		public WWWParam(){
			baseUrl = string.Empty;
			pList = new List<NetworkManager.KeyValue>();
			callback = null;
		}
	}

	private List<WWWParam> m_pConnectList;
	private int m_nState;
	private WWW m_pWWW;
	private float m_fTime;

	private NetworkManager() {
		m_pConnectList = new List<WWWParam>();
		m_nState = NetworkManager.STATE_REQUEST_WAIT;
		m_pWWW = null;
		m_fTime = 0.0f;
	}

	public void connect(WWWParam wwwParam) {
		m_pConnectList.Add(wwwParam);
	}

	public void update() {
		switch (m_nState) {
		case NetworkManager.STATE_REQUEST_WAIT:
			stateRequestWait();
			break;
		case NetworkManager.STATE_CONNECT:
			stateConnect();
			break;
		case NetworkManager.STATE_CONNECT_WAIT:
			stateConnectWait();
			break;
		}
	}

	private void stateRequestWait() {
		if (m_pConnectList.Count > 0) {
			m_nState = NetworkManager.STATE_CONNECT;
		}
	}

	private void stateConnect() {
		// A request with an empty base URL or an empty parameter list is removed without its
		// callback being called.
		if (m_pConnectList[0].baseUrl.Length > 0) {
			if (m_pConnectList[0].pList.Count > 0) {
				// Only funcId and regId go into the query: baseUrl B, funcId 5 and regId x give
				// B?func_id=5&interstitial_registration_id=x, without URL escaping.
				string strUrl = m_pConnectList[0].baseUrl + "?func_id=" + m_pConnectList[0].funcId + "&interstitial_registration_id=" + m_pConnectList[0].regId;
				m_pWWW = new WWW(strUrl);
				// Real time since startup measures the timeout independently of Time.timeScale.
				m_fTime = Time.realtimeSinceStartup;
				m_nState = NetworkManager.STATE_CONNECT_WAIT;
			} else {
				m_pConnectList.RemoveAt(0);
				m_nState = NetworkManager.STATE_REQUEST_WAIT;
			}
		} else {
			m_pConnectList.RemoveAt(0);
			m_nState = NetworkManager.STATE_REQUEST_WAIT;
		}
	}

	private void stateConnectWait() {
		if (m_pWWW != null) {
			float fTime = Time.realtimeSinceStartup - m_fTime;

			if (m_pWWW.isDone) {
				// An error or an empty body counts as a CONNECT failure; success needs both no
				// error and non-empty text.
				if (string.IsNullOrEmpty (m_pWWW.error) != true || string.IsNullOrEmpty (m_pWWW.text)) {
					if (m_pConnectList[0].callback != null) {
						m_pConnectList[0].callback(NetStatusID.CONNECT, m_pWWW.error);
					}
				} else {
					if (m_pConnectList[0].callback != null) {
						m_pConnectList[0].callback(NetStatusID.SUCCESS, m_pWWW.text);
					}
				}
				// Removing the head and returning to the idle state lets the next queued request
				// start on a later update.
				m_pConnectList.RemoveAt(0);
				m_nState = NetworkManager.STATE_REQUEST_WAIT;
				m_pWWW.Dispose ();
			} else if (fTime >= TIME_OUT) {
				if (m_pConnectList[0].callback != null) {
					m_pConnectList[0].callback(NetStatusID.TIME_OUT, string.Empty);
				}
				m_pConnectList.RemoveAt(0);
				m_nState = NetworkManager.STATE_REQUEST_WAIT;
				m_pWWW.Dispose ();
			}
		} else {
			// Without an open WWW, the head request is reported as a CONNECT failure and removed.
			if (m_pConnectList[0].callback != null) {
				m_pConnectList[0].callback(NetStatusID.CONNECT, string.Empty);
			}
			m_pConnectList.RemoveAt(0);
			m_nState = NetworkManager.STATE_REQUEST_WAIT;
		}
	}
}
