/// <summary>
/// Runs the battle loop of a Unity scene. It spawns monster entities from the WordManager's monster
/// actors, tracks the dragons the player drags onto the field, and moves the game between the
/// Waitting, ATk, Victory, Defeat and ComeBack states. Death, bag, drag and arrival events from
/// entities feed handlers that update two Guid-keyed entity dictionaries and a list of dead dragon
/// actors. The IsMonsterMoveToHome, IsDragonMoveToHome and DragonMoveToHomeCount setters call into
/// one another and into RefreshGame, so a new round starts only after every retreating monster and
/// dragon has reached its reset point. Start loads player data, opens the base panels and offers
/// the offline and rank rewards, and losing focus saves every data manager.
/// </summary>
public class BattleManager : Singleton<BattleManager> {
	[UnityEngine.Header("是否播放广告")]
	public bool IsPlayAds;


	public System.Action OnGameFailNotify;
	public System.Action OnGameVictoryNotify;
	public System.Action OnCurDragonsChangedNotify;
	/// <summary>
	/// Raised with the dragon's actor after its entity is dropped from the field by dying;
	/// OnDragonReviveNotify fires when DragonsMoveToHome brings that actor back.
	/// </summary>
	public System.Action<DragonActor> OnDragonDiedNotify;
	public System.Action<DragonActor> OnDragonReviveNotify;
	public System.Action<DragonActor> OnDragonInBagNotify;
	public System.Action<DragonActor> OnDragonOutBagNotify;
	public System.Action OnDragonResetNotify;
	public System.Action OnLoseFocusNotify;

	private System.Collections.Generic.Dictionary<int, RoleEntity>.Enumerator m_CurDragonEnum;

	private UnityEngine.Transform m_DragonRoot;
	public UnityEngine.Transform DragonRoot { get { return m_DragonRoot; } }

	private UnityEngine.Transform m_MonsterRoot;
	public UnityEngine.Transform MonsterRoot { get { return m_MonsterRoot; } }

	private UnityEngine.Transform m_EffectRoot;
	public UnityEngine.Transform EffectRoot { get { return m_EffectRoot; } }

	public UnityEngine.Transform AreaLimitTopLeftTrans;
	public UnityEngine.Transform AreaLimitBottomRightTrans;
	/// <summary>
	/// Dragons on the field, keyed by Guid. Entities are added when generated or dropped back onto
	/// the field, and removed when recalled, picked up by a drag, or killed. An empty dictionary is
	/// what triggers defeat and the monster retreat.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, RoleEntity> m_CurDragonEntityDics = new System.Collections.Generic.Dictionary<int, RoleEntity>();
	/// <summary>
	/// Actors of dragons killed this round. They count against MaxDragonCount until
	/// DragonsMoveToHome regenerates an entity for each of them and clears the list.
	/// </summary>
	private System.Collections.Generic.List<DragonActor> m_DiedDragonActors = new System.Collections.Generic.List<DragonActor>();

	/// <summary>
	/// Live monster entities, keyed by the actor Guid given to GenerateMonsterEntity.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, RoleEntity> m_CurMonsterEntityDics = new System.Collections.Generic.Dictionary<int, RoleEntity>();

	[UnityEngine.SerializeField]
	private UnityEngine.Transform m_MonsterBornTransRightTop;

	/// <summary>
	/// Right and left edges used for monster spawning and retreat. InitBornPos sets the left-bottom
	/// corner to the right-top corner mirrored through the origin.
	/// </summary>
	private UnityEngine.Vector3 m_MonsterBornRightTop;
	private UnityEngine.Vector3 m_MonsterBornLeftBottom;

	[UnityEngine.SerializeField]
	private UnityEngine.Transform m_DragonBornTransRoot;

	/// <summary>
	/// Holds one list of reset positions per child of the dragon spawn root, in child order. List n
	/// is used when n+1 dragons return home, so it must hold at least n+1 points.
	/// </summary>
	private System.Collections.Generic.List<System.Collections.Generic.List<UnityEngine.Vector3>> m_DragonBornPoss =
		new System.Collections.Generic.List<System.Collections.Generic.List<UnityEngine.Vector3>>();


	private bool m_IsStartFindEnemy = false;
	public bool IsStartFindEnemy {
		get { return m_IsStartFindEnemy; }
		private set { m_IsStartFindEnemy = value; }
	}

	private bool m_CurSceneIsFirstFind = false;
	public bool CurSceneIsFirstFind {
		get { return m_CurSceneIsFirstFind; }
		set { m_CurSceneIsFirstFind = value; }
	}


	private bool m_IsMonsterMoveToHome = false;


	/// <summary>
	/// Setting true stops enemy search. Setting false first revives any dead dragons through
	/// DragonsMoveToHome; otherwise, if no dragon is still returning, it forces Waitting and calls
	/// RefreshGame, which starts the next round when a dragon is on the field.
	/// </summary>
	public bool IsMonsterMoveToHome {
		get { return m_IsMonsterMoveToHome; }
		private set {
			m_IsMonsterMoveToHome = value;
			if (value) {
				IsStartFindEnemy = false;
			} else {
				if (m_DiedDragonActors.Count > 0) {
					DragonsMoveToHome();
				} else if (!IsDragonMoveToHome) {
					CurGameState = GlobalEnum.GameState.Waitting;
					RefreshGame();
				}
			}
		}
	}

	private int m_DragonMoveToHomeCount = 0;

	/// <summary>
	/// Number of dragons still walking to their reset points. OnDragonArrivedHome and recalls
	/// decrement it, and reaching zero clears IsDragonMoveToHome.
	/// </summary>
	private int DragonMoveToHomeCount {
		get { return m_DragonMoveToHomeCount; }
		set {
			// Clamped so that an extra arrival or recall cannot push it below zero. For example, 1
			// minus 2 stores 0 and still clears the flag.
			m_DragonMoveToHomeCount = value < 0 ? 0 : value;
			if (m_DragonMoveToHomeCount == 0)
				IsDragonMoveToHome = false;
		}
	}

	private bool m_IsDragonMoveToHome = false;

