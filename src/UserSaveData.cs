/*
 * Holds one player's saved progress as fields: currencies, upgrade levels, crew, prisoners,
 * heroes, pets, potions, purchases and lifetime records. Small string-keyed Hashtables hold the
 * per-item data, and each has a get/set helper pair. Start seeds a new game or finishes a pending
 * rebirth before bLoad turns true. GetDataJson and SetDataJson turn the whole state into an
 * encrypted Base64 string and back. After a successful SetDataJson or a Rebirth, _bDontSave blocks
 * every later SaveData call on that instance, so those two calls end what the component can
 * persist.
 */
using UnityEngine;
using System.Collections;
using simple;
using SimpleJSON;
using easy;
using System;
using System.Text;
using JSON = easy.JSON;

public class UserSaveData : SerializedMonoBehaviour
{
#region Variables
	/// <summary>
	/// These initial values are what a brand-new player starts with; DataReset puts back some of
	/// them and leaves the rest untouched.
	/// </summary>
	[LocalSerialized]
	private bool	_rebirth = false;
	[LocalSerialized]
	private bool	_prologue = false;
	[LocalSerialized]
	private int 	_tutoSetp = 0;
	[LocalSerialized]
	private bool	_reviewOk = false;
	[LocalSerialized]
	private long	_gold = 0;
	[LocalSerialized]
	private int		_diamond = 0;
	[LocalSerialized]
	private int		_blackPearl = 0;
	[LocalSerialized]
	private int		_ticket = 0;
	[LocalSerialized]
	private bool 	_firstTime = true;
	[LocalSerialized]
	private int		_shipLevel = 1;
	[LocalSerialized]
	private int		_useShipLevel = 1;
	[LocalSerialized]
	private int		_targetPort = 2;
	[LocalSerialized]
	private long	_distance = 0;
	[LocalSerialized]
	private Hashtable _portVisitData = new Hashtable();
	[LocalSerialized]
	private int		_fisheryLevel = 1;
	[LocalSerialized]
	private int		_storageLevel = 1;
	[LocalSerialized]
	private int		_fishnetLevel = 1;
	[LocalSerialized]
	private int		_baitLevel = 1;
	
	/// <summary>
	/// Keys have the form "{abilityIdx}_level"; a missing key reads as level 0.
	/// </summary>
	[LocalSerialized]
	private Hashtable _captainData = new Hashtable();
	
	[LocalSerialized]
	private	int		_sailorCount = 0;
	/// <summary>
	/// Keys have the form "{sailorIdx}_level"; GetGoldIncrease reads indices 1 through
	/// _sailorCount, so the count and these entries must stay in step.
	/// </summary>
	[LocalSerialized]
	private Hashtable _sailorData = new Hashtable();
	[LocalSerialized]
	private Hashtable _fishData = new Hashtable();
	[LocalSerialized]
	private Hashtable _materialsData = new Hashtable();
	[LocalSerialized]
	private int		_prisonLevel = 3;
	/// <summary>
	/// Holds two key shapes side by side: "{slot}" maps to a monster index and "{slot}_productTime"
	/// maps to seconds.
	/// </summary>
	[LocalSerialized]
	private Hashtable _prisonData = new Hashtable();
	[LocalSerialized]
	private Hashtable _heroData = new Hashtable();
	/// <summary>
	/// Holds three key shapes: "{pet}" maps to a bool, "{pet}_level" to an int and
	/// "{pet}_productTime" to an int.
	/// </summary>
	[LocalSerialized]
	private Hashtable _petData = new Hashtable();
	/// <summary>
	/// Holds "{potion}_count" and "{potion}_time" entries, both ints.
	/// </summary>
	[LocalSerialized]
	private Hashtable _potionData = new Hashtable();
	[LocalSerialized]
	private Hashtable _purchasedData = new Hashtable();
	
	[LocalSerialized]
	private int		_purchasedMoney = 0;
	
	[LocalSerialized]
	private long	_userPlayTime = 0;
	[LocalSerialized]
	private long	_userLastTime = 0;
	
	[LocalSerialized]
	private long	_adsPotionTime = -1;
	[LocalSerialized]
	private long	_adsHeroTime = -1;
	[LocalSerialized]
	private long	_dailyRewardTime = -1;
	[LocalSerialized]
	private int		_dailyRewardCount = 0;
	[LocalSerialized]
	private long	_packageSaleTime = (60*60*24-1);
	
	[LocalSerialized]
	private int			_questFishIdx = 0;
	[LocalSerialized]
	private int			_questFishQty = 0;
	
	[LocalSerialized]
	private int			_goldFishWeight = 0;
	
	[LocalSerialized]
	private long	_record_fishCount = 0;
	[LocalSerialized]
	private int		_feat_fishCountLevel = 0;
	[LocalSerialized]
	private int		_record_monsterCount = 0;
	[LocalSerialized]
	private int		_feat_monsterCountLevel = 0;
	[LocalSerialized]
	private long	_record_distance = 0;
	[LocalSerialized]
	private int		_feat_distanceLevel = 0;
	[LocalSerialized]
	private int		_record_rebirthCount = 0;
	[LocalSerialized]
	private int		_feat_rebirthLevel = 0;
	
