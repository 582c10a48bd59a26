/*
 * Drives the options popup: audio toggles stored in PlayerPrefs, a Google Play sign-in button, and
 * cloud save and load through Google Play saved games. Open attaches the handlers to the
 * connection and saved-games events, and Close detaches them, so the two calls are meant to be
 * paired. Save and load open the saved-games UI at once when connected. Otherwise they record the
 * pending action, start a connect, and resume the action in OnConnectionResultReceived. A loading
 * overlay covers each network step. The result handlers hide it, or the timeout in FixedUpdate
 * does once a popup has been shown.
 */
using UnityEngine;
using System.Collections;

public class PopupMenu : MonoBehaviour {
    [SerializeField]
    UISprite m_saveImg;
    [SerializeField]
    UILabel m_bgmLabel;
    [SerializeField]
    UILabel m_bgmBtnLabel;
    [SerializeField]
    UILabel m_sfxLabel;
    [SerializeField]
    UILabel m_sfxBtnLabel;
    [SerializeField]
    UILabel m_googleBtnLabel;
    [SerializeField]
    GameObject m_GoogleIcon;
    [SerializeField]
    GameObject m_AppleIcon;
    [SerializeField]
    GameObject m_LoginBtn;
    [SerializeField]
    UILabel m_guideBtnLabel;
    [SerializeField]
    UILabel m_saveBtnLabel;
    [SerializeField]
    UILabel m_loadBtnLabel;
    [SerializeField]
    MsgPopup m_msgPopup;
    [SerializeField]
    GameObject m_guidePopup;
    [SerializeField]
    GameObject m_gameLoading;

    [SerializeField]
    GameObject m_ioRoot;
    [SerializeField]
    GameObject m_docsRoot;

    [SerializeField]
    UILabel m_useridLabel;

    /// <summary>
    /// True when the last button pressed was save and false for load; OnGameSaveLoaded reads it to
    /// decide whether a picked slot is overwritten or loaded.
    /// </summary>
    private bool m_save;
    /// <summary>
    /// Set while the saved-games or sign-in UI is up, so FixedUpdate counts m_timeout and can hide
    /// the overlay.
    /// </summary>
    private bool m_popup;
    private float m_timeout;
    /// <summary>
    /// Marks that this popup started the current connect, so OnConnectionResultReceived acts only
    /// on its own attempts.
    /// </summary>
    private bool _requestGPConnect = false;
    /// <summary>
    /// What to do once that connect succeeds: open the save UI, open the load UI, or only update
    /// the label.
    /// </summary>
    private GPCConnectRequest _gpConnectRequest = GPCConnectRequest.NONE;

    private enum GPCConnectRequest {
        NONE,
        SAVE,
        LOAD
    }

    // Use this for initialization
    void Start () {
        if(!m_GoogleIcon.activeSelf) {
            NGUITools.SetActive(m_GoogleIcon, true);
        }

        m_bgmLabel.text = LocalTable.text("UI_BGM_TEXT");
        m_sfxLabel.text = LocalTable.text("UI_SFX_TEXT");
        m_guideBtnLabel.text = LocalTable.text("BT_GUIDE_TEXT");
        m_saveBtnLabel.text = LocalTable.text("BT_SAVE_TEXT");
        m_loadBtnLabel.text = LocalTable.text("BT_LOAD_TEXT");

        m_useridLabel.text = SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// While m_popup is set, time since the last reset adds up, and once it passes 7 seconds the
    /// loading overlay is hidden so it cannot stay up when no callback arrives. Inside FixedUpdate,
    /// Time.deltaTime is the fixed step.
    /// </summary>
    void FixedUpdate() {
        if(m_popup) {
            m_timeout += Time.deltaTime;
            Debug.Log("m_timeout = " + m_timeout);
            if(m_timeout > 7f && m_gameLoading.activeSelf) {
                NGUITools.SetActive(m_gameLoading, false);
            }
        }
    }

    public void Open () {
        // Clears a pending connect left from an earlier opening before the handlers are attached.
        _requestGPConnect = false;

        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResultReceived;

        GooglePlaySavedGamesManager.ActionNewGameSaveRequest += OnNewGameSaveRequest;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += OnGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict += OnConflict;

        // Button labels name the action a press would take: a volume above zero, or no stored
        // value, shows the off text.
        float bgmOn = PlayerPrefs.GetFloat("BGMVolume", 1.0f);
        if(bgmOn > 0) {
            m_bgmBtnLabel.text = LocalTable.text("BT_OFF_TEXT");
        } else {
            m_bgmBtnLabel.text = LocalTable.text("BT_ON_TEXT");
        }
        float sfxOn = PlayerPrefs.GetFloat("SFXVolume", 1.0f);
        if(sfxOn > 0) {
            m_sfxBtnLabel.text = LocalTable.text("BT_OFF_TEXT");
        } else {
            m_sfxBtnLabel.text = LocalTable.text("BT_ON_TEXT");
        }

        if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
            m_googleBtnLabel.text = LocalTable.text("BT_LOGOUT_TEXT");
        } else {
            m_googleBtnLabel.text = LocalTable.text("BT_LOGIN_TEXT");
        }
    }

