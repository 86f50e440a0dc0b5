using UnityEngine;

/// <summary>
/// Drives one level through a state machine: scouting, preparation, heist, then the end screens.
/// The backup fields below are static, so they outlive the scene reload that every replay performs.
/// A replay reads them back instead of asking the player again.
/// </summary>
public class GameManager : Singleton<GameManager> {

	/// <summary>
	/// Used to store backup data between every replay of a level, including the equipment and the character selection.
	/// </summary>
	protected static Item[] m_TeamBackUp;
	protected static InventoryItem[] m_InventoryBackUp;
	/// <summary>
	/// Set just before a level reload and read during the first INITIALIZATION frame of the
	/// reloaded scene. It picks between a fresh start, reopening the shop, or jumping straight into
	/// the heist.
	/// </summary>
	protected static ReplayMode m_ReplayMode = ReplayMode.NONE;


	/// <summary>
	/// Defines the state of the Game.
	/// </summary>
	protected enum GameState { 	INITIALIZATION, PREPARATION_SCREEN, 
								OBSERVATION, IN_GAME, DETECTED, ALTERNATIVE_WIN, 
								PAUSE_SCREEN, WINNING_SCREEN, LOSING_SCREEN , CINEMATIC };

	/// <summary>
	/// Defines how the level is started again after a replay.
	/// </summary>
	protected enum ReplayMode {	NONE, BUY, ROBBERY };

	/// <summary>
	/// the current game state.
	/// </summary>
	protected GameState m_GameStateCurrent;

	/// <summary>
	/// The game inventory. This is an array of Inventory Item which can contain
	/// null values, representing not yet selected and empty slots.
	/// </summary>
	protected InventoryItem[] m_InGameInventory;

	/// <summary>
	/// Same as inventory but for in game character selection
	/// </summary>
	protected Item[] m_InGameTeam;


	protected bool m_InDialogue = false;
	public Dialog m_DialogCurrent;
	/// <summary>
	/// The reperage popup.
	/// </summary>
	protected GameObject m_ReperagePopup;

	/// <summary>
	/// The game clock runs at twice this value, so the default of 50 gives a time scale of 100.
	/// </summary>
	public float m_FastForwardSpeed = 50f;
	protected bool m_InFastForward;
	protected bool m_FastForwardSuspended = false;

	protected bool m_FastForwardLock = false;
	/// <summary>
	/// Counts nested lock requests. Only the first lock and the last unlock change state, so each
	/// LockFastForward call must be paired with one UnLockFastForward call.
	/// </summary>
	protected int m_FastForwardLockCount = 0;

	protected FastForwardLock m_FastForwardLockIcon;

	/// <summary>Defines the ContactTimeDelayDefault.</summary>
	public float m_ContactTimeDelayDefault { get; set; }

	/// <summary>The current camera slide.</summary>
	protected Vector3 m_RemainingSlideCurrent = Vector3.zero;

	/// <summary>The minimum camera slide that will be threated.</summary>
	public float m_RemainingSlideMinimum = 0.5f;

	/// <summary>
	/// The strength factor for the node inertia. Arbitrary value between 0 and 1.
	/// 0   : the inertia will stop instantly
	/// 0.5 : 50% less power every frame
	/// 0.99: ...
	/// 1.0 : the inertia is kept from the start of the slide at the frame the user gets back his finger
	/// < 0 : the inertia is going the wrong direction
	/// > 1 : the inertia power increase every frame
	/// </summary>
	public float m_InertiaStrength = 0.99f;

	/// <summary>
	/// Used to know if the camera should be locked on a Character.
	/// </summary>
	protected bool m_IsCameraLockedOnCharacter;

	/// <summary>
	/// Zoom the player had in observation mode. It is saved when the preparation screen opens and
	/// restored when the player goes back to observing.
	/// </summary>
	protected float m_CameraZoomBackUp;

	/// <summary>
	/// Time of the level.
	/// </summary>
	protected float m_StartingTime;

	/// <summary>
	/// The time the player stay in the Observartion mode.
	/// </summary>
	protected float m_OffsetTime;

	/// <summary>
	/// The m_time when alarm was triggered.
	/// </summary>
	protected float m_AlarmStartingTime;

	/// <summary>
	/// The time before losing when alarm is triggered.
	/// </summary>
	public float m_AlarmTimeBeforeLosing = 10;

	/// <summary>
	/// Used to trace the alarm trigger
	/// </summary>
	protected string m_AlarmTrigger;

	/// <summary>
	/// Whether the alarm has been triggered.
	/// </summary>
	protected bool m_AlarmTriggered;

		/// <summary>
		/// Set once the police sound has played, so the sound fires a single time per alarm.
		/// </summary>
		protected bool m_SirenTriggered;

	/// <summary>
	/// saved money during robbery time.
	/// </summary>
	protected int m_SafeMoney;

	/// <summary>
	/// The item containing the bonus.
	/// </summary>
	protected BonusItem m_BonusItem;

	/// <summary>
	/// The character who is stealing
	/// </summary>
	protected Character m_Stealer;

	protected Thief m_Thief;
	protected Engineer m_Engineer;
	protected Cameleon m_Cameleon;
	protected Chacker m_Chacker;
	protected Helicopter m_Helicopter;
	protected DrillingMachine m_DrillingMachine;
	public Cinematic m_Cinematic;

