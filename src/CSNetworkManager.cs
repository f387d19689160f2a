/*
 * Manages the game's single server connection: it chooses the active server entry, starts
 * connections, and reacts to connect, error and docking events from CSCommunication and
 * DockingS2C. If a connection fails while a session key exists, it enters docking mode. It then
 * reconnects after a delay, or once the game reaches a between-match state, re-sends the session
 * key and stores the key the server returns. Success, a docking failure and giving up each update
 * the waiting messages, and some paths send the player back to login. State is shared through the
 * static s_NowNetwork and the instance's docking flag and timers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CSNetworkManager : MonoBehaviour
{
	public static string host
	{
		get;
		set;
	}

	public static int port
	{
		get;
		set;
	}

	public static string serverId
	{
		get;
		set;
	}

	/// <summary>
	/// Set only through SetNetwork, and it must be set before OnConnectBegin reads m_Connection.
	/// </summary>
	public static CSNetwork s_NowNetwork
	{
		get;
		private set;
	}

	public static string loginVerifyUrl
	{
		get
		{
			if (PlayerPrefs.GetString("ZIP") != "http://resources.example/image/")
                return string.Format("https://203.0.113.10:8080/BALoginServer/Login/Verify", s_NowNetwork.m_IP);
            else
			    return string.Format("https://{0}/BALoginServer/Login/Verify", s_NowNetwork.m_IP);
		}
	}
	private void Awake()
	{
		s_instance = this;
		m_SaveFilePath = Application.temporaryCachePath;
		gameObject.AddComponent<PingConnect>();
	}

	/// <summary>
	/// These subscriptions pair with OnDisable, so a disabled manager gets no connection events and
	/// re-enabling does not add duplicates.
	/// </summary>
	private void OnEnable()
	{
		CSCommunication.onConnected += OnConnectSuccessful;
		CSCommunication.onError += OnConnectFailed;
		DockingS2C.onRespond += OnDockingRespond;
	}

	private void OnDisable()
	{
		CSCommunication.onConnected -= OnConnectSuccessful;
		CSCommunication.onError -= OnConnectFailed;
		DockingS2C.onRespond -= OnDockingRespond;
	}

	/// <summary>
	/// Falls back to the recommended network when the ID is unknown; if that is also null, the
	/// other overload builds a default entry.
	/// </summary>
	public void SetNetwork(int ID)
	{
		var network = CSDatabase.instance.GetNetworkInfoDataByID(ID);
		if (network == null)
			network = CSDatabase.instance.GetRecommendNetwork();

		SetNetwork(network);
	}

	/// <summary>
	/// Stores a copy, so later edits to the database entry leave the active network unchanged. Then
	/// pushes its resource data type and DDM URL to the scene manager.
	/// </summary>
	public void SetNetwork(CSNetwork _network)
	{
		CSNetwork Target;

		if (_network == null)
		{
			Target = new CSNetwork();
			Target.InitNull();
		}
		else
		{
			Target = _network.Copy();
		}

		s_NowNetwork = Target;
        CSSceneManager.s_instance.m_DataType = Target.m_ResourcesDataType;
        CSSceneManager.s_instance.m_DMMURL = Target.m_DDMUrl;
	}

	private void OnConnectSuccessful()
	{
		CSMessageDisplay.s_instance.OnMessageHide();
		CSMessageWaitServer.s_instance.SetVisible(false);

		// A pending docking means this is a reconnect: send the saved session key and keep the
		// waiting UI up until OnDockingRespond.
		if (m_doDocking)
		{
			m_doDocking = false;
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_Connect"), -1f);
			CSMessageWaitServer.s_instance.SetVisible(true);
			DockingC2S.Send(CSDataCenter.s_instance.m_sessionKey);
			Debug.Log("Docking Connect successful!");
		}
		else
		{
			Debug.Log("Connect successful!");
		}

		// The callback is one-shot; clearing it stops a later reconnect from running it again.
		if (m_ConnectCallback != null)
		{
			m_ConnectCallback();
			m_ConnectCallback = null;
		}
	}

	private void RepeatLogin()
	{
		CSMessageClick.s_instance.OnMessageDisplay(Localization.Get("MsgRepeatLogin"), delegate { s_instance.BackLogin(false, "MsgRepeatLogin !!!!!!!!"); }, false, 200);
	}

	public void OnConnectFailed(CSClientSocket.ErrorCode error, string message)
	{
		Debug.Log("Connect failed: " + message);
		// Dropped so that a callback from a failed attempt never runs after a later successful
		// connection.
		m_ConnectCallback = null;

		CSMessageWaitServer.s_instance.SetVisible(false);

		if (CSDataCenter.s_anotherForceLogin)
		{
			CSDataCenter.s_anotherForceLogin = false;
			RepeatLogin();
			CSInterfaceBattleLoading.s_instance.SetVisible(true, string.Empty);
		}
		else
		{
			CSMessageDisplay.s_instance.OnMessageHide();

			// Without a session key the player was not logged in yet, so there is no reconnect.
			// The error is reported, and the login screen is reinitialised, except that a broken
			// connection goes through BackLogin.
			if (string.IsNullOrEmpty(CSDataCenter.s_instance.m_sessionKey))
			{
				switch (error)
				{
					case CSClientSocket.ErrorCode.CONNECT_BROKEN:
						if (CSTalkingData.s_instance != null)
							CSTalkingData.s_instance.OnEvent("網路錯誤", "連線錯誤", "連線中斷");
						CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectBroken"), 3f);
						BackLogin(false, "Mes_ConnectBroken !!!!!!!!!!!!!!!");
						break;
					case CSClientSocket.ErrorCode.CONNECT_TIMEOUT:
						if (CSTalkingData.s_instance != null)
							CSTalkingData.s_instance.OnEvent("網路錯誤", "連線錯誤", "連線逾時");
						CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectTimeOut"), 3f);
						CSInterfaceLogin.s_instance.Init();
						break;
					case CSClientSocket.ErrorCode.CONNECT_REFUSED:
						if (CSTalkingData.s_instance != null)
							CSTalkingData.s_instance.OnEvent("網路錯誤", "連線錯誤", "連線被拒");
						CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectRefused"), 3f);
						CSInterfaceLogin.s_instance.Init();
						break;
					default:
						if (CSTalkingData.s_instance != null)
							CSTalkingData.s_instance.OnEvent("網路錯誤", "連線錯誤", "連線失敗");
						CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectFailed"), 3f);
						CSInterfaceLogin.s_instance.Init();
						break;
				}
			}
			else
			{
				if (m_doDocking)
				{
					// Gives up once docking has lasted more than 1800 seconds of real time;
					// otherwise it retries after DelayReconnect's 10-second wait, counted from
					// now.
					if (Time.realtimeSinceStartup - m_dockingBeginTime > 1800f)
					{
						m_doDocking = false;
						CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectBroken"), 3f);
						BackLogin(false, "Mes_ConnectBroken !!!!!!!!!");
					}
					else
					{
						m_reconnectBeginTime = Time.realtimeSinceStartup;
						StartCoroutine(DelayReconnect());
					}
				}
				else
				{
					// First failure with a session key: start docking and record the start time
					// for the 1800-second limit.
					m_doDocking = true;
					m_dockingBeginTime = Time.realtimeSinceStartup;

					GAMESTATE state = CSGameManager.s_GameState;

					// Between matches it reconnects through the delay; during play,
					// WaitingReconnect holds off until the game reaches one of these states.
					if (state == GAMESTATE.GAME_INTERMISSION
						|| state == GAMESTATE.GAMEOVER
						|| state == GAMESTATE.GAME_INIT)
					{
						StartCoroutine(DelayReconnect());
					}
					else
					{
						StartCoroutine(WaitingReconnect());
					}
				}
			}
		}
	}

	private void OnDockingRespond(int result, string sessoinKey)
	{
		CSMessageDisplay.s_instance.OnMessageHide();
		CSMessageWaitServer.s_instance.SetVisible(false);
        if(CSInterfaceGame.s_Instance != null)
		    CSInterfaceGame.s_Pause.ClickContinue();
		// Result 0 means success; any other value closes the socket and returns to login.
		if (result != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectTimeOut"), 3f);
			OnConnectEnd();
			BackLogin(false, "Mes_ConnectTimeOut");
			Debug.Log("Docking 失敗");
			return;
		}
		Debug.Log("Docking 成功");
		CSDataCenter.s_instance.m_sessionKey = sessoinKey;

		// Not cleared here, so it runs again on every later successful docking.
		if (m_DockingFinishCB != null)
			m_DockingFinishCB();
	}

	/// <summary>
	/// Checks the game state once per frame, starting on the next frame, and connects only after
	/// intermission, game over or init is reached.
	/// </summary>
	private IEnumerator WaitingReconnect()
	{
		bool waiting = true;
		while (waiting)
		{
			yield return null;

			GAMESTATE state = CSGameManager.s_GameState;
			if (state == GAMESTATE.GAME_INTERMISSION
				|| state == GAMESTATE.GAMEOVER
				|| state == GAMESTATE.GAME_INIT)
			{
				waiting = false;
			}
		}
		CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_Connect"), -1f);
		CSMessageWaitServer.s_instance.SetVisible(true);

		CSCommunication.Connect(host, port);
	}

	private IEnumerator DelayReconnect()
	{
		CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_Connect"), -1f);
		CSMessageWaitServer.s_instance.SetVisible(true);

		// Waits until 10 real-time seconds have passed since m_reconnectBeginTime; if that mark is
		// already older, it connects on the next frame.
		while (Time.realtimeSinceStartup - m_reconnectBeginTime < 10f)
		{
			yield return null;
		}

		CSCommunication.Connect(host, port);
	}

	public void BackLogin(bool ConnentEnd, string Text)
	{
		// The game is reset only after the scene named "Null" has loaded, from its completion
		// callback.
		CSUIsManager.s_LoadScene("Null", () =>
		{
			CSSceneManager.s_instance.ResetGame(false, ConnentEnd, Text);
		});
	}

	public void OnConnectBegin(Action ConnectCallback)
	{
		CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_Connect"), -1f);
		CSMessageWaitServer.s_instance.SetVisible(true);

		m_ConnectCallback = ConnectCallback;

		// When the active network has m_Connection false, no socket is opened: the success path
		// runs at once and still invokes the callback.
		if (!s_NowNetwork.m_Connection)
			OnConnectSuccessful();
		else
			CSCommunication.Connect(host, port);
	}

	public void OnConnectEnd()
	{
		if (CSCommunication.IsConnected())
		{
			CSCommunication.Shutdown();
		}
	}

	#region data

	[SerializeField]
	private string m_SaveFilePath;

	public static CSNetworkManager s_instance;

	private Action m_ConnectCallback;
	/// <summary>
	/// True from the first failure with a session key until a reconnect succeeds or docking gives
	/// up; both times are Time.realtimeSinceStartup seconds.
	/// </summary>
	private bool m_doDocking;
	private float m_dockingBeginTime;
	private float m_reconnectBeginTime;
	public  System.Action m_DockingFinishCB;
	#endregion
}