	[LocalSerialized]
	private int		_record_goldfishCount = 0;
	[LocalSerialized]
	private int		_feat_goldfishLevel = 0;
	[LocalSerialized]
	private int		_record_dolphinCount = 0;
	[LocalSerialized]
	private int		_feat_dolphinLevel = 0;
	[LocalSerialized]
	private int		_record_gamblingCount = 0;
	[LocalSerialized]
	private int		_feat_gamblingLevel = 0;
	[LocalSerialized]
	private int 	_record_port = 0;
	
	/// <summary>
	/// Turns true only at the end of Start, after any first-run seeding or rebirth reset has
	/// finished and been saved.
	/// </summary>
	public bool		bLoad = false;
	/// <summary>
	/// Carries no LocalSerialized attribute, so every new component instance starts with it false
	/// even after an earlier instance set it.
	/// </summary>
	private bool	_bDontSave = false;

	/// <summary>
	/// GetDataJson encrypts with this key and SetDataJson decrypts with it, so both directions must
	/// use the same value.
	/// </summary>
	private string	_encryptKey = "REPLACE_WITH_32_CHAR_SECRET_KEY_";
#endregion

#region Properties
	public bool prologue {
		get {
			return _prologue;
		}
		set {
			_prologue = value;
		}
	}
	
	public int tutoSetp {
		get {
			return _tutoSetp;
		}
		set {
			_tutoSetp = value;
		}
	}
	
	public bool reviewOk {
		get {
			return _reviewOk;
		}
		set {
			_reviewOk = value;
		}
	}
	
    public long gold {
		get {
			return _gold;
		}
		set {
			_gold = value;
		}
	}

	public int diamond {
		get {
			return _diamond;
		}
		set {
			_diamond = value;
		}

	}

	public int blackPearl {
		get {
			return _blackPearl;
		}
		set {
			_blackPearl = value;
		}
	}

	public int ticket {
		get {
			return _ticket;
		}
		set {
			_ticket = value;
		}
	}
	
	public int shipLevel {
		get {
			return _shipLevel;
		}
		set {
			_shipLevel = value;
		}
	}

	public int useShipLevel {
		get {
			return _useShipLevel;
		}
		set {
			_useShipLevel = value;
		}
	}

	public int targetPort {
		get {
			return _targetPort;
		}
		set {
			_targetPort = value;
		}
	}

	public long distance {
		get {
			return _distance;
		}
		set {
			_distance = value;
		}
	}

	public int fisheryLevel {
		get {
			return _fisheryLevel;
		}
		set {
			_fisheryLevel = value;
		}
	}

	public int storageLevel {
		get {
			return _storageLevel;
		}
		set {
			_storageLevel = value;
		}
	}

	public int fishnetLevel {
		get {
			return _fishnetLevel;
		}
		set {
			_fishnetLevel = value;
		}
	}
	
	public int baitLevel {
		get {
			return _baitLevel;
		}
		set {
			_baitLevel = value;
		}
	}

	/// <summary>
	/// Adds up the same five levels that form the base of GetGoldIncrease; with every level at 1 it
	/// returns 5.
	/// </summary>
	public int totalLevel {
		get {
			return _shipLevel + _fisheryLevel + storageLevel + _fishnetLevel + _baitLevel;
		}
	}

	public int sailorCount {
		get {
			return _sailorCount;
		}
		set {
			_sailorCount = value;
		}
	}

	public int prisonLevel {
		get {
			return _prisonLevel;
		}
		set {
			_prisonLevel = value;
		}
	}

	public int purchasedMoney {
		get {
			return _purchasedMoney;
		}
		set {
			_purchasedMoney = value;
		}
	}
	
	public long userPlayTime {
		get {
			return _userPlayTime;
		}
		set {
			_userPlayTime = value;
		}
	}
	
	public long userLastTime {
		get {
			return _userLastTime;
		}
		set {
			_userLastTime = value;
		}
	}
	
	public long adsPotionTime {
		get {
			return _adsPotionTime;
		}
		set {
			_adsPotionTime = value;
		}
	}
	
	public long adsHeroTime {
		get {
			return _adsHeroTime;
		}
		set {
			_adsHeroTime = value;
		}
	}
	
	public long dailyRewardTime {
		get {
			return _dailyRewardTime;
		}
		set {
			_dailyRewardTime = value;
		}
	}
	
	public int dailyRewardCount {
		get {
			return _dailyRewardCount;
		}
		set {
			_dailyRewardCount = value;
		}
	}
	
	public long packageSaleTime {
		get {
			return _packageSaleTime;
		}
		set {
			_packageSaleTime = value;
		}
	}
	
	public int questFishIdx {
		get {
			return _questFishIdx;
		}
		set {
			_questFishIdx = value;
		}
	}

	public int questFishQty {
		get {
			return _questFishQty;
		}
		set {
			_questFishQty = value;
		}
	}

	public int goldFishWeight {
		get {
			return _goldFishWeight;
		}
		set {
			_goldFishWeight = value;
		}
	}