    public void Close () {
        // Detaches the same handlers Open attached, so a closed popup no longer reacts to Google
        // Play events.
        GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResultReceived;

        GooglePlaySavedGamesManager.ActionNewGameSaveRequest -= OnNewGameSaveRequest;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= OnGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict -= OnConflict;

        SoundManager.PlayButtonClickSound();
        NGUITools.SetActive(gameObject, false);
    }

    public void OnClickBgm () {
        // Toggles between 0 and 1, with any stored value above zero counting as on. The new value
        // is saved in PlayerPrefs, applied to the sound manager, and the label flips to the
        // opposite action.
        float bgmOn = PlayerPrefs.GetFloat("BGMVolume", 1.0f);
        if(bgmOn > 0) {
            PlayerPrefs.SetFloat("BGMVolume", 0f);
            Singleton<SoundManager>.instance.SetBGMVolume(0);
            m_bgmBtnLabel.text = LocalTable.text("BT_ON_TEXT");
        } else {
            PlayerPrefs.SetFloat("BGMVolume", 1.0f);
            Singleton<SoundManager>.instance.SetBGMVolume(1);
            m_bgmBtnLabel.text = LocalTable.text("BT_OFF_TEXT");
        }
    }

    public void OnClickSfx () {
        // Same toggle as OnClickBgm, for the effects volume.
        float sfxOn = PlayerPrefs.GetFloat("SFXVolume", 1.0f);
        if(sfxOn > 0) {
            PlayerPrefs.SetFloat("SFXVolume", 0f);
            Singleton<SoundManager>.instance.SetSFXVolume(0);
            m_sfxBtnLabel.text = LocalTable.text("BT_ON_TEXT");
        } else {
            PlayerPrefs.SetFloat("SFXVolume", 1.0f);
            Singleton<SoundManager>.instance.SetSFXVolume(1);
            m_sfxBtnLabel.text = LocalTable.text("BT_OFF_TEXT");
        }
    }

    public void OnGuideBtn () {
        SoundManager.PlayButtonClickSound();
        if(!m_guidePopup.activeSelf) {
            NGUITools.SetActive(m_guidePopup, true);
        }
    }

