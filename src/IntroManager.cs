/*
 * Runs the intro scene: it sets the title for the device language, steps through a staged loading
 * sequence, and finally loads the Game scene. Start hooks the Play Games and billing events and
 * begins the store load. TextFinished sets the open flag and launches PrepareGame, which waits at
 * step 2 until product details arrive or a 7-second timeout passes, and then sets the load flag.
 * Once both flags are set, Update calls ProgressStart, which either tries a Play Games login or
 * goes straight to the stage. Every path ends in GotoStage, which acts only on its first call, and
 * a 10-second timer calls it if nothing else does.
 */
using UnityEngine;
using System.Collections;



public class IntroManager : Singleton<IntroManager> {

	[SerializeField] private UISprite		m_titleSpr;
	[SerializeField] private UILabel		m_titleLabel;
	[SerializeField] private	UILabel		m_fenronixLabel;
	[SerializeField] private UISlider		m_slider;
	[SerializeField] private	UILabel		m_loadingLabel;
	[SerializeField]			 GameObject	m_loadingObj;
	
	/// <summary>
	/// Set by OnRetriveProductsFinised or by the step-2 timeout in Update; LoadStore polls it each
	/// frame.
	/// </summary>
	private bool		_loadStore = false;

	/// <summary>
	/// bOpenEnd comes from TextFinished and bLoadEnd from the end of PrepareGame; Update calls
	/// ProgressStart only when both are true.
	/// </summary>
	private bool		bOpenEnd = false;
	private bool		bLoadEnd = false;

	/// <summary>
	/// Current PrepareGame stage, 1 to 4; Update reads it only to detect step 2.
	/// </summary>
	private int			nStep = 0;
	private bool		bStart	= false;
	private bool		bGoStage = false;
	
	/// <summary>
	/// One timer serves both the 7-second store wait and the 10-second stage fallback; PrepareGame
	/// resets it before each use.
	/// </summary>
	private float		fStartTimeOut = 0;
	
	private	MyIOSManager m_iosManager = null;
	
	// Use this for initialization
	void Start () {
		//==============================================================
		// google play services Connection
		//==============================================================
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResultReceived;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		
		switch( Application.systemLanguage )
		{
		case SystemLanguage.Korean: // 한국어.
			m_titleSpr.spriteName = "intro_title_ko";
			m_titleLabel.text     = "김씨";
			break;
		case SystemLanguage.English: // 영어.
			m_titleSpr.spriteName = "intro_title_en";
			m_titleLabel.text     = "Fisher";
			break;
		case SystemLanguage.Japanese: // 일본어.
			m_titleSpr.spriteName = "intro_title_jp";
			m_titleLabel.text     = "ヤスヒロさん";
			break;
		case SystemLanguage.French: // 프랑스어.
			m_titleSpr.spriteName = "intro_title_en";
			m_titleLabel.text     = "Martin";
			break;
		case SystemLanguage.Spanish: // 스페인어.
			m_titleSpr.spriteName = "intro_title_en";
			m_titleLabel.text     = "Paco";
			break;
		case SystemLanguage.German: // 독일어.
			m_titleSpr.spriteName = "intro_title_en";
			m_titleLabel.text     = "Fritz";
			break;
		case SystemLanguage.Italian: // 이탈리아어.
			m_titleSpr.spriteName = "intro_title_en";
			m_titleLabel.text     = "Barone";
			break;
		case SystemLanguage.ChineseSimplified: // 중국어 간체.
		case SystemLanguage.Chinese: // 중국어.
			m_titleSpr.spriteName = "intro_title_ch_1";
			m_titleLabel.text     = "老李";
			break;
		case SystemLanguage.ChineseTraditional: // 중국어 번체.
			m_titleSpr.spriteName = "intro_title_ch_2";
			m_titleLabel.text     = "老李";
			break;
		case SystemLanguage.Russian: // 러시아어.
			m_titleSpr.spriteName = "intro_title_en";
			m_titleLabel.text     = "Иванов";
			break;
		default:
			m_titleSpr.spriteName = "intro_title_en";
			m_titleLabel.text     = "Fisher";
			break;
		}

		// Reads the TimeManager instance and discards it, so only the side effect of the access
		// matters here.
		_ = Singleton<TimeManager>.instance;

		m_loadingLabel.text = "START LOADING..";
		m_slider.value = 0.1f;

		SA_Singleton<AndroidInAppPurchaseManager>.Instance.LoadStore();
	}

	
	// Update is called once per frame
	void Update () {

		if ( bOpenEnd && bLoadEnd )
		{
			// Clearing both flags keeps this block from running again on later frames.
			bOpenEnd = bLoadEnd = false;

			ProgressStart();
			bStart = true;
		}

		if ( nStep == 2 )
		{
			fStartTimeOut += Time.deltaTime;
			// If product details never arrive, for example when billing setup fails, the store
			// wait ends after about 7 seconds.
			if ( fStartTimeOut > 7 )
			{
				fStartTimeOut = 0;
				_loadStore		= true;
			}
		}

		if ( bStart )
		{
			fStartTimeOut += Time.deltaTime;
			// Fallback in case the login result never comes; GotoStage ignores the call if the
			// scene was already requested.
			if ( fStartTimeOut > 10 )
			{
				fStartTimeOut = 0;
				GotoStage();
			}
		}
	}