	/// <summary>
	/// The record counters have getters only; within this class they change through the AddRecord
	/// methods and SetDataJson.
	/// </summary>
	public long record_fishCount {
		get {
			return _record_fishCount;
		}
	}
	public int feat_fishCountLevel {
		get {
			return _feat_fishCountLevel;
		}
		set {
			_feat_fishCountLevel = value;
		}
	}
	
	public int record_monsterCount {
		get {
			return _record_monsterCount;
		}
	}
	public int feat_monsterCountLevel {
		get {
			return _feat_monsterCountLevel;
		}
		set {
			_feat_monsterCountLevel = value;
		}
	}
	
	public long record_distance {
		get {
			return _record_distance;
		}
	}
	public int feat_distanceLevel {
		get {
			return _feat_distanceLevel;
		}
		set {
			_feat_distanceLevel = value;
		}
	}
	
	public int record_rebirthCount {
		get {
			return _record_rebirthCount;
		}
	}
	public int feat_rebirthLevel {
		get {
			return _feat_rebirthLevel;
		}
		set {
			_feat_rebirthLevel = value;
		}
	}
	
	public int record_goldfishCount {
		get {
			return _record_goldfishCount;
		}
	}
	public int feat_goldfishLevel {
		get {
			return _feat_goldfishLevel;
		}
		set {
			_feat_goldfishLevel = value;
		}
	}

	public int record_dolphinCount {
		get {
			return _record_dolphinCount;
		}
	}
	public int feat_dolphinLevel {
		get {
			return _feat_dolphinLevel;
		}
		set {
			_feat_dolphinLevel = value;
		}
	}

	public int record_gamblingCount {
		get {
			return _record_gamblingCount;
		}
	}
	public int feat_gamblingLevel {
		get {
			return _feat_gamblingLevel;
		}
		set {
			_feat_gamblingLevel = value;
		}
	}
	
	/// <summary>
	/// Unlike the other record values, this one has a public setter and no AddRecord method.
	/// </summary>
	public int record_port {
		get {
			return _record_port;
		}
		set {
			_record_port = value;
		}
	}
#endregion
	
#region Methods
	/// <summary>
	/// Checks first-run before rebirth, so a fresh save seeds its starting fish before any reset
	/// could run; bLoad is raised only after both steps.
	/// </summary>
	void Start()
	{
		Debug.Log("UserSaveData::Start()");
		if(_firstTime)	FirstStart();
		if(_rebirth)	RebirthStart();

		bLoad = true;
	}
	
	/// <summary>
	/// Seeds 10 each of fish 1 to 4 and 3 of material 1, then clears _firstTime before saving so
	/// the seeding happens only once.
	/// </summary>
	void FirstStart()
	{
		Debug.Log("FirstStart()");
		SetFishCount(1, 10);
		SetFishCount(2, 10);
		SetFishCount(3, 10);
		SetFishCount(4, 10);
		SetMaterialsCount(1, 3);
		_firstTime = false;

		SaveData();
	}
	
	/// <summary>
	/// Clears the flag before DataReset and SaveData, so the saved state no longer asks for a
	/// rebirth. DataReset also empties _fishData, and this method does not seed the starting fish
	/// again.
	/// </summary>
	void RebirthStart()
	{
		Debug.Log("RebirthStart()");
		_rebirth = false;
		DataReset();

		SaveData();
	}
	
	/// <summary>
	/// Does nothing once _bDontSave is set; otherwise hands the whole component to
	/// IORoot.saveComponent.
	/// </summary>
	public void SaveData()
	{
		if(_bDontSave)
			return;
		
		Debug.Log("Save Data()");
		IORoot.saveComponent(this);
	}
	