	/// <summary>
	/// Setting false does nothing further while monsters are still retreating. Once both retreats
	/// are done, a ComeBack state is turned back into Waitting and RefreshGame runs with whatever
	/// state is current.
	/// </summary>
	public bool IsDragonMoveToHome {
		get { return m_IsDragonMoveToHome; }
		private set {
			m_IsDragonMoveToHome = value;
			if (value) {
				IsStartFindEnemy = false;
			} else {
				if (!IsMonsterMoveToHome) {
					if (CurGameState == GlobalEnum.GameState.ComeBack) {
						CurGameState = GlobalEnum.GameState.Waitting;
					}

					RefreshGame();
				}
			}
		}
	}

	/// <summary>
	/// 当前是否有龙
	/// </summary>
	public bool HaveDragon {
		get { return m_CurDragonEntityDics.Count > 0; }
	}

	/// <summary>
	/// 当前是否有怪物
	/// </summary>
	public bool HaveMonster {
		get { return m_CurMonsterEntityDics.Count > 0; }
	}

	/// <summary>
	/// 当前场景中的怪物
	/// </summary>
	public System.Collections.Generic.Dictionary<int, RoleEntity> CurMonsters {
		get { return m_CurMonsterEntityDics; }
	}

	public System.Collections.Generic.Dictionary<int, RoleEntity> Dragons {
		get { return m_CurDragonEntityDics; }
	}

	public System.Collections.Generic.List<DragonActor> DieDragons {
		get { return m_DiedDragonActors; }
	}

	private GlobalEnum.GameState m_CurGameState = GlobalEnum.GameState.Waitting;

	/// <summary>
	/// 当前游戏状态
	/// </summary>
	public GlobalEnum.GameState CurGameState {
		get { return m_CurGameState; }
		// Shows the battle tip that matches the new state; Defeat and Victory also raise their
		// events. Waitting and ATk show nothing here, and RefreshGame is not called from this
		// setter.
		private set {
			m_CurGameState = value;
			if (m_CurGameState == GlobalEnum.GameState.Defeat) {
				UIManager.Instance.GetPanel<MainPanel>()
				         ?.ShowBattleTips(GlobalEnum.BattleState.Fail, 0);
				Tools.Notify(OnGameFailNotify);
			} else if (m_CurGameState == GlobalEnum.GameState.Victory) {
				UIManager.Instance.GetPanel<MainPanel>()
				         ?.ShowBattleTips(GlobalEnum.BattleState.victory, 0);
				Tools.Notify(OnGameVictoryNotify);
			} else if (m_CurGameState == GlobalEnum.GameState.ComeBack) {
				UIManager.Instance.GetPanel<MainPanel>()
				         ?.ShowBattleTips(GlobalEnum.BattleState.End, 0);
			}
		}
	}

	/// <summary>
	/// Set only by OnSceneLevelChange. StartBattle reads its Level, so a level-change event must
	/// arrive before the first battle starts.
	/// </summary>
	private LevelData m_CurLevelData = null;

	/// <summary>
	/// Checked against MaxDragonCount in IsGenerateDragonEntity and decremented each time a field
	/// dragon is recalled into the bag.
	/// </summary>
	private int m_TempDragonCount = 0;

	public int TempDragonCount {
		get { return m_TempDragonCount; }
		private set { m_TempDragonCount = value; }
	}

	/// <summary>
	/// Limit on field dragons plus dead dragons awaiting revival.
	/// </summary>
	private static int MaxDragonCount = 5;


	private void Awake() {
		// The roots are created and parented under this object before any entity is placed in
		// them.
		m_MonsterRoot = NewRoot("MonsterRoot");
		m_DragonRoot = NewRoot("DragonRoot");
		m_EffectRoot = NewRoot("EffectRoot");

		RegisterEvents();
		// Seeds Unity's random generator from the current tick count, truncated to int.
		UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);

		UnityEngine.Input.multiTouchEnabled = false;