	/// <summary>
	/// Called to prepare the initial data.
	/// </summary>
	void Awake() {

		// The characters start hidden. Only those picked in the preparation screen, or restored
		// from the backup, are shown again later.
		m_StartingTime = Time.time;
		m_SafeMoney = 0;

		// Inventory Initialization
		m_InGameInventory = new InventoryItem[Inventory.nbInventoryMaxSize];
		// Three slots to match the team backup and the preparation screen's character slots.
		m_InGameTeam = new Item[Team.nbTeamMaxSize];

		IsCameraLockedOnCharacter = true;

		GameObject thief_holder = GameObject.Find("Thief");
		if (thief_holder) {
			m_Thief = thief_holder.GetComponentInChildren<Thief>();
			m_Thief.Hide();
		}


		GameObject engi_holder = GameObject.Find("Engineer");
		if (engi_holder) {
			m_Engineer = engi_holder.GetComponentInChildren<Engineer>();
			m_Engineer.Hide();
		}

		GameObject camel_holder = GameObject.Find("Cameleon");
		if (camel_holder) {
			m_Cameleon = camel_holder.GetComponentInChildren<Cameleon>();
			m_Cameleon.Hide();
		}


		GameObject chek_holder = GameObject.Find("Chacker");
		if (chek_holder) {
			m_Chacker = chek_holder.GetComponentInChildren<Chacker>();
			m_Chacker.Hide();
		}



		// Find returns null when the object is missing, so this line throws before the log below
		// can run.
		m_ReperagePopup = GameObject.Find("Reperage").gameObject;
		if (!m_ReperagePopup) {
			Debug.LogError("[GameManager] Missing 'Reperage' game object.");
		}

		// Kept so fast forward can scale the input delay and later restore it exactly.
		m_ContactTimeDelayDefault = InputManager.Instance.m_ContactTimeDelay;

		m_GameStateCurrent = GameState.INITIALIZATION;
		if(GameObject.FindObjectOfType<FastForwardLock>() != null){
			this.m_FastForwardLockIcon = GameObject.FindObjectOfType<FastForwardLock>();
		}
		TurnOffFastForward ();
	}

	/// <summary>
	/// Rebuilds the preparation screen. A shop replay fills it with the previous selection instead
	/// of an empty one.
	/// </summary>
	protected void Initialize() {
		// Scale Preparation Screen according to the Resolution of the Camera.
		PreparationScreen preparationScreen = PreparationScreen.Instance;
		float heightRatio = CameraManager.ConvertScreenHeightPercentageIntoScale(1f);
		// Scales the screen from the camera's full-height scale. A height ratio of 14.62, for
		// example, gives a scale of 2.
		float scale = heightRatio / 7.31f;
		preparationScreen.transform.localScale = new Vector3(scale, scale, 1f);

		if(m_ReplayMode == ReplayMode.NONE) {
			preparationScreen.Initialize();
		}
		else {
			preparationScreen.Initialize(m_TeamBackUp, m_InventoryBackUp);
		}

		preparationScreen.Hide();
		TurnOffFastForward ();
	}
	