	/// <summary>
	/// Builds {"user_data": {...}} from the fields, serializes it, encrypts the text with
	/// _encryptKey and returns the result as Base64.
	/// </summary>
	public string GetDataJson()
	{
		JSONClass json = new JSONClass();
		JSONClass jsondata = new JSONClass();
		json.Add("user_data", jsondata);

		jsondata.Add("_firstTime", new JSONData(_firstTime));
		jsondata.Add("_rebirth", new JSONData(_rebirth));
		jsondata.Add("_prologue", new JSONData(_prologue));
		jsondata.Add("_tutoSetp", new JSONData(_tutoSetp));
		jsondata.Add("_reviewOk", new JSONData(_reviewOk));
		// Long fields are written as decimal text, and SetDataJson reads them back with
		// Convert.ToInt64.
		jsondata.Add("_gold", new JSONData( _gold.ToString() ));
		jsondata.Add("_diamond", new JSONData(_diamond));
		jsondata.Add("_blackPearl", new JSONData(_blackPearl));
		jsondata.Add("_ticket", new JSONData(_ticket));

		jsondata.Add("_shipLevel", new JSONData(_shipLevel));
		jsondata.Add("_useShipLevel", new JSONData(_useShipLevel));
		jsondata.Add("_targetPort", new JSONData(_targetPort));
		jsondata.Add("_distance", new JSONData(_distance.ToString()));
		// Each Hashtable is encoded to its own JSON string and stored as a string value inside
		// user_data, so the tables are JSON-in-JSON.
		jsondata.Add("_portVisitData", new JSONData(JSON.JsonEncode(_portVisitData)));
		
		jsondata.Add("_fisheryLevel", new JSONData(_fisheryLevel));
		jsondata.Add("_storageLevel", new JSONData(_storageLevel));
		jsondata.Add("_fishnetLevel", new JSONData(_fishnetLevel));
		jsondata.Add("_baitLevel", new JSONData(_baitLevel));
		
		jsondata.Add("_captainData", new JSONData(JSON.JsonEncode(_captainData)));
		
		jsondata.Add("_sailorCount", new JSONData(_sailorCount));
		jsondata.Add("_sailorData", new JSONData(JSON.JsonEncode(_sailorData)));
		
		jsondata.Add("_fishData", new JSONData(JSON.JsonEncode(_fishData)));
		jsondata.Add("_materialsData", new JSONData(JSON.JsonEncode(_materialsData)));

		jsondata.Add("_prisonLevel", new JSONData(_prisonLevel));
		jsondata.Add("_prisonData", new JSONData(JSON.JsonEncode(_prisonData)));

		jsondata.Add("_heroData", new JSONData(JSON.JsonEncode(_heroData)));
		jsondata.Add("_petData", new JSONData(JSON.JsonEncode(_petData)));
		jsondata.Add("_potionData", new JSONData(JSON.JsonEncode(_potionData)));
		jsondata.Add("_purchasedData", new JSONData(JSON.JsonEncode(_purchasedData)));
		
		jsondata.Add("_purchasedMoney", new JSONData(_purchasedMoney));
		
		jsondata.Add("_userPlayTime", new JSONData(_userPlayTime.ToString()));
		jsondata.Add("_userLastTime", new JSONData(_userLastTime.ToString()));
		
		jsondata.Add("_adsPotionTime", new JSONData(_adsPotionTime.ToString()));
		jsondata.Add("_adsHeroTime", new JSONData(_adsHeroTime.ToString()));

		jsondata.Add("_questFishIdx", new JSONData(_questFishIdx));
		jsondata.Add("_questFishQty", new JSONData(_questFishQty));
		jsondata.Add("_goldFishWeight", new JSONData(_goldFishWeight));
		
		jsondata.Add("_record_fishCount", new JSONData(_record_fishCount.ToString()));
		jsondata.Add("_feat_fishCountLevel", new JSONData(_feat_fishCountLevel));

		jsondata.Add("_record_monsterCount", new JSONData(_record_monsterCount));
		jsondata.Add("_feat_monsterCountLevel", new JSONData(_feat_monsterCountLevel));

		jsondata.Add("_record_distance", new JSONData(_record_distance.ToString()));
		jsondata.Add("_feat_distanceLevel", new JSONData(_feat_distanceLevel));
		
		jsondata.Add("_record_rebirthCount", new JSONData(_record_rebirthCount));
		jsondata.Add("_feat_rebirthLevel", new JSONData(_feat_rebirthLevel));
		
		jsondata.Add("_record_goldfishCount", new JSONData(_record_goldfishCount));
		jsondata.Add("_feat_goldfishLevel", new JSONData(_feat_goldfishLevel));

		jsondata.Add("_record_dolphinCount", new JSONData(_record_dolphinCount));
		jsondata.Add("_feat_dolphinLevel", new JSONData(_feat_dolphinLevel));
		
		jsondata.Add("_record_gamblingCount", new JSONData(_record_gamblingCount));
		jsondata.Add("_feat_gamblingLevel", new JSONData(_feat_gamblingLevel));
		
		jsondata.Add("_record_port", new JSONData(_record_port));

		Debug.Log("json = " + json.ToString());
		
		// Encryption runs on the JSON text, and Base64 makes the encrypted bytes printable;
		// SetDataJson undoes these steps in reverse order.
		return System.Convert.ToBase64String( easy.Crypto.encrypt(json.ToString(), _encryptKey) );
	}
	