		// -1 is the value of SleepTimeout.NeverSleep, so the screen does not dim during play.
		UnityEngine.Screen.sleepTimeout = -1;
	}

	// Start is called before the first frame update
	void Start() {
		// Spawn points must be read before any battle or retreat asks for positions.
		InitBornPos();

		GlobalGameData.ResetSingleton = true;
		// With no player code, a local player at scene level 1 is built and every manager is
		// filled with its test data. Otherwise only WordManager and GoldStrategistDataMgr are
		// initialised from data that has already been received.
		if (string.IsNullOrEmpty(GlobalGameData.PlayerCode)) {
			LoadData data = new LoadData(new PlayerInfo("suibian") { sceneLevel = 1 });
			SingleDataMgr<WordManager>.Instance.ReceiveNetData(data);
			SingleDataMgr<WordManager>.Instance.InitData();
			SingleDataMgr<DragonBagDataMgr>.Instance.TestInit();
			SingleDataMgr<SignInDataMgr>.Instance.TestInit();
			SingleDataMgr<ShopDataMgr>.Instance.Init();
			SingleDataMgr<SettingDataMgr>.Instance.TestInit();

			SingleDataMgr<GoldStrategistDataMgr>.Instance.InitData();
			SingleDataMgr<HatchDataMgr>.Instance.TestInitData();
			SingleDataMgr<EggbeaterDataMgr>.Instance.TestInitData();
			SingleDataMgr<TurntableDataMgr>.Instance.InitTestData();
			SingleDataMgr<HatchBagDataMgr>.Instance.TestInitData();
			SingleDataMgr<TaskDataMgr>.Instance.TestInitData();
			SingleDataMgr<RewardBagDataMgr>.Instance.TestGetNetData();
			SingleDataMgr<LevelStoryDataMgr>.Instance.TestInitData();
			SingleDataMgr<RankingListPanelDataMgr>.Instance.TestNetGetData();
			
			SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeGuideState(GlobalEnum.GuideGiftGetState.NotReceived);
		} else {
			SingleDataMgr<WordManager>.Instance.InitData();
			SingleDataMgr<GoldStrategistDataMgr>.Instance.InitData();
		}

		OpenInitPanel();
		AudioMgr.Instance.Play((int)SoundTypeEnum.PanelOpen);
		OffLineReWard();

		// During the guide, the mask panel opens first, and its open callback hands it to the
		// guide panel. Finishing the guide marks the player's guide state as finished.
		if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Started) {
			SingleDataMgr<GuideDataMgr>.Instance.InitData();
			SingleDataMgr<GuideDataMgr>.Instance.OnGuideFinishNotify += () => {
				SingleDataMgr<WordManager>.Instance.CurPlayer.FinishGuideState();
			};


			MaskPanel maskPanel = UIManager.Instance.GetPanel<MaskPanel>();
			maskPanel.InitData("");
			maskPanel.Open(() => {
				GuidePanel guidePanel = UIManager.Instance.GetPanel<GuidePanel>();
				guidePanel.InitData(maskPanel);
				guidePanel.Open(null);
			});
		}
	}

	/// <summary>
	/// 初始打开面板
	/// </summary>
	private void OpenInitPanel() {
		UIManager.Instance.GetPanel<MainPanel>()
		         .Open(null);
		UIManager.Instance.GetPanel<FlyPanel>()
		         .Open(null);
		UIManager.Instance.GetPanel<BattleLevelPanel>()
		         .Open(null);
		UIManager.Instance.GetPanel<TipPanel>()
		         .Open(null);
	}

	/// <summary>
	/// 离线奖励
	/// </summary>
	private void OffLineReWard() {
		// No offline reward is given while the guide is running, and in that case the rank reward
		// panel is not opened either.
		if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState ==
		    (int)GlobalEnum.GuideState.Started) {
			return;
		}

		// Reward count is offline time divided by OfflineRevenue, capped at MaxRevenue. For
		// example, 3600 / 600 gives 6, and a MaxRevenue of 5 turns that into 5.
		float rewardNum = (float)SingleDataMgr<WordManager>.Instance.CurPlayer.OffLineTime /
		                  SingleDataMgr<WordManager>.Instance.CurLevelData.OfflineRevenue;
		float rewNum = rewardNum >=
		               SingleDataMgr<WordManager>.Instance.CurLevelData.MaxRevenue
			               ? SingleDataMgr<WordManager>.Instance.CurLevelData
			                                           .MaxRevenue
			               : rewardNum;

		// A result below 1, such as 300 / 600 = 0.5, gives no reward, and the rank reward check
		// runs at once.
		if (rewNum >= 1) {
			GetRewardPanel getPanel = UIManager.Instance
			                                   .GetPanel<GetRewardPanel>();
			RewardViewInfo info = new RewardViewInfo(
				SingleDataMgr<WordManager>.Instance.CurLevelData
				                          .OfflineRewardId, (int)rewNum, "获得离线奖励");
			getPanel.SetRewardGetCallBack(info, () => {
				AD_Umeng_Manager.Instance.Event(AD_Umeng_Manager.EventID
				                                               .AchieveOfflineReward);
			}, true);
			getPanel.Open(null);

			// Removing before adding keeps a single subscription on the reused panel, so closing
			// it opens the rank reward check only once.
			getPanel.OnClosedNotify -= OpenRankRewardPanel;
			getPanel.OnClosedNotify += OpenRankRewardPanel;
		} else {
			OpenRankRewardPanel();
		}
	}

	private void OpenRankRewardPanel() {
		// The panel opens only after yesterday's rank data has loaded, and only when its reward
		// has not yet been claimed.
		SingleDataMgr<RankingListPanelDataMgr>.Instance.InitYesterdayRankData(() => {
			if (SingleDataMgr<RankingListPanelDataMgr>.Instance.CurRankData.IsReward ==
			    (int)GlobalEnum.RankReceiveState.UnReward) {
				var panel = UIManager.Instance
				                     .GetPanel<RankRewardPanel>();
				panel.InitData(SingleDataMgr<RankingListPanelDataMgr>.Instance.CurRankData);
				panel.Open(null);
			}
		});
	}

	// Update is called once per frame
	void Update() {
		// Each left click or touch spawns a pooled click effect at the pointer's world position.
		// The effect returns to the pool when its animation ends.
		if (UnityEngine.Input.GetMouseButtonDown(0)) {
			SpineEffectEntity entity = PoolManager.Instance.GetEntity<SpineEffectEntity>("Prefabs/Spine/UI/Click/Click");
			var pos = UIManager.Instance.GetCamera()
			                   .ScreenToWorldPoint(UnityEngine.Input.mousePosition);
			entity.InitData("Prefabs/Spine/UI/Click/Click", pos);
			entity.PlayAnim(GlobalEnum.AniState.Idle, 0,
			                () => {
				                PoolManager.Instance.DisposeEntity(entity);
			                });
			entity.SortingLayer =
				UnityEngine.SortingLayer.NameToID(GlobalEnum.EntityLayer.TopUI.ToString());
		}

		// Debug keys that fetch or send ranking data, reload story data, play a test story or add
		// currency.
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F)) {
			SingleDataMgr<RankingListPanelDataMgr>.Instance.TestNetGetData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.D)) {
			SingleDataMgr<RankingListPanelDataMgr>.Instance.TestNetSetData();
		}


		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.B)) {
			SingleDataMgr<LevelStoryDataMgr>.Instance.TestInitData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.C)) {
			UnityEngine.Debug.Log(" 播放 ");
			var hatchPanel = UIManager.Instance.GetPanel<HatchPanel>();
			// While the hatch or eggbeater panel is open, the test story is deferred until that
			// panel closes.
			if (UIManager.Instance.IsOpen(hatchPanel)) {
				hatchPanel.OnClosedNotify -= TestPlayStory;
				hatchPanel.OnClosedNotify += TestPlayStory;
				return;
			} else {
				var eggPanel = UIManager.Instance.GetPanel<EggbeaterPanel>();
				if (UIManager.Instance.IsOpen(eggPanel)) {
					eggPanel.OnClosedNotify -= TestPlayStory;
					eggPanel.OnClosedNotify += TestPlayStory;
					return;
				} else {
					TestPlayStory();
				}
			}
		}


		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.R)) {
			SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeCoin(
				1000000);
			SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeDiamonds(
				1000000);
		}
	}

	/// <summary>
	/// 初始化出生位置
	/// </summary>
	private void InitBornPos() {
		// Each child of the dragon spawn root becomes one list holding its own children's world
		// positions.
		int rootCount = m_DragonBornTransRoot.childCount;
		for (int j = 0; j < rootCount; j++) {
			UnityEngine.Transform trans = m_DragonBornTransRoot.GetChild(j);
			int childCount = trans.childCount;
			System.Collections.Generic.List<UnityEngine.Vector3> list =
				new System.Collections.Generic.List<UnityEngine.Vector3>(childCount);
			for (int i = 0; i < childCount; i++) {
				list.Add(trans.GetChild(i)
				              .position);
			}

			m_DragonBornPoss.Add(list);
		}

		var pos = m_MonsterBornTransRightTop.position;
		m_MonsterBornRightTop = pos;
		// For example, a right-top corner at (8, 4) gives a left-bottom corner of (-8, -4, 0).
		m_MonsterBornLeftBottom = new UnityEngine.Vector3(-pos.x, -pos.y, 0);
	}

	/// <summary>
	/// 刷新游戏
	/// </summary>
	private void RefreshGame() {
		// Acts on the state that has just been stored. Waitting starts a round, ATk does nothing,
		// and Victory and Defeat change the scene level and then schedule the next scene.
		switch (m_CurGameState) {
			case GlobalEnum.GameState.Waitting:
				StartCurScene();
				break;
			case GlobalEnum.GameState.ATk:
				break;
			case GlobalEnum.GameState.Victory:
				if (SingleDataMgr<WordManager>.Instance.CurLevelData.IsBoss) {
					AD_Umeng_Manager.Instance.Event(AD_Umeng_Manager
					                                .EventID.BeatBoss);
				}

				// Victory advances the player one scene level; the WordManager level-change event
				// then updates m_CurLevelData.
				SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeSceneLevel(
					SingleDataMgr<WordManager>.Instance.CurPlayer.SceneLv +
					1);
				// Levels with a story play it before the scene changes, waiting until the hatch
				// and eggbeater panels are closed.
				if (SingleDataMgr<WordManager>.Instance.CurLevelData.IsTalk) {
					var hatchPanel = UIManager.Instance.GetPanel<HatchPanel>();
					if (UIManager.Instance.IsOpen(hatchPanel)) {
						hatchPanel.OnClosedNotify -= PlayStory;
						hatchPanel.OnClosedNotify += PlayStory;
					} else {
						var eggPanel = UIManager.Instance
						                        .GetPanel<EggbeaterPanel>();
						if (UIManager.Instance.IsOpen(eggPanel)) {
							eggPanel.OnClosedNotify -= PlayStory;
							eggPanel.OnClosedNotify += PlayStory;
						} else {
							PlayStory();
						}
					}
				} else {
					// The scene change runs through a TimeMgr task of 1. ChangeScene still returns
					// early if monsters or dragons are retreating at that moment.
					TimeMgr.Instance.AddTask(1, false, () => { ChangeScene(); });
				}

				break;
			case GlobalEnum.GameState.Defeat:
				// Defeat drops one level but never below 1. For example, level 5 becomes 4, and
				// level 1 stays at 1.
				SingleDataMgr<WordManager>.Instance.CurPlayer.ChangeSceneLevel(
					SingleDataMgr<WordManager>.Instance.CurPlayer
					                          .SceneLv <= 1
						? 1
						: SingleDataMgr<WordManager>.Instance
						                            .CurPlayer.SceneLv - 1);
				TimeMgr.Instance.AddTask(1, false, () => { ChangeScene(); });
				break;
		}
	}

	/// <summary>
	/// Called directly or from a panel close event. It returns while either panel is still open, so
	/// the remaining panel's close event calls it again.
	/// </summary>
	private void PlayStory() {
		var hatchPanel = UIManager.Instance.GetPanel<HatchPanel>();
		var eggPanel = UIManager.Instance.GetPanel<EggbeaterPanel>();
		if (UIManager.Instance.IsOpen(hatchPanel) ||
		    UIManager.Instance.IsOpen(eggPanel)) {
			return;
		}

		// Both subscriptions are removed before playing, so the story starts only once.
		hatchPanel.OnClosedNotify -= PlayStory;
		eggPanel.OnClosedNotify -= PlayStory;


		SingleDataMgr<LevelStoryDataMgr>.Instance.PlayStory(
			SingleDataMgr<WordManager>.Instance.CurLevelData.Level,
			() => { ChangeScene(); });
	}

	/// <summary>
	/// Story levels that TestPlayStory cycles through, one per call.
	/// </summary>
	private int[] sceneLevelArray = new int[6]
		{ 6, 21, 41, 61, 81, 101 };

	private int levelIndex = 0;

	private void TestPlayStory() {
		var hatchPanel = UIManager.Instance.GetPanel<HatchPanel>();
		var eggPanel = UIManager.Instance.GetPanel<EggbeaterPanel>();
		if (UIManager.Instance.IsOpen(hatchPanel) ||
		    UIManager.Instance.IsOpen(eggPanel)) {
			return;
		}

		hatchPanel.OnClosedNotify -= TestPlayStory;
		eggPanel.OnClosedNotify -= TestPlayStory;


		SingleDataMgr<LevelStoryDataMgr>.Instance.PlayStory(
			sceneLevelArray[levelIndex],
			() => {
				UnityEngine.Debug.Log("播放完成");
				// The index wraps after the last entry, so index 5 goes back to 0.
				levelIndex = (levelIndex + 1) % sceneLevelArray.Length;
				UnityEngine.Debug.Log(" 播放  完成");
			});
	}

	/// <summary>
	/// Creates an empty GameObject under this manager to group entities of one kind.
	/// </summary>
	private UnityEngine.Transform NewRoot(string name) {
		UnityEngine.Transform trans = new UnityEngine.GameObject(name).transform;
		trans.SetParent(transform);
		return trans;
	}


	/// <summary>
	/// 获取当前场景怪物数据
	/// </summary>
	/// <returns></returns>
	public System.Collections.Generic.List<Entity> GetCurSceneMonsters() {
		return null;
	}


	protected override void OnDestroy() {
		// Cleared here; Start sets it true, and the flag is read outside this class.
		GlobalGameData.ResetSingleton = false;
		UnRegisterEvents();

		UnityEngine.Resources.UnloadUnusedAssets();
		base.OnDestroy();
	}


	private void RegisterEvents() {
		SingleDataMgr<WordManager>.Instance.OnLevelChangeNotify +=
			OnSceneLevelChange;
	}

	private void UnRegisterEvents() {
		SingleDataMgr<WordManager>.Instance.OnLevelChangeNotify -=
			OnSceneLevelChange;
	}

	/// <summary>
	/// Picks the left edge when the random int is above 5 and the right edge otherwise, with y
	/// random between the two corners' y values.
	/// </summary>
	private UnityEngine.Vector3 RandomMonsterPos() {
		var isLeft = Tools.RandomInt(0, 11) > 5;

		var y = Tools.RandomFloat(m_MonsterBornRightTop.y, m_MonsterBornLeftBottom.y);

		return new UnityEngine.Vector3(isLeft
			                               ? m_MonsterBornLeftBottom.x
			                               : m_MonsterBornRightTop.x, y, 0);
	}

	/// <summary>
	/// Each monster actor held by WordManager gets a pooled entity. Actors whose entity cannot be
	/// created are skipped.
	/// </summary>
	private void InitMonsters() {
		var enumer =
			SingleDataMgr<WordManager>.Instance.CurMonsterActorDics.GetEnumerator();
		while (enumer.MoveNext()) {
			Actor monsterActor = enumer.Current.Value;
			MonsterEntity entity = GenerateMonsterEntity(monsterActor);
			if (entity != null) {
				var pos = RandomMonsterPos();
				// The offset lies between 0 and 2.1 and its sign is random. It shifts y, which is
				// clamped to the area limits, and it also shifts x, which is not clamped.
				var offset = Tools.RandomFloat(0f, 2.1f);
				offset = Tools.RandomFloat(0f, 1.1f) > 0.5f
					         ? offset
					         : -offset;
				pos.y += offset;
				if (pos.y >= AreaLimitTopLeftTrans.position.y)
					pos.y = AreaLimitTopLeftTrans.position.y;
				if (pos.y <= AreaLimitBottomRightTrans.position.y)
					pos.y = AreaLimitBottomRightTrans.position.y;

				// For example, a spawn at (-8, 1) with offset -1.5 ends at (-9.5, -0.5) if -0.5
				// lies inside the area limits.
				pos.x += offset;
				entity.InitData(monsterActor, MonsterRoot, pos,
				                GlobalEnum.RoleEntityState.Idle);
				RegisterMonsterEvents(entity);
			}
		}

		enumer.Dispose();
	}

	/// <summary>
	/// Any monster death clears the first-find flag. Victory is judged by WordManager's monster
	/// actor dictionary, not by this class's entity dictionary.
	/// </summary>
	private void OnMonsterEntityDie(Entity monster) {
		CurSceneIsFirstFind = false;
		if (monster is MonsterEntity monsterEntity) {
			UnRegisterMonsterEvents(monsterEntity);
			m_CurMonsterEntityDics.Remove(monsterEntity.Guid);
		}

		if (SingleDataMgr<WordManager>.Instance.CurMonsterActorDics.Count ==
		    0) {
			CurGameState = GlobalEnum.GameState.Victory;
			// On victory, living dragons walk back and dead ones are revived; RefreshGame then
			// runs from the IsDragonMoveToHome setter once every dragon has arrived.
			DragonsMoveToHome();
		}
	}

	private void RegisterMonsterEvents(MonsterEntity m) {
		m.OnEntityDieNotify += OnMonsterEntityDie;

		m.OnArrivedHomeNotify += OnMonsterArrivedHome;
	}

	private void UnRegisterMonsterEvents(MonsterEntity m) {
		m.OnEntityDieNotify -= OnMonsterEntityDie;

		m.OnArrivedHomeNotify -= OnMonsterArrivedHome;
	}

	/// <summary>
	/// A retreated monster goes back to the pool. When the last one arrives, clearing
	/// IsMonsterMoveToHome hands control to the dragon revival or the next round.
	/// </summary>
	private void OnMonsterArrivedHome(Entity monster) {
		if (monster is MonsterEntity monsterEntity) {
			UnRegisterMonsterEvents(monsterEntity);
			m_CurMonsterEntityDics.Remove(monster.Guid);
			PoolManager.Instance.DisposeEntity(monsterEntity);
		}

		UnityEngine.Debug.Log($"---------怪物:{monster.Guid}已经回到家------");
		if (m_CurMonsterEntityDics.Count == 0) {
			UnityEngine.Debug.Log("-----等待龙拖拽上场------");
			IsMonsterMoveToHome = false;
		}
	}

	/// <summary>
	/// Handles both recall into the bag and sending out of it. A recall only counts when the dragon
	/// is still listed on the field.
	/// </summary>
	private void OnDragonEntityBagChange(DragonEntity entity) {
		if (entity.DragonActor.InBag) {
			if (m_CurDragonEntityDics.ContainsKey(entity.Guid)) {//收回
				Tools.Notify(OnDragonInBagNotify, entity.DragonActor);
				m_CurDragonEntityDics.Remove(entity.Guid);
				UnRegisterDragonEvents(entity);
				// When the last field dragon is recalled, living monsters retreat and the state
				// becomes ComeBack. With no monsters, the flag is cleared directly, because
				// MonstersMoveToHome sets it only while iterating over monsters.
				if (m_CurDragonEntityDics.Count == 0) {
					MonstersMoveToHome();
					if (m_CurMonsterEntityDics.Count > 0) {
						CurGameState = GlobalEnum.GameState.ComeBack;
					} else {
						IsMonsterMoveToHome = false;
					}
				}

				// A dragon recalled mid-retreat will not reach home, so it is subtracted from the
				// pending arrivals.
				if (IsDragonMoveToHome) {
					DragonMoveToHomeCount--;
				}

				TempDragonCount--;
			}
		} else {//出战
			// Sending out starts a round only from Waitting and only when exactly one dragon is
			// listed, which is the first one on the field.
			if (CurGameState == GlobalEnum.GameState.Waitting &&
			    m_CurDragonEntityDics.Count == 1)
				StartCurScene();
			Tools.Notify(OnDragonOutBagNotify, entity.DragonActor);
		}
	}


	/// <summary>
	/// 获取龙的出现位置
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	private System.Collections.Generic.List<UnityEngine.Vector3> GetDragonPos(int index) {
		return m_DragonBornPoss[index];
	}

	/// <summary>
	/// 让存活的和死亡的龙返回
	/// </summary>
	private void DragonsMoveToHome() {
		// The count is taken before dead dragons are regenerated, because GenerateDragonEntity
		// adds them to the field dictionary. A total of 0 clears IsDragonMoveToHome at once.
		DragonMoveToHomeCount = m_DiedDragonActors.Count +
		                        m_CurDragonEntityDics.Count;
		int i = 0;
		System.Collections.Generic.List<UnityEngine.Vector3> poss =
			GetDragonPos(DragonMoveToHomeCount - 1 < 0 ? 0 : DragonMoveToHomeCount - 1);
		if (m_CurDragonEntityDics.Count > 0) {
			var enumer = m_CurDragonEntityDics.GetEnumerator();


			while (enumer.MoveNext()) {
				if (enumer.Current.Value is DragonEntity alive) {
					// The second argument restores hp to InitHp; the other values are passed as
					// they stand.
					alive.DragonActor.ChangeParams(-10000,
					                               alive.DragonActor.InitHp,
					                               -10000, -10000, -10000); //龙如果还在出战区域
					var pos = poss[i++];
					alive.SetResetPos(pos);
					alive.ChangeState(GlobalEnum.RoleEntityState.Reset);
					IsDragonMoveToHome = true;
				}
			}

			enumer.Dispose();
		}


		for (int j = 0; j < m_DiedDragonActors.Count; j++) {
			DragonActor actor = m_DiedDragonActors[j];
			DragonEntity d = GenerateDragonEntity(actor);
			d.InitData(actor, DragonRoot, UnityEngine.Vector3.zero,
			           GlobalEnum.RoleEntityState.Idle);
			var pos = poss[i++];
			// The starting point is random inside the monster band, 2 units in from each side.
			d.Position = new UnityEngine.Vector3(
				Tools.RandomFloat(m_MonsterBornLeftBottom.x + 2,
				                  m_MonsterBornRightTop.x - 2),
				Tools.RandomFloat(m_MonsterBornLeftBottom.y,
				                  m_MonsterBornRightTop.y), 0);
			// Taking the actor out of the bag marks it as fielded again before it walks to its
			// point.
			actor.ChangeBagState(false);

			d.SetResetPos(pos);
			d.ChangeState(GlobalEnum.RoleEntityState.Reset);
			IsDragonMoveToHome = true;
			Tools.Notify(OnDragonReviveNotify, actor);
		}

		// Cleared so that the revived actors no longer count against MaxDragonCount.
		m_DiedDragonActors.Clear();
	}

	private void ChangeScene() {
		// A retreat still in progress blocks the scene change; RefreshGame starts the round later
		// instead.
		if (IsMonsterMoveToHome || IsDragonMoveToHome)
			return;
		var enumer = m_CurMonsterEntityDics.GetEnumerator();
		while (enumer.MoveNext()) {
			PoolManager.Instance.DisposeEntity(enumer.Current.Value);
		}

		enumer.Dispose();
		m_CurMonsterEntityDics.Clear();

		StartBattle();
	}

	/// <summary>
	/// 开始战斗
	/// </summary>
	private void StartBattle() {
		// Spawns the new monsters, revives and idles every field dragon, and then enters ATk, in
		// that order.
		InitMonsters();
		CurSceneIsFirstFind = true;
		var enumer = m_CurDragonEntityDics.GetEnumerator();
		while (enumer.MoveNext()) {
			// Resurgence is called on every field entity's actor; only DragonEntity instances are
			// also reset to waiting and idle with fresh skills.
			enumer.Current.Value.RoleActor.Resurgence();
			if (enumer.Current.Value is DragonEntity drag) {
				drag.WaitState = true;
				drag.ResetSkill();
				drag.ChangeState(GlobalEnum.RoleEntityState.Idle);
			}
		}

		enumer.Dispose();

		Tools.Notify(OnDragonResetNotify);
		IsStartFindEnemy = true;
		CurGameState = GlobalEnum.GameState.ATk;
		// Relies on m_CurLevelData having been set by OnSceneLevelChange.
		UIManager.Instance.GetPanel<MainPanel>()
		         ?.ShowBattleTips(GlobalEnum.BattleState.LevelStart,
		                          m_CurLevelData.Level);
	}

	/// <summary>
	/// 开始当前场景
	/// </summary>
	private void StartCurScene() {
		// Needs both retreats finished and at least one dragon on the field. Leftover monsters are
		// returned to the pool and their actors marked dead before the battle restarts.
		if (IsMonsterMoveToHome || IsDragonMoveToHome || !HaveDragon)
			return;
		var enumer = m_CurMonsterEntityDics.GetEnumerator();
		while (enumer.MoveNext()) {
			if (enumer.Current.Value is MonsterEntity m) {
				PoolManager.Instance.DisposeEntity(m);
				m.MonsterActor.Dead();
			}
		}

		enumer.Dispose();
		m_CurMonsterEntityDics.Clear();
		StartBattle();
	}

	/// <summary>
	/// 所有怪物回到起始点
	/// </summary>
	private void MonstersMoveToHome() {
		// Each monster walks horizontally to the edge on its own side of x = 0, keeping its y and
		// z.
		var enumer = m_CurMonsterEntityDics.GetEnumerator();
		while (enumer.MoveNext()) {
			// Set inside the loop, so an empty dictionary leaves the flag unchanged.
			IsMonsterMoveToHome = true;
			RoleEntity r = enumer.Current.Value;
			float y = r.Position.y;
			float z = r.Position.z;
			UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
			Tools.SetLocalScaleX(r, r.OriginalLocalScale.x);
			// The x scale is negated on the right side only when the monster is at or past the
			// edge, and on the left side only when it is not past it. For example, with an edge at
			// 8, a monster at x 3 keeps its original scale, and one at x -3 gets the negated
			// scale.
			if (r.LocalPosition.x >= 0) {
				pos = new UnityEngine.Vector3(m_MonsterBornRightTop.x, y, z);
				Tools.SetLocalScaleX(
					r, r.LocalPosition.x >= pos.x
						   ? -r.OriginalLocalScale.x
						   : r.OriginalLocalScale.x);
			} else {
				pos = new UnityEngine.Vector3(-m_MonsterBornRightTop.x, y, z);
				Tools.SetLocalScaleX(
					r, r.LocalPosition.x < pos.x
						   ? r.OriginalLocalScale.x
						   : -r.OriginalLocalScale.x);
			}

			r.SetResetPos(pos);
			r.ChangeState(GlobalEnum.RoleEntityState.Reset);
		}

		enumer.Dispose();
	}


	/// <summary>
	/// Picking up a field dragon removes it from the dictionary and its death handler. Dropping it
	/// re-adds it only if it is out of the bag and not already listed, so repeated drops cannot
	/// subscribe twice.
	/// </summary>
	private void OnDragonDrag(DragonEntity entity, bool drag) {
		if (entity is DragonEntity drag1) {
			if (drag) {
				if (m_CurDragonEntityDics.ContainsKey(drag1.Guid)) {
					m_CurDragonEntityDics.Remove(drag1.Guid);
					drag1.OnEntityDieNotify -= OnDragonEntityDie;
				}
			} else {
				if (entity.RoleActor is DragonActor dragonActor && !dragonActor.InBag &&
				    !m_CurDragonEntityDics.ContainsKey(drag1.Guid)) {
					m_CurDragonEntityDics.Add(drag1.Guid, drag1);
					drag1.OnEntityDieNotify += OnDragonEntityDie;
				}
			}
		}
	}

	/// <summary>
	/// A dead field dragon's actor is queued for revival. When the last one dies, the monsters
	/// retreat and the state becomes Defeat.
	/// </summary>
	private void OnDragonEntityDie(Entity entity) {
		CurSceneIsFirstFind = false;
		if (entity is DragonEntity dragon) {
			if (m_CurDragonEntityDics.ContainsKey(dragon.Guid)) {
				m_CurDragonEntityDics.Remove(dragon.Guid);
				UnRegisterDragonEvents(dragon);
				UnityEngine.Debug.Log($"  OnDragonEntityDie -------->guid:{dragon.Guid} id:{dragon.Id}");

				m_DiedDragonActors.Add(dragon.DragonActor);
				if (m_CurDragonEntityDics.Count == 0 &&
				    m_CurMonsterEntityDics.Count >= 0) {
					MonstersMoveToHome();
					CurGameState = GlobalEnum.GameState.Defeat;
				}

				Tools.Notify<DragonActor>(OnDragonDiedNotify,
				                          dragon.DragonActor);
			}
		}
	}

	/// <summary>
	/// Four handlers are attached here; UnRegisterDragonEvents detaches the same four.
	/// </summary>
	private void RegisterDragonEvents(DragonEntity d) {
		d.OnDragonEntityBagChangeNotify += OnDragonEntityBagChange;
		d.OnDragonDragNotify += OnDragonDrag;
		d.OnEntityDieNotify += OnDragonEntityDie;
		d.OnArrivedHomeNotify += OnDragonArrivedHome;
	}

	private void UnRegisterDragonEvents(DragonEntity d) {
		d.OnDragonEntityBagChangeNotify -= OnDragonEntityBagChange;
		d.OnDragonDragNotify -= OnDragonDrag;
		d.OnEntityDieNotify -= OnDragonEntityDie;
		d.OnArrivedHomeNotify -= OnDragonArrivedHome;
	}

	private void OnDragonArrivedHome(RoleEntity entity) {
		// Each arrival moves the retreat one step closer to done; the setter clamps the value at
		// zero.
		DragonMoveToHomeCount--;
	}

	private void OnSceneLevelChange(LevelData levelData) {
		UnityEngine.Debug.Log("levelData-->" + levelData.Level);
		m_CurLevelData = levelData;
	}


	/// <summary>
	/// 生成怪物实体
	/// </summary>
	/// <param name="actor"></param>
	/// <returns></returns>
	public MonsterEntity GenerateMonsterEntity(Actor actor) {
		// The entity is listed under the actor's Guid. Dictionary.Add throws if that Guid is
		// already present.
		TestSpineMonsterEntity entity =
			PoolManager.Instance.GetEntity<TestSpineMonsterEntity>(actor.Path);

		if (entity != null) {
			m_CurMonsterEntityDics.Add(actor.Guid, entity);
			entity.name = $"{actor.Guid}_{actor.Id}";
		}

		return entity;
	}

	/// <summary>
	/// 生成龙实体
	/// </summary>
	/// <param name="actor"></param>
	public DragonEntity GenerateDragonEntity(Actor actor) {
		// Besides listing the entity under the actor's Guid, this attaches the dragon event
		// handlers. Callers still have to call InitData on the result.
		DragonEntity spineDragonEnity = DragonEntity.GenerateDragonEntity(actor);
		if (spineDragonEnity != null) {
			m_CurDragonEntityDics.Add(actor.Guid, spineDragonEnity);
			RegisterDragonEvents(spineDragonEnity);
			spineDragonEnity.name = $"{actor.Guid}_{actor.Id}";
		}

		return spineDragonEnity;
	}

	/// <summary>
	/// 是否还可以生成龙实体
	/// </summary>
	/// <returns></returns>
	public bool IsGenerateDragonEntity() {
		// Both sums must stay below 5. For example, 3 field dragons and 1 dead one give 4 and
		// pass, while TempDragonCount 4 plus 1 dead gives 5 and fails.
		return (m_CurDragonEntityDics.Count + m_DiedDragonActors.Count) <
		       MaxDragonCount &&
		       (TempDragonCount + m_DiedDragonActors.Count) < MaxDragonCount;
	}

	public RoleEntity GetEntityByGuid<T>(int guid) where T : RoleEntity {
		// DragonEntity as T searches the dragons; any other T searches the monsters. A Guid that
		// is not found returns null.
		if (typeof(T) == typeof(DragonEntity)) {
			if (m_CurDragonEntityDics.ContainsKey(guid)) {
				return m_CurDragonEntityDics[guid];
			}
		} else {
			if (m_CurMonsterEntityDics.ContainsKey(guid))
				return m_CurMonsterEntityDics[guid];
		}

		return null;
	}

	public void PauseAll() {
		var e = m_CurDragonEntityDics.GetEnumerator();
		while (e.MoveNext()) {
			RoleEntity entity = e.Current.Value;
			// SelfPause is set before Pause, and ResumeAll clears it before ReStart.
			entity.SelfPause = true;
			entity.Pause();
		}

		e.Dispose();
		var e1 = m_CurMonsterEntityDics.GetEnumerator();
		while (e1.MoveNext()) {
			RoleEntity entity = e1.Current.Value;
			entity.SelfPause = true;
			entity.Pause();
		}

		e1.Dispose();
	}

	public void ResumeAll() {
		var e = m_CurDragonEntityDics.GetEnumerator();
		while (e.MoveNext()) {
			RoleEntity entity = e.Current.Value;
			entity.SelfPause = false;
			entity.ReStart();
		}

		e.Dispose();
		var e1 = m_CurMonsterEntityDics.GetEnumerator();
		while (e1.MoveNext()) {
			RoleEntity entity = e1.Current.Value;
			entity.SelfPause = false;
			entity.ReStart();
		}

		e1.Dispose();
	}

	/// <summary>
	/// Debug keys for pushing a test dragon onto the field and for loading, saving, fetching or
	/// sending data manager state.
	/// </summary>
	private void TestNet() {
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.A)) {
			DragonActor pushTest =
				SingleDataMgr<DragonBagDataMgr>.Instance.pushTest();
			if (pushTest != null) {
				GenerateDragonEntity(pushTest).InitData(
					pushTest, m_DragonRoot, UnityEngine.Vector3.zero,
					GlobalEnum.RoleEntityState.Idle);
				pushTest.ChangeBagState(false);
			}
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.B)) {
			SingleDataMgr<HatchDataMgr>.Instance.InitData(() => {
				SingleDataMgr<EggbeaterDataMgr>.Instance.InitData(
					() => {
						SingleDataMgr<HatchBagDataMgr>.Instance.InitData(null);
					});
			});
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.C)) {
			SingleDataMgr<HatchDataMgr>.Instance.SaveHatchData();
			SingleDataMgr<EggbeaterDataMgr>.Instance.SaveData();
			SingleDataMgr<HatchBagDataMgr>.Instance.SaveHatchBagData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.D)) {
			NetManager.Instance.GetHatchBagData(
				SingleDataMgr<WordManager>.Instance.CurPlayer.Guid, null);
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.E)) {
			BagDataInfos bagDatas = new BagDataInfos();

			BagDataInfo bagData1 = new BagDataInfo(10, 20);
			BagDataInfo bagData2 = new BagDataInfo(210, 220);

			System.Collections.Generic.List<BagDataInfo> infos =
				new System.Collections.Generic.List<BagDataInfo>()
					{ bagData1, bagData2 };

			bagDatas.guid =
				SingleDataMgr<WordManager>.Instance.CurPlayer.Guid;
			bagDatas.bagDataList = infos;

			NetManager.Instance.SendHatchBagData(
				UnityEngine.JsonUtility.ToJson(bagDatas));
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F)) {
			SingleDataMgr<TaskDataMgr>.Instance.TestGetNetData(null);
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.G)) {
			SingleDataMgr<TaskDataMgr>.Instance.TestPutNetData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.H)) {
			SingleDataMgr<EggbeaterDataMgr>.Instance.TestGetNetData(null);
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.I)) {
			SingleDataMgr<EggbeaterDataMgr>.Instance.TestPutNetData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.J)) {
			SingleDataMgr<TurntableDataMgr>.Instance.TestGetNetData(null);
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.K)) {
			SingleDataMgr<TurntableDataMgr>.Instance.TestPutNetData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.L)) {
			SingleDataMgr<ShopDataMgr>.Instance.TestGetNetData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.M)) {
			SingleDataMgr<ShopDataMgr>.Instance.TestPushData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.N)) {
			SingleDataMgr<SettingDataMgr>.Instance.TestGetNetData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.O)) {
			SingleDataMgr<SettingDataMgr>.Instance.TestPushData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.P)) {
			SingleDataMgr<SignInDataMgr>.Instance.TestGetNetData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Q)) {
			SingleDataMgr<SignInDataMgr>.Instance.TestPushData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.R)) {
			SingleDataMgr<DragonBagDataMgr>.Instance.TestGetNetData();
		}

		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.S)) {
			SingleDataMgr<DragonBagDataMgr>.Instance.TestPushData();
		}
	}

	private void SaveData() {
		// Nothing is saved while the guide is running. Otherwise the player info and every data
		// manager are saved.
		if (SingleDataMgr<WordManager>.Instance.CurPlayer.GuideState == (int)GlobalEnum.GuideState.Started) {
			return;
		}

		SingleDataMgr<WordManager>.Instance.CurPlayer.SavePlayerInfo();
		SingleDataMgr<SignInDataMgr>.Instance.SendSaveSignInData();
		SingleDataMgr<ShopDataMgr>.Instance.SendSaveShopDatas();
		SingleDataMgr<SettingDataMgr>.Instance.SendSaveSettingDatas();
		SingleDataMgr<DragonBagDataMgr>.Instance.SendSaveDragonsData();
		SingleDataMgr<EggbeaterDataMgr>.Instance.SaveData();
		SingleDataMgr<HatchDataMgr>.Instance.SaveHatchData();
		SingleDataMgr<TurntableDataMgr>.Instance.SaveTurntableData();
		SingleDataMgr<HatchBagDataMgr>.Instance.SaveHatchBagData();
		SingleDataMgr<TaskDataMgr>.Instance.SaveTaskData();
		SingleDataMgr<RewardBagDataMgr>.Instance.SaveData();
		SingleDataMgr<LevelStoryDataMgr>.Instance.SaveData();

		SingleDataMgr<RankingListPanelDataMgr>.Instance.SavePlayerRankData();
	}

	private void OnApplicationFocus(bool hasFocus) {
		// Losing focus after login setup raises OnLoseFocusNotify and saves everything; regaining
		// focus does nothing.
		if (!hasFocus && GlobalGameData.LoginInit) {
			Tools.Notify(OnLoseFocusNotify);
			SaveData();
		}
	}
}