	void	OnDestroy()
	{
		GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
		GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResultReceived;
	}

	/// <summary>
	/// Starts the intro sequence; the coroutine runs on this component, so it stops if its
	/// GameObject is deactivated or destroyed.
	/// </summary>
	public void TextFinished()
	{
		Singleton<IGAWorksManager>.instance.FirstTimeExperience( "Enter_IntroScene" );
		Singleton<IGAWorksManager>.instance.ShowPopup( "start_notice" );

		bOpenEnd = true;
		StartCoroutine( PrepareGame() );
	}
	
	IEnumerator PrepareGame()
	{
		nStep = 1;
		print( "PrepareGame 1" );
		m_loadingLabel.text = "1. AD MANAGER LOAD..";
		m_slider.value = 0.2f;


		// Ad setup is skipped when there is no network.
		if ( Application.internetReachability != NetworkReachability.NotReachable )
		{
			Singleton<CommonAdManager>.instance.Initialize();
		}

		yield return new WaitForEndOfFrame();
		

		nStep = 2;		
		print( "PrepareGame 2" );
		m_loadingLabel.text = "2. STORE DATA LOAD..";
		m_slider.value = 0.5f;

		// Reset here so the 7-second store timeout counts from the start of step 2.
		fStartTimeOut = 0;
		yield return StartCoroutine( LoadStore() );
	
		nStep = 3;		
		print( "PrepareGame 3" );
		m_loadingLabel.text = "3. SOUND LOAD..";
		m_slider.value = 0.8f;

		Singleton<SoundManager>.instance.AllStopLoopSFX();
		
		yield return new WaitForEndOfFrame();
		

		nStep = 4;		
		print( "PrepareGame 4" );
		m_loadingLabel.text = "4. WAIT..";
		m_slider.value = 0.95f;	
		
		// Reset so the 10-second fallback starts near zero once bStart is set.
		fStartTimeOut = 0;
		bLoadEnd = true;
	}
	
	IEnumerator LoadStore()
	{
		while ( !_loadStore )
		{
			yield return new WaitForEndOfFrame();
		}
	}
	
	void	ProgressStart()
	{
		if ( Application.internetReachability != NetworkReachability.NotReachable )
		{
			//==============================================================
			// google play login
			//==============================================================
			if ( GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED )
			{
				// Two stored flags decide whether to try a login: never tried (0) tries it, tried
				// and succeeded before (1, 1) tries again, and tried but never succeeded (1, 0)
				// goes straight to the stage.
				int	triedFirstGPLogin		= PlayerPrefs.GetInt("TryFirstGPLogin", 0 );
				int becameGPLogin	= PlayerPrefs.GetInt("BeCameGPLogin", 0 );
				if( triedFirstGPLogin == 0 || ( triedFirstGPLogin == 1 && becameGPLogin == 1 ) )
				{
					PlayerPrefs.SetInt("TryFirstGPLogin", 1 ); // 한번 로그인 하면 바로 시작해도 되도록 숫자 증가
					// The outcome arrives in OnConnectionResultReceived, which calls GotoStage on
					// success and on failure.
					GooglePlayConnection.Instance.Connect();
				}
				else
				{
					GotoStage();
				}
			}
			else
			{
				GotoStage();
			}
		}
		else
		{
			GotoStage();
		}
	}
	
	void OnPlayerDisconnected() {
		print( "Player Disconnected" );
	}
	
	void OnPlayerConnected() {
		print( "Player Connected : " + GooglePlayManager.Instance.player.name +
		               "(" + GooglePlayManager.Instance.currentAccount + ")");
	}
	
	void OnConnectionResultReceived(GooglePlayConnectionResult result) {
		print( "ConnectionResult :  " + result.code );
		if(result.IsSuccess) {
			print("Connected!");

			Singleton<IGAWorksManager>.instance.FirstTimeExperience( "Login_GooglePlay" );
			
			// Stored so that later launches, where the first-try flag is already set, still
			// attempt a login.
			PlayerPrefs.SetInt( "BeCameGPLogin", 1 );
			
			GotoStage();	// 로그인 직후 게임 시작 코드 추가
		} else {
			print("Connection failed with code : " + result.code);
			GotoStage();	// 로그인 실패 시에도 게임 시작... 실패 시 아예 구글 로그인 창 뜨지 않는 문제가 있어서 추가.
		}
	}
	
	private void OnBillingConnected(BillingResult result) {
		// Unsubscribes first so the handler runs for only one setup result.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if(result.isSuccess) {
			print("$$ OnBillingConnected : isSuccess = true");
			SA_Singleton<AndroidInAppPurchaseManager>.Instance.RetrieveProducDetails();
			// Product details are requested only after a successful setup; on failure the store
			// wait relies on the 7-second timeout.
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
		}
		print("$$ OnBillingConnected Connection Responce: " + result.response + " $$ " + result.message);
	}
	
	private void OnRetriveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
		
		_loadStore = true;
		print("$$ OnRetriveProductsFinised Connection Responce: " + result.response + " $$ " + result.message);
	}

	void	GotoStage()
	{
		// Several paths can reach here (login result, timeout, no network), but only the first
		// call loads the scene.
		if ( bGoStage )
			return;
		
		NGUITools.SetActive( m_loadingObj , true );

		Application.LoadLevel( "Game" );
		
		bGoStage = true;
	}

}