	/// <summary>
	/// Restores every field that GetDataJson writes from one exported string. Returns false and
	/// changes nothing for an empty string; a null argument throws, because CompareTo is called on
	/// it.
	/// </summary>
	public bool SetDataJson(string jsonstr)
	{
		if(0 != jsonstr.CompareTo( string.Empty ))
		{
			// Reverses GetDataJson: Base64 decode, decrypt with the same key, then parse the JSON
			// text.
			JSONNode json = SimpleJSON.JSON.Parse( easy.Crypto.decrypt( System.Convert.FromBase64String(jsonstr), _encryptKey) );
			Debug.Log("json = " + json.ToString());
			JSONNode jsondata = json["user_data"];

			_firstTime = 		jsondata["_firstTime"].AsBool;
			_rebirth = 			jsondata["_rebirth"].AsBool;
			_prologue = 		jsondata["_prologue"].AsBool;
			_tutoSetp = 		jsondata["_tutoSetp"].AsInt;
			_reviewOk = 		jsondata["_reviewOk"].AsBool;
			_gold = 			System.Convert.ToInt64( jsondata["_gold"].Value );
			_diamond = 			jsondata["_diamond"].AsInt;
			_blackPearl = 		jsondata["_blackPearl"].AsInt;
			_ticket = 			jsondata["_ticket"].AsInt;

			_shipLevel = 	  	jsondata["_shipLevel"].AsInt;
			_useShipLevel = 	jsondata["_useShipLevel"].AsInt;
			_targetPort = 		jsondata["_targetPort"].AsInt;
			_distance = 	  	System.Convert.ToInt64( jsondata["_distance"].Value );
			// Each table is decoded from its nested JSON string and cast to Hashtable, so a value
			// that does not decode to an object makes this cast throw.
			_portVisitData = 	(Hashtable) JSON.JsonDecode(jsondata["_portVisitData"].Value);

			_fisheryLevel = 	jsondata["_fisheryLevel"].AsInt;
			_storageLevel = 	jsondata["_storageLevel"].AsInt;
			_fishnetLevel = 	jsondata["_fishnetLevel"].AsInt;
			_baitLevel = 		jsondata["_baitLevel"].AsInt;

			_captainData = 		(Hashtable) JSON.JsonDecode(jsondata["_captainData"].Value);

			_sailorCount =		jsondata["_sailorCount"].AsInt;
			_sailorData = 		(Hashtable) JSON.JsonDecode(jsondata["_sailorData"].Value);

			_fishData = 		(Hashtable) JSON.JsonDecode(jsondata["_fishData"].Value);
			_materialsData = 	(Hashtable) JSON.JsonDecode(jsondata["_materialsData"].Value);
			
			_prisonLevel = 		jsondata["_prisonLevel"].AsInt;
			_prisonData = 		(Hashtable) JSON.JsonDecode(jsondata["_prisonData"].Value);
			
			_heroData = 		(Hashtable) JSON.JsonDecode(jsondata["_heroData"].Value);
			_petData = 			(Hashtable) JSON.JsonDecode(jsondata["_petData"].Value);
			_potionData = 		(Hashtable) JSON.JsonDecode(jsondata["_potionData"].Value);
			_purchasedData = 	(Hashtable) JSON.JsonDecode(jsondata["_purchasedData"].Value);
			
			_purchasedMoney = 	jsondata["_purchasedMoney"].AsInt;
			
			_userPlayTime = 	System.Convert.ToInt64( jsondata["_userPlayTime"].Value );
			_userLastTime  = 	System.Convert.ToInt64( jsondata["_userLastTime"].Value );
			
			_adsPotionTime = 	System.Convert.ToInt64( jsondata["_adsPotionTime"].Value );
			_adsHeroTime = 	System.Convert.ToInt64( jsondata["_adsHeroTime"].Value );

			_questFishIdx = 	jsondata["_questFishIdx"].AsInt;
			_questFishQty = 	jsondata["_questFishQty"].AsInt;
			_goldFishWeight = 	jsondata["_goldFishWeight"].AsInt;
			
			// Written as the full long text, so read back as a long.
			_record_fishCount = 	System.Convert.ToInt64( jsondata["_record_fishCount"].Value );
			_feat_fishCountLevel =  jsondata["_feat_fishCountLevel"].AsInt;
			
			_record_monsterCount = 		jsondata["_record_monsterCount"].AsInt;
			_feat_monsterCountLevel = 	jsondata["_feat_monsterCountLevel"].AsInt;

			_record_distance = 			System.Convert.ToInt64( jsondata["_record_distance"].Value );
			_feat_distanceLevel = 		jsondata["_feat_distanceLevel"].AsInt;

			_record_rebirthCount = 		jsondata["_record_rebirthCount"].AsInt;
			_feat_rebirthLevel = 		jsondata["_feat_rebirthLevel"].AsInt;

			_record_goldfishCount = 	jsondata["_record_goldfishCount"].AsInt;
			_feat_goldfishLevel = 		jsondata["_feat_goldfishLevel"].AsInt;

			_record_dolphinCount = 		jsondata["_record_dolphinCount"].AsInt;
			_feat_dolphinLevel = 		jsondata["_feat_dolphinLevel"].AsInt;

			_record_gamblingCount = 	jsondata["_record_gamblingCount"].AsInt;
			_feat_gamblingLevel = 		jsondata["_feat_gamblingLevel"].AsInt;
			
			_record_port =				jsondata["_record_port"].AsInt;
			
			// Saves the imported state once, then sets _bDontSave so no later SaveData on this
			// instance can overwrite it.
			SaveData();
			_bDontSave = true;
			return true;
		}
		
		return false;
	}
	
#region Ship Methods
	/// <summary>
	/// Sums the five upgrade levels and then the level of each sailor from 1 to _sailorCount.
	/// Example: all five levels at 1 plus sailors at levels 3 and 2 gives 5 + 3 + 2 = 10. Sailors
	/// with no entry add 0.
	/// </summary>
	public int GetGoldIncrease()
	{
		int goldIncrease = _shipLevel + _fisheryLevel + storageLevel + _fishnetLevel + _baitLevel;
		
		for(int i=1; i<=_sailorCount; i++)
		{
			goldIncrease += GetSailorLevel(i);
		}
		
		return goldIncrease;
	}
	
