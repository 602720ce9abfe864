/*
 * Sets up a scene and then acts as its central coordinator. Awake finds each core object by tag,
 * or creates it from its prefab, and hands this manager to NPCs, items, souls, area checks,
 * attackable objects and passive events. It then restores saved progress when a save system is
 * present and active. Each frame, Update polls input, advances play time, runs the Normal/Script
 * status logic, counts down pause timers and ticks the item, soul and script managers. Time is the
 * product of menu, world, world-pause, system and script scales. That product is pushed to
 * enemies, NPCs, registered effects and sounds, gravity and attackable objects, while the player
 * gets its own product.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// The class shares its name with UnityEngine.SceneManagement.SceneManager, so the Unity scene API
/// is always written out with its full namespace inside this file.
/// </summary>
public class SceneManager : MonoBehaviour {
	//Public Object
	public GameObject PlayerObj;
	public GameObject CameraObj;
	/// <summary>
	/// Spawn position used for both the camera and the player, but only when either has to be
	/// instantiated from its prefab.
	/// </summary>
	public Vector3 g_v3PlayerPos;
	public GameObject MainUIObj;				//主要UI的prefab
	public GameObject SystemUIObj;				//系統選單的prefab

	public SaveSystem Save;                     //存檔系統
	public SceneEventManager SEM;				//場景事件管理系統
	public SceneBGMController BGM;				//場景音樂控制器
	public VoiceController Voice = null;		//語音控制器
	
	//Private Object
	GameObject g_Player;			//角色的物件
	WizardGirlManage g_WGM;			//角色的控制器
	CharacterBaseData g_PlayerCharData;	//角色的能力值

	GameObject g_Camera;
	GameObject g_MainUI;			//角色所顯示的UI

	UIController g_UIController;	//角色的UI控制器
	SystemUIController g_SystemUI;	//系統選單的UI控制器
	EnemysManage g_EnemyList;		//儲存所有敵人的物件
	
	List<EffectPool> g_EffectList;	//所有存在的特效
	List<SoundEffect> g_SoundList;	//所有存在的音效

	ItemManager g_ItemManager = null;   //道具管理
    SoulSystem g_Soul = null;           //Soul魂魄物件管理系統

	ScriptMode g_Script = null;                 //劇本模式控制器
	/// <summary>
	/// Filled from the ScriptSceneEventEnable components on the Save object, and only when a save
	/// has loaded.
	/// </summary>
	ScriptSceneEventEnable[] g_ScriptEvent;		//劇本模式存檔
	
	/// <summary>
	/// Gates only SetWorldPauseTime and SetPlayerPauseTime; the other time setters ignore it.
	/// </summary>
	bool g_bPauseTime = true;       //管理能不能暫停遊戲

	float g_fMenuTimeScale = 1.0f;	//選單模式下的時間
	/// <summary>
	/// Counted down in system-scaled seconds by PauseTime; when it reaches zero the menu scale goes
	/// back to 1 through SetMenuTimeScale.
	/// </summary>
	float g_fMenuTimePause = 0.0f;	//選單模式下的暫停時間，不是真實暫停時間
	
	float g_fScriptTimeScale = 1.0f;//劇本的時間
	float g_fScriptTime = 0.0f;     //劇本時間設定值

	float g_fWorldTimeScale = 1.0f;	//關卡的時間
	
	/// <summary>
	/// World pause state: the flag, the remaining time and the extra scale applied while the pause
	/// lasts.
	/// </summary>
	bool g_bWorldPause;				//管理關卡內容物是否暫停(非真實暫停)
	float g_fWorldPauseTime;
	float g_fWorldPauseTimeScale = 1.0f;
	
	float g_fPlayerTimeScale = 1.0f;//角色的時間
	
	bool g_bPlayerPause;			//管理角色暫停時間
	float g_fPlayerPauseTime;
	float g_fPlayerPauseTimeScale = 1.0f;
	
	/// <summary>
	/// Unscaled gravity captured in Awake; every time setter derives Physics.gravity from it rather
	/// than from the current value.
	/// </summary>
	Vector3 g_v3OriginalGravity;
	
	bool g_bSystemOption;			//是否打開選單
	/// <summary>
	/// Becomes 0 while the option menu is open, which zeroes every scale product that includes it.
	/// </summary>
	float g_fSystemScaleTime = 1.0f;//當選單打開時，系統所使用的時間

	/// <summary>
	/// Raw Time.deltaTime, refreshed at the start of each Update and returned by GetDeltaTime.
	/// </summary>
	float g_fDeltaTime;				//真實時間變數
	
	GameStatus g_GameStatus;
	public enum GameStatus { Normal = 0, Death = 1, Script = 2};
	
	/// <summary>
	/// Window and input-method handles obtained once in Start and reused each frame in Update.
	/// </summary>
	System.IntPtr handle = System.IntPtr.Zero;
	System.IntPtr imm = System.IntPtr.Zero;

    public enum SoundWaveType { Battle = 0, Footstep = 1};      //聲波類別

    // Use this for initialization
    void Awake () {
		// Physics.gravity is global, so it is set explicitly here; the value captured later as
		// g_v3OriginalGravity is then unscaled even if an earlier scene left it scaled.
		Physics.gravity = new Vector3 (0, -9.8f, 0);
		
		g_EffectList = new List<EffectPool> ();
		g_SoundList = new List<SoundEffect> ();
		
		//==========取得系統選單==========
		GameObject SystemUI = GameObject.FindGameObjectWithTag ("SystemUI");
		// An object already in the scene with the tag takes priority; the prefab is instantiated
		// only when none is found.
		if (SystemUI == null) {
			if(SystemUIObj != null)
			{
				SystemUI = GameObject.Instantiate(SystemUIObj);
			}
			else
			{
				Debug.LogError("系統UI建立失敗");
			}
		}
		// The system UI is parented under this manager and must have a child named "Canvas"
		// carrying a SystemUIController.
		SystemUI.transform.parent = this.transform;
		g_SystemUI = SystemUI.transform.FindChild ("Canvas").GetComponent<SystemUIController> ();
		g_SystemUI.InitData ();
		
		//==========取得攝影機==========
		if ((g_Camera = GameObject.FindGameObjectWithTag("PlayerCamera")) == null) {
			if(CameraObj != null)
			{
				g_Camera = GameObject.Instantiate(CameraObj,g_v3PlayerPos,CameraObj.transform.rotation) as GameObject;
			}
			else
			{
				Debug.LogError("玩家攝影機建立失敗");
			}
			g_Camera.transform.parent = this.transform;
		}
		
		//==========取得角色==========
		if ((g_Player = GameObject.FindGameObjectWithTag ("Player")) == null) {
			if(PlayerObj != null)
			{
				g_Player = GameObject.Instantiate(PlayerObj,g_v3PlayerPos,PlayerObj.transform.rotation) as GameObject;
			}
			else
			{
				Debug.LogError("玩家建立失敗");
			}
		}
		// InitPlayer receives this manager before the character data is read, so g_PlayerCharData
		// comes from an initialised player.
		g_WGM = g_Player.GetComponent<WizardGirlManage> ();
		g_WGM.InitPlayer (this);
		g_PlayerCharData = g_WGM.GetCharacterBaseData ();
		
		//==========取得角色UI==========
		if ((g_MainUI = GameObject.FindGameObjectWithTag("MainUI")) == null) {
			if(MainUIObj != null)
			{
				g_MainUI = GameObject.Instantiate (MainUIObj) as GameObject;
			}
			else
			{
				Debug.LogError("UI建立失敗");
			}
		}
		g_MainUI.transform.parent = this.transform;
		// The UI controller must be initialised before the effect, magic and item setup below and
		// before the enemy list, which takes the UI's prefabs.
		g_UIController = g_MainUI.transform.FindChild ("Canvas").GetComponent<UIController> ();
		g_UIController.InitData (this,g_SystemUI);
		
		g_UIController.SetEffectData (g_WGM.GetEffect ());
		
		//==========取得需要從角色身上讀資料的UI==========
		g_UIController.SwitchMagic (g_WGM.GetMagicType());
		
		//==========取得敵人管理器==========
		Transform MainUI = g_MainUI.transform.FindChild ("Canvas");
		// EnemysManage is created with new rather than as a component, so its Start is called here
		// by hand with the HP-bar and ice-lock prefabs and their parents under the Canvas.
		g_EnemyList = new EnemysManage ();
		g_EnemyList.Start (this, g_UIController.g_EnemyHPImage, MainUI.FindChild ("EnemyHP"),g_UIController.g_IceLockUIPrefabs,MainUI.FindChild("IceEnemyLock"));
		
		//==========取得NPC==========
		GameObject[] NPCs = GameObject.FindGameObjectsWithTag ("NPC");
		// Objects tagged NPC that lack an NPC component are skipped.
		for (int iGetNPC = 0; iGetNPC < NPCs.Length; iGetNPC++) {
			NPC N = NPCs[iGetNPC].GetComponent<NPC> ();
			if (N != null) {
				N.InitData (this);
			}
		}
		
		//==========取得道具==========
		g_ItemManager = new ItemManager ();
		// Items and souls are parented under this manager's children named "Item" and "Soul".
		g_ItemManager.Start (this,this.transform.FindChild ("Item"));
		
		//==========Soul魂魄物件管理系統==========
		g_Soul=new SoulSystem ();
		g_Soul.Start (this,this.transform.FindChild ("Soul"),g_WGM);
		
		// The item UI starts from the player's own inventory; a successful save load below
		// overwrites these values.
		g_UIController.SetItemSize (g_WGM.GetPlayerItem ().GetItemSize ());
		g_UIController.SetItemSelectMove (0);
		g_UIController.UpdateItemSprite (g_WGM.GetPlayerItem ().GetHoldItem ());
		
		//==========摧毀物件重力設定==========
		g_v3OriginalGravity = Physics.gravity;
		
		//==========一開始選單是關閉的==========
		g_bSystemOption = false;
		g_fSystemScaleTime = 1.0f;
		
		//==========取得AreaAffectPlayer物件==========
		GameObject[] lstAreaAffectPlayer = GameObject.FindGameObjectsWithTag ("AreaAffectPlayer");
		// Each object tagged AreaAffectPlayer, AttackableObject or PassiveEvent is handed this
		// manager through its InitData.
		for(int iGetAAP=0;iGetAAP<lstAreaAffectPlayer.Length;iGetAAP++)
		{
			RadiusPlayerCheck RPC = lstAreaAffectPlayer[iGetAAP].GetComponent<RadiusPlayerCheck>();
			RPC.InitData(this);
		}
		
		//==========取得AttackableObject物件==========
		GameObject[] lstAttackableObject = GameObject.FindGameObjectsWithTag ("AttackableObject");
		for(int iGetAA=0;iGetAA<lstAttackableObject.Length;iGetAA++)
		{
			AttackableObject AA = lstAttackableObject[iGetAA].GetComponent<AttackableObject>();
			AA.InitData(this);
		}
		
		//==========取得被動式事件物件==========
		GameObject[] lstPassiveEvent = GameObject.FindGameObjectsWithTag ("PassiveEvent");
		for(int iGetPE=0;iGetPE<lstPassiveEvent.Length;iGetPE++)
		{
			PassiveEvent PE = lstPassiveEvent[iGetPE].GetComponent<PassiveEvent>();
			PE.InitData(this);
		}
		
		//==========讀取記錄系統==========
		if (Save != null && Save.gameObject.activeSelf) {
			bool bHadSaveLoad = GameLoad ();
			//讀取是否能開啟記錄系統，若沒有代表開啟記錄系統失敗
			if (bHadSaveLoad) {
				
				//取得劇本的事件
				g_ScriptEvent=Save.GetComponents<ScriptSceneEventEnable>();
				for (int iNum=0; iNum < g_ScriptEvent.Length; iNum++)
				{
					// Only the MeetCat type is handled: when that flag is saved, all of its event
					// objects are deactivated, and other types leave their events active.
					switch(g_ScriptEvent[iNum].EventType)
					{
					case global::SaveSystem.ScriptType.MeetCat:
						if (SaveData.bScriptEventMeetCat)
							for (int i=0; i < g_ScriptEvent[iNum].Event.Length; i++)
							{
								g_ScriptEvent[iNum].Event[i].gameObject.SetActive(false);
							}                            
						break;
					}
				}
				
				//==========讀取角色==========
				CharacterBaseData CBD = g_WGM.GetCharacterBaseData ();
				
				g_WGM.SetSkyJumpEnable (SaveData.bSkyJump);
				g_WGM.SetAbsorbEnable (SaveData.bAbsorb);
				// Each saved level adds 5 to the maximum, so iHPLevel 3 gives +15 maximum HP.
				CBD.HPMaxAdd (SaveData.iHPLevel * 5);
				CBD.MPMaxAdd (SaveData.iMPLevel * 5);
				CBD.SPMaxAdd (SaveData.iSPLevel * 5);
				//難度0時，提升角色能力值
				if(SaveData.iDifficulty==Defines.DIFFICULTY_EASY)
				{
					//血量+200
					CBD.HPMaxAdd (200);
					//魔力回復量設為30
					CBD.g_fMPRecovery = 30;

					CBD.SetSPRecoveryStayTime(0.0f);
					//Stamina
					CBD.g_fSPRecovery = 30;
				}
				
				//是否完成新手關卡，打開角色能力，並放置能力魔法書
				if(SaveData.bLevelDemoCompleted)
				{
					// After the demo level is completed, entering the scene named "Act02_01"
					// places a pickup for each ability or magic the save doesn't own yet, at fixed
					// positions along x = -7, y = 1.
					if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="Act02_01")
					{
						if(!SaveData.bSkyJump)
						{
							g_ItemManager.NewItem(ItemManager.ItemType.SkyJump,new Vector3(-7.0f,1.0f,-9.62f),new Quaternion());
						}
						if(!SaveData.bAbsorb)
						{
							g_ItemManager.NewItem(ItemManager.ItemType.Absorb,new Vector3(-7.0f,1.0f,-11.87f),new Quaternion());
						}
						
						if(SaveData.iMagicIce<=0)
						{
							g_ItemManager.NewItem(ItemManager.ItemType.MagicIce,new Vector3(-7.0f,1.0f,-16.14f),new Quaternion());
						}
						if(SaveData.iMagicFire<=0)
						{
							g_ItemManager.NewItem(ItemManager.ItemType.MagicFire,new Vector3(-7.0f,1.0f,-18.44f),new Quaternion());
						}
						if(SaveData.iMagicLightning<=0)
						{
							g_ItemManager.NewItem(ItemManager.ItemType.MagicLightning,new Vector3(-7.0f,1.0f,-21.02f),new Quaternion());
						}
					}
				}
				
				//讀取角色的能力值
				CBD.ResetData ();
				g_UIController.UpdatePlayerHP (false);
				g_UIController.UpdatePlayerMP (false);
				g_UIController.UpdatePlayerSP (false);
				
				//設定角色能力
				PlayerItem PI = g_WGM.GetPlayerItem ();
				// Inventory size, held items and money go into both the player's item holder and
				// the UI so the two stay in step.
				PI.LoadItemSize (SaveData.iItemSize);
				PI.LoadHoldItem (SaveData.HoldItem);
				PI.SetChangeMoney (SaveData.iMoney);
				g_UIController.SetItemSize (SaveData.iItemSize);
				g_UIController.UpdateItemSprite (SaveData.HoldItem);
				g_UIController.SetMoney (SaveData.iMoney);

                //設定地上/屋內的物件
                List<SaveData.SceneItem> SceneItemList = SaveData.SceneItemList;
                if (SceneItemList != null) {
                    for (int itemIndex = 0; itemIndex < SceneItemList.Count; itemIndex++) {
                        // Saved scene items are spawned 0.5 units above their stored position.
                        g_ItemManager.NewItem(SceneItemList[itemIndex].Type, SceneItemList[itemIndex].Position + new Vector3(0.0f, 0.5f, 0.0f), new Quaternion());
                    }
                }							
				
				//==========讀取記錄點==========
				if (SaveData.iSavePointNumber >= 0 && SaveData.iSavePointNumber < Save.AllSavePoint.Length) {
					SavePoint SP = Save.AllSavePoint[SaveData.iSavePointNumber];
					

					// The respawn location comes from a sibling of the save point named
					// "RebirthPoint", found under the save point's parent.
					Transform RebirthPoint = SP.transform.parent.FindChild ("RebirthPoint");
					g_WGM.SetResurrection (RebirthPoint.position, RebirthPoint.rotation);
					
					//讀取寶箱的資料
					if (SaveData.bSaveTreasureBox != null) {
						// Box states are applied only when the saved array and the scene's box
						// list have the same length; on a mismatch every box keeps its scene
						// state.
						if (SaveData.bSaveTreasureBox.Length == Save.SaveTreasureBox.Length) {
							for (int iBoxNumber = 0; iBoxNumber < Save.SaveTreasureBox.Length; iBoxNumber++) {
								if (Save.SaveTreasureBox [iBoxNumber] != null) {
									Save.SaveTreasureBox [iBoxNumber].SetIsOpen (SaveData.bSaveTreasureBox [iBoxNumber]);
								}
							}
						}else{
							Debug.Log ("寶相的記錄物件數量不一致，將初始化");
						}
					}
					
					//讀取記錄物件被摧毀後第二次回來時的資料
					//檢查儲存點與記錄物件，記錄物件在儲存點之前被破壞過
					for (int iALLACO = 0; iALLACO < Save.CheckAttackableObject.Length; iALLACO++) {
						for (int iALACO = 0; iALACO < SP.CloseDamageObject.Length; iALACO++) {
							if (Save.CheckAttackableObject [iALLACO].gameObject.GetInstanceID () == SP.CloseDamageObject [iALACO].gameObject.GetInstanceID ()) {
								//當記錄物件與被摧毀物件為同一個ID時，進行摧毀
								Save.CheckAttackableObject [iALLACO].gameObject.SetActive (false);
							}
						}
					}
					
					//讀取記錄事件物件被破壞後第二次回來的資料
					//檢查記錄點與記錄事件物件，記錄事件物件在儲存點之前被啟動過
					for (int iALLACO = 0; iALLACO < Save.CheckSceneEvent.Length; iALLACO++) {
						for (int iALACO = 0; iALACO < SP.CloseSceneEvent.Length; iALACO++) {
							if (Save.CheckSceneEvent [iALLACO].gameObject.GetInstanceID () == SP.CloseSceneEvent [iALACO].gameObject.GetInstanceID ()) {
								//當記錄物件與被摧毀物件為同一個ID時，進行摧毀
								Save.CheckSceneEvent [iALLACO].gameObject.SetActive (false);
							}									
						}
					}
				}else{
					Debug.Log ("記錄點索引不正確，將初始化關卡");
				}
			}else{
				
				// When Load reports failure, each of the three magics is given a count of 1.
				SaveData.iMagicIce = 1;
				SaveData.iMagicFire = 1;
				SaveData.iMagicLightning = 1;
			}
		}else{

			SaveData.iMagicIce = 1;
			SaveData.iMagicFire = 1;
			SaveData.iMagicLightning = 1;
		}
		
		//初始化場景事件管理器
		if (SEM != null && SEM.gameObject.activeSelf) {
			SEM.InitData(this);
		}
		
		//劇本模式
		g_Script = new ScriptMode ();
		g_Script.InitData (this,g_UIController);
		
		//==========設置場景音樂控制器資料==========
		if (BGM != null) {
			BGM.InitData (this);
		}
		//==========設置劇本語音系統==========
		if (Voice != null) {
			Voice.InitData (this);
			g_Script.GetVoice(Voice);
		}

		// The system UI receives the player, BGM, player camera and UI controller so its menus can
		// act on them.
		g_SystemUI.SetMust (this, g_WGM, BGM, g_WGM.GetCamera (), g_UIController);

		//==========設置場景為一般模式==========
		g_GameStatus = GameStatus.Normal;
		
	}
	
	void Start()
	{
		// Runs in Start, after the Awake calls of the scene's objects have built the system UI.
		g_SystemUI.SetAllGameSetting();

		//==========初始化輸入到UI 法語輸入的重音==========
		handle = CWin32Help.GetProcessWnd ();
		imm = CWin32Help.GetIme (handle);
	}
	
	// Update is called once per frame
	void Update () {
		//==========禁止使用輸入法==========
		if (CWin32Help.GetImeStatus (imm)) {
			CWin32Help.SetImeStatus(imm,false);
		}
		// Axis input is refreshed before Status reads the option and submit keys in the same
		// frame.
		GameInput.UpdateAxis();
		//==========更新【真實時間變數】==========
		g_fDeltaTime = Time.deltaTime;
		//==========更新【遊戲時間】==========
		SaveData.fGameTime += g_fDeltaTime;
		//==========場景狀態更新==========
		Status ();
		//==========更新暫停時間==========
		PauseTime ();
		//==========更新道具管理器==========
		g_ItemManager.Update ();
		//==========更新Soul魂魄管理器==========
		g_Soul.Update ();
		//==========劇本模式更新==========
		g_Script.Update (g_fDeltaTime * g_fSystemScaleTime);
	}
	
	public void SetGameStatus(GameStatus Status)
	{
		g_GameStatus = Status;
	}
	
	public GameStatus GetGameStatus()
	{
		return g_GameStatus;
	}
	
	void Status()
	{
		switch (g_GameStatus) {
		case GameStatus.Normal:
			//場景為一般模式時
			if (g_SystemUI.GetSwitchSceneEnable())
				break;
			// Opening the pause menu disables player input and zeroes system time; once the system
			// UI reports no option open, input and time are restored.
			if (g_bSystemOption == false && GameInput.GetOptionKeyDown(false) == true)
			{
				g_SystemUI.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.PAUSE);
				g_SystemUI.SetPauseMenuEnable(true);
				g_WGM.SetPlayerInput(false);
				SetSystemOptionTime(true);
			}
			else if(g_bSystemOption == true && g_SystemUI.GetIsOpenOptionIng() == false)
			{
				g_WGM.SetPlayerInput(true);
				SetSystemOptionTime(false);
			}
			break;
		case GameStatus.Death:
			//場景為死亡模式時
			break;
		case GameStatus.Script:
			if (g_SystemUI.GetSwitchSceneEnable())
				break;
			//打開劇本模式選單
			if (g_bSystemOption == false && GameInput.GetOptionKeyDown(false) == true)
			{
				// In script mode the menu opens only when the script allows skipping, and player
				// input is not toggled.
				if(g_Script.GetIsSkip())
				{
					g_SystemUI.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.PAUSE);
					g_SystemUI.SetScriptMenuEnable(true);
					SetSystemOptionTime(true);
				}
			}
			else if(g_bSystemOption == true && g_SystemUI.GetIsOpenOptionIng() == false)
				SetSystemOptionTime(false);
			
			//特殊要求，按下決定鍵
			if (GameInput.GetSubmitKeyDown()&&!g_SystemUI.GetIsOpenOptionIng()) {
				g_Script.ReceiveConfirm();
			}
			break;
		}
	}
	
	public float GetDeltaTime()
	{
		return g_fDeltaTime;
	}

	//==========管理暫停時間==========
	void PauseTime()
	{
		//==========選單暫時間==========
		if (g_fMenuTimePause > 0.0f) {
			// The menu timer counts down in system-scaled seconds, so it holds still while the
			// option menu is open.
			g_fMenuTimePause -= g_fDeltaTime * g_fSystemScaleTime;
			if(g_fMenuTimePause <= 0.0f)
			{
				SetMenuTimeScale(1.0f);
			}
		}

		//==========場景暫時間==========
		if(g_fScriptTime>0.0f)
		{
			g_fScriptTime-=g_fDeltaTime * g_fSystemScaleTime;
			// A timer of 0 passed in never counts down, and the scale stays.
			if(g_fScriptTime<=0.0f)
			{
				SetScriptTimeScele(1.0f,0.0f);
			}
		}


		//==========關卡暫時間==========
		if (g_bWorldPause) {
			// The world pause counts down in world time without its own pause scale: with menu,
			// world and script scales at 1, a 0.02 s frame removes 0.02 s even at a pause scale of
			// 0.1.
			float fReduce = g_fMenuTimeScale * g_fWorldTimeScale * g_fDeltaTime * g_fSystemScaleTime * g_fScriptTimeScale;
			
			if(g_fWorldPauseTime > 0.0f)
			{
				g_fWorldPauseTime -= fReduce;
			}
			else
			{
				// The pause ends on the first frame after the timer reaches zero or below;
				// enemies, NPCs and registered effects and sounds get the restored scale, while
				// gravity and attackable objects keep their current values.
				g_bWorldPause = false;
				g_fWorldPauseTimeScale = 1.0f;
				float fRealScale = g_fMenuTimeScale * g_fWorldTimeScale * g_fWorldPauseTimeScale * g_fSystemScaleTime * g_fScriptTimeScale;

				if(g_EnemyList.GetCount() > 0)
				{
					for(int iTimeCheck=0;iTimeCheck<g_EnemyList.GetCount();iTimeCheck++)
					{
						g_EnemyList.GetNPCM(iTimeCheck).SetTimeScale(fRealScale);
					}
				}

				//調整NPC計時器
				GameObject[] NPCs = GameObject.FindGameObjectsWithTag ("NPC");
				for (int iFindNPC=0; iFindNPC < NPCs.Length; iFindNPC++) {
					NPC N = NPCs[iFindNPC].GetComponent<NPC> ();
					if (N != null) {
						N.SetTimeScale(fRealScale);
					}
				}

				for(int iReduceEffect=0;iReduceEffect<g_EffectList.Count;iReduceEffect++)
				{
					g_EffectList[iReduceEffect].SetTimeScale(fRealScale);
				}
				
				for(int iReduceSound=0;iReduceSound<g_SoundList.Count;iReduceSound++)
				{
					g_SoundList[iReduceSound].SetTimeScale(fRealScale);
				}
			}
		}
		
		//==========Player暫停時間==========
		if (g_bPlayerPause) {
			// The player pause counts down in the same way, using the player scale instead of the
			// world scale, and on expiry resets the player's time through SetTimeScale with true.
			float fReduce = g_fMenuTimeScale * g_fPlayerTimeScale * g_fDeltaTime * g_fSystemScaleTime * g_fScriptTimeScale;
			if(g_fPlayerPauseTime > 0)
			{
				g_fPlayerPauseTime -= fReduce;
			}
			else
			{
				g_bPlayerPause = false;
				g_fPlayerPauseTimeScale = 1.0f;
				g_WGM.SetTimeScale(g_fMenuTimeScale*g_fPlayerTimeScale*g_fSystemScaleTime*g_fScriptTimeScale,true);
			}
		}
	}
	
	//==========管理暫停時間，為使用者使用==========
	//選單開啟時暫停時間
	public void SetSystemOptionTime(bool bEnable)
	{
		g_bSystemOption = bEnable;
		if (g_bSystemOption) {
			g_fSystemScaleTime = 0.0f;
		}else{

			g_fSystemScaleTime = 1.0f;
		}
		float fRealScale = g_fSystemScaleTime * g_fMenuTimeScale * g_fWorldTimeScale * g_fWorldPauseTimeScale * g_fScriptTimeScale;
		
		if(g_EnemyList.GetCount() > 0)
		{
			for(int iTimeCheck=0;iTimeCheck<g_EnemyList.GetCount();iTimeCheck++)
			{
				g_EnemyList.GetNPCM(iTimeCheck).SetTimeScale(fRealScale);
			}
		}
		//調整NPC計時器
		GameObject[] NPCs = GameObject.FindGameObjectsWithTag ("NPC");
		for (int iFindNPC=0; iFindNPC < NPCs.Length; iFindNPC++) {
			NPC N = NPCs [iFindNPC].GetComponent<NPC> ();
			if (N != null) {
				N.SetTimeScale (fRealScale);
			}
		}
		
		for(int iReduceEffect=0;iReduceEffect<g_EffectList.Count;iReduceEffect++)
		{
			g_EffectList[iReduceEffect].SetTimeScale(fRealScale);
		}
		
		for(int iReduceSound=0;iReduceSound<g_SoundList.Count;iReduceSound++)
		{
			g_SoundList[iReduceSound].SetTimeScale(fRealScale);
		}
		
		// Gravity is an acceleration, so it scales with the square of the time scale: at 0.5 it
		// becomes (0, -2.45, 0).
		Physics.gravity = g_v3OriginalGravity * fRealScale * fRealScale;
		
		//設定所有物件的攻擊時間
		GameObject[] ACOs = GameObject.FindGameObjectsWithTag ("AttackableObject");
		for(int iReduceACO=0;iReduceACO<ACOs.Length;iReduceACO++)
		{
			ACOs[iReduceACO].GetComponent<AttackableObject>().SetTimeScale(fRealScale*fRealScale);
		}

		//設定角色速度時間
		g_WGM.SetTimeScale(g_fMenuTimeScale*g_fPlayerTimeScale*g_fSystemScaleTime*g_fScriptTimeScale,true);
	}
	
	public bool GetIsOpenSystemOption()
	{
		return g_bSystemOption;
	}

	//劇本模式專用
	public void SetScriptTimeScele(float fScriptTimeScale,float fScriptTime)
	{
		g_fScriptTimeScale = fScriptTimeScale;
		g_fScriptTime = fScriptTime;
		
		float fRealScale = g_fSystemScaleTime * g_fMenuTimeScale * g_fWorldTimeScale * g_fWorldPauseTimeScale * g_fScriptTimeScale;
		
		if(g_EnemyList.GetCount() > 0)
		{
			for(int iTimeCheck=0;iTimeCheck<g_EnemyList.GetCount();iTimeCheck++)
			{
				g_EnemyList.GetNPCM(iTimeCheck).SetTimeScale(fRealScale);
			}
		}
		//調整NPC計時器
		GameObject[] NPCs = GameObject.FindGameObjectsWithTag ("NPC");
		for (int iFindNPC=0; iFindNPC < NPCs.Length; iFindNPC++) {
			NPC N = NPCs [iFindNPC].GetComponent<NPC> ();
			if (N != null) {
				N.SetTimeScale (fRealScale);
			}
		}
		
		for(int iReduceEffect=0;iReduceEffect<g_EffectList.Count;iReduceEffect++)
		{
			g_EffectList[iReduceEffect].SetTimeScale(fRealScale);
		}
		
		for(int iReduceSound=0;iReduceSound<g_SoundList.Count;iReduceSound++)
		{
			g_SoundList[iReduceSound].SetTimeScale(fRealScale);
		}
		
		Physics.gravity = g_v3OriginalGravity * fRealScale * fRealScale;
		
		//設定所有物件的攻擊時間
		GameObject[] ACOs = GameObject.FindGameObjectsWithTag ("AttackableObject");
		for(int iReduceACO=0;iReduceACO<ACOs.Length;iReduceACO++)
		{
			ACOs[iReduceACO].GetComponent<AttackableObject>().SetTimeScale(fRealScale*fRealScale);
		}
		
		//設定角色速度時間
		g_WGM.SetTimeScale(g_fMenuTimeScale*g_fPlayerTimeScale*g_fSystemScaleTime*g_fScriptTimeScale,true);
	}

	//把遊戲選單時間改變為輸入時間，並可以暫停
	public void SetMenuTimeScale(float fTimeScale,float fPauseTime=0.0f)
	{
		g_fMenuTimeScale = fTimeScale;
		g_fMenuTimePause = fPauseTime;
		
		//世界時間暫停系統關閉
		g_bWorldPause = false;
		g_fWorldPauseTime = 0.0f;
		g_fWorldPauseTimeScale = 1.0f;
		float fRealScale = g_fMenuTimeScale * g_fWorldTimeScale * g_fWorldPauseTimeScale * g_fSystemScaleTime * g_fScriptTimeScale;

		if(g_EnemyList.GetCount() > 0)
		{
			for(int iTimeCheck=0;iTimeCheck<g_EnemyList.GetCount();iTimeCheck++)
			{
				g_EnemyList.GetNPCM(iTimeCheck).SetTimeScale(fRealScale);
			}
		}

		//調整NPC計時器
		GameObject[] NPCs = GameObject.FindGameObjectsWithTag ("NPC");
		for (int iFindNPC=0; iFindNPC < NPCs.Length; iFindNPC++) {
			NPC N = NPCs [iFindNPC].GetComponent<NPC> ();
			if (N != null) {
				N.SetTimeScale (fRealScale);
			}
		}

		for(int iReduceEffect=0;iReduceEffect<g_EffectList.Count;iReduceEffect++)
		{
			g_EffectList[iReduceEffect].SetTimeScale(fRealScale);
		}
		
		for(int iReduceSound=0;iReduceSound<g_SoundList.Count;iReduceSound++)
		{
			g_SoundList[iReduceSound].SetTimeScale(fRealScale);
		}
		
		Physics.gravity = g_v3OriginalGravity * fRealScale * fRealScale;
		
		//設定所有物件的攻擊時間
		GameObject[] ACOs = GameObject.FindGameObjectsWithTag ("AttackableObject");
		for(int iReduceACO=0;iReduceACO<ACOs.Length;iReduceACO++)
		{
			ACOs[iReduceACO].GetComponent<AttackableObject>().SetTimeScale(fRealScale*fRealScale);
		}



		//角色暫停系統關閉
		g_bPlayerPause = false;
		g_fPlayerPauseTime = 0.0f;
		g_fPlayerPauseTimeScale = 1.0f;

		//設定角色速度時間
		g_WGM.SetTimeScale(g_fMenuTimeScale*g_fPlayerTimeScale*g_fSystemScaleTime*g_fScriptTimeScale,true);
	}
	
	//設定關卡時間，不影響角色
	public void SetWorldTimeScale(float fTimeScale)
	{
		g_fWorldTimeScale = fTimeScale;
		float fRealScale = g_fMenuTimeScale*g_fWorldTimeScale*g_fWorldPauseTimeScale*g_fSystemScaleTime*g_fScriptTimeScale;
		
		if(g_EnemyList.GetCount() > 0)
		{
			for(int iTimeCheck=0;iTimeCheck<g_EnemyList.GetCount();iTimeCheck++)
			{
				g_EnemyList.GetNPCM(iTimeCheck).SetTimeScale(fRealScale);
			}
		}

		//調整NPC計時器
		GameObject[] NPCs = GameObject.FindGameObjectsWithTag ("NPC");
		for (int iFindNPC=0; iFindNPC < NPCs.Length; iFindNPC++) {
			NPC N = NPCs [iFindNPC].GetComponent<NPC> ();
			if (N != null) {
				N.SetTimeScale (fRealScale);
			}
		}

		for(int iReduceEffect=0;iReduceEffect<g_EffectList.Count;iReduceEffect++)
		{
			g_EffectList[iReduceEffect].SetTimeScale(fRealScale);
		}
		
		for(int iReduceSound=0;iReduceSound<g_SoundList.Count;iReduceSound++)
		{
			g_SoundList[iReduceSound].SetTimeScale(fRealScale);
		}
		
		Physics.gravity = g_v3OriginalGravity * fRealScale * fRealScale;
		
		//設定所有物件的攻擊時間
		GameObject[] ACOs = GameObject.FindGameObjectsWithTag ("AttackableObject");
		for(int iReduceACO=0;iReduceACO<ACOs.Length;iReduceACO++)
		{
			ACOs[iReduceACO].GetComponent<AttackableObject>().SetTimeScale(fRealScale*fRealScale);
		}
	}
	
	/// <summary>
	/// Excludes the world pause scale, unlike GetWorldDeltaTime.
	/// </summary>
	public float GetWorldTimeScale()
	{
		return g_fMenuTimeScale*g_fWorldTimeScale * g_fSystemScaleTime * g_fScriptTimeScale;
	}
	
	public float GetWorldDeltaTime()
	{
		// Reads Time.deltaTime directly: menu, world, system and script scales of 1, a pause scale
		// of 0.1 and a 0.02 s frame give 0.002.
		return g_fMenuTimeScale*g_fWorldTimeScale * g_fWorldPauseTimeScale*Time.deltaTime * g_fSystemScaleTime * g_fScriptTimeScale;
	}
	
	//暫停時間，不影響角色
	public void SetWorldPauseTime(float fPauseTime,float fPauseTimeScale)
	{
		if (g_bPauseTime == false)
			return;

		g_bWorldPause = true;
		g_fWorldPauseTime = fPauseTime;
		g_fWorldPauseTimeScale = fPauseTimeScale;
		
		float fRealScale = g_fMenuTimeScale*g_fWorldTimeScale*g_fWorldPauseTimeScale*g_fSystemScaleTime*g_fScriptTimeScale;

		if(g_EnemyList.GetCount() > 0)
		{
			for(int iTimeCheck=0;iTimeCheck<g_EnemyList.GetCount();iTimeCheck++)
			{
				g_EnemyList.GetNPCM(iTimeCheck).SetTimeScale(fRealScale);
			}
		}

		//調整NPC計時器
		GameObject[] NPCs = GameObject.FindGameObjectsWithTag ("NPC");
		for (int iFindNPC=0; iFindNPC < NPCs.Length; iFindNPC++) {
			NPC N = NPCs [iFindNPC].GetComponent<NPC> ();
			if (N != null) {
				N.SetTimeScale (fRealScale);
			}
		}
	}
	
	//設定角色的時間軸
	public void SetPlayerTimeScale(float fTimeScale)
	{
		g_fPlayerTimeScale = fTimeScale;
		
		g_WGM.SetTimeScale(g_fMenuTimeScale*g_fPlayerTimeScale*g_fSystemScaleTime*g_fScriptTimeScale,true);		
		
		g_bPlayerPause = false;
		g_fPlayerPauseTime = 0.0f;
		g_fPlayerPauseTimeScale = 1.0f;
	}
	
	//玩家模式的正常時間軸
	public float GetPlayerTimeScale()
	{
		// Excludes the player pause scale; GetPlayerDeltaTime below includes it.
		return g_fMenuTimeScale*g_fPlayerTimeScale* g_fSystemScaleTime * g_fScriptTimeScale;
	}
	
	//玩家模式的時間軸，會有延遲等待的效果
	public float GetPlayerDeltaTime()
	{
		return g_fMenuTimeScale*g_fPlayerTimeScale*g_fPlayerPauseTimeScale*Time.deltaTime* g_fSystemScaleTime * g_fScriptTimeScale;
	}
	
	//暫停時間，只影響角色
	public void SetPlayerPauseTime(float fPauseTime,float fPauseTimeScale)
	{    
        if (g_bPauseTime == false)
			return;
			
		g_bPlayerPause = true;
		g_fPlayerPauseTime = fPauseTime;
		g_fPlayerPauseTimeScale = fPauseTimeScale;
		
		//用玩家模式加暫停的值，還有系統時間，不影響角色模式的時間
		g_WGM.SetTimeScale(g_fMenuTimeScale*g_fPlayerTimeScale*g_fPlayerPauseTimeScale*g_fSystemScaleTime*g_fScriptTimeScale,false);
	}

    //設置時間暫停系統的開關
    public void SetPauseTimeEnable (bool bPauseTime)
    {
        g_bPauseTime = bPauseTime;
    }

    //取得時間暫停系統的開關
    public bool GetPauseTimeEnable ()
    {
        return g_bPauseTime;
    }

	//==========傷害數值==========
	public void SetHitNumber(int iNumber,Vector3 v3Pos,PlayerEffectPlay.Magic iElement = PlayerEffectPlay.Magic.Null)
	{
		g_UIController.SetHitNumber (iNumber, v3Pos, iElement);
	}
	
	//==========取得物件管理器==========
	public ItemManager GetItemManager()
	{
		return g_ItemManager;
	}
	
	//Pos生成的水晶位置座標、Num;生成的數量。
	public void CreateSoul(SoulSystem.SoulType Type,Vector3 Pos,int iNum)
	{
		g_Soul.CreateSoul (Type, Pos, iNum);
	}
	
	public void CreateEventSoul(Vector3 Pos,Vector3 Target,int Num,SwitchDevice SD,Transform LeadObject=null)
	{
		g_Soul.CreateEventSoul (Pos, Target, Num, SD, LeadObject);
	}

	/// <summary>
	/// Only colliders on the Character layer that are tagged Enemy and carry NPCManage hear the
	/// wave. The value passed is |radius − distance|: radius 10 at distance 3 gives 7, and a pivot
	/// 11 away gives 1.
	/// </summary>
	public void CreateSoundWave(Vector3 v3Center,float fRadius,SoundWaveType SoundType = SoundWaveType.Battle)
	{
		//==========取得範圍內的物件==========
		Collider[] cHitColliders;
		LayerMask layerMask = 1 << LayerMask.NameToLayer ("Character");
        cHitColliders = Physics.OverlapSphere (v3Center, fRadius, layerMask);

		if(cHitColliders.Length<=0)
			return;
		
		for(int i=0;i<cHitColliders.Length;i++)
		{
			if(cHitColliders[i].tag=="Enemy")
			{
				NPCManage NM = cHitColliders[i].GetComponent<NPCManage>();
				
				//==========取得距離==========
				if(NM!=null)
				{
					float fSoundDistance = Mathf.Abs(fRadius-Vector3.Distance(NM.transform.position,v3Center));
					NM.ReceiveSound(v3Center,fSoundDistance,SoundType);
				}
			}
		}
	}
	
	//劇本模式
	public void LoadScript(LoadScript LS)
	{
		g_Script.LoadScript(LS);
	}
	
	public void SkipScript()
	{
		g_Script.SkipScript();
	}
	
	//讀取個別物件記錄
	//存檔
	public bool GameSave(SavePoint SP)
	{
		if(Save == null || !Save.gameObject.activeSelf || SP == null)
		{

			g_UIController.SetPromptMessage("無法儲存，找不到儲存系統");
			return false;
		}
		
		Save.LoadCharacterData(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name,SP,g_WGM.GetPlayerItem());
		Save.Save();
		return true;
		
	}

    //新手關卡記錄後，全新的讀檔記錄替代讀檔
    public bool DemoCompletedSave()
    {
        if (Save == null || !Save.gameObject.activeSelf)
        {
        	g_UIController.SetPromptMessage("無法儲存，找不到儲存系統");
            return false;
        }
        
        PlayerItem PI = g_WGM.GetPlayerItem();
        SaveData.iItemSize = PI.GetItemSize();
        SaveData.HoldItem = new ItemManager.ItemType[PI.GetItemSizeMax()];
        for (int i = 0; i < SaveData.HoldItem.Length; i++) {
            SaveData.HoldItem[i] = PI.GetHoldItem()[i];
        }
        SaveData.iMoney = PI.GetMoney();
        SaveData.DemoCompletedNewFile(SaveData.iFileNumber,SaveData.iDifficulty);
        
        return true;
    }
	
	//讀取個別物件記錄
	//讀取記錄開啟系統
	bool GameLoad()
	{
		if (Save == null || !Save.gameObject.activeSelf) {

			g_UIController.SetPromptMessage("無法讀取，找不到儲存系統");
			return false;
		}
		
		return Save.Load ();
	}

	//==========取得場景音樂控制器==========
	public SceneBGMController GetBGM()
	{
		return BGM;
	}
	
	//==========取得攝影機==========
	public Camera GetCameraComponent()
	{
		if (g_Camera != null) {
			return g_Camera.transform.FindChild ("Camera").GetComponent<Camera> ();
		} else {
			return null;
		}
	}
	
	//==========取得玩家攝影機管理器==========
	public PlayerCamera GetCameraController()
	{
		if (g_WGM != null) {
			return g_WGM.GetCamera ();
		} else {
			return null;
		}
	}
	
	//==========取到角色Transform==========
	public Transform GetPlayerTransfrom()
	{
		return g_Player.transform;
	}
	
	//==========取得角色控制器==========
	public WizardGirlManage GetPlayerManage()
	{
		return g_WGM;
	}

	//==========取得角色能力==========
	public CharacterBaseData GetPlayerCharData()
	{
		return g_PlayerCharData;
	}	
	
	//==========取得UIController==========
	public UIController GetUIController()
	{
		return g_UIController;
	}
	
	public EnemysManage GetEnemyList()
	{
		return g_EnemyList;
	}
	
	public void CreateNewEnemy(GameObject Enemy)
	{
		g_EnemyList.AddEnemy (Enemy, this);
	}
	
	public void RemoveEnemy(int ID)
	{
		g_EnemyList.RemoveObjectID (ID);
	}
	
	public void OpenEnemyHP(int ID)
	{
		//因為HP Bar只存MemberUI，所以真正存在的地方需要把MemberUI取父層的HPBarUI使用。
		g_EnemyList.GetHPBarUI(ID).SetActive (true);
	}
	
	/// <summary>
	/// Registered effects and sounds are rescaled by the time setters; these lists are only added
	/// to in this class.
	/// </summary>
	public void AddEffect(EffectPool Effect)
	{
		g_EffectList.Add (Effect);
	}
	
	public void AddSound(SoundEffect Sound)
	{
		g_SoundList.Add (Sound);
	}
	
	public void ResetVoiceVoulme()
	{
		if (Voice != null) {
			Voice.ResetVolume();
		}
	}
	
	/// <summary>
	/// Plays the option sound and shows the death menu; g_GameStatus is left unchanged here.
	/// </summary>
	public void DeadReLoad()
	{
		g_SystemUI.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.OPTION);
		g_SystemUI.SetDeadMenuEnable (true);
	}

	public SystemUIController GetSystemUI()
	{
		return g_SystemUI;
	}

}