	/// <summary>
	/// Manage the input of the player, the logics of the interactions and the theme camera.
	/// </summary>
	void Update()
	{
		// Manage user input.
		InputManager inputManager = InputManager.Instance;
		inputManager.UpdateInput();
	
		// Runs for a single frame, then moves to another state. A finished cinematic returns here,
		// and then, since the cinematic evaluates as false, the level goes to OBSERVATION.
		if (m_GameStateCurrent == GameState.INITIALIZATION) {
			// The helicopter and drilling machine are looked up here so they exist before a
			// robbery replay reveals them from the backed-up inventory. Both start invisible until
			// a tool selects them.
			GameObject helicopter_holder = GameObject.Find("Helicopter");
			if (helicopter_holder) {
				m_Helicopter = helicopter_holder.GetComponentInChildren<Helicopter>();
				m_Helicopter.IsVisible = false;
			}
	
				
			GameObject drilling_holder = GameObject.Find("DrillingMachine");
			if (drilling_holder) {
				m_DrillingMachine = drilling_holder.GetComponentInChildren<DrillingMachine>();
				m_DrillingMachine.IsVisible = false;
			}

			// Initialize the Game.
			HUD hud = HUD.Instance;


			if(m_ReplayMode == ReplayMode.NONE) {
		
				
		
				Initialize();
				hud.ShowObservationGlasses();
				// Unity objects compare equal to false when unassigned or destroyed, so this
				// checks whether a dialog was set in the scene.
				if (m_DialogCurrent != false) {
					Debug.Log ("Activating DIALOG");
						m_DialogCurrent.Show ();
				}



		
				if (m_Cinematic != false) {
					m_GameStateCurrent = GameState.CINEMATIC;
						m_Cinematic.Show ();
				} else {
					m_GameStateCurrent = GameState.OBSERVATION;
				}

			}
			else if(m_ReplayMode == ReplayMode.BUY) {
				Initialize();
				hud.ShowObservationGlasses();
				m_GameStateCurrent = GameState.OBSERVATION;
			}
			else if(m_ReplayMode == ReplayMode.ROBBERY) {
				// A robbery replay skips scouting and preparation. It rebuilds the team and the
				// inventory straight from the static backups.
				hud.HideObservationGlasses();

				// The team comes first, because it selects the first team member. The camera lines
				// below need that selected character.
				CreateInGameTeamFromBackUp();
				CreateInGameInventoryFromBackUp();

				hud.ShowFastForwardButton();
				// Ugly method to clear preparation Screen icons

				HidePreparationGlows();
				
				// Ugly way to refresh camera on character.
				CameraManager.Instance.SetPosition(InteractionManager.Instance.SelectedCharacter.transform.position);
				CameraManager.Instance.CorrectCameraPosition();
			
				m_GameStateCurrent = GameState.IN_GAME;
			}
		}
		else if(m_GameStateCurrent == GameState.CINEMATIC) {
			if (inputManager.IsClicking()){
				m_Cinematic.ShowNextPage();
			}
			// The cinematic counts as false once it has been destroyed after its last page, which
			// ends this state.
			if (m_Cinematic == false) {
				m_GameStateCurrent = GameState.INITIALIZATION;
			}
		}
		

		if (m_GameStateCurrent == GameState.PREPARATION_SCREEN) {
			// User inputs on Preparation Screen.
			if(inputManager.IsClicking()) {
				// Hud button input.
				HUD hud = HUD.Instance;
				Vector2 inputPosition = inputManager.GetWorldSpaceInteractionPosition();
			
				PreparationScreen preparationScreen = PreparationScreen.Instance;
				if(preparationScreen.IsObservationButtonClicked(inputPosition)) {
					// Restores the zoom saved when the preparation screen was opened from
					// observation.
					CameraManager.Instance.Zoom(m_CameraZoomBackUp);

					preparationScreen.Hide();
					hud.Show();
					m_ReperagePopup.SetActive(true);
					m_GameStateCurrent = GameState.OBSERVATION;
				}
				else if(preparationScreen.IsValidateButtonClicked(inputPosition)) {
					// Apply Inventory, select it then switch to Team Builder.
					// Apply Team and start game.
				
					// Two inputs on Validate, first to switch to inventory, second to switch to team.
					if(preparationScreen.InventoryDisplayed) {
						hud.Show();
						// The inventory must be built before the team. Both backups are written
						// here, and they feed the score and later replays.
						CreateInGameInventory(preparationScreen);
						CreateInGameTeam(preparationScreen);

						HUD.Instance.ShowFastForwardButton();

						// Ugly method to clear preparation Screen icons
						HidePreparationGlows();

						preparationScreen.Hide();

						CameraManager.Instance.ReturnToDefaultZoom();
						// Ugly way to refresh camera on character.
						CameraManager.Instance.SetPosition(InteractionManager.Instance.SelectedCharacter.transform.position);
						CameraManager.Instance.CorrectCameraPosition();
						
						m_GameStateCurrent = GameState.IN_GAME;
					}
					else {
						preparationScreen.SwitchToInventoryBuilder();
					}
				}
				else {
					// Send event to Screen.
					preparationScreen.ManageClick(inputPosition);
				}
			}
		}
		else if(m_GameStateCurrent == GameState.OBSERVATION) {

			// User input in Observation mode.
			HUD hud = HUD.Instance;
			if(inputManager.IsClicking()) { 
				Vector2 inputPosition = inputManager.GetWorldSpaceInteractionPosition();

				// While a dialog is open, clicks advance the dialog and cannot open the
				// preparation screen.
				if ((m_InDialogue == true) && (m_DialogCurrent.IsActive() == true)){
					Debug.Log("IN DIALOG");
					m_DialogCurrent.ShowNextSentence();
				}
				else if (hud.IsPauseButtonClicked(inputPosition)) {
					PreparationScreen preparationScreen = PreparationScreen.Instance;
					preparationScreen.Show();

					m_CameraZoomBackUp = CameraManager.Instance.ZoomPercentage;
					CameraManager.Instance.ReturnToDefaultZoom();
					// Centres the screen on the camera and keeps its own depth, so it covers the
					// current view.
					preparationScreen.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, preparationScreen.transform.position.z);

					hud.Hide();
					m_ReperagePopup.SetActive(false);
					m_GameStateCurrent = GameState.PREPARATION_SCREEN;
				}
				// Else ignore all other inputs.
			}
			
			// Checked again because a click above may have just switched to the preparation
			// screen. In that case the camera and HUD are left alone this frame.
			if (m_GameStateCurrent == GameState.OBSERVATION) {
				ManageCamera();
				hud.UpdateHUD();
			}
		}
		else if(m_GameStateCurrent == GameState.PAUSE_SCREEN) {
			HUD hud = HUD.Instance;

			if(inputManager.IsClicking()) {
				Vector2 inputPosition = inputManager.GetWorldSpaceInteractionPosition();

				// Press P again to quit Pause mode.
				if(hud.IsPauseButtonClicked(inputPosition)) {
					// Each exit path resumes first. Time.timeScale is global and stays at 0 across
					// a level load, and ResumeGame also resets the state.
					ResumeGame();
					hud.PauseModeTurnOff();
				}
				else if(hud.IsHomeButtonClicked(inputPosition)) {
					ResumeGame();
					// Going home clears the static backups, so the next time a level is entered it
					// starts from scratch.
					m_ReplayMode = ReplayMode.NONE;
					m_TeamBackUp = null;
					m_InventoryBackUp = null;
					// Lets the main menu open with this level preselected.
					MainMenusManager.PreSelectedLevel = Application.loadedLevelName;
					Application.LoadLevel("Main Menu");
				}
				else if(hud.IsBuyButtonClicked(inputPosition)) {
					ResumeGame();
					m_ReplayMode = ReplayMode.BUY;
					Application.LoadLevel(Application.loadedLevel);
				}
				else if(hud.IsReplayButtonClicked(inputPosition)) {
					ResumeGame();
					m_ReplayMode = ReplayMode.ROBBERY;
					Application.LoadLevel(Application.loadedLevel);
				}
				else if(hud.IsSoundButtonClicked(inputPosition)) {
					SoundManager.IsMusicOn = !SoundManager.IsMusicOn;
					if(SoundManager.IsMusicOn) {
						SoundManager.Instance.TurnOnMusic();
					} else  {
						SoundManager.Instance.TurnOffMusic();
					}
					hud.UpdateSoundButtonState();
				}
			}
			else {
				// Update HUD and stats.
				hud.UpdatePauseScreen();
			}
		}