	/// <summary>
	/// Builds the key "{sailorIdx}_level", so sailor 3 is stored under "3_level"; a missing sailor
	/// reads as 0.
	/// </summary>
	public int GetSailorLevel(int sailorIdx)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_level", sailorIdx);
		
		if(_sailorData.ContainsKey(key.ToString()))
		{
			return (int) _sailorData[key.ToString()];
		}
		return 0;
	}

	/// <summary>
	/// Hashtable.Add throws on an existing key, so the key is checked first and an existing entry
	/// is overwritten through the indexer.
	/// </summary>
	public void SetSailorLevel(int sailorIdx, int level)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_level", sailorIdx);
		
		if(false == _sailorData.ContainsKey(key.ToString()))
		{
			_sailorData.Add( key.ToString(), level );
		}
		else
		{
			_sailorData[key.ToString()] = level;
		}
	}
	
	/// <summary>
	/// Removes the entry only when it exists; after this GetSailorLevel returns 0 for that index.
	/// </summary>
	public void DelSailorLevel(int sailorIdx)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_level", sailorIdx);
		
		if(_sailorData.ContainsKey(key.ToString()))
		{
			_sailorData.Remove(key.ToString());
		}
	}
#endregion

#region Captain Methods
	/// <summary>
	/// Shares the "{idx}_level" key scheme with sailors but works on _captainData.
	/// </summary>
	public int GetCaptainLevel(int abilityIdx)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_level", abilityIdx);
		
		if(_captainData.ContainsKey(key.ToString()))
		{
			return (int) _captainData[key.ToString()];
		}
		return 0;
	}

	public void SetCaptainLevel(int abilityIdx, int level)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_level", abilityIdx);
		
		if(false == _captainData.ContainsKey(key.ToString()))
		{
			_captainData.Add( key.ToString(), level );
		}
		else
		{
			_captainData[key.ToString()] = level;
		}
	}
#endregion

#region Fishery Methods
	/// <summary>
	/// Fish are keyed by the index as plain text, so fish 4 is "4"; an unknown fish counts as 0.
	/// </summary>
	public int GetFishCount(int fishIdx)
	{
		if(_fishData.ContainsKey(fishIdx.ToString()))
		{
			return (int) _fishData[fishIdx.ToString()];
		}
		return 0;
	}

	/// <summary>
	/// Creates the entry on first use and overwrites it afterwards; the count is stored exactly as
	/// given.
	/// </summary>
	public void SetFishCount(int fishIdx, int count)
	{
		if(false == _fishData.ContainsKey(fishIdx.ToString()))
		{
			_fishData.Add( fishIdx.ToString(), count );
		}
		else
		{
			_fishData[fishIdx.ToString()] = count;
		}
	}
	
	/// <summary>
	/// Materials use the same plain-index keys in their own table; an unknown material counts as 0.
	/// </summary>
	public int GetMaterialsCount(int matIdx)
	{
		if(_materialsData.ContainsKey(matIdx.ToString()))
		{
			return (int) _materialsData[matIdx.ToString()];
		}
		return 0;
	}

	public void SetMaterialsCount(int matIdx, int count)
	{
		if(false == _materialsData.ContainsKey(matIdx.ToString()))
		{
			_materialsData.Add( matIdx.ToString(), count );
		}
		else
		{
			_materialsData[matIdx.ToString()] = count;
		}
	}
#endregion

#region Port Methods
	/// <summary>
	/// An unvisited port reads as 0.
	/// </summary>
	public int GetPortData(int portIdx)
	{
		if(_portVisitData.ContainsKey(portIdx.ToString()))
		{
			return (int) _portVisitData[portIdx.ToString()];
		}
		return 0;
	}

	public void SetPortData(int portIdx, int data)
	{
		if(false == _portVisitData.ContainsKey(portIdx.ToString()))
		{
			_portVisitData.Add( portIdx.ToString(), data );
		}
		else
		{
			_portVisitData[portIdx.ToString()] = data;
		}
	}
#endregion