    public void OnClickSave () {
        SoundManager.PlayButtonClickSound();
        Debug.Log("OnClickSave : " + GooglePlayConnection.State);

        // Set before any branch so that, whichever way the flow continues, OnGameSaveLoaded treats
        // a picked slot as a target for a new save.
        m_save = true;
        // Without a network, only the message popup is shown and nothing else changes.
        if(Application.internetReachability != NetworkReachability.NotReachable) {
            if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
                if(!m_gameLoading.activeSelf) {
                    NGUITools.SetActive(m_gameLoading, true);
                }
                ShowSavedGamesUI();
            } else {
                if(!m_gameLoading.activeSelf) {
                    NGUITools.SetActive(m_gameLoading, true);
                }

                // When not connected, the save is parked in the request fields and resumed by
                // OnConnectionResultReceived after Connect succeeds. TryFirstGPLogin is written to
                // PlayerPrefs here but not read in this class.
                _requestGPConnect = true;
                _gpConnectRequest = GPCConnectRequest.SAVE;
                PlayerPrefs.SetInt("TryFirstGPLogin", 1);
                GooglePlayConnection.Instance.Connect();
            }
        } else {
            NGUITools.SetActive(m_msgPopup.gameObject, true);
            m_msgPopup.SetMsg(300);
        }
    }

    public void OnClickLoad () {
        SoundManager.PlayButtonClickSound();
        Debug.Log("OnClickLoad : " + GooglePlayConnection.State);

        // Cleared so that a slot chosen in the saved-games UI is loaded rather than written.
        m_save = false;
        if(Application.internetReachability != NetworkReachability.NotReachable) {
            if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
                if(!m_gameLoading.activeSelf) {
                    NGUITools.SetActive(m_gameLoading, true);
                }
                ShowLoadedGamesUI();
            } else {
                if(!m_gameLoading.activeSelf) {
                    NGUITools.SetActive(m_gameLoading, true);
                }

                // Same deferred path as saving, with LOAD as the pending action.
                _requestGPConnect = true;
                _gpConnectRequest = GPCConnectRequest.LOAD;
                PlayerPrefs.SetInt("TryFirstGPLogin", 1);
                GooglePlayConnection.Instance.Connect();
            }
        } else {
            NGUITools.SetActive(m_msgPopup.gameObject, true);
            m_msgPopup.SetMsg(300);
        }
    }

    public void OnClickPlatformLogin () {
        SoundManager.PlayButtonClickSound();

        if(Application.internetReachability != NetworkReachability.NotReachable) {
            // When not connected, this signs in with no follow-up action, and m_popup and
            // m_timeout are reset so FixedUpdate can hide the overlay after 7 seconds. When
            // connected, it signs out, and OnPlayerDisconnected resets the label.
            if(GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED) {
                if(!m_gameLoading.activeSelf) {
                    NGUITools.SetActive(m_gameLoading, true);
                }

                m_popup = true;
                m_timeout = 0;
                _requestGPConnect = true;
                _gpConnectRequest = GPCConnectRequest.NONE;
                PlayerPrefs.SetInt("TryFirstGPLogin", 1);
                GooglePlayConnection.Instance.Connect();
            } else {
                GooglePlayConnection.Instance.Disconnect();
            }
        } else {
            NGUITools.SetActive(m_msgPopup.gameObject, true);
            m_msgPopup.SetMsg(300);
        }
    }

    public void OnClickPlatformLogout () {
        SoundManager.PlayButtonClickSound();

        if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
            GooglePlayConnection.Instance.Disconnect();
        }
    }

    /// <summary>
    /// Shows the overlay, restarts the timeout, and opens the saved-games UI titled Save, listing
    /// at most one snapshot. The save variant passes true for both flags and the load variant
    /// passes false.
    /// </summary>
    void ShowSavedGamesUI() {
        if(!m_gameLoading.activeSelf) {
            NGUITools.SetActive(m_gameLoading, true);
        }
        m_popup = true;
        m_timeout = 0;
        int maxNumberOfSavedGamesToShow = 1;
        GooglePlaySavedGamesManager.Instance.ShowSavedGamesUI("Save", maxNumberOfSavedGamesToShow,
                                                          true,
                                                          true);
    }

    void ShowLoadedGamesUI() {
        if(!m_gameLoading.activeSelf) {
            NGUITools.SetActive(m_gameLoading, true);
        }
        m_popup = true;
        m_timeout = 0;
        int maxNumberOfSavedGamesToShow = 1;
        GooglePlaySavedGamesManager.Instance.ShowSavedGamesUI("Load", maxNumberOfSavedGamesToShow,
                                                          false,
                                                          false);
    }

    void OnPlayerDisconnected() {
        Debug.Log("Player Disconnected");
        m_googleBtnLabel.text = LocalTable.text("BT_LOGIN_TEXT");
    }

    /// <summary>
    /// Runs for every connection result while the popup is open. A success opens the save or load
    /// UI only when this popup asked for the connect, and the flag is cleared first so a later
    /// result does not replay the action.
    /// </summary>
    void OnConnectionResultReceived(GooglePlayConnectionResult result) {
        Debug.Log("ConnectionResult :  " + result.code.ToString());
        if(result.IsSuccess) {
            Debug.Log("Connected!");

            if(_requestGPConnect) {
                _requestGPConnect = false;

                // A successful sign-in started here is reported as a first-time event and recorded
                // in BeCameGPLogin.
                Singleton<IGAWorksManager>.instance.FirstTimeExperience("Login_GooglePlay");
                PlayerPrefs.SetInt("BeCameGPLogin", 1);

                if(_gpConnectRequest == GPCConnectRequest.SAVE) {
                    ShowSavedGamesUI();
                } else if(_gpConnectRequest == GPCConnectRequest.LOAD) {
                    ShowLoadedGamesUI();
                } else if(m_gameLoading.activeSelf) {
                    NGUITools.SetActive(m_gameLoading, false);
                }
                m_googleBtnLabel.text = LocalTable.text("BT_LOGOUT_TEXT");
            }
        } else {
            // The failed request is dropped, so a later connect from elsewhere does not carry it out.
            _requestGPConnect = false;
            if(m_gameLoading.activeSelf) {
                NGUITools.SetActive(m_gameLoading, false);
            }
            // The failure message depends on the pending action: save and load each get their own
            // message, and a plain sign-in shows none.
            if(_gpConnectRequest == GPCConnectRequest.SAVE) {
                NGUITools.SetActive(m_msgPopup.gameObject, true);
                m_msgPopup.SetMsg(201);
            } else if(_gpConnectRequest == GPCConnectRequest.LOAD) {
                NGUITools.SetActive(m_msgPopup.gameObject, true);
                m_msgPopup.SetMsg(203);
            }
            Debug.Log("Connection failed with code : " + result.code.ToString());
        }
    }

    /// <summary>
    /// Runs as a coroutine so it can wait for the end of the frame before reading textures. It
    /// copies the m_saveImg sprite's rectangle out of its atlas into a new RGBA texture used as the
    /// snapshot cover, then uploads the save JSON with the play time.
    /// </summary>
    IEnumerator MakeScreenshotAndSaveGameData() {
        yield return new WaitForEndOfFrame();

        int atlasWidth = m_saveImg.GetAtlasSprite().width;
        int atlasHeight = m_saveImg.GetAtlasSprite().height;
        int atlasStartX = m_saveImg.GetAtlasSprite().x;
        int atlasStartY = m_saveImg.GetAtlasSprite().y;

        Texture2D coverTex = new Texture2D(atlasWidth, atlasHeight, TextureFormat.RGBA32, false);
        Texture2D srctex = m_saveImg.atlas.texture as Texture2D;
        for(int ii = 0; ii < atlasHeight; ii++) {
            for(int jj = 0; jj < atlasWidth; jj++) {
                // Sprite y counts from the top of the atlas, while GetPixel rows count from the
                // bottom, so the row is flipped. With an atlas 1024 high and a sprite at y 100
                // that is 200 high, row 0 reads atlas row 1024 - (200 + 100) = 724, and the last
                // row reads 923.
                Color c = srctex.GetPixel(jj + atlasStartX, ii + (m_saveImg.mainTexture.height - (atlasHeight + atlasStartY)));
                coverTex.SetPixel(jj, ii, c);
            }
        }

        long totalPlayedTime = Singleton<GameManager>.instance.userSaveData.userPlayTime;
        string currentSaveName = "AOS_Fishermen";
        string description = System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
        // Attached just before the upload; OnGameSaveResult detaches itself, so the handler lives
        // for one save.
        GooglePlaySavedGamesManager.ActionGameSaveResult += OnGameSaveResult;
        string saveJson = Singleton<GameManager>.instance.userSaveData.GetDataJson();
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(currentSaveName, description, coverTex, saveJson, totalPlayedTime);
        Destroy(coverTex);
    }

    /// <summary>
    /// Raised when the user picks the new-save entry. m_popup is cleared so the timeout cannot hide
    /// the overlay while the cover is built.
    /// </summary>
    void OnNewGameSaveRequest() {
        Debug.Log("New Game Save Requested, Creating new save..");
        m_popup = false;
        if(!m_gameLoading.activeSelf) {
            NGUITools.SetActive(m_gameLoading, true);
        }
        StartCoroutine(MakeScreenshotAndSaveGameData());
    }

    /// <summary>
    /// Ends the save flow: it hides the overlay, detaches itself, and shows a success or failure
    /// message.
    /// </summary>
    void OnGameSaveResult(GP_SpanshotLoadResult result) {
        m_popup = false;
        if(m_gameLoading.activeSelf) {
            NGUITools.SetActive(m_gameLoading, false);
        }
        GooglePlaySavedGamesManager.ActionGameSaveResult -= OnGameSaveResult;

        Debug.Log("OnGameSaveResult : " + result.message);

        if(result.isSuccess) {
            Debug.Log("Games Saved: " + result.Snapshot.meta.Title);
            NGUITools.SetActive(m_msgPopup.gameObject, true);
            m_msgPopup.SetMsg(200);
        } else {
            Debug.Log("Games Save Failed");
            NGUITools.SetActive(m_msgPopup.gameObject, true);
            m_msgPopup.SetMsg(201);
        }
    }

    void OnGameSaveLoaded(GP_SpanshotLoadResult result) {
        m_popup = false;
        // In the save flow, picking an existing slot does not load it; the current data is written
        // as a new snapshot instead.
        if(m_save) {
            Debug.Log("OnGameSaveLoaded() but, I chose the save.");
            if(!m_gameLoading.activeSelf) {
                NGUITools.SetActive(m_gameLoading, true);
            }
            StartCoroutine(MakeScreenshotAndSaveGameData());
            return;
        }
        Debug.Log("OnGameSaveLoaded: " + result.message);
        if(result.isSuccess) {
            Debug.Log("Snapshot.Title: " + result.Snapshot.meta.Title);
            Debug.Log("Snapshot.Description: " + result.Snapshot.meta.Description);
            Debug.Log("Snapshot.CoverImageUrl): " + result.Snapshot.meta.CoverImageUrl);
            Debug.Log("Snapshot.LastModifiedTimestamp: " + result.Snapshot.meta.LastModifiedTimestamp);
            Debug.Log("Snapshot.stringData: " + result.Snapshot.stringData);
            Debug.Log("Snapshot.bytes.Length: " + result.Snapshot.bytes.Length);

            // SetDataJson reports whether the JSON was accepted. On success, the storage data is
            // rebuilt from it, and every handler Open attached is detached because this popup is
            // going away. Sound is then stopped and the Loading scene is requested, so the game
            // restarts from the loaded data.
            if(Singleton<GameManager>.instance.userSaveData.SetDataJson(result.Snapshot.stringData)) {
                Singleton<GameManager>.instance.InitStorageData();
                GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
                GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResultReceived;

                GooglePlaySavedGamesManager.ActionNewGameSaveRequest -= OnNewGameSaveRequest;
                GooglePlaySavedGamesManager.ActionGameSaveLoaded -= OnGameSaveLoaded;
                GooglePlaySavedGamesManager.ActionConflict -= OnConflict;

                Singleton<SoundManager>.instance.StopBGM();
                Singleton<SoundManager>.instance.AllStopLoopSFX();
                Application.LoadLevel("Loading");
                Destroy(m_ioRoot);
                Destroy(m_docsRoot);
                NGUITools.SetActive(m_msgPopup.gameObject, true);
                m_msgPopup.SetMsg(202);
            } else {
                // Rejected data and a failed load both hide the overlay and show the same message.
                if(m_gameLoading.activeSelf) {
                    NGUITools.SetActive(m_gameLoading, false);
                }
                NGUITools.SetActive(m_msgPopup.gameObject, true);
                m_msgPopup.SetMsg(203);
            }
        } else {
            if(m_gameLoading.activeSelf) {
                NGUITools.SetActive(m_gameLoading, false);
            }
            NGUITools.SetActive(m_msgPopup.gameObject, true);
            m_msgPopup.SetMsg(203);
        }
    }

    /// <summary>
    /// Resolves a save conflict by keeping whichever snapshot was modified later, and keeps
    /// result.Snapshot when the timestamps are equal. For example, timestamps 500 and 800 resolve
    /// to the one at 800.
    /// </summary>
    void OnConflict(GP_SnapshotConflict result) {
        Debug.Log("Conflict Detected: ");

        GP_Snapshot mostRecentSnapshot = result.Snapshot;
        GP_Snapshot conflictingSnapshot = result.ConflictingSnapshot;
        GP_Snapshot resolvedSnapshot = mostRecentSnapshot;

        if(mostRecentSnapshot.meta.LastModifiedTimestamp < conflictingSnapshot.meta.LastModifiedTimestamp) {
            resolvedSnapshot = conflictingSnapshot;
        }

        result.Resolve(resolvedSnapshot);
    }
}
