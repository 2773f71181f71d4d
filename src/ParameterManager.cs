/*
 * Keeps a character's mood, ranks, money, item boxes and work state in PlayerPrefs, and turns
 * elapsed time into mood changes and randomly chosen products. Every property reads PlayerPrefs on
 * get and writes and saves on set, so the private fields only hold the last value seen. Setting
 * isWorkFlag to true stores the work start time and mood, fills in SetWorkParam and starts the
 * CalculateReward coroutine, which adds one product every workEfficiency seconds until the box is
 * full. OnApplicationPause stops work and stores the sleep start on pause. On resume, ReCalculate
 * rebuilds the products the elapsed time and start mood allow and then recovers mood for the
 * remaining seconds; auto-work alternates recovery to 50 with production.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

public class ParameterManager : SingletonMonoBehaviour<ParameterManager> {

	#region const data
	/// <summary>
	/// PlayerPrefs keys; renaming any of them makes existing saved data read back as the
	/// PlayerPrefs default (0 or an empty string).
	/// </summary>
	private const string PARAMETER_MOOD = "Mood";
	private const string PARAMETER_RANK = "Rank";
	private const string PARAMETER_EFFICIENCY = "Efficiency";
	private const string PARAMETER_MONEY = "Money";
    private const string PARAMETER_WORK_TYPE = "CurrentWorkType";
    /// <summary>
    /// Base seconds per product; SetWorkParam scales it by cleaning rank and boost into
    /// workEfficiency.
    /// </summary>
    private const float PARAMETER_WORK_CALCULATESPAN = 18.0f;
	private const string PARAMETER_BOOST_STARTTIME = "BoostStartTime";

	//Rank
	private const string PARAMETER_MAXRANK_CLEANING = "CleaningMaxRank";
	private const string PARAMETER_MAXRANK_COOKING = "CookingMaxRank";
	private const string PARAMETER_MAXRANK_CLOTHING = "ClothingMaxRank";

	//Work
	private const string PARAMETER_WORK_STARTTIME = "WorkStartTime";
	private const string PARAMETER_WORK_RECALCULATEFLAG = "WorkReCalculateFlag";
	/// <summary>
	/// Mood at the moment work started, written by SetWorkStartTime; ReCalculate multiplies it by
	/// PARAMETER_EXPENSESPAN to bound how long offline work could last.
	/// </summary>
	private const string PARAMETER_WORK_STARTMOOD = "WorkStartMood";

	/// <summary>
	/// Moment of the last pause, stored as an invariant-culture string; read back to measure how
	/// long the app slept.
	/// </summary>
	private const string PARAMETER_SLEEP_STARTTIME = "SleepStartTime";
	private const string PARAMETER_RECORD_BOUGHTSTATUS = "RecordBoughtStatus";
	private const string PARAMETER_RECORD_INFOSTATUS = "RecordInfoStatus";
	private const string PARAMETER_ISWORKINGSLEEPFLAG = "IsWorkingSleepFlag";
	private const string PARAMETER_ISAUTOWORKINGFLAG = "IsAutoWorkingFlag";
	private const string PARAMETER_ISBIGWORKBOXFLAG = "IsBigWorkBoxFlag";
	private const string PARAMETER_ISWORK = "IsWork";
	private const string PARAMETER_PREVIOUSACTIVATIONNAME = "PreviousActivationTime";
	/// <summary>
	/// Number of products already in the box when the app paused in auto-work mode; ReCalculate
	/// adds it back because it rebuilds the list from index 0.
	/// </summary>
	private const string PARAMETER_AUTOWORK_ONSLEEPPRODUCTCOUNT = "OnSleepProductCountForAutoWork";

    #endregion

    #region field
    private int _mood;
	/// <summary>
	/// The getters overwrite these initial values from PlayerPrefs, so a missing key reads as 0,
	/// not 1.
	/// </summary>
	private int _rank = 1;
	private int _efficiency = 1;
	private int _money;

	private int _currentWorkType = 1;

	/// <summary>
	/// Last times CheckParameter changed mood, in the same time base as its argument.
	/// </summary>
	private float expenseTime;
	private float recoveryTime;
	private float expenseInsectTime;

	public bool isBackwardStartFlag;

	/// <summary>
	/// Each entry is a Dictionary with an "ItemId" key; entry i mirrors PlayerPrefs key
	/// PARAMETER_PRODUCTBOX[i].
	/// </summary>
	public List<object> productItems = new List<object>();
	/// <summary>
	/// Cap on productItems: 20 normally, replaced by the 50 of productBigWorkBoxMaxCount in
	/// SetWorkParam when the big box flag is set; PARAMETER_PRODUCTBOX has 50 keys, enough for
	/// either cap.
	/// </summary>
	private int productMaxCount = 20;
	private int productBigWorkBoxMaxCount = 50;

	private bool _isWorkingSleepFlag;
	public bool isRandomActionFlag;
	private System.DateTime dtWorkStartTime;

	private bool _isAutoWorkingFlag;
	private enum WarningBeforeWorkStatus {
		NoWarning = 0,
		NotChangeMoney,
		NoMood
	}
	private ParameterManager.WarningBeforeWorkStatus warningBeforeWorkStatus;
	private bool _isBigWorkBoxFlag;
	private bool _isWorkFlag;
	public bool isRankFlag;
	public bool isEfficiencyFlag;
	public bool isEatingFlag;

    private int[] targetItemRankRange;
    private float workEfficiency;

	//Boost
	private double PARAMETER_BOOSTSPAN = 6.0;

	//Slime
	private float PARAMETER_EXPENSESPAN = 3.6f;
	/// <summary>
	/// Seconds per mood point: lost while working (3.6), regained while idle (1.8). A start mood of
	/// 100 allows 360 seconds of work.
	/// </summary>
	private float PARAMETER_RECOVERYSPAN = 1.8f;
	private float PARAMETER_EXPENSESPAN_INSECT = 7.2f;

	/// <summary>
	/// Set by CheckActivationTime to the previous resume moment, or to DateTime(0) on first launch.
	/// </summary>
	public System.DateTime previousActivationTime;

	private bool _isBoost;
	/// <summary>
	/// Nine item slots; a stored 0 means the slot is empty.
	/// </summary>
	private string[] PARAMETER_ITEMBOX = {"ItemBox1","ItemBox2","ItemBox3","ItemBox4","ItemBox5","ItemBox6","ItemBox7","ItemBox8","ItemBox9"};
	/// <summary>
	/// Idle recovery never raises mood past 60, though direct assignment and boost can reach 100.
	/// </summary>
	private int PARAMETER_RECOVERYMAX = 60;
	private string[] PARAMETER_PRODUCTBOX = {"ProductBox1","ProductBox2","ProductBox3","ProductBox4","ProductBox5","ProductBox6","ProductBox7","ProductBox8","ProductBox9","ProductBox10","ProductBox11","ProductBox12","ProductBox13","ProductBox14","ProductBox15","ProductBox16","ProductBox17","ProductBox18","ProductBox19","ProductBox20","ProductBox21","ProductBox22","ProductBox23","ProductBox24","ProductBox25","ProductBox26","ProductBox27","ProductBox28","ProductBox29","ProductBox30","ProductBox31","ProductBox32","ProductBox33","ProductBox34","ProductBox35","ProductBox36","ProductBox37","ProductBox38","ProductBox39","ProductBox40","ProductBox41","ProductBox42","ProductBox43","ProductBox44","ProductBox45","ProductBox46","ProductBox47","ProductBox48","ProductBox49","ProductBox50"};
	private int _cleaningRank;
	private int _cookingRank;
	private int _clothingRank;

	/// <summary>
	/// Budget of offline seconds shared by CalculateForAutoWork, RecoveryForAutoWork and
	/// CreateProductForAutoWork; each step subtracts what it spends.
	/// </summary>
	private float remainSecondsForAutoWork;
	public bool autoWorkStopFlag;

	#endregion

	#region custom property
	public bool isAutoWorkingFlag{
		get{
			// PlayerPrefs is the source of truth: any stored value other than 1, including a
			// missing key, reads as false.
			int isAutoWorking = PlayerPrefs.GetInt(PARAMETER_ISAUTOWORKINGFLAG);
			switch (isAutoWorking) {
			case 1:
				_isAutoWorkingFlag = true;
				break;
			default:
				_isAutoWorkingFlag = false;
				break;
			}

			return _isAutoWorkingFlag;
		}
		set{
			_isAutoWorkingFlag = value;
			switch (value) {
			case true:			//仕事可能状態
				PlayerPrefs.SetInt(PARAMETER_ISAUTOWORKINGFLAG, 1);
				break;
			default:		//仕事不可能状態
				PlayerPrefs.SetInt(PARAMETER_ISAUTOWORKINGFLAG, 0);
				break;
			}
			// Saving at once keeps the flag if the process is killed right after.
			PlayerPrefs.Save();
		}
	}
	public bool isBigWorkBoxFlag{
		get{
			int isFlag = PlayerPrefs.GetInt(PARAMETER_ISBIGWORKBOXFLAG);
			if(isFlag == 1)
			{
				_isBigWorkBoxFlag = true;
			}
			else
			{
				_isBigWorkBoxFlag = false;
			}
			
			return _isBigWorkBoxFlag;
		}
		set{
			_isBigWorkBoxFlag = value;
			if(value)
			{
				PlayerPrefs.SetInt(PARAMETER_ISBIGWORKBOXFLAG, 1);
			}
			else
			{
				PlayerPrefs.SetInt(PARAMETER_ISBIGWORKBOXFLAG, 0);
			}
			PlayerPrefs.Save();
		}
	}
	public int mood{
		get{
			_mood = PlayerPrefs.GetInt(PARAMETER_MOOD);

			return _mood;
		}
		set{
			// While the boost window is open, any assignment stores 100, even a decrease: mood -=
			// 5 during boost leaves 100.
			if(isBoost)
			{
				_mood = 100;
			}
			else
			{
				_mood = Mathf.Clamp(value, 0, 100);
			}
			PlayerPrefs.SetInt(PARAMETER_MOOD, _mood);
			PlayerPrefs.Save();

			// Every change is also pushed to the native side.
			NativeMethods.UpdateMood(_mood);
		}
	}
	public int rank{
		get{
			_rank = PlayerPrefs.GetInt(PARAMETER_RANK);
			return _rank;
		}
		set{
			// Writes are clamped to 1..100, but a never-written key still reads as 0.
			_rank = Mathf.Clamp(value, 1, 100);
			PlayerPrefs.SetInt(PARAMETER_RANK, _rank);
			PlayerPrefs.Save();
		}
	}
	public int efficiency{
		get{
			_efficiency = PlayerPrefs.GetInt(PARAMETER_EFFICIENCY);
			return _efficiency;
		}
		set{
			_efficiency = Mathf.Clamp(value, 1, 100);
			PlayerPrefs.SetInt(PARAMETER_EFFICIENCY, _efficiency);
			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// Called from outside with a growing time in seconds. Each call changes mood by at most one
	/// point and then resets the timestamp to time, so a long gap counts as one step. Example:
	/// expenseTime 5, time 10, working and not boosted → mood drops by 1 and expenseTime becomes
	/// 10.
	/// </summary>
	public void CheckParameter(float time)
	{
		if (isWorkFlag) {
			if (!isBoost && time - expenseTime >= PARAMETER_EXPENSESPAN) {
				mood--;
				expenseTime = time;
			}
		} else {
			// Idle recovery only runs below 60, so a mood of 60 or more is left as it is.
			if (mood < PARAMETER_RECOVERYMAX) {
				if (time - recoveryTime >= PARAMETER_RECOVERYSPAN) {
					mood++;
					recoveryTime = time;
				}
			}
		}
	}
//add 170919
	public int money{
		// Both get and set go straight to PlayerPrefs, so this works before any other
		// initialisation.
		get{
			_money = PlayerPrefs.GetInt(PARAMETER_MONEY);
			return _money;
		}
		set{
			// Min against int.MaxValue leaves any int unchanged, so the value passed, negative or
			// not, is what gets stored and sent to the native side.
			_money = Mathf.Min(int.MaxValue, value);
			PlayerPrefs.SetInt(PARAMETER_MONEY, _money);
			PlayerPrefs.Save();
			
			NativeMethods.UpdateMoney(_money);
		}
	}

	public int currentWorkType{
		get{
			_currentWorkType = PlayerPrefs.GetInt(PARAMETER_WORK_TYPE);
			return _currentWorkType;
		}
		set{
			_currentWorkType = value;
			PlayerPrefs.SetInt(PARAMETER_WORK_TYPE, _currentWorkType);
			PlayerPrefs.Save();
		}
	}

	public bool isWorkFlag{
		get{
			int isWork = PlayerPrefs.GetInt (PARAMETER_ISWORK);
			if(isWork == 0){
				_isWorkFlag = false;
			}else{
				_isWorkFlag = true;
			}
			return _isWorkFlag;
		}
		set{
			_isWorkFlag = value;
			switch(value){
			case true:
				PlayerPrefs.SetInt (PARAMETER_ISWORK, 1);
				PlayerPrefs.Save ();
				// Records now and the current mood, which ReCalculate reads back after a pause.
				SetWorkStartTime ();

				//make product list
				if (!isAutoWorkingFlag) {
					// In auto-work the existing products are kept so production continues into the
					// same box; otherwise both the list and all 50 stored keys are emptied.
					ResetProduct ();
					ResetProductPlayerPref ();
				}

                //init param
                SetWorkParam();

                // Started by name so that StopCoroutine("CalculateReward") in the false branch can
                // find it; the loop also checks isWorkFlag on every pass.
                StartCoroutine ("CalculateReward");
				break;
			default:
				PlayerPrefs.SetInt (PARAMETER_ISWORK, 0);
				PlayerPrefs.Save ();
				StopCoroutine ("CalculateReward");
				break;
			}
		}
	}

    private void SetWorkParam()
    {
        // Thresholds over a roll of 0..99 for ranks 1..5; the first index whose threshold exceeds
        // the roll wins. For clothingRank 2, {30,70,99,100,100}: a roll of 45 gives rank 2 and a
        // roll of 99 gives rank 4. Every row ends in 100, so some rank always matches.
        switch (clothingRank)
        {
            case 0:
                targetItemRankRange = new int[] { 70, targetItemRankRangeMax - 1, 100, 100, 100 };
                break;
            case 1:
                targetItemRankRange = new int[] { 50, targetItemRankRangeMax - 1, 100, 100, 100 };
                break;
            case 2:
                targetItemRankRange = new int[] { 30, 70, targetItemRankRangeMax - 1, 100, 100 };
                break;
            case 3:
                targetItemRankRange = new int[] { 10, 50, targetItemRankRangeMax - 1, 100, 100 };
                break;
            case 4:
                targetItemRankRange = new int[] { 10, 20, 30, 65, 100 };
                break;
            default:
                targetItemRankRange = new int[] { 20, 40, 60, 80, 100 };
                break;
        }

        //add 180509 
        float remainMagnification = 1f;
        // Boost halves the seconds per product.
        if (isBoost)
        {
            remainMagnification = 0.5f;
        }

        // workEfficiency is seconds per product, so lower is faster: cleaningRank 3 gives 0.5 × 18
        // = 9 s, or 4.5 s while boosted. Ranks above 4 use the base 18 s.
        switch (cleaningRank)
        {
            case 0:
                workEfficiency = PARAMETER_WORK_CALCULATESPAN * remainMagnification;
                break;
            case 1:
                workEfficiency = 0.9f * PARAMETER_WORK_CALCULATESPAN * remainMagnification;
                break;
            case 2:
                workEfficiency = 0.8f * PARAMETER_WORK_CALCULATESPAN * remainMagnification;
                break;
            case 3:
                workEfficiency = 0.5f * PARAMETER_WORK_CALCULATESPAN * remainMagnification;
                break;
            case 4:
                workEfficiency = 0.4f * PARAMETER_WORK_CALCULATESPAN * remainMagnification;
                break;
            default:
                workEfficiency = PARAMETER_WORK_CALCULATESPAN * remainMagnification;
                break;
        }

        // The cap becomes 50 for the big box.
        if (isBigWorkBoxFlag)
        {
            productMaxCount = productBigWorkBoxMaxCount;
        }
        // warningBeforeWorkStatus is reset on every call, so each work cycle starts with no
        // warning.
        warningBeforeWorkStatus = WarningBeforeWorkStatus.NoWarning;
    }

    private int targetItemRankRangeMax = 100;
    /// <summary>
    /// Runs while isWorkFlag reads true in PlayerPrefs; each pass either waits and makes one
    /// product or, when full, ends work and shows the products.
    /// </summary>
    IEnumerator CalculateReward()
	{
		while (isWorkFlag) {
			if(productItems.Count < productMaxCount)
			{
				//wait
                SetWorkParam();
                // SetWorkParam runs before the wait so a boost or rank change made during work
                // sets the next interval; it runs again after the wait so the rank odds match the
                // moment of creation.
                yield return new WaitForSeconds(workEfficiency);
				// Work may have been stopped during the wait; without this check a product would
				// still be added.
				if(!isWorkFlag)
				{
					break;
				}

                //product create
                SetWorkParam();
                // Random.Range with ints excludes the maximum, so the roll is 0..99.
                Dictionary<string, object> dicProduct = new Dictionary<string, object> ();
                int rand = UnityEngine.Random.Range(0, targetItemRankRangeMax);
                int targetRank = 0;
                for (int i = 0; i < 5; i++)
                {
                    if (rand < targetItemRankRange[i])
                    {
                        targetRank = i + 1;
                        break;
                    }
                }

                // Ordering by ItemId makes a random index pick from a stable sequence. If no item
                // of that rank exists, nothing is added this pass and the loop simply waits again.
                var ps = SingletonMonoBehaviour<SODBAccess>.Instance.tomieItems.param.Where(p => p.ItemCategory == 1 && p.ItemSubCategory == 1 && p.Rank == targetRank).OrderBy(p => p.ItemId);
                if (ps.Count() > 0)
                {
                    int randIndex = UnityEngine.Random.Range(0, ps.Count());
                    TomieItems.Param itemParam = ps.ElementAt(randIndex);

                    dicProduct["ItemId"] = itemParam.ItemId;

                    productItems.Add(dicProduct);

                    if (productItems.Count > 0)
                    {
                        // Stored at index Count - 1 so the key order matches the list order.
                        PlayerPrefs.SetInt(PARAMETER_PRODUCTBOX[productItems.Count - 1], itemParam.ItemId);
                        PlayerPrefs.Save();
                    }
                }
            }
			else
			{
				// Setting the flag false also persists it, so the while condition ends the loop
				// after the product list is sent to the native view.
				isWorkFlag = false;
				
				string json = SingletonMonoBehaviour<TManager>.Instance.SendProductJSON();
				NativeMethods.OpenProductView(json);
			}

			// Refreshes the box appearance after every pass, including the final one.
			SetProductBoxIndex();
        }
    }

	public void SetProductBoxIndex()
	{
		// ProductManager is only present in some scenes; without one, nothing visual changes.
		if (FindObjectOfType<ProductManager>()) {
			SingletonMonoBehaviour<ProductManager>.Instance.ChangeIndex(ProductBoxIndex());
		}
		
	}

	/// <summary>
	/// Maps the fill count to a box stage: 0–4 for the small box, 5–9 for the big one. Example: 12
	/// items give stage 3 in the small box and stage 6 in the big box.
	/// </summary>
	public int ProductBoxIndex()
	{
		if (isBigWorkBoxFlag) {
			if (productItems.Count > 37) {
				return 9;
			} else if (productItems.Count > 25) {
				return 8;
			} else if (productItems.Count > 12) {
				return 7;
			} else if (productItems.Count > 0) {
				return 6;
			} else {
				return 5;
			}
		} else {
			if (productItems.Count > 15) {
				return 4;
			} else if (productItems.Count > 10) {
				return 3;
			} else if (productItems.Count > 5) {
				return 2;
			} else if (productItems.Count > 0) {
				return 1;
			} else {
				return 0;
			}
		}
		
	}

	public void SetWorkStartTime(){
		//add 181110
		System.DateTime current = System.DateTime.Now;
		// Local time in invariant format so that the TryParse calls with InvariantCulture can read
		// it back.
		PlayerPrefs.SetString(PARAMETER_WORK_STARTTIME, current.ToString (CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt(PARAMETER_WORK_STARTMOOD, mood);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Clears only the in-memory list and the visual stage; ResetProductPlayerPref clears the
	/// stored keys.
	/// </summary>
	public void ResetProduct()
	{
		if (FindObjectOfType<ProductManager>()) {
			if(isBigWorkBoxFlag)
			{
				SingletonMonoBehaviour<ProductManager>.Instance.ChangeIndex(5);
			}
			else
			{
				SingletonMonoBehaviour<ProductManager>.Instance.ChangeIndex(0);
			}
		}

		productItems.Clear();
	}

	public void ResetProductPlayerPref()
	{
		// Writing 0 marks each key empty, which the readers of these keys skip or refill.
		for(int j = 0; j < PARAMETER_PRODUCTBOX.Length; j++)
		{
			PlayerPrefs.SetInt(PARAMETER_PRODUCTBOX[j], 0);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Compares now with the last resume time. On first launch mood is set to 60 and DateTime(0)
	/// makes today count as a new day, so the present view opens. If the clock now reads earlier
	/// than the stored time, the method returns without overwriting it.
	/// </summary>
	public void CheckActivationTime()
	{
		string strPreviousActivationTime = PlayerPrefs.GetString(PARAMETER_PREVIOUSACTIVATIONNAME);
		if(strPreviousActivationTime == null || strPreviousActivationTime == string.Empty)
		{
			mood = 60;

			previousActivationTime = new System.DateTime(0);
		}
		else
		{
			previousActivationTime = System.DateTime.Parse(strPreviousActivationTime, CultureInfo.InvariantCulture);
		}

		System.DateTime current = System.DateTime.Now;
		
		if(current.CompareTo(previousActivationTime)  < 0)
		{
			return;
		}
		
		// Compares calendar dates only: 23:59 followed by 00:01 the next day counts as a new day.
		if(current.Date.CompareTo(previousActivationTime.Date)  > 0)
		{
			NativeMethods.OpenPresentView (5001);
		}

		PlayerPrefs.SetString(PARAMETER_PREVIOUSACTIVATIONNAME, current.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Unknown record ids do nothing. A record is bought once, tracked by the "RecordCount" + id
	/// key; the price is taken from money as is, and the bought status then tries to move from 0 to
	/// 1.
	/// </summary>
	public void GetRecordFromManager(int recordId)
	{
		IEnumerable<TomieRecords.Param> recordParams = SingletonMonoBehaviour<SODBAccess>.Instance.tomieRecords.param.Where(p => p.RecordId == recordId);
		if(recordParams.Count() > 0)
		{
			if(PlayerPrefs.GetInt("RecordCount" + recordId.ToString()) == 0)
			{
				TomieRecords.Param recordParam = recordParams.First ();

				money -= recordParam.RecordPrice;

				PlayerPrefs.SetInt("RecordCount" + recordId.ToString(), 1);
				PlayerPrefs.Save ();

				ChangeRecordBoughtStatus (1);
			}
			else
			{
				Debug.Log("Already Got");
			}
		}
	}
	public int recordBoughtStatus()
	{
		return PlayerPrefs.GetInt(PARAMETER_RECORD_BOUGHTSTATUS);
	}
	public void ChangeRecordBoughtStatus(int status)
	{
		// Status only advances one step at a time: with 0 stored, status 1 is written but status 2
		// is ignored.
		if(PlayerPrefs.GetInt(PARAMETER_RECORD_BOUGHTSTATUS) == (status - 1))
		{
			PlayerPrefs.SetInt(PARAMETER_RECORD_BOUGHTSTATUS, status);
			PlayerPrefs.Save ();

			RecordScript recordScript = GameObject.Find ("RecordQuad").GetComponent<RecordScript> ();
			if (recordScript) {
				recordScript.RecordBoughtStatusDidChange (status);
			}
		}
	}

	/// <summary>
	/// Puts the item in the first empty slot and charges its price. If the id is not in the item
	/// table, no slot is filled and "ItemBox Full" is logged as well.
	/// </summary>
	public void CheckItemBox(int itemId)
	{
		bool isGot = false;
		for(int i = 0; i < PARAMETER_ITEMBOX.Length; i++)
		{
			if(PlayerPrefs.GetInt(PARAMETER_ITEMBOX[i]) == 0)
			{
				IEnumerable<TomieItems.Param> itemParams = SingletonMonoBehaviour<SODBAccess>.Instance.tomieItems.param.Where(p => p.ItemId == itemId);
				if(itemParams.Count() > 0)
				{
					TomieItems.Param itemParam = itemParams.First ();
					
					money -= itemParam.Price;
					
					PlayerPrefs.SetInt(PARAMETER_ITEMBOX[i], itemId);
					PlayerPrefs.Save ();

					isGot = true;

					break;
				}
			}
		}

		if (!isGot) {
			Debug.Log("ItemBox Full");
		}
	}
	/// <summary>
	/// One-time purchase tracked by the "ItemCount" + id key; it charges money but does not place
	/// the item in a slot.
	/// </summary>
	public void GetItemFromManager(int itemId)
	{
		IEnumerable<TomieItems.Param> itemParams = SingletonMonoBehaviour<SODBAccess>.Instance.tomieItems.param.Where(p => p.ItemId == itemId);
		if(itemParams.Count() > 0)
		{
			if(PlayerPrefs.GetInt("ItemCount" + itemId.ToString()) == 0)
			{
				TomieItems.Param itemParam = itemParams.First ();
				
				money -= itemParam.Price;
				
				PlayerPrefs.SetInt("ItemCount" + itemId.ToString(), 1);
				PlayerPrefs.Save ();
			}
			else
			{
				Debug.Log("Already Got");
			}
		}
	}
	public void GetPremiumItemFromManager(int itemId)
	{
		//in
		int count = PlayerPrefs.GetInt("ItemCount" + itemId.ToString());
		// The premium counter is raised without charging money, and before the id is even checked
		// against the item table.
		PlayerPrefs.SetInt("ItemCount" + itemId.ToString(), count + 1);
		
		//on my child
		IEnumerable<TomieItems.Param> itemParams = SingletonMonoBehaviour<SODBAccess>.Instance.tomieItems.param.Where(p => p.ItemId == itemId);
		if(itemParams.Count() > 0)
		{
			TomieItems.Param itemParam = itemParams.First ();
			
			// Only subcategory 1 items go into the first free slot; the single Save below commits
			// both writes.
			if(itemParam.ItemSubCategory == 1)
			{
				bool isPut = false;
				for(int i = 0; i < PARAMETER_ITEMBOX.Length; i++)
				{
					if(PlayerPrefs.GetInt(PARAMETER_ITEMBOX[i]) == 0)
					{
						PlayerPrefs.SetInt(PARAMETER_ITEMBOX[i], itemId);
						
						isPut = true;
						
						break;
					}
				}
			}
		}
		
		PlayerPrefs.Save ();
	}
	
	public void RemoveItemAtIndex(int itemIndex)
	{
		// The index must be 0..8; the other slots are not shifted, so an empty slot can sit
		// between filled ones.
		PlayerPrefs.SetInt(PARAMETER_ITEMBOX[itemIndex], 0);
		PlayerPrefs.Save ();
	}
	public bool isBoost{
		get{
			// Boost is active from just after the stored start up to and including start + 6
			// minutes. A start of 10:00:00 reads true from 10:00:01 through 10:06:00, and false
			// when the string is missing or unreadable.
			System.DateTime current = System.DateTime.Now;

			System.DateTime boostStartDateTime;

			string boostStartDateTimeString = PlayerPrefs.GetString(PARAMETER_BOOST_STARTTIME);

			if (System.DateTime.TryParse(
				boostStartDateTimeString,
					CultureInfo.InvariantCulture, DateTimeStyles.None, out boostStartDateTime
				)) {

				if (current.CompareTo (boostStartDateTime) > 0) {
					if (current.CompareTo (boostStartDateTime.AddMinutes (PARAMETER_BOOSTSPAN)) <= 0) {
						_isBoost = true;
					} else {
						_isBoost = false;
					}
				} else {
					_isBoost = false;
				}
			} else {
				_isBoost = false;
			}
		
			return _isBoost;
		}
		set{
			// Setting false only changes the cache; the stored start stays, so the getter keeps
			// reporting boost until the window ends.
			_isBoost = value;
			if(value)
			{
				// Mood is set to 100 before the start time is saved; the setter clamps 100 to 100
				// either way.
				mood = 100;

				PlayerPrefs.SetString(PARAMETER_BOOST_STARTTIME, System.DateTime.Now.ToString(CultureInfo.InvariantCulture));
				PlayerPrefs.Save();
			}
		}
	}

	/// <summary>
	/// Ranks are stored unclamped; SetWorkParam handles values above 4 with its default case.
	/// </summary>
	public int cleaningRank{
		get{
			_cleaningRank = PlayerPrefs.GetInt("CleaningRank");
			return _cleaningRank;
		}
		set{
			_cleaningRank = value;
			PlayerPrefs.SetInt("CleaningRank", value);
			PlayerPrefs.Save();
		}
	}
	public int cookingRank{
		get{
			_cookingRank = PlayerPrefs.GetInt("CookingRank");
			return _cookingRank;
		}
		set{
			_cookingRank = value;
			PlayerPrefs.SetInt("CookingRank", value);
			PlayerPrefs.Save();
		}
	}
	public int clothingRank{
		get{
			_clothingRank = PlayerPrefs.GetInt("ClothingRank");
			return _clothingRank;
		}
		set{
			_clothingRank = value;
			PlayerPrefs.SetInt("ClothingRank", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Resumes work from the stored start time and hands the elapsed span to ReCalculate; nothing
	/// happens if no start time was saved.
	/// </summary>
	public void StartWork()
	{
		string workStartTime = PlayerPrefs.GetString (PARAMETER_WORK_STARTTIME);

		if (System.DateTime.TryParse (workStartTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtWorkStartTime)) {
			PlayerPrefs.SetInt(PARAMETER_WORK_RECALCULATEFLAG, 1);
			PlayerPrefs.Save();
			
			System.DateTime dtWorkPrevTime = System.DateTime.Now;
			System.TimeSpan ts = dtWorkPrevTime - dtWorkStartTime;
			
			ReCalculate(ts);
		}

	}

	private int _OnSleepProductCountForAutoWork;
	/// <summary>
	/// Written in OnApplicationPause and read by ReCalculate and its mood arithmetic.
	/// </summary>
	public int OnSleepProductCountForAutoWork{
		get{
			_OnSleepProductCountForAutoWork = PlayerPrefs.GetInt(PARAMETER_AUTOWORK_ONSLEEPPRODUCTCOUNT);
			return _OnSleepProductCountForAutoWork;
		}
		set{
			_OnSleepProductCountForAutoWork = value;
			PlayerPrefs.SetInt (PARAMETER_AUTOWORK_ONSLEEPPRODUCTCOUNT, _OnSleepProductCountForAutoWork);
			PlayerPrefs.Save();
		}
	}
	private void OnApplicationPause(bool status)
	{
		// On pause, auto-work first sets isWorkFlag to true, which resets the work start time and
		// start mood to now, then records the product count; the block below then stops work and
		// marks working sleep. The sleep start is saved in every case.
		if (status) {
			
			//working sleep
			if(isAutoWorkingFlag)
			{
				isWorkFlag = true;

				OnSleepProductCountForAutoWork = productItems.Count;
			}

			//start sleep
			if (isWorkFlag) {
				//stop work
				isWorkFlag = false;

				//set working sleep
				isWorkingSleepFlag = true;

				//stop work animation
				GameObject gameObj = GameObject.Find ("Tomie2DParent");
				if (gameObj) {
					TomieMainController tomieMainController = gameObj.GetComponent<TomieMainController> ();
					tomieMainController.StopWorkAnimation ();
				}
			}

			PlayerPrefs.SetString (PARAMETER_SLEEP_STARTTIME, System.DateTime.Now.ToString (CultureInfo.InvariantCulture));
			PlayerPrefs.Save ();
		}
		else {
			//add 180303
			SingletonMonoBehaviour<ParameterManager>.Instance.CheckActivationTime ();

			// The flag is cleared before ReCalculate so that a second resume without a pause takes
			// the idle-recovery path.
			if (isWorkingSleepFlag) {
				isWorkingSleepFlag = false;
				
				// ReCalculate measures from this start, which for auto-work is the pause moment
				// set above.
				string workStartTime = PlayerPrefs.GetString (PARAMETER_WORK_STARTTIME);

				if (System.DateTime.TryParse (workStartTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtWorkStartTime)) {
					System.DateTime dtWorkPrevTime = System.DateTime.Now;
					System.TimeSpan ts = dtWorkPrevTime - dtWorkStartTime;
					
					ReCalculate(ts);
				}

			} else {
				//get sleep time
				CalculateMoodBySleepTimeSpan ();
			}
		}
	}
	/// <summary>
	/// Reads dtWorkStartTime, so the caller must parse it first. Returns zero if no boost was
	/// stored or it starts in the future. Example: boost 10:00–10:06, work start 10:02, now 10:30 →
	/// 4 minutes. A boost that ended before work started gives a negative span, which ReCalculate
	/// ignores.
	/// </summary>
	private System.TimeSpan CalculateBoostRemainTimeSpan()
	{
		System.DateTime current = System.DateTime.Now;
		
		System.DateTime boostStartDateTime;
		
		System.TimeSpan remainTimeSpan = System.TimeSpan.Zero;
		if (System.DateTime.TryParse (
			PlayerPrefs.GetString (PARAMETER_BOOST_STARTTIME),
			CultureInfo.InvariantCulture, DateTimeStyles.None, out boostStartDateTime
		)) {
		
			if (current.CompareTo (boostStartDateTime) > 0) {
				if (current.CompareTo (boostStartDateTime.AddMinutes (PARAMETER_BOOSTSPAN)) <= 0) {
					remainTimeSpan = current - dtWorkStartTime;
				} else {
					remainTimeSpan = boostStartDateTime.AddMinutes (PARAMETER_BOOSTSPAN) - dtWorkStartTime;
				}
			}
		}

		return remainTimeSpan;
	}
	/// <summary>
	/// Rebuilds products after a pause or restart from the elapsed span, the start mood and any
	/// boost, then charges the mood they cost and passes the rest of the sleep to the mood helpers.
	/// </summary>
	private void ReCalculate(System.TimeSpan timeSpan)
	{
		Debug.Log ("RC:" + timeSpan.TotalSeconds);

		//AW mood < 50, mood calculate
		float remainSleepSecondsForAutoWork = 0f;
		// Auto work must first recover mood to 50 before it can work again. This is the time that
		// recovery costs, and it is taken off the working time below. Example: mood 40 gives 1.8 *
		// 10 = 18 seconds.
		if (isAutoWorkingFlag && (mood < 50)) {
			// The auto-work recovery cost is computed before any production, from the mood at
			// resume.
			remainSleepSecondsForAutoWork = PARAMETER_RECOVERYSPAN * (50 - mood);
			Debug.Log("WSFAW:" + remainSleepSecondsForAutoWork.ToString());

		}

		//workings
		int workStartMood = PlayerPrefs.GetInt (PARAMETER_WORK_STARTMOOD);

		// The list is emptied and then refilled below from index 0, reusing stored ids so products
		// made before the pause keep their identity.
		ResetProduct ();

        //init param
        SetWorkParam();

        System.TimeSpan boostRemainTimeSpan = CalculateBoostRemainTimeSpan ();
        int workCreatableCountByBoostRemain = 0;
        if(boostRemainTimeSpan.CompareTo(System.TimeSpan.Zero) > 0)
        {
            // Example: 240 s of boost at 9 s per item gives 26, capped to 20.
            workCreatableCountByBoostRemain = Mathf.Min((int)(boostRemainTimeSpan.TotalSeconds / workEfficiency), productMaxCount);
        }

		//homework creatable count
		float currentWorkingSeconds = PARAMETER_EXPENSESPAN * workStartMood;
		// Start mood × 3.6 is the longest the work could have lasted: mood 60 → 216 s, or 12 items
		// at 18 s each.
		if (remainSleepSecondsForAutoWork > 0) {
			currentWorkingSeconds = Mathf.Max (currentWorkingSeconds - remainSleepSecondsForAutoWork, 0);
		}
		int workCreatableCount = Mathf.Min ((int)(currentWorkingSeconds / workEfficiency) + workCreatableCountByBoostRemain, productMaxCount);
		
		//sleeoworks creatable count
        int passedSecondsCreatableCount = Mathf.Min((int)(timeSpan.TotalSeconds / workEfficiency) + workCreatableCountByBoostRemain, productMaxCount);

		// Items that fit in the elapsed time, shortened by the recovery time when auto-work needs
		// it.
		if (remainSleepSecondsForAutoWork > 0) {
			float passedSecondsMinusNextSecondCalculator = Mathf.Max ( (float)timeSpan.TotalSeconds - remainSleepSecondsForAutoWork, 0 );
			passedSecondsCreatableCount = Mathf.Min((int)(passedSecondsMinusNextSecondCalculator / workEfficiency) + workCreatableCountByBoostRemain, productMaxCount);
		}
		
		// The smaller limit wins. Example: 12 items allowed by mood but 90 s elapsed at 18 s per
		// item → 5 items.
		int creatableCount = Mathf.Min (workCreatableCount, passedSecondsCreatableCount);
		
		if(isAutoWorkingFlag)
		{
			if(OnSleepProductCountForAutoWork > 0)
			{
				// Products already in the box at pause are added back, since the loop below
				// rebuilds from index 0 and reuses their stored ids.
				creatableCount = Mathf.Min(creatableCount + OnSleepProductCountForAutoWork, productMaxCount);
			}
		}
		Debug.Log ("WC:" + creatableCount.ToString());
		if (creatableCount > 0) {
			// Stored ids are reused in order; an empty key gets a new random item that is stored
			// at the same index.
			for (int i = 0; i < creatableCount; i++) {
				Dictionary<string, object> dicProduct = new Dictionary<string, object> ();
				
				int savedItemId = PlayerPrefs.GetInt (PARAMETER_PRODUCTBOX [i]);
				if (savedItemId > 0) {
					dicProduct ["ItemId"] = savedItemId;
					
					productItems.Add (dicProduct); 
				} else {
					//make item
					int rand = UnityEngine.Random.Range(0, targetItemRankRangeMax);
					int targetRank = 0;
					for (int j = 0; j < 5; j++) {
						if (rand < targetItemRankRange[j]) {
							targetRank = j + 1;
							break;
						}
					}
					
					var ps = SingletonMonoBehaviour<SODBAccess>.Instance.tomieItems.param.Where (p => p.ItemCategory == 1 && p.ItemSubCategory == 1 && p.Rank == targetRank).OrderBy (p => p.ItemId);
					if (ps.Count () > 0) {
						int randIndex = UnityEngine.Random.Range(0, ps.Count());
						TomieItems.Param itemParam = ps.ElementAt (randIndex);
						
						dicProduct ["ItemId"] = itemParam.ItemId;
						
						productItems.Add (dicProduct); 
						
						PlayerPrefs.SetInt (PARAMETER_PRODUCTBOX [i], itemParam.ItemId);
						PlayerPrefs.Save ();
					}
				}
				
			}
			
			// The product view opens unless auto-work still has room left in the box.
			if(!isAutoWorkingFlag || productItems.Count >= productMaxCount)
			{
				string json = SingletonMonoBehaviour<TManager>.Instance.SendProductJSON();
				NativeMethods.OpenProductView(json);
			}

			//recalc mood
			if (!isBoost) {
				// Boost-bonus items cost no mood. Example: 5 items × 18 s / 3.6 = 25 points; in
				// auto-work, items carried over from the pause are not charged again.
				int useMoodCount = (int)(((creatableCount - workCreatableCountByBoostRemain) * workEfficiency) / PARAMETER_EXPENSESPAN);
				if(isAutoWorkingFlag)
				{
					if(OnSleepProductCountForAutoWork > 0)
					{
						useMoodCount = (int)(((creatableCount - OnSleepProductCountForAutoWork - workCreatableCountByBoostRemain) * workEfficiency) / PARAMETER_EXPENSESPAN);
					}
				}

                Debug.Log("DM:" + useMoodCount);

                mood -= useMoodCount;
			}

			if (FindObjectOfType<ProductManager>()) {
				// Updates the box stage to the rebuilt count when a ProductManager is present.
				SetProductBoxIndex();
			}

		}

		//morning work
		float remainSecond = (creatableCount + 1) * workEfficiency;

        // remainSecond counts one more interval than the items made and is treated as time already
        // spent working, so the helpers only recover or work in the sleep time after it.
        if (isAutoWorkingFlag)
        {
			if (remainSleepSecondsForAutoWork > 0) {
				CalculateMoodByWorkingSecondsForAutoWorkRecovery(remainSleepSecondsForAutoWork);
			}

            CalculateMoodByWorkingSecondsForAutoWork(remainSecond);
        }
        else
        {
            CalculateMoodByWorkingSeconds(remainSecond);
        }
    }

	//Before work, Warning
	public bool CheckProductBeforeWork()
	{
		// Refuses to start work if products are still in the box or mood is below 50. The native
		// warning appears only for manual work or a drag; either way isWorkFlag is set false,
		// which persists and stops the coroutine.
		if(productItems.Count > 0) {

			if( !isAutoWorkingFlag || SingletonMonoBehaviour<TomieDataController>.Instance.isDraggedFlagForWork)
			{
				//dragged
				SingletonMonoBehaviour<TomieDataController>.Instance.isDraggedFlagForWork = false;

				//Warning: change existing products
				NativeMethods.WarnBeforeWorking(1);
			}

			isWorkFlag = false;
			return false;
		}

		if (mood < 50) {
						
			if( !isAutoWorkingFlag || SingletonMonoBehaviour<TomieDataController>.Instance.isDraggedFlagForWork)
			{
				//dragged
				SingletonMonoBehaviour<TomieDataController>.Instance.isDraggedFlagForWork = false;

				//Warning: not enough mood
				NativeMethods.WarnBeforeWorking (2);
			}

			isWorkFlag = false;
			return false;
		}
		
		return true;
	}

	//Before Autowork, 
	public bool CheckProductBeforeAutoWork()
	{
		// Same checks as CheckProductBeforeWork but without warnings; the cap follows the big box
		// flag directly rather than the current productMaxCount.
		int calcMaxProductCount = 0;
		if(isBigWorkBoxFlag)
		{
			calcMaxProductCount = productBigWorkBoxMaxCount;
		}
		else
		{
			calcMaxProductCount = productMaxCount;
		}
		
		if(productItems.Count >= calcMaxProductCount) {
			
			isWorkFlag = false;
			return false;
		}
		
		if (mood < 50) {
			
			isWorkFlag = false;
			return false;
		}
		
		return true;
	}

	public void CalculateMoodBySleepTimeSpan(){
		// Adds one point per 1.8 s of sleep, capped at 60, and never lowers a mood already above
		// 60. Example: mood 30 after 36 s → 50; mood 80 → stays 80.
		string sleepStartTime = PlayerPrefs.GetString (PARAMETER_SLEEP_STARTTIME);
		
		System.DateTime parseSleepStartTime;
		
		if (System.DateTime.TryParse (sleepStartTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out parseSleepStartTime)) {
			//get prev time
			System.DateTime dtWorkPrevTime = System.DateTime.Now;
			System.TimeSpan ts = dtWorkPrevTime - parseSleepStartTime;
			
			//get parameter++
			int calcCount = (int)(ts.TotalSeconds / PARAMETER_RECOVERYSPAN);
			// Spans under 1.8 s, or a sleep start in the future, give zero or less and change
			// nothing.
			if(calcCount > 0)
			{
				int calcMood = Mathf.Min(mood + calcCount, PARAMETER_RECOVERYMAX);
				mood = Mathf.Max(mood, calcMood);
			}
		}
	}
	
	/// <summary>
	/// Recovers mood for the sleep time left after workingSeconds; if ten minutes or more remain,
	/// the character does a random action, or the flag saves it for when the object appears.
	/// </summary>
	public void CalculateMoodByWorkingSeconds(float workingSeconds){
		string sleepStartTime = PlayerPrefs.GetString (PARAMETER_SLEEP_STARTTIME);
		
		System.DateTime parseSleepStartTime;
		
		if (System.DateTime.TryParse (sleepStartTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out parseSleepStartTime)) {
			//get prev time
			System.DateTime dtWorkPrevTime = System.DateTime.Now;
			System.TimeSpan ts = dtWorkPrevTime - parseSleepStartTime;

			int calcCount = (int)((ts.TotalSeconds - workingSeconds) / PARAMETER_RECOVERYSPAN);

			//get parameter++
			if (calcCount > 0) {
				// Unlike CalculateMoodBySleepTimeSpan, this Min also pulls a mood above 60 down:
				// mood 80 plus 5 becomes 60.
				mood = Mathf.Min (mood + calcCount, PARAMETER_RECOVERYMAX);
			}

			//Random Action
			if((ts.TotalSeconds - workingSeconds) >= 10 * 60)
			{
				// The random action needs the character object; without it, isRandomActionFlag
				// records the request for later.
				GameObject obj = GameObject.Find ("Tomie2DParent");
				if (obj) {
					TomieMainController tomieMainController = obj.GetComponent<TomieMainController> ();
					
					tomieMainController.DoRandomAction();
				}
				else {
					isRandomActionFlag = true;
				}
				
			}
		}
	}

	public void CalculateMoodByWorkingSecondsForAutoWork(float workingSeconds){
		Debug.Log("CCMBSFA:" + workingSeconds.ToString());
		// The sleep start is logged as stored, before parsing.
		Debug.Log(PlayerPrefs.GetString (PARAMETER_SLEEP_STARTTIME));
		
		string sleepStartTime = PlayerPrefs.GetString (PARAMETER_SLEEP_STARTTIME);
		
		System.DateTime parseSleepStartTime;
		
		if (System.DateTime.TryParse (sleepStartTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out parseSleepStartTime)) {
			//get prev time
			System.DateTime dtWorkPrevTime = System.DateTime.Now;
			System.TimeSpan ts = dtWorkPrevTime - parseSleepStartTime;

			// Leftover sleep time goes to simulated auto-work while the box has room, otherwise to
			// recovery.
			if((ts.TotalSeconds - workingSeconds) > 0)
			{
				//wc < mp
				if(isAutoWorkingFlag && productItems.Count < productMaxCount)
				{
					//create product
					CalculateForAutoWork((float)(ts.TotalSeconds - workingSeconds));
				}
				else
				{
					//recover
					CalculateMoodByWorkingSecondsForAutoWorkRecovery((float)(ts.TotalSeconds - workingSeconds));
				}
			}
		}
	}

	/// <summary>
	/// One point per full 1.8 s, capped at 60, which also lowers a mood above 60 to 60.
	/// </summary>
	public void CalculateMoodByWorkingSecondsForAutoWorkRecovery(float remainSeconds){
        Debug.Log("CMBSFAWR:" + remainSeconds);
        int calcCount = (int)(remainSeconds / PARAMETER_RECOVERYSPAN);
		if (calcCount > 0) {
			mood = Mathf.Min (mood + calcCount, PARAMETER_RECOVERYMAX);
		}
	}

	/// <summary>
	/// Spends the offline seconds by alternating recovery to 50 with production until a helper sets
	/// autoWorkStopFlag, then shows the products and spends any leftover seconds on recovery.
	/// </summary>
	public void CalculateForAutoWork(float remainSeconds){
        Debug.Log("CFAW:" + remainSeconds);
        autoWorkStopFlag = false;
		remainSecondsForAutoWork = remainSeconds;
		
		// Every pass spends seconds or sets the stop flag, so the budget runs down and the loop
		// ends.
		while(!autoWorkStopFlag)
		{
			//Recovery
			if(RecoveryForAutoWork())
			{
				//create Item
				CreateProductForAutoWork();
			}
		}
		
		string json = SingletonMonoBehaviour<TManager>.Instance.SendProductJSON();
		NativeMethods.OpenProductView(json);
		
		CalculateMoodByWorkingSecondsForAutoWorkRecovery(remainSecondsForAutoWork);

	}
	
	private bool RecoveryForAutoWork(){
        Debug.Log("RFAW:" + remainSecondsForAutoWork);
        // Up to 50 steps, each adding one point while mood is below 50 at 1.8 s apiece. Example:
        // mood 45 with 20 s → five steps, 9 s spent, returns true with 11 s left.
        for (int i = 1; i <= 50; i++) {
			if (mood < 50) {
				// Strictly greater: a budget of exactly 1.8 s stops work instead of buying a
				// point.
				if(remainSecondsForAutoWork > PARAMETER_RECOVERYSPAN)
				{
					remainSecondsForAutoWork -= PARAMETER_RECOVERYSPAN;
					mood++;
				}else
				{
					//Work stop
					autoWorkStopFlag = true;

					return false;
				}
			}
		}
		
		return true;
	}
	/// <summary>
	/// Makes items while the budget covers one more interval, appending after the existing products
	/// so stored keys stay in list order.
	/// </summary>
	private void CreateProductForAutoWork(){
        Debug.Log("CPFAW:" + remainSecondsForAutoWork);
        if(productItems.Count < productMaxCount)
		{
			// iprogress starts at the current count so new ids go to the keys after the products
			// already there.
			int iprogress = productItems.Count;
			
			//create Item
			while(remainSecondsForAutoWork >= workEfficiency)
			{
				remainSecondsForAutoWork -= workEfficiency;

				Dictionary<string, object> dicProduct = new Dictionary <string, object> ();
				
				int rand = UnityEngine.Random.Range(0, targetItemRankRangeMax);
				int targetRank = 0;
				for (int i = 0; i < 5; i++)
                {
					if (rand < targetItemRankRange[i])
					{
						targetRank = i + 1;
						break;
					}
				}
				
				var ps = SingletonMonoBehaviour<SODBAccess>.Instance.tomieItems.param.Where(p => p.ItemCategory == 1 && p.ItemSubCategory == 1 && p.Rank == targetRank).OrderBy(p => p.ItemId);
				if (ps.Count () > 0) {
					int randIndex = UnityEngine.Random.Range (0, ps.Count ());
					TomieItems.Param itemParam = ps.ElementAt (randIndex);
					
					dicProduct ["ItemId"] = itemParam.ItemId;
					
					productItems.Add(dicProduct); 
					
					PlayerPrefs.SetInt(PARAMETER_PRODUCTBOX[iprogress], itemParam.ItemId);
					PlayerPrefs.Save();
					iprogress++;
				}
				
				// Integer mood cost per item: 9 s / 3.6 ≈ 2.5 → 2 points.
				int decreaseMood = (int)(workEfficiency / PARAMETER_EXPENSESPAN);
				mood -= decreaseMood;
				
                // Stopping at mood 0 or below returns to CalculateForAutoWork, whose next pass
                // recovers mood to 50 before more items.
                if(mood <= 0)
                {
                    break;
                }
                
				if(productItems.Count >= productMaxCount)
				{
					autoWorkStopFlag = true;

					break;
				}
			}

			//stop
			if (remainSecondsForAutoWork < workEfficiency) {
				// A budget too small for another item ends the outer loop.
				autoWorkStopFlag = true;
			}
		}
		else
		{
			autoWorkStopFlag = true;
		}

		// With a ProductManager present, the box stage is updated to the new product count.
		if (FindObjectOfType<ProductManager>()) {
			SetProductBoxIndex();
		}
		
	}

	//Working Sleep
	public bool isWorkingSleepFlag{
		// Marks that the app paused during work; OnApplicationPause reads it on resume to choose
		// between replaying work and idle recovery.
		get{
			int isSleepWorking = PlayerPrefs.GetInt(PARAMETER_ISWORKINGSLEEPFLAG);
			if(isSleepWorking == 1)
			{
				_isWorkingSleepFlag = true;
			}
			else
			{
				_isWorkingSleepFlag = false;
			}
			
			return _isWorkingSleepFlag;
		}
		set{
			_isWorkingSleepFlag = value;
			if(value)
			{
				PlayerPrefs.SetInt(PARAMETER_ISWORKINGSLEEPFLAG, 1);
			}
			else
			{
				PlayerPrefs.SetInt(PARAMETER_ISWORKINGSLEEPFLAG, 0);
			}
			PlayerPrefs.Save();
		}
	}

	//add 180722
	public void InitProductItemsFormPlayerPref()
	{
		// Rebuilds the list from the 50 stored keys and skips zeros, so gaps close up and later
		// list indexes can differ from the key indexes they came from.
		productItems.Clear ();
		
		for(int j = 0; j < PARAMETER_PRODUCTBOX.Length; j++)
		{
			//save product
			int savedItemId = PlayerPrefs.GetInt (PARAMETER_PRODUCTBOX [j]);
			
			if (savedItemId > 0) {
				Dictionary<string, object> dicProduct = new Dictionary<string, object> ();
				
				dicProduct ["ItemId"] = savedItemId;
				
				productItems.Add (dicProduct); 
			}
		}
		
		SetProductBoxIndex ();
	}

	#endregion
}