#region Prison Methods
	/// <summary>
	/// A slot with no entry reads as 0, and AddPrisonData treats 0 as an empty slot.
	/// </summary>
	public int GetPrisonData(int prisonIdx)
	{
		if(_prisonData.ContainsKey(prisonIdx.ToString()))
		{
			return (int) _prisonData[prisonIdx.ToString()];
		}
		return 0;
	}

	/// <summary>
	/// Passing -1 removes the slot's entry, so GetPrisonData then returns 0 for it; any other value
	/// is stored.
	/// </summary>
	public void SetPrisonData(int prisonIdx, int monsterIdx)
	{
		if(-1 == monsterIdx)
		{
			if(_prisonData.ContainsKey(prisonIdx.ToString()))
			{
				_prisonData.Remove(prisonIdx.ToString());
			}
		}
		else if(false == _prisonData.ContainsKey(prisonIdx.ToString()))
		{
			_prisonData.Add( prisonIdx.ToString(), monsterIdx );
		}
		else
		{
			_prisonData[prisonIdx.ToString()] = monsterIdx;
		}
	}

	/// <summary>
	/// Scans slots 1 to _prisonLevel and fills the first one whose value reads 0, returning its
	/// number; returns 0 when every slot is taken. Example: with _prisonLevel 3 and slots 1 and 2
	/// occupied, the monster goes into slot 3 and 3 is returned.
	/// </summary>
	public int AddPrisonData(int monsterIdx)
	{
		for(int i=1; i<=_prisonLevel; i++)
		{
			if(GetPrisonData(i) == 0)
			{
				SetPrisonData(i, monsterIdx);
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Reads "{slot}_productTime" from the prison table and returns 999 when the key is absent.
	/// </summary>
	public int GetPrisonMonsterData(int prisonIdx)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_productTime", prisonIdx);

		if(_prisonData.ContainsKey(key.ToString()))
		{
			return (int) _prisonData[key.ToString()];
		}
		return 999;
	}

	/// <summary>
	/// Storing 999 removes the key instead, so an absent key and the value 999 read back the same
	/// way.
	/// </summary>
	public void SetPrisonMonsterData(int prisonIdx, int sec)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_productTime", prisonIdx);
		if(999 == sec)
		{
			if(_prisonData.ContainsKey(key.ToString()))
			{
				_prisonData.Remove(key.ToString());
			}
		}
		else if(false == _prisonData.ContainsKey(key.ToString()))
		{
			_prisonData.Add( key.ToString(), sec );
		}
		else
		{
			_prisonData[key.ToString()] = sec;
		}
	}
#endregion
	
#region Hero Methods
	/// <summary>
	/// A hero with no entry reads as false.
	/// </summary>
	public bool GetHeroData(int heroIdx)
	{
		if(_heroData.ContainsKey(heroIdx.ToString()))
		{
			return (bool) _heroData[heroIdx.ToString()];
		}
		return false;
	}

	public void SetHeroData(int heroIdx, bool live)
	{
		if(false == _heroData.ContainsKey(heroIdx.ToString()))
		{
			_heroData.Add( heroIdx.ToString(), live );
		}
		else
		{
			_heroData[heroIdx.ToString()] = live;
		}
	}
	
	/// <summary>
	/// Counts the true entries for heroes 1 to 5 only; entries at other indices are not counted.
	/// </summary>
	public int GetHeroCount()
	{
		int heroCount = 0;
		
		for(int i=1; i<6; i++)
		{
			if(GetHeroData(i))
			{
				heroCount++;
			}			
		}
		return heroCount;
	}
#endregion

#region Pet Methods
	/// <summary>
	/// A pet with no entry reads as false. The same table also holds the pet's "_level" and
	/// "_productTime" keys.
	/// </summary>
	public bool GetPetData(int petIdx)
	{
		if(_petData.ContainsKey(petIdx.ToString()))
		{
			return (bool) _petData[petIdx.ToString()];
		}
		return false;
	}

	public void SetPetData(int petIdx, bool live)
	{
		if(false == _petData.ContainsKey(petIdx.ToString()))
		{
			_petData.Add( petIdx.ToString(), live );
		}
		else
		{
			_petData[petIdx.ToString()] = live;
		}
	}
	
	
	/// <summary>
	/// Reads the "{petIdx}_level" entry from _petData; a pet with no level entry reads as 0.
	/// </summary>
	public int GetPetLevel(int petIdx)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_level", petIdx);
		
		if(_petData.ContainsKey(key.ToString()))
		{
			return (int) _petData[key.ToString()];
		}
		return 0;
	}

	public void SetPetLevel(int petIdx, int level)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_level", petIdx);
		
		if(false == _petData.ContainsKey(key.ToString()))
		{
			_petData.Add( key.ToString(), level );
		}
		else
		{
			_petData[key.ToString()] = level;
		}
	}
	
	/// <summary>
	/// Returns 9999 when no time entry exists. SetPetTimeData stores every value, 9999 included,
	/// and never removes the key.
	/// </summary>
	public int GetPetTimeData(int petIdx)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_productTime", petIdx);
		
		if(_petData.ContainsKey(key.ToString()))
		{
			return (int) _petData[key.ToString()];
		}
		return 9999;
	}

	public void SetPetTimeData(int petIdx, int sec)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_productTime", petIdx);
		if(false == _petData.ContainsKey(key.ToString()))
		{
			_petData.Add( key.ToString(), sec );
		}
		else
		{
			_petData[key.ToString()] = sec;
		}
	}
	
	/// <summary>
	/// Counts the true entries for pets 1 to 4 only.
	/// </summary>
	public int GetPetCount()
	{
		int petCount = 0;
		
		for(int i=1; i<5; i++)
		{
			if(GetPetData(i))
			{
				petCount++;
			}			
		}
		return petCount;
	}
#endregion