		else if(m_GameStateCurrent == GameState.IN_GAME) {
			// Counts only time spent in the heist. It uses scaled delta time, so fast forward
			// makes it grow faster per real second. This value is the level time that gets saved.
			m_OffsetTime +=Time.deltaTime;
			// In Game User inputs.
			HUD hud = HUD.Instance;
				
				


			// Check for losing alarm
			if (m_AlarmTriggered && !m_SirenTriggered && Time.time > m_AlarmStartingTime + m_AlarmTimeBeforeLosing - 7 ) {
				m_SirenTriggered = true;
					SoundManager.Instance.Play ("Sound_Police_Incoming");
			}
				if (m_AlarmTriggered && m_AlarmStartingTime + m_AlarmTimeBeforeLosing < Time.time) {
					// At this point the deadline has passed, so the clamp makes the timer read
					// 0.00 rather than a negative number.
					float restTime = Mathf.Max (0, (m_AlarmStartingTime + m_AlarmTimeBeforeLosing) - Time.time);
					string timerText = restTime.ToString ("F2");
					hud.UpdateTimer (timerText);
					Singleton<HUD>.Instance.StopAlert();
					Lose (m_AlarmTrigger);
				}
			// Check if the player hit the button for the pause mode.
			else if (inputManager.IsClicking() && hud.IsPauseButtonClicked(inputManager.GetWorldSpaceInteractionPosition())) {
				PauseGame();
				hud.PauseModeTurnOn();
			}
			else if (inputManager.IsClicking() && hud.IsFastForwardButtonClicked(inputManager.GetWorldSpaceInteractionPosition())) {

				Debug.Log("[GM]Clicking FF");
				ToggleFastForward();
			}
			else {
				// Update camera position.
				ManageCamera();
				// Update hud
				hud.UpdateHUD();
				hud.UpdateInGameInventory(m_InGameInventory);
				hud.UpdateInGameTeam(m_InGameTeam);

				if (m_AlarmTriggered ) {
					// Shows the seconds left. For example, an alarm at 20 with 10 allowed reads
					// "7.50" at time 22.5.
					string timer =  (m_AlarmStartingTime + m_AlarmTimeBeforeLosing - Time.time).ToString("F2");
					
					hud.UpdateTimer(timer);
				}
				InteractionManager interactionManager = InteractionManager.Instance;
				interactionManager.UpdateManager();
			}
		}
		
