/*
 * Runs the in-game shop: a six-tab menu, diamond-priced purchases of heroes, pets, potions and
 * gold, rewarded-ad callbacks, and real-money purchases through the Android billing manager. A
 * paid purchase runs from Purchase to OnProductPurchased, which consumes the product.
 * OnProductConsumed then starts GoogleReceiptRequest, and only a server reply with returnvalue 0
 * reaches PaymentProducts, which grants the item and saves. _isBuying is held from Purchase until
 * that chain ends or fails, and it blocks both a second Purchase and ShopClose. Restore reuses the
 * same consume path, one owned product at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class StoreRoot : MonoBehaviour
{
    /// <summary>
    /// Taken from GameManager.instance on each ShopOpen; the purchase methods read it, so ShopOpen
    /// has to run before them.
    /// </summary>
    GameManager m_gameManager;

    /// <summary>
    /// Tab roots indexed 0 to 5. ShopOpen shows entry menu - 1 and Menu_Root_Disabled walks the
    /// first six, so at least six entries are needed.
    /// </summary>
    [SerializeField]
    GameObject[] m_menuRoots;

    [SerializeField]
    BoxCollider[] m_menuBox;

    /// <summary>
    /// Six tab captions, filled from the localization table on the first ShopOpen.
    /// </summary>
    [SerializeField]
    UILabel[]   m_menuLabel;

    [SerializeField]
    StoreB1Root m_storeB1Root;

    [SerializeField]
    StoreB2Root m_storeB2Root;

    [SerializeField]
    StoreB3Root m_storeB3Root;

    [SerializeField]
    StoreB4Root m_storeB4Root;

    [SerializeField]
    StoreB5Root m_storeB5Root;

    [SerializeField]
    StoreB6Root m_storeB6Root;

    [SerializeField]
    GameObject      m_msgPopupObj;

    [SerializeField]
    MsgPopup        m_msgPopup;

    [SerializeField]
    GameObject      m_gameLoading;

    /// <summary>
    /// Order id to SKU for every owned product found by the last restore; rebuilt from scratch in
    /// OnRetriveProductsFinised.
    /// </summary>
    Dictionary<string, string>  _restoreProductDic = new Dictionary<string, string>();
    /// <summary>
    /// Number of restore entries consumed so far; ProcessRestore stops once it equals the
    /// dictionary count.
    /// </summary>
    int             _checkRestoreCount;

    /// <summary>
    /// True from Purchase until the billing or receipt chain finishes; blocks a second Purchase and
    /// makes ShopClose return without closing.
    /// </summary>
    bool            _isBuying;
    /// <summary>
    /// Set by ProcessRestore before each restore consume so OnProductConsumed counts it and moves
    /// on to the next entry; Purchase clears it.
    /// </summary>
    bool            _isRestore;

    public Dictionary<string, string> restoreProductDic
    {
        get
        {
            return _restoreProductDic;
        }
    }

    public int checkRestoreCount
    {
        get
        {
            return _checkRestoreCount;
        }
    }

    /// <summary>
    /// Stock index of the product being paid out. Purchase sets it, OnProductConsumed replaces it
    /// from the consumed SKU, and PaymentProducts uses it to pick what to grant.
    /// </summary>
    int             _stockIdx;

    /// <summary>
    /// True while the billing handlers are not attached. ShopOpen attaches them and clears it;
    /// ShopClose detaches them and sets it again, so handlers are attached once per open-close
    /// cycle.
    /// </summary>
    bool            bFirst      = true;

    /// <summary>
    /// Labels are localized once for the component's lifetime; ShopClose does not reset this.
    /// </summary>
    bool            bLocalLoad  = false;
    /// <summary>
    /// Tracks whether the ad callbacks are attached, with the same open-close pairing as bFirst.
    /// </summary>
    bool            m_ad        = false;
    bool            m_iosDelegate = false;
    /// <summary>
    /// Tab number last opened, 1 to 6; OnFinishAd uses it to route ad rewards.
    /// </summary>
    int             m_nowPage   = 0;

    /// <summary>
    /// menu is a 1-based tab number: 3 shows m_menuRoots[2] and initializes m_storeB3Root. Values
    /// outside 1 to 6 leave every tab hidden but are still stored in m_nowPage.
    /// </summary>
    public void ShopOpen(int menu)
    {
        m_gameManager = GameManager.instance;
        // Each open resets the buying guard.
        _isBuying = false;

        if (bFirst == true)
        {
            // Handlers are added only while bFirst is true, so repeated ShopOpen calls between
            // closes don't stack duplicate subscriptions.
            AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
            Singleton<IGAWorksManager>.instance.FirstTimeExperience("Enter_Shop");
            Singleton<IGAWorksManager>.instance.ShowPopup("shop_notice");
            bFirst = false;
        }

        if (bLocalLoad == false)
        {
            // 상점 메뉴 라벨
            m_menuLabel[0].text = LocalTable.text("BT_SHOP_PACKAGE");
            m_menuLabel[1].text = LocalTable.text("BT_SHOP_HERO");
            m_menuLabel[2].text = LocalTable.text("BT_SHOP_PET");
            m_menuLabel[3].text = LocalTable.text("BT_SHOP_POTION");
            m_menuLabel[4].text = LocalTable.text("BT_SHOP_GOLD");
            m_menuLabel[5].text = LocalTable.text("BT_SHOP_DIA");
            bLocalLoad = true;
        }

        if (m_ad == false)
        {
            CommonAdManager.OnFinishAd += OnFinishAd;
            CommonAdManager.OnSkippedAd += OnSkippedAd;
            CommonAdManager.OnFailedAd += OnFailedAd;
            AdColony.OnVideoFinished += OnVideoFinished;
            m_ad = true;
        }

        // All tabs are hidden first so only the chosen one is left active.
        Menu_Root_Disabled();

        m_nowPage = menu;

        switch (menu)
        {
            case 1:
                Menu_Root_Activation(0);
                m_storeB1Root.Init();
                break;

            case 2:
                Menu_Root_Activation(1);
                m_storeB2Root.Init();
                break;

            case 3:
                Menu_Root_Activation(2);
                m_storeB3Root.Init();
                break;

            case 4:
                Menu_Root_Activation(3);
                m_storeB4Root.Init();
                break;

            case 5:
                Menu_Root_Activation(4);
                m_storeB5Root.Init();
                break;

            case 6:
                Menu_Root_Activation(5);
                m_storeB6Root.Init();
                break;
        }
    }

    /// <summary>
    /// B1 to B6 are button entry points that play the click sound and open the matching tab.
    /// </summary>
    public void B1_Btn()
    {
        SoundManager.PlayButtonClickSound();
        ShopOpen(1);
    }

    public void B2_Btn()
    {
        SoundManager.PlayButtonClickSound();
        ShopOpen(2);
    }

    public void B3_Btn()
    {
        SoundManager.PlayButtonClickSound();
        ShopOpen(3);
    }

    public void B4_Btn()
    {
        SoundManager.PlayButtonClickSound();
        ShopOpen(4);
    }

    public void B5_Btn()
    {
        SoundManager.PlayButtonClickSound();
        ShopOpen(5);
    }

    public void B6_Btn()
    {
        SoundManager.PlayButtonClickSound();
        ShopOpen(6);
    }

    void Menu_Root_Disabled()
    {
        // Only six roots are touched, and activeSelf is checked so objects that are already
        // inactive aren't set again.
        for (int idx = 0; idx < 6; idx++)
        {
            if (m_menuRoots[idx].activeSelf == true)
            {
                NGUITools.SetActive(m_menuRoots[idx], false);
            }
        }
    }

    void Menu_Root_Activation(int menu)
    {
        if (m_menuRoots[menu].activeSelf == false)
        {
            NGUITools.SetActive(m_menuRoots[menu], true);
        }
    }

    public void ShopClose()
    {
        // While a purchase is in progress the shop stays open with all handlers attached.
        // Otherwise it detaches billing and ad handlers, rearms bFirst so the next ShopOpen
        // re-subscribes, and hides itself.
        if (_isBuying == true)
        {
            return;
        }
        AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
        bFirst = true;
        
        if (m_ad == true)
        {
            CommonAdManager.OnFinishAd -= OnFinishAd;
            CommonAdManager.OnSkippedAd -= OnSkippedAd;
            CommonAdManager.OnFailedAd -= OnFailedAd;
            AdColony.OnVideoFinished -= OnVideoFinished;
            m_ad = false;
        }
        SoundManager.PlayButtonClickSound();
        NGUITools.SetActive(gameObject, false);
    }

    public void IngamePurchase(int tap, int sell)
    {
        // tap picks the tab (2 heroes, 3 pets, 4 potions, 5 gold) and sell picks the item id
        // within it; any other tap only logs and plays the click. A table price of zero or less is
        // handled like too few diamonds and shows the no-diamond popup.
        Debug.Log("IngamePurchase: tap: " + tap);
        Debug.Log("IngamePurchase: sell: " + sell);
        SoundManager.PlayButtonClickSound();

        if (tap == 2)
        {
            int diamond = HeroListTable.buyDiamond(sell);

            if ((diamond > 0) && (m_gameManager.userSaveData.diamond >= diamond))
            {
                // Random.Range with ints excludes the upper bound, so one of clips 1 to 7 plays.
                SoundManager.instance.PlaySFX(string.Format("HIRING_CREW{0}", Random.Range(1, 8)));
                // Diamonds are deducted and the hero is flagged before SaveData so both changes
                // are written together; the tab is then rebuilt to show ownership.
                m_gameManager.ChangeUserDiamond(diamond * -1);
                m_gameManager.userSaveData.SetHeroData(sell, true);
                m_gameManager.userSaveData.SaveData();
                m_gameManager.AddHero(sell, 1);
                m_storeB2Root.Init();
            }
            else
            {
                NGUITools.SetActive(m_msgPopupObj, true);
                m_msgPopup.SetMsg(MsgPopup.Key.NOTNODIA);
            }
        }
        else if (tap == 3)
        {
            // An owned pet is upgraded to its next level; an unowned one is bought at the level 1
            // price.
            if (m_gameManager.userSaveData.GetPetData(sell) == true)
            {
                int petLevel = m_gameManager.userSaveData.GetPetLevel(sell);

                // When the table has no row for level petLevel + 1, the tap does nothing, not even
                // a popup.
                if (PetUpgradeTable.key(sell, petLevel + 1) != null)
                {
                    int diamond = PetUpgradeTable.upgradDiamond(sell, petLevel + 1);

                    if ((diamond > 0) && (m_gameManager.userSaveData.diamond >= diamond))
                    {
                        SoundManager.instance.PlaySFX(string.Format("PET_{0}_1", sell));
                        m_gameManager.ChangeUserDiamond(diamond * -1);
                        m_gameManager.userSaveData.SetPetLevel(sell, petLevel + 1);
                        m_gameManager.userSaveData.SaveData();
                        m_storeB3Root.Init();
                    }
                    else
                    {
                        NGUITools.SetActive(m_msgPopupObj, true);
                        m_msgPopup.SetMsg(MsgPopup.Key.NOTNODIA);
                    }
                }
            }
            else
            {
                int diamond = PetUpgradeTable.upgradDiamond(sell, 1);
                if ((diamond > 0) && (m_gameManager.userSaveData.diamond >= diamond))
                {
                    SoundManager.instance.PlaySFX(string.Format("PET_{0}_1", sell));
                    m_gameManager.ChangeUserDiamond(diamond * -1);
                    m_gameManager.userSaveData.SetPetData(sell, true);
                    // A new pet is stored as owned and at level 1, matching the level 1 price
                    // charged above.
                    m_gameManager.userSaveData.SetPetLevel(sell, 1);
                    m_gameManager.userSaveData.SaveData();
                    m_gameManager.AddPet(sell, 1);
                    m_storeB3Root.Init();
                }
                else
                {
                    NGUITools.SetActive(m_msgPopupObj, true);
                    m_msgPopup.SetMsg(MsgPopup.Key.NOTNODIA);
                }
            }
        }
        else if (tap == 4)
        {
            // Each potion costs a fixed 3 diamonds and adds one to that potion's count.
            if (m_gameManager.userSaveData.diamond >= 3)
            {
                m_gameManager.ChangeUserDiamond(-3);
                m_gameManager.userSaveData.SetPotionData(sell, m_gameManager.userSaveData.GetPotionData(sell) + 1);
                m_gameManager.userSaveData.SaveData();
                m_storeB4Root.Init();
            }
            else
            {
                NGUITools.SetActive(m_msgPopupObj, true);
                m_msgPopup.SetMsg(MsgPopup.Key.NOTNODIA);
            }
        }
        else if (tap == 5)
        {
            int diamond = StockGoldTable.buyDiamond(sell);

            if ((diamond > 0) && (m_gameManager.userSaveData.diamond >= diamond))
            {
                long gold = StockGoldTable.goldValue(sell);
                int i_GoldIndex = Singleton<GameManager>.instance.userSaveData.GetGoldIncrease();
                // The table gold is scaled by the player's gold-increase multiplier and truncated
                // by the cast: 1000 gold at 1.25 gives 1250, and at 1.333 it gives 1333.
                float f_GoldIncrease = GoldIncreaseTable.increase(i_GoldIndex);
                gold = (long)(gold * f_GoldIncrease);
                m_gameManager.ChangeUserDiamond(diamond * -1);
                m_gameManager.ChangeUserGold(gold);
                m_gameManager.userSaveData.SaveData();
                NGUITools.SetActive(m_msgPopupObj, true);
                m_msgPopup.SetMsg(MsgPopup.Key.PURCHASESUCCEED);
            }
            else
            {
                NGUITools.SetActive(m_msgPopupObj, true);
                m_msgPopup.SetMsg(MsgPopup.Key.NOTNODIA);
            }
        }
    }

    void OnFinishAd()
    {
        // Rewards reach only the tabs on pages 2 and 4; an ad finished on any other page grants
        // nothing here.
        if (m_nowPage == 2)
        {
            m_storeB2Root.AdsFinish();
        }
        else if (m_nowPage == 4)
        {
            m_storeB4Root.AdsFinish();
        }
    }
    void OnSkippedAd()
    {
        NGUITools.SetActive(m_msgPopup.gameObject, true);
        m_msgPopup.SetMsg(MsgPopup.Key.NOTTIME_AD);
    }
    void OnFailedAd()
    {
        // A failed common ad falls back to an AdColony video, whose outcome arrives in
        // OnVideoFinished.
        AdColony.ShowVideoAd("YOUR_ADCOLONY_ZONE_ID");
    }
    void OnVideoFinished(bool adWasShown)
    {
        // A shown video is handled exactly like a finished common ad; otherwise a load-failure
        // popup appears.
        if (adWasShown == true)
        {
            OnFinishAd();
        }
        else
        {
            NGUITools.SetActive(m_msgPopup.gameObject, true);
            m_msgPopup.SetMsg(MsgPopup.Key.FAILED_LOAD_AD);
        }
    }
    #region purchase

    /////////////////////////////////////////////////////////////
    public void Purchase(int stockIdx)
    {
        _stockIdx = stockIdx;

        // Only one paid purchase runs at a time. The guard is released by a failed purchase or
        // consume, or when GoogleReceiptRequest ends.
        if (_isBuying == true)
        {
            return;
        }
        _isBuying = true;
        _isRestore = false;
        // The stock index maps to a table key and then to the store product id passed to the
        // billing manager.
        string sku = StockTable.googleID(StockTable.key(stockIdx));
        Debug.Log("sku: " + sku);
        AndroidInAppPurchaseManager.Instance.Purchase(sku);

        // The loading overlay stays up until OnProductPurchased reports back.
        if (m_gameLoading.activeSelf == false)
        {
            NGUITools.SetActive(m_gameLoading, true);
        }
    }

    void PaymentProducts(int stockIdx)
    {
        // Indices above NDIAMONDMAX are packages: their diamond bonus, first-purchase record and
        // price tally apply only the first time, while their heroes and pets are granted every
        // time, skipping ones already owned. Indices at or below it are diamond packs credited on
        // every delivery; any other index there grants nothing but still shows the success popup.
        // The switch reads the _stockIdx field, while key and the purchased record use the
        // parameter; both shown callers pass _stockIdx.
        Debug.Log("PaymentProducts: stockIdx: " + stockIdx);
        string key = StockTable.key(stockIdx);
        bool purchased = false;
        if (_stockIdx > (int)StockTable.Key.NDIAMONDMAX)
        {
            if (m_gameManager.userSaveData.GetPurchasedData(stockIdx) == true)
            {
                purchased = true;
            }
            switch (_stockIdx)
            {
                case (int)StockTable.Key.P_DIA_H_LV:
                    if (purchased == false)
                    {
                        m_gameManager.ChangeUserDiamond(StockTable.diaAmount(key));
                    }
                    // Unlocks each of heroes 1 to 5 not yet owned, each with a matching AddHero.
                    for (int idx = 1; idx < 6; idx++)
                    {
                        if (m_gameManager.userSaveData.GetHeroData(idx) == false)
                        {
                            m_gameManager.userSaveData.SetHeroData(idx, true);
                            m_gameManager.AddHero(idx, 1);
                        }
                    }
                    m_storeB2Root.Init();
                    break;

                case (int)StockTable.Key.P_DIA_P_LV:
                    if (purchased == false)
                    {
                        m_gameManager.ChangeUserDiamond(StockTable.diaAmount(key));
                    }
                    // Pets 1 to 4: missing ones are added at level 1, and owned ones gain one
                    // level unless already at Pet.Level.MAX.
                    for (int idx = 1; idx < 5; idx++)
                    {
                        if (m_gameManager.userSaveData.GetPetData(idx) == false)
                        {
                            m_gameManager.userSaveData.SetPetData(idx, true);
                            m_gameManager.userSaveData.SetPetLevel(idx, 1);
                            m_gameManager.AddPet(idx, 1);
                        }
                        else
                        {
                            if(m_gameManager.userSaveData.GetPetLevel(idx) < (int)Pet.Level.MAX)
                            {
                                m_gameManager.userSaveData.SetPetLevel(idx, m_gameManager.userSaveData.GetPetLevel(idx) + 1);
                            }
                        }
                    }
                    m_storeB3Root.Init();
                    break;

                case (int)StockTable.Key.P_DIA_H_SHA:
                case (int)StockTable.Key.P_DIA_H_KYO:
                case (int)StockTable.Key.P_DIA_H_CHAN:
                case (int)StockTable.Key.P_DIA_H_JAK:
                case (int)StockTable.Key.P_DIA_H_DORIM:
                    if (purchased == false)
                    {
                        m_gameManager.ChangeUserDiamond(StockTable.diaAmount(key));
                    }
                    // For these five packages the stock index minus 7 is the hero id, so a stock
                    // index of 9 would unlock hero 2.
                    if (m_gameManager.userSaveData.GetHeroData(_stockIdx - 7 )== false)
                    {
                        m_gameManager.userSaveData.SetHeroData(_stockIdx - 7, true);
                        m_gameManager.AddHero(_stockIdx - 7, 1);
                    }
                    m_storeB2Root.Init();
                    break;

                case (int)StockTable.Key.P_DIA_P_MIM:
                case (int)StockTable.Key.P_DIA_P_PAMA:
                case (int)StockTable.Key.P_DIA_P_GONG:
                case (int)StockTable.Key.P_DIA_P_CHU:
                    if (purchased == false)
                    {
                        m_gameManager.ChangeUserDiamond(StockTable.diaAmount(key));
                    }
                    // Same scheme with an offset of 12 for pets: stock index 14 would give pet 2.
                    if (m_gameManager.userSaveData.GetPetData(_stockIdx - 12) == false)
                    {
                        m_gameManager.userSaveData.SetPetData(_stockIdx - 12, true);
                        m_gameManager.userSaveData.SetPetLevel(_stockIdx - 12, 1);
                        m_gameManager.AddPet(_stockIdx - 12, 1);
                    }
                    m_storeB3Root.Init();
                    break;

                case (int)StockTable.Key.P_DIA_HP_LEVEL:
                    if (purchased == false)
                    {
                        m_gameManager.ChangeUserDiamond(StockTable.diaAmount(key));
                    }
                    // Combines the hero and pet package contents and refreshes both tabs.
                    for (int idx = 1; idx < 6; idx++)
                    {
                        if (m_gameManager.userSaveData.GetHeroData(idx) == false)
                        {
                            m_gameManager.userSaveData.SetHeroData(idx, true);
                            m_gameManager.AddHero(idx, 1);
                        }
                    }
                    for (int idx = 1; idx < 5; idx++)
                    {
                        if (m_gameManager.userSaveData.GetPetData(idx) == false)
                        {
                            m_gameManager.userSaveData.SetPetData(idx, true);
                            m_gameManager.userSaveData.SetPetLevel(idx, 1);
                            m_gameManager.AddPet(idx, 1);
                        }
                        else
                        {
                            if (m_gameManager.userSaveData.GetPetLevel(idx) < (int)Pet.Level.MAX)
                            {
                                m_gameManager.userSaveData.SetPetLevel(idx, m_gameManager.userSaveData.GetPetLevel(idx) + 1);
                            }
                        }
                    }
                    m_storeB2Root.Init();
                    m_storeB3Root.Init();
                    break;

                case (int)StockTable.Key.P_DIA_H_COVERTCROW:
                case (int)StockTable.Key.P_DIA_H_SHARK:
                case (int)StockTable.Key.P_DIA_H_MERMAID:
                case (int)StockTable.Key.P_DIA_H_SEA_SPIRIT:
                case (int)StockTable.Key.P_DIA_H_GOLEM:
                    if (purchased == false)
                    {
                        m_gameManager.ChangeUserDiamond(StockTable.diaAmount(key));
                    }
                    // Offset 17 for this second hero group, so stock index 23 would give hero 6.
                    if (m_gameManager.userSaveData.GetHeroData(_stockIdx - 17) == false)
                    {
                        m_gameManager.userSaveData.SetHeroData(_stockIdx - 17, true);
                        m_gameManager.AddHero(_stockIdx - 17, 1);
                    }
                    m_storeB2Root.Init();
                    break;

                case (int)StockTable.Key.P_DIA_P_SQUIRREL:
                case (int)StockTable.Key.P_DIA_P_OLDMASTER:
                case (int)StockTable.Key.P_DIA_P_LUCKYFROG:
                case (int)StockTable.Key.P_DIA_P_DEMON:
                    if (purchased == false)
                    {
                        m_gameManager.ChangeUserDiamond(StockTable.diaAmount(key));
                    }
                    // Offset 22 for the second pet group, so stock index 27 would give pet 5.
                    if (m_gameManager.userSaveData.GetPetData(_stockIdx - 22) == false)
                    {
                        m_gameManager.userSaveData.SetPetData(_stockIdx - 22, true);
                        m_gameManager.userSaveData.SetPetLevel(_stockIdx - 22, 1);
                        m_gameManager.AddPet(_stockIdx - 22, 1);
                    }
                    m_storeB3Root.Init();
                    break;
            }
            // The package tab is rebuilt now and again two frames later through PackageUpdate,
            // which StartCoroutine finds by its method name.
            m_storeB1Root.Init();
            StartCoroutine("PackageUpdate");
            // The record and price tally are written only on the first purchase of a package, so
            // repeat deliveries add neither to purchasedMoney nor to the diamond bonus.
            if(purchased == false)
            {
                m_gameManager.userSaveData.SetPurchasedData(stockIdx);
                m_gameManager.userSaveData.purchasedMoney += StockTable.price(key);
            }
            m_gameManager.userSaveData.SaveData();          
        }
        else
        {
            switch (_stockIdx)
            {
                case (int)StockTable.Key.P_DIA_100:
                case (int)StockTable.Key.P_DIA_500:
                case (int)StockTable.Key.P_DIA_1100:
                case (int)StockTable.Key.P_DIA_2400:
                case (int)StockTable.Key.P_DIA_5600:
                    // Diamond packs add their amount and price on every delivery.
                    m_gameManager.ChangeUserDiamond(StockTable.diaAmount(key));
                    m_gameManager.userSaveData.purchasedMoney += StockTable.price(key);
                    m_gameManager.userSaveData.SaveData();
                    break;
            }
        }

        NGUITools.SetActive(m_msgPopupObj, true);
        m_msgPopup.SetMsg(MsgPopup.Key.PURCHASESUCCEED);
    }

    IEnumerator PackageUpdate()
    {
        // Waits through two end-of-frame points before rebuilding the package tab a second time.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        m_storeB1Root.Init();
    }

    void OnProductPurchased(BillingResult result)
    {
        // On success the product is consumed at once and _isBuying stays set until the receipt
        // check; on failure the guard is released here. The overlay is hidden either way, and
        // GoogleReceiptRequest shows it again.
        if (result.isSuccess)
        {
            Debug.Log("@@ AndroidInAppPurchaseManager.Instance.Consume : " + result.purchase.SKU);
            AndroidInAppPurchaseManager.Instance.Consume(result.purchase.SKU);
        }
        else
        {           
            NGUITools.SetActive(m_msgPopupObj, true);
            m_msgPopup.SetMsg(MsgPopup.Key.PURCHASEFAILED);
            _isBuying = false;
        }

        if (m_gameLoading.activeSelf == true)
        {
            NGUITools.SetActive(m_gameLoading, false);
        }

        Debug.Log("@@ Purchased Responce: " + result.response.ToString() + " " + result.message);
    }

    void OnProductConsumed(BillingResult result)
    {
        bool go_LodingActive = false;
        if (result.isSuccess)
        {
            // Resolves the consumed SKU back to a stock index, overwriting _stockIdx so a restored
            // product pays out its own item, then starts receipt validation.
            string key = StockTable.googleKey(result.purchase.SKU);
            _stockIdx = StockTable.idx(key);
            StartCoroutine(GoogleReceiptRequest(result, _stockIdx));
            // StartCoroutine runs GoogleReceiptRequest up to its first yield right away, so the
            // overlay it shows is already active; this flag stops the check below from hiding it.
            go_LodingActive = true;

        }
        else
        {
            NGUITools.SetActive(m_msgPopupObj, true);
            m_msgPopup.SetMsg(MsgPopup.Key.PURCHASEFAILED);
            _isBuying = false;
        }

        // During a restore, every consume result, success or failure, counts as one processed
        // entry and triggers the next one.
        if (_isRestore == true)
        {
            _isRestore = false;
            _checkRestoreCount++;
            ProcessRestore();
        }

        if (m_gameLoading.activeSelf == true && go_LodingActive == false)
        {
            NGUITools.SetActive(m_gameLoading, false);
        }

        Debug.Log("@@ Cousume Responce: " + result.response.ToString() + " " + result.message);
    }

    IEnumerator GoogleReceiptRequest(BillingResult result, int stockIdx)
    {
        // Posts the purchase JSON, its signature and the device id for server validation. A
        // returnvalue of 0 in the reply grants the product, while any other reply or a network
        // error shows the failure popup. Every path ends by hiding the overlay and releasing
        // _isBuying.
        if (m_gameLoading.activeSelf == false)
        {
            NGUITools.SetActive(m_gameLoading, true);
        }

        WWWForm form = new WWWForm();

        form.AddField("ReceiptJson", result.purchase.originalJson);
        form.AddField("Signature", result.purchase.signature);
        form.AddField("UUID", SystemInfo.deviceUniqueIdentifier);

        WWW www = new WWW("https://receipts.example/google_validation", form);
        yield return www;

        if (www.error == null)
        {
            Debug.Log("www.text = " + www.text);

            JSONNode json = JSON.Parse(www.text);
            if (json["returnvalue"].AsInt == 0)
            {
                PaymentProducts(_stockIdx);
                Singleton<IGAWorksManager>.instance.Buy(result.purchase.SKU);

                // A second form carries the order id and the table price of the stock passed in to
                // a payout endpoint.
                string key = StockTable.key(stockIdx);
                WWWForm form2 = new WWWForm();

                form2.AddField("ORDERID", result.purchase.orderId);
                form2.AddField("PRICE", StockTable.price(key).ToString());

                WWW www2 = new WWW("https://receipts.example/google_payout", form2);
            }
            else
            {
                NGUITools.SetActive(m_msgPopupObj, true);
                m_msgPopup.SetMsg(MsgPopup.Key.PURCHASEFAILED);
            }
        }
        else
        {
            NGUITools.SetActive(m_msgPopupObj, true);
            m_msgPopup.SetMsg(MsgPopup.Key.PURCHASEFAILED);
            Debug.Log(www.error);
        }

        if (m_gameLoading.activeSelf == true)
        {
            NGUITools.SetActive(m_gameLoading, false);
        }

        if (_isBuying == true)
        {
            _isBuying = false;
        }
    }


    IEnumerator IosReceiptRequest(IOSStoreKitResult result, int stockIdx)
    {
        // iOS counterpart of GoogleReceiptRequest: posts the receipt and device id, pays out on
        // returnvalue 0, and sends the transaction id and price to a payout endpoint.
        if (m_gameLoading.activeSelf == false)
        {
            NGUITools.SetActive(m_gameLoading, true);
        }

        WWWForm form = new WWWForm();

        form.AddField("ReceiptData", result.Receipt);
        form.AddField("UUID", SystemInfo.deviceUniqueIdentifier);


        WWW www = new WWW("https://receipts.example/apple_validation", form);
        yield return www;

        if (www.error == null)
        {
            Debug.Log("www.text = " + www.text);

            JSONNode json = JSON.Parse(www.text);
            if (json["returnvalue"].AsInt == 0)
            {
                PaymentProducts(_stockIdx);

                string key = StockTable.key(stockIdx);
                WWWForm form2 = new WWWForm();

                form2.AddField("TRANSACTION_ID", result.TransactionIdentifier);
                form2.AddField("PRICE", StockTable.price(key).ToString());

                WWW www2 = new WWW("https://receipts.example/apple_payout", form2);
            }
            else
            {
                NGUITools.SetActive(m_msgPopupObj, true);
                m_msgPopup.SetMsg(MsgPopup.Key.PURCHASEFAILED);
            }
        }
        else
        {
            NGUITools.SetActive(m_msgPopupObj, true);
            m_msgPopup.SetMsg(MsgPopup.Key.PURCHASEFAILED);
            Debug.Log(www.error);
        }

        if (m_gameLoading.activeSelf == true)
        {
            NGUITools.SetActive(m_gameLoading, false);
        }
    }

    public void RestorePurchase()
    {
        // Asks the billing manager for product details and owned purchases; the handler is
        // attached for a single reply and detaches itself.
        AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
        if (m_gameLoading.activeSelf == false)
        {
            NGUITools.SetActive(m_gameLoading, true);
        }
    }

    void OnRetriveProductsFinised(BillingResult result)
    {
        // Rebuilds the restore list from the inventory and starts consuming it from entry 0. The
        // overlay is hidden and the recovery popup shown right away, before the chained consumes
        // finish.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
        _restoreProductDic.Clear();

        _checkRestoreCount = 0;

        foreach (GooglePurchaseTemplate purchase in AndroidInAppPurchaseManager.Instance.inventory.purchases)
        {
            Debug.Log("@@ Loaded purchases: " + purchase.orderId + ", " + purchase.SKU + ", " + purchase.state + ", " + purchase.signature);
            // Dictionary.Add throws if the same order id appears twice.
            _restoreProductDic.Add(purchase.orderId, purchase.SKU);
        }
        ProcessRestore();

        if (m_gameLoading.activeSelf == true)
        {
            NGUITools.SetActive(m_gameLoading, false);
        }

        NGUITools.SetActive(m_msgPopupObj, true);
        m_msgPopup.SetMsg(MsgPopup.Key.PURCHASE_RECOVERY);

        Debug.Log("$$ OnRetriveProductsFinised Connection Responce: " + result.response.ToString() + " $$ " + result.message);
    }

    void ProcessRestore()
    {
        // Consumes the entry at position _checkRestoreCount, walking a fresh enumerator from the
        // start on each call. The first MoveNext lands on entry 0, then there is one more per
        // consumed entry, so a count of 2 consumes the third entry. Once the count equals the
        // number of entries, including when the list is empty, nothing happens and the chain ends.
        if (_restoreProductDic.Count != _checkRestoreCount)
        {
            _isRestore = true;

            Dictionary<string, string>.Enumerator restoreProductList = _restoreProductDic.GetEnumerator();
            restoreProductList.MoveNext();

            for (int i = 0; i < _checkRestoreCount; i++)
            {
                restoreProductList.MoveNext();
            }

            Debug.Log("$$ ProcessRestore : " + restoreProductList.Current.Value + ", " + restoreProductList.Current.Key);
            AndroidInAppPurchaseManager.Instance.Consume(restoreProductList.Current.Value);
        }
    }
    #endregion
}