#region Potion Data
	/// <summary>
	/// Reads "{potion}_count"; a potion with no entry has count 0.
	/// </summary>
	public int GetPotionData(int potion)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_count", potion);
		
		if(_potionData.ContainsKey(key.ToString()))
		{
			return (int) _potionData[key.ToString()];
		}
		return 0;
	}

	public void SetPotionData(int potion, int count)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_count", potion);
		
		if(false == _potionData.ContainsKey(key.ToString()))
		{
			_potionData.Add( key.ToString(), count );
		}
		else
		{
			_potionData[key.ToString()] = count;
		}
	}
	
	/// <summary>
	/// Reads "{potion}_time" from the same table as the count; it is 0 when absent.
	/// </summary>
	public int GetPotionTimeData(int potion)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_time", potion);
		
		if(_potionData.ContainsKey(key.ToString()))
		{
			return (int) _potionData[key.ToString()];
		}
		return 0;
	}

	public void SetPotionTimeData(int potion, int time)
	{
		StringBuilder key = new StringBuilder();
		key.AppendFormat("{0}_time", potion);
		
		if(false == _potionData.ContainsKey(key.ToString()))
		{
			_potionData.Add( key.ToString(), time );
		}
		else
		{
			_potionData[key.ToString()] = time;
		}
	}
#endregion

#region Purchased Methods
	/// <summary>
	/// A stock index that was never marked reads as false.
	/// </summary>
	public bool GetPurchasedData(int stockIdx)
	{
		if(_purchasedData.ContainsKey(stockIdx.ToString()))
		{
			return (bool) _purchasedData[stockIdx.ToString()];
		}
		return false;
	}

	/// <summary>
	/// Only ever stores true; there is no method here that clears a purchase.
	/// </summary>
	public void SetPurchasedData(int stockIdx)
	{
		if(false == _purchasedData.ContainsKey(stockIdx.ToString()))
		{
			_purchasedData.Add( stockIdx.ToString(), true );
		}
		else
		{
			_purchasedData[stockIdx.ToString()] = true;
		}
	}
#endregion
	
#region Save Data
	/// <summary>
	/// Adds the value to the running total unless the sum is not below long.MaxValue, in which case
	/// the total is set to long.MaxValue. Example: 120 plus 5 stores 125.
	/// </summary>
	public void AddRecordFishCount(int value)
	{
		if(_record_fishCount+value < long.MaxValue)
		{
			_record_fishCount += value;
		}
		else
		{
			_record_fishCount = long.MaxValue;
		}
	}

	/// <summary>
	/// Same pattern as AddRecordFishCount on an int counter, with int.MaxValue as the limit.
	/// </summary>
	public void AddRecordMonsterCount(int value)
	{
		if(_record_monsterCount+value < int.MaxValue)
		{
			_record_monsterCount += value;
		}
		else
		{
			_record_monsterCount = int.MaxValue;
		}
	}
	
	/// <summary>
	/// Rebirth calls this with the current _distance so the trip length is kept in the lifetime
	/// record.
	/// </summary>
	public void AddRecordDistance(long value)
	{
		if(_record_distance+value < long.MaxValue)
		{
			_record_distance += value;
		}
		else
		{
			_record_distance = long.MaxValue;
		}
	}

	public void AddRecordRebirthCount(int value)
	{
		if(_record_rebirthCount+value < int.MaxValue)
		{
			_record_rebirthCount += value;
		}
		else
		{
			_record_rebirthCount = int.MaxValue;
		}
	}
	
	public void AddRecordGoldfishCount(int value)
	{
		if(_record_goldfishCount+value < int.MaxValue)
		{
			_record_goldfishCount += value;
		}
		else
		{
			_record_goldfishCount = int.MaxValue;
		}
	}

	public void AddRecordDolphinCount(int value)
	{
		if(_record_dolphinCount+value < int.MaxValue)
		{
			_record_dolphinCount += value;
		}
		else
		{
			_record_dolphinCount = int.MaxValue;
		}
	}
	
	public void AddRecordGamblingCount(int value)
	{
		if(_record_gamblingCount+value < int.MaxValue)
		{
			_record_gamblingCount += value;
		}
		else
		{
			_record_gamblingCount = int.MaxValue;
		}
	}
	
	/// <summary>
	/// Order matters: the rebirth count and the current _distance go into the records before
	/// DataReset zeroes _distance. The state is then saved with _rebirth set, and _bDontSave stops
	/// any later save on this instance. On the next Start, a new instance sees _rebirth and runs
	/// RebirthStart.
	/// </summary>
	public void Rebirth()
	{
		AddRecordRebirthCount(1);
		AddRecordDistance(_distance);
		
		DataReset();
		Debug.Log("Rebirth");
		_rebirth = true;
		SaveData();
		_bDontSave = true;
	}
#endregion

	/// <summary>
	/// Resets gold, the ship and the upgrade levels, sailors, fish, materials, the prison and the
	/// quest fields to their starting values. It leaves diamonds, black pearls, tickets, captain,
	/// hero, pet, potion and purchase data, the timers and every record and feat value as they are.
	/// It does not save by itself; its callers save afterwards.
	/// </summary>
	public void DataReset()
	{
		_gold = 0;

		_shipLevel = 1;
		_useShipLevel = 1;
		_targetPort = 2;
		_distance = 0;

		_fisheryLevel = 1;
		_storageLevel = 1;
		_fishnetLevel = 1;
		_baitLevel = 1;

		_sailorCount = 0;
		_sailorData.Clear();
		
		_fishData.Clear();
		_materialsData.Clear();
		
		_prisonLevel = 3;
		_prisonData.Clear();

		_questFishIdx = 0;
		_questFishQty = 0;
		_goldFishWeight = 0;
	}
#endregion
}