		else if(m_GameStateCurrent == GameState.DETECTED) {
			InteractionManager interactionManager = InteractionManager.Instance;
			// Once a guard has caught the team, only the repairers keep moving while the detection
			// plays out.
			interactionManager.UpdateRepairers();
		}
		else if(m_GameStateCurrent == GameState.ALTERNATIVE_WIN) {
			InteractionManager interactionManager = InteractionManager.Instance;
			// During the alternative ending, only the selected character's interaction keeps
			// updating. Input, camera and HUD stay frozen.
			interactionManager.UpdateSelectedCharacterInteraction();
		}
		else if(m_GameStateCurrent == GameState.WINNING_SCREEN || m_GameStateCurrent == GameState.LOSING_SCREEN) {
			// Winning screen behaviour.
			LevelEndScreen levelEndScreen = LevelEndScreen.Instance;
			// The end screens do not call ResumeGame. Win and Lose have already switched off fast
			// forward.
			if(inputManager.IsClicking()) {
				Vector2 inputPosition = inputManager.GetWorldSpaceInteractionPosition();

				if(levelEndScreen.IsHomeButtonClicked(inputPosition)) {
					m_ReplayMode = ReplayMode.NONE;
					m_TeamBackUp = null;
					m_InventoryBackUp = null;
					MainMenusManager.PreSelectedLevel = Application.loadedLevelName;
					Application.LoadLevel("Main Menu");
				}
				else if(levelEndScreen.IsBuyButtonClicked(inputPosition)) {
					m_ReplayMode = ReplayMode.BUY;
					Application.LoadLevel(Application.loadedLevel);
				}
				else if(levelEndScreen.IsReplayButtonClicked(inputPosition)) {
					m_ReplayMode = ReplayMode.ROBBERY;
					Application.LoadLevel(Application.loadedLevel);
				}
				else if(levelEndScreen.IsValidButtonClicked(inputPosition)) {
					m_ReplayMode = ReplayMode.NONE;
					m_TeamBackUp = null;
					m_InventoryBackUp = null;

					// The last story level leads to the ending cinematic instead of a next level.
					if(Application.loadedLevelName == "Level_10") {
						Application.LoadLevel("Cinematique_End");
					}
					else {
						string nextLevel = Core.Instance.GetNextLevel();
						// An empty next-level name sends the player back to the menu.
						if (nextLevel == string.Empty) {
							MainMenusManager.PreSelectedLevel = Application.loadedLevelName;
							Application.LoadLevel ("Main Menu");
						} else {
							Application.LoadLevel (nextLevel);
						}
					}
				}
			}
			levelEndScreen.UpdateLevelEndScreen();
		}
	}


	/// <summary>
	/// Hides all glows on preparation Screen.
	/// </summary>
	private void HidePreparationGlows()
	{
		// Asks every interactive object in the scene to hide its preparation highlight.
		InteractiveObject[] interactiveObjects = FindObjectsOfType(typeof(InteractiveObject)) as InteractiveObject[];
		Debug.Log("Found " + interactiveObjects.Length + " interactive objects");
		foreach(InteractiveObject interactiveObject in interactiveObjects) {
			interactiveObject.HidePreparationGlow();
		}
	}

	/// <summary>
	/// Manages the camera.
	/// </summary>
	public void ManageCamera() {
		InputManager inputManager = InputManager.Instance;
		CameraManager cameraManager = CameraManager.Instance;

		// Handle one finger scroll for offset
		if (inputManager.IsSliding()) {
			Vector3 canvasSlide = (Vector3)Singleton<InputManager>.Instance.GetSlide();
			
			// save current speed for inertia.
			// Need to save it here because IsSliding() is also true when sliding for the last drag,
			// which result m_RemainingSlideCurrent to be zero
			m_RemainingSlideCurrent = canvasSlide;

			// Move the camera.
			cameraManager.Slide ((Vector2)canvasSlide);
			
			// Dragging by hand releases the camera lock on the character.
			IsCameraLockedOnCharacter = false;
		}
		else if (inputManager.IsPinching() ) {
			// Pinch to Zoom and Unzoom.
			float pinchScale = Singleton<InputManager>.Instance.GetPinch();
			cameraManager.Pinch(pinchScale);
		}
		// When sliding have just stopped : manage the inertia.
		else {
			// z is always 0
			m_RemainingSlideCurrent.z = 0f;
			// partial decreasing for inertia.
			m_RemainingSlideCurrent = m_RemainingSlideCurrent * m_InertiaStrength;

			// get to zero eventually.
			if (m_RemainingSlideCurrent.sqrMagnitude <= m_RemainingSlideMinimum) {
				m_RemainingSlideCurrent = Vector3.zero;
			}
			else {
				cameraManager.Slide ((Vector2)m_RemainingSlideCurrent);
			}
		}

		// Runs after every slide, pinch or inertia step, so the camera is kept within bounds every
		// frame.
		cameraManager.CorrectCameraPosition();

	}

	/// <summary>
	/// Called when player has won the level.
	/// </summary>
	public void Win() {
		LevelEndScreen levelEndScreen = LevelEndScreen.Instance;
		SoundManager.Instance.Play("Sound_Win");
		levelEndScreen.ShowWinningScreen();

		// sauvegarder les résultats
		Core core = Core.Instance;

		// evaluate score, do we have an highscore ?
		int score = (SafeMoney + GetBonusReward()) - GetInventoryCost();
		if (Application.loadedLevelName == "Level_Arcade") {
			core.SaveArcadeLevel (score, m_OffsetTime);
		} else {
			StoryLevelStats levelstats = core.GetStoryLevelStats (Application.loadedLevelName);

			// A stored time of 0 means no record yet. Otherwise the result is saved only for more
			// money, or for the same money in less time.
			if (levelstats.Time == 0 || levelstats.Money < score || (levelstats.Money == score && levelstats.Time > m_OffsetTime)) {
				core.SaveLevel (Application.loadedLevelName, m_BonusItem != null, false, score, m_OffsetTime);

			}
		}

		// Switch to the right game state.
		m_GameStateCurrent = GameState.WINNING_SCREEN;
		Singleton<GameManager>.Instance.TurnOffFastForward();
		Singleton<HUD>.Instance.Hide();
	}


	/// <summary>
	/// Called when player has lost the level.
	/// </summary>
	public void Lose(string trigger) {
		LevelEndScreen levelEndScreen = LevelEndScreen.Instance;
		SoundManager.Instance.Play("Sound_Loose");
		levelEndScreen.ShowLosingScreen();
		
		// Switch to the right game state.
		m_GameStateCurrent = GameState.LOSING_SCREEN;
		Singleton<GameManager>.Instance.TurnOffFastForward();
		Singleton<HUD>.Instance.Hide();
	}

	public void LoseByGuard(Vector2 target) {
		Debug.Log("Lost by guard");
		// A guard catch does not end the level here. It stops the characters and turns the view
		// toward the point that was seen.
		m_GameStateCurrent = GameState.DETECTED;
		m_AlarmTrigger = " a guard";

		InteractionManager.Instance.StopCharacters();
		InputManager.Instance.Target(target, false);
		Singleton<GameManager>.Instance.TurnOffFastForward();
		Singleton<HUD>.Instance.Hide();
	}

	/// <summary>
	/// Called when someone trigger the alarm.
	/// </summary>
	public void Alarm(string tri) {
		// Only the first alarm counts. Later triggers do not restart the countdown or replace the
		// recorded trigger.
		if (m_AlarmTriggered) {
			return;
		}
		Singleton<HUD>.Instance.StartAlert();
		// Time.time is scaled time, so fast forward also shortens the countdown in real seconds.
		m_AlarmStartingTime = Time.time;
		m_AlarmTriggered = true;
		m_AlarmTrigger = tri;
		Debug.Log("Alarm triggered by " + tri);
		SoundManager.Instance.Play("Sound_Alarm");
		SoundManager.Instance.AlarmPitchOn();
	}

	public void OnCharacterReachVan(Character character) {
		// Reaching the van wins only after the alarm has sounded, and only for the character
		// carrying the loot.
		if (m_AlarmTriggered && m_Stealer == character) {
			Win();
		}
	}

	
	public void PauseGame() {
		// Fast forward is turned off before the clock stops, as turning it off sets the time scale
		// back to 1; the pause screen's Resume turns it on again.
		PauseFastForward();
		// A time scale of 0 freezes scaled time. Update still runs, so the pause menu keeps
		// answering clicks.
		Time.timeScale = 0;
		Singleton<HUD>.Instance.HideFastForwardButton();
		m_GameStateCurrent =  GameState.PAUSE_SCREEN;
	}

	/// <summary>
	/// Resumes the game by quiting pause mode.
	/// </summary>
	public void ResumeGame() {
		Time.timeScale = 1;
		Singleton<HUD>.Instance.ShowFastForwardButton();
		m_GameStateCurrent = GameState.IN_GAME;
	}

	/// <summary>
	/// Determines whether this game is running.
	/// </summary>
	/// <returns><c>true</c> if this game is running; otherwise, <c>false</c>.</returns>
	public bool IsRunning() {
		return m_GameStateCurrent == GameState.IN_GAME;
	}

	/// <summary>
	/// Determines whether this instance is in observation mode.
	/// </summary>
	/// <returns><c>true</c> if this instance is in observation mode; otherwise, <c>false</c>.</returns>
	public bool IsInObservationMode() {
		return m_GameStateCurrent == GameState.OBSERVATION;
	}


	/// <summary>
	/// Determines whether this character is detected.
	/// </summary>
	/// <returns><c>true</c> if this character is character detected; otherwise, <c>false</c>.</returns>
	public bool IsCharacterDetected() {
		return m_GameStateCurrent == GameState.DETECTED;
	}

	/// <summary>
	/// Gets the m_IsCameraLockedOnCharacter.
	/// </summary>
	public bool IsCameraLockedOnCharacter {
		get{ return m_IsCameraLockedOnCharacter; } 
		set{ m_IsCameraLockedOnCharacter=value;}
	}

	/// <summary>
	/// Returns the character stealing
	/// </summary>
	public Character Stealer {
		get {
			return m_Stealer;
		}
		set {
			m_Stealer = value;
		}
	}

	public Cameleon Cameleon {
		get { return m_Cameleon; }
	}

	/// <summary>
	/// Returns the level current SafeMoney
	/// </summary>
	public int SafeMoney
	{
		get { return m_SafeMoney; }
		set { m_SafeMoney = value; }
	}

	/// <summary>
	/// Returns the whether the player is in a dialog or not
	/// </summary>
	public bool InDialogue
	{
		get { return m_InDialogue; }
		set { m_InDialogue = value; }
	}

	public void SetDialog(Dialog dial){
		m_DialogCurrent = dial;
	}

	public Dialog GetDialog(){
		return m_DialogCurrent;
	}

	private void ToggleFastForward()
	{
		if(m_InFastForward) {
			Time.timeScale = 1;
			InputManager.Instance.m_ContactTimeDelay = m_ContactTimeDelayDefault;
			SoundManager.Instance.ChangeAllPitches(1f);
		}
		else {


			// While locked, fast forward can still be turned off but not on.
			if(m_FastForwardLock) {
				return;
			}
			Time.timeScale = m_FastForwardSpeed * 2f;
			// The input delay is stretched by the clock's factor, so contact timing stays about the
			// same in real time while the clock runs faster.
			InputManager.Instance.m_ContactTimeDelay = m_ContactTimeDelayDefault * Time.timeScale;
			SoundManager.Instance.ChangeAllPitches(Time.timeScale);
		}
		// The flag flips only after one branch has fully applied its settings. The early return
		// above leaves the flag unchanged.
		m_InFastForward = !m_InFastForward;
	}

	private void TurnOffFastForward()
	{
		if(m_InFastForward) {
			ToggleFastForward();
		}
	}
	
	private void TurnOnFastForward()
	{
		if(m_FastForwardLock) {
			return;
		}
		if(!m_InFastForward) {
			ToggleFastForward();
		}
	}
	public void StartAlternativeWin() {
		InteractionManager interactionManager = InteractionManager.Instance;
		interactionManager.StopCharacters();

		// set the game state
		m_GameStateCurrent = GameState.ALTERNATIVE_WIN;
	}

	/// <summary>
	/// Remembers that fast forward was on, so ResumeFastForward can restore it after a temporary
	/// interruption.
	/// </summary>
	public void PauseFastForward() {
		if(m_InFastForward) {
			m_FastForwardSuspended = true;;
		}
		TurnOffFastForward();
	}
	public void ResumeFastForward() {
		if(m_FastForwardSuspended) {
			m_FastForwardSuspended = false;
			TurnOnFastForward();
		}
	}

	public void LockFastForward(){
		Debug.Log("Locking FastFoward");

		m_FastForwardLockCount ++;
		// Only the first nested lock turns fast forward off and shows the icon.
		if(m_FastForwardLockCount == 1) {
			m_FastForwardLock = true;
			TurnOffFastForward();
			this.m_FastForwardLockIcon.Show();
		}

	}
	
	public void UnLockFastForward(){
		m_FastForwardLockCount --;
		// Unlocking does not restore fast forward. It only lets the player turn it back on.
		if(m_FastForwardLockCount == 0) {
			Debug.Log("Unlocking FastFoward");

			m_FastForwardLock = false;
			this.m_FastForwardLockIcon.Hide();
		}
	}

	/// <summary>
	/// Determines whether this instance is playing alternative end.
	/// </summary>
	/// <returns><c>true</c> if this instance is playing alternative end; otherwise, <c>false</c>.</returns>
	public bool IsPlayingAlternativeWin() {
		return m_GameStateCurrent == GameState.ALTERNATIVE_WIN;
	}

	/// <summary>
	/// Restores each tool to the same slot index it was saved at. The helicopter and drilling
	/// machine only become visible and never take an inventory slot.
	/// </summary>
	protected void CreateInGameInventoryFromBackUp() {
		for(int i = 0; i < m_InventoryBackUp.Length; ++i) {
			InventoryItem inventoryItem = m_InventoryBackUp[i];
			if(inventoryItem.m_Item != null) {
				if(inventoryItem.m_Item.Tag == (int)Core.ItemType.HELICOPTER) {
					if(m_Helicopter) {
						m_Helicopter.IsVisible = true;
					}
				}
				else if(inventoryItem.m_Item.Tag == (int)Core.ItemType.DRILLING_MACHINE) {
					if(m_DrillingMachine) {
						m_DrillingMachine.IsVisible = true;
					}
				}
				else {
					// Written through the array index so the change lands in the stored element
					// and not in the local copy.
					m_InGameInventory[i].m_Item = inventoryItem.m_Item;
					m_InGameInventory[i].m_StackCurrent = inventoryItem.m_StackCurrent;
				}
			}
		}
	}

	protected void CreateInGameInventory(PreparationScreen preparationScreen) {
		// Create a new inventory for further replay.
		if(m_InventoryBackUp == null) {
			m_InventoryBackUp = new InventoryItem[Inventory.nbInventoryMaxSize];
		}
		
		Item helicopterItem = null;
		Item diggingMachineItem = null;
		
		// Clean Inventory to remove duplicates.
		int latestIndex = 0;
		for(int i = 0; i < Inventory.nbInventoryMaxSize; ++i) {
			Item itemFromPreparationScreen = preparationScreen.GetItemAt(i);
			if(itemFromPreparationScreen != null) {
				if(itemFromPreparationScreen.Tag == (int)Core.ItemType.HELICOPTER) {
					if(m_Helicopter) {
						m_Helicopter.IsVisible = true;
						helicopterItem = itemFromPreparationScreen;
					}
				}
				else if(itemFromPreparationScreen.Tag == (int)Core.ItemType.DRILLING_MACHINE) {
					if(m_DrillingMachine) {
						m_DrillingMachine.IsVisible = true;
						diggingMachineItem = itemFromPreparationScreen;
					}
				}
				else {
					// Inventory can appear twice.
					int j = 0;
					for(;j < latestIndex; j++) {
						Item inventoryItem = m_InGameInventory[j].m_Item;
						// A tool picked in two preparation slots is merged into one inventory
						// slot.
						if(inventoryItem != null && inventoryItem == itemFromPreparationScreen) {
							break;
						}
					}
					
					// If item has not be found in the array, add it.
					if(j == latestIndex) {
						m_InGameInventory[latestIndex].m_Item = itemFromPreparationScreen;
						// Unique tools keep no stack count. They never run out, as HasNeededItem
						// shows.
						if(!itemFromPreparationScreen.IsUnique) {
							m_InGameInventory[latestIndex].m_StackCurrent = preparationScreen.GetItemQuantityAt(i);
						}
						latestIndex ++;
					}
					else {
						// Duplicate.
						m_InGameInventory[j].m_StackCurrent += preparationScreen.GetItemQuantityAt(i);
					}
				}
			}
		}

		// Use the cleaned data to create backup.
		for(int i = 0; i < m_InGameInventory.Length; ++i) {
			m_InventoryBackUp[i].m_Item = m_InGameInventory[i].m_Item;
			m_InventoryBackUp[i].m_StackCurrent = m_InGameInventory[i].m_StackCurrent;
		}
		// Add hardcoded tool to backup.
		if(m_Helicopter && m_Helicopter.IsVisible) {
			// The helicopter and drilling machine are added after the merged tools. This lets a
			// replay reveal them and lets the tool cost count them.
			m_InventoryBackUp[latestIndex++].m_Item = helicopterItem;
		}

		// Add hardcoded tool to backup.
		if(m_DrillingMachine && m_DrillingMachine.IsVisible) {
			m_InventoryBackUp[latestIndex++].m_Item = diggingMachineItem;
		}
	}


	/// <summary>
	/// Create the team from the backup, good for replay.
	/// </summary>
	protected void CreateInGameTeamFromBackUp() {
		for(int i = 0; i < Team.nbTeamMaxSize; ++i) {
			Item item = m_TeamBackUp[i];
			if(item != null) {
				Character character = null;
				Core.CharacterType characterType = (Core.CharacterType)item.Tag;
				switch(characterType) {
					case Core.CharacterType.THIEF:
						character = m_Thief;
						break;
					case Core.CharacterType.ENGINEER:
						character = m_Engineer;
						break;
					case Core.CharacterType.CAMELEON:
						character = m_Cameleon;
						break;
					case Core.CharacterType.CHACKER:
						character = m_Chacker;
						break;
				}
				
				// Only characters that exist in this scene join the team. Their team slot keeps
				// the same index as in the backup.
				if(character) {
					character.Show();
					m_InGameTeam[i] = item;
				}
			}
		}
		// Characters left hidden are deactivated through their parent holder. This has to run
		// after the Show calls above, or chosen characters would be switched off too.
		if(m_Thief && m_Thief.IsHidden()) {
			m_Thief.transform.parent.gameObject.SetActive(false);
		}
		if(m_Engineer && m_Engineer.IsHidden()) {
			m_Engineer.transform.parent.gameObject.SetActive(false);
		}
		
		if(m_Cameleon && m_Cameleon.IsHidden()) {
			m_Cameleon.transform.parent.gameObject.SetActive(false);
		}
		
		if(m_Chacker && m_Chacker.IsHidden()) {
			m_Chacker.transform.parent.gameObject.SetActive(false);
		}
		
		InteractionManager.Instance.SelectFirstTeamMember();
	}

	protected void CreateInGameTeam(PreparationScreen preparationScreen) {
		// Create a new inventory for further replay.
		if(m_TeamBackUp == null) {
			// The array is created once and then overwritten on each validation, so the latest
			// picks become the replay team.
			m_TeamBackUp = new Item[Team.nbTeamMaxSize];
		}
		for(int i = 0; i < Team.nbTeamMaxSize; ++i) {
			Item item = preparationScreen.GetCharacterAt(i);
			if(item != null) {
				Character character = null;
				Core.CharacterType characterType = (Core.CharacterType)item.Tag;
				switch(characterType) {
					case Core.CharacterType.THIEF:
						character = m_Thief;
						break;
					case Core.CharacterType.ENGINEER:
						character = m_Engineer;
						break;
					case Core.CharacterType.CAMELEON:
						character = m_Cameleon;
						break;
					case Core.CharacterType.CHACKER:
						character = m_Chacker;
						break;
				}

				if(character) {
					character.Show();
					m_InGameTeam[i] = item;
				}
			}
		}
		
		// Update the backup inventory.
		for(int i = 0; i < m_InGameTeam.Length; ++i) {
			m_TeamBackUp[i] = m_InGameTeam[i];
		}
		if(m_Thief && m_Thief.IsHidden()) {
			m_Thief.transform.parent.gameObject.SetActive(false);
		}
		if(m_Engineer && m_Engineer.IsHidden()) {
			m_Engineer.transform.parent.gameObject.SetActive(false);
		}
		
		if(m_Cameleon && m_Cameleon.IsHidden()) {
			m_Cameleon.transform.parent.gameObject.SetActive(false);
		}
		
		if(m_Chacker && m_Chacker.IsHidden()) {
			m_Chacker.transform.parent.gameObject.SetActive(false);
		}
		
		InteractionManager.Instance.SelectFirstTeamMember();
	}

	/// <summary>
	/// Determines whether this instance has a needed Item.
	/// </summary>
	/// <returns><c>true</c> if this instance has needed item the specified item; otherwise, <c>false</c>.</returns>
	public bool HasNeededItem(Item item) {
		for(int i = 0; i < Inventory.nbInventoryMaxSize; ++i) {
			InventoryItem inventoryItem = m_InGameInventory[i];
			if(inventoryItem.m_Item != null && inventoryItem.m_Item == item) {
				// A unique tool is always available once owned. A stacked tool needs at least one
				// charge left.
				if(item.IsUnique || inventoryItem.m_StackCurrent > 0) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Remove one unit of a certain Item from stack.
	/// </summary>
	public void UseTool(Item item) {
		for(int i = 0; i < Inventory.nbInventoryMaxSize; ++i) {
			InventoryItem inventoryItem = m_InGameInventory[i];
			if(inventoryItem.m_Item != null && inventoryItem.m_Item == item) {
				// Unique tools are never consumed.
				if(item.IsUnique) {
					return;
				}
				else {
					// Only the first matching slot loses a charge.
					m_InGameInventory[i].m_StackCurrent--;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Determines whether the alarm has been triggered.
	/// </summary>
	/// <returns><c>true</c> if the alarm has been triggered; otherwise, <c>false</c>.</returns>
	public bool AlarmTriggered() {
		return m_AlarmTriggered;
	}

	/// <summary>
	/// Collects the bonus.
	/// </summary>
	/// <param name="bonusItem">Bonus item.</param>
	/// <param name="stealer">Stealer.</param>
	public void CollectBonus(BonusItem bonusItem, Character stealer) {
		m_BonusItem = bonusItem;
	}

	/// <summary>
	/// Gets the bonus reward.
	/// </summary>
	/// <returns>The bonus reward.</returns>
	public int GetBonusReward() {
		if(m_BonusItem) {
			return m_BonusItem.m_Money;
		}
		return 0;
	}

	public int GetInventoryCost() {
		int sum = 0;
		for(int i = 0; i < Inventory.nbInventoryMaxSize; ++i) {
			// Cost is read from the backup, so the helicopter and drilling machine are charged
			// too.
			InventoryItem inventoryItem = m_InventoryBackUp[i];
			if(inventoryItem.m_Item != null) {
				// A stack of 0, used for unique tools and the appended vehicles, still counts
				// once. For example, cost 80 with stack 0 adds 80, and cost 50 with stack 3 adds
				// 150.
				sum += (int)(inventoryItem.m_Item.Cost *  Mathf.Max(1, inventoryItem.m_StackCurrent));
			}
		}
		return sum;
	}

	/// <summary>
	/// Removes the backed data.
	/// </summary>
	public void RemoveBackedData() {
		// Restores normal speed, because the time scale survives the scene change that usually
		// follows.
		Time.timeScale = 1;
		m_ReplayMode = ReplayMode.NONE;
		m_TeamBackUp = null;
		m_InventoryBackUp = null;
	}

	/// <summary>
	/// Finds a character given its type.
	/// </summary>
	/// <returns>the character</returns>
	/// <param name="characterType">Character type.</param>
	public Character GetCharacterFromType(Core.CharacterType characterType) {
		Character character = null;
		switch(characterType) {
			case Core.CharacterType.THIEF:
				character = m_Thief;
				break;
			case Core.CharacterType.ENGINEER:
				character = m_Engineer;
				break;
			case Core.CharacterType.CAMELEON:
				character = m_Cameleon;
				break;
			case Core.CharacterType.CHACKER:
				character = m_Chacker;
				break;
		}
		return character;
	}

	public float GetGameTime(){
		return m_OffsetTime;
	}

}
