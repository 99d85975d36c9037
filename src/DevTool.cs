/*
 * A debug-only developer panel drawn with Unity's immediate-mode GUI lets a tester inspect and
 * overwrite the injected player's profile, tweak engine settings and open sample windows. While
 * closed it draws only a small corner button, and pressing it calls ToggleActive, which opens a
 * full-screen tabbed panel and copies the player's current values into the private edit fields.
 * Text fields and buttons change only those edit fields until an Apply button runs the matching
 * Apply method. That method writes the value to the player, fires the save signal and, for most
 * values, a matching update signal. Apply&Close does the same and then toggles the panel shut.
 */
using System;
using System.IO;
using System.Linq;
using ObroMex.Match3;
using ObroMex.Meta;
using Security;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex
{
	public class DevTool : View
	{
		// Dependency Injection

		[Inject] private LoadPlayerProfileCommand _loadPlayerProfileCommand;

		/// <summary>
		/// Shared profile object whose properties the Apply methods overwrite and LoadDefaultValues
		/// reads back.
		/// </summary>
		[Inject] private Player                 _player;
		[Inject] private ApplicationSettings    _settings;
		[Inject] private IRealTime              _realTime;

		/// <summary>
		/// Save and window signals; every Apply method fires the save signal right after changing
		/// the player, so each edit is saved on its own.
		/// </summary>
		[Inject] private SavePlayerProfileSignal      _savePlayerProfileSignal;
		[Inject] private PushWindowSignal             _pushWindowSignal;
		
		/// <summary>
		/// Update signals carry the new value to other listeners so they can refresh after an edit;
		/// not every Apply method fires one.
		/// </summary>
		[Inject] private SoftCurrencyUpdateSignal     _softCurrencyUpdateSignal;
		[Inject] private HardCurrencyUpdateSignal     _hardCurrencyUpdateSignal;
		[Inject] private PlayerLevelUpdateSignal      _playerLevelUpdateSignal;
		[Inject] private PlayerHealthUpdateSignal     _playerHealthUpdateSignal;
		[Inject] private PlayerExperienceUpdateSignal _playerExperienceUpdateSignal;
		[Inject] private PlayerBoostersUpdateSignal   _playerBoostersUpdateSignal;
		[Inject] private PlayerCheaterUpdateSignal    _playerCheaterUpdateSignal;

		/// <summary>
		/// Skin assigned to GUI.skin while the open panel draws, so the "wrapper" and "group" style
		/// names used in OnGUI must exist in it.
		/// </summary>
		[SerializeField] private GUISkin _guiSkin;
		
		/// <summary>
		/// True while the full panel is shown; only ToggleActive flips it, and it decides between
		/// the full panel and the corner button.
		/// </summary>
		private bool _active;
		/// <summary>
		/// Index of the selected toolbar tab, matched against SettingsType values cast to int in
		/// OnGUI.
		/// </summary>
		private int  _currentTab;
		/// <summary>
		/// Scroll offset kept between frames and shared by every tab, so switching tabs keeps the
		/// same offset.
		/// </summary>
		private Vector2 _currentTabScroll;
	
		// Activation Rect
		
		private Rect   _rootRect;
		/// <summary>
		/// Empty title, so the corner button shows no text and is a blank square.
		/// </summary>
		private string _rootRectTitle;
	
		// Player Preferences
		
		private static readonly string[] MainMenuItems = {"Параметры", "Игрок", "Метаигра", "Матч3", "Окна"};

		/// <summary>
		/// Edit buffers for the Player tab. LoadDefaultValues fills them from the player, the text
		/// fields change them each frame, and only the Apply methods copy them back.
		/// </summary>
		private bool _playerCheater;
		private int _playerCohort;
		private string _playerChain;
		
		private int _playerLevel;
		private int _playerHealth;
		private int _playerExperience;
		private int _playerRewardedStars;
		private int _playerSoftCurrency;
		private int _playerHardCurrency;
		private int _playerInfinityLivesTime;
		private int _playerStartWithBombsBoosters;
		private int _playerStartWithSunBoosters;
		private int _playerStartWithSunAndBombsBoosters;
		private int _playerShovelBoosters;
		
		// Unity events

		private void Awake()
		{
			// A disabled behaviour gets no Start or OnGUI calls from Unity, so outside debug
			// builds nothing is read or drawn.
			enabled = Debug.isDebugBuild;

			// The button side scales with screen width: on a 1080-pixel-wide screen it is 54
			// pixels, placed 5 pixels from the top-left corner.
			var buttonSize = Screen.width * 0.05f;
			
			_rootRect       = new Rect(5, 5, buttonSize, buttonSize);
			_rootRectTitle  = String.Empty;
		}

		protected void Start()
		{
			// Fills the edit buffers once so they match the player before the panel is first
			// opened.
			LoadDefaultValues();
		}

		protected void LoadDefaultValues()
		{
			_playerCheater = _player.Cheater;
			_playerCohort = _player.Cohort;
			_playerChain = _player.Chain;
			
			_playerLevel = _player.Level;
			// Health is cast to int for the text field, so any fractional part is dropped from the
			// edit buffer.
			_playerHealth = (int)_player.Health;
			_playerExperience = _player.Experience;
			_playerRewardedStars = _player.RewardedStars;
			
			_playerSoftCurrency = _player.SoftCurrency;
			_playerHardCurrency = _player.HardCurrency;
			
			_playerInfinityLivesTime = _player.InfinityLivesTime;
			
			// Each booster buffer is read through GetBoostersAmount, while SetPlayerBoostersAmount
			// writes straight into _player.Boosters.
			_playerStartWithBombsBoosters = _player.GetBoostersAmount(BoosterType.StartWithBombs);
			_playerStartWithSunBoosters = _player.GetBoostersAmount(BoosterType.StartWithSun);
			_playerStartWithSunAndBombsBoosters = _player.GetBoostersAmount(BoosterType.StartWithSunAndBombs);
			_playerShovelBoosters = _player.GetBoostersAmount(BoosterType.Shovel);
		}
		
		protected void ToggleActive()
		{
			// Flips between the corner button and the full panel; every Apply&Close button and
			// each window-preview button also call this.
			_active = !_active;

			// Looks up a root object named UI by absolute path; if it or its GraphicRaycaster is
			// missing, only the flag changes.
			var raycastGroup = GameObject.Find("/UI")?.GetComponent<GraphicRaycaster>();

			if (raycastGroup != null)
			{
				// Turning the raycaster off while the panel is open keeps clicks on the panel from
				// also reaching the uGUI controls under it. Closing the panel turns the raycaster
				// back on.
				raycastGroup.enabled = _active == false;
			}

			// Reloading on every open and close throws away edits that were never applied, so the
			// fields always start from the player's real values.
			LoadDefaultValues();
		}

		private void ApplyPlayerCheater()
		{
			_player.Cheater = _playerCheater;
			
			// Unlike the other Apply methods, the update signal fires before the save signal here.
			_playerCheaterUpdateSignal.Fire(_player.Cheater);
			_savePlayerProfileSignal.Fire();
		}

		private void ApplyPlayerCohort()
		{
			// Only a negative cohort is rejected; zero is accepted.
			if (_playerCohort >= 0)
			{
				_player.Cohort = _playerCohort;
				_savePlayerProfileSignal.Fire();
			}
		}

		private void ApplyPlayerChain()
		{
			// An empty or null chain is ignored, so this field cannot clear the player's chain.
			if (string.IsNullOrEmpty(_playerChain) == false)
			{
				_player.Chain = _playerChain;
				_savePlayerProfileSignal.Fire();
			}
		}
		
		private void ApplyPlayerLevel()
		{
			// Levels start at 1: zero and negative values are ignored, and the minus button in
			// RenderPlayerPrefs stops at 1 as well.
			if (_playerLevel > 0)
			{
				_player.Level = _playerLevel;
				_savePlayerProfileSignal.Fire();
			
				_playerLevelUpdateSignal.Fire(_player.Level);
			}
		}
		
		private void ApplyPlayerHealth()
		{
			if (_playerHealth >= 0)
			{
				_player.Health = _playerHealth;
				_savePlayerProfileSignal.Fire();
			
				_playerHealthUpdateSignal.Fire(_player.Health);
			}
		}

		private void ApplyPlayerExperience()
		{
			if (_playerExperience >= 0)
			{
				_player.Experience = _playerExperience;
				_savePlayerProfileSignal.Fire();
			
				_playerExperienceUpdateSignal.Fire(_player.Experience);
			}
		}

		private void ApplyPlayerRewardedStars()
		{
			if (_playerRewardedStars >= 0)
			{
				_player.RewardedStars = _playerRewardedStars;
				_savePlayerProfileSignal.Fire();
			}
		}
		
		private void ApplyPlayerHardCurrency()
		{
			if (_playerHardCurrency >= 0)
			{
				// The whole entered amount goes into the promo part and the real part is set to 0.
				// The signal then carries _player.HardCurrency as the player reports it after both
				// writes. Soft currency below follows the same pattern.
				_player.PromoHardCurrency = _playerHardCurrency;
				_player.RealHardCurrency = 0;

				_savePlayerProfileSignal.Fire();
			
				_hardCurrencyUpdateSignal.Fire(_player.HardCurrency);
			}
		}
		
		private void ApplyPlayerSoftCurrency()
		{
			if (_playerSoftCurrency >= 0)
			{
				_player.PromoSoftCurrency = _playerSoftCurrency;
				_player.RealSoftCurrency = 0;
				
				_savePlayerProfileSignal.Fire();
			
				_softCurrencyUpdateSignal.Fire(_player.SoftCurrency);
			}
		}
		
		private void ApplyPlayerInfinityLivesTime()
		{
			if (_playerInfinityLivesTime >= 0)
			{
				// The field is edited in seconds, judging by the +1 hour button adding 3600. No
				// dedicated signal exists for it, so the health signal is fired with the unchanged
				// health to make listeners refresh.
				_player.InfinityLivesTime = _playerInfinityLivesTime;
				
				_savePlayerProfileSignal.Fire();
			
				_playerHealthUpdateSignal.Fire(_player.Health);
			}
		}

		private void SetPlayerBoostersAmount(BoosterType type, int amount)
		{
			if (amount >= 0)
			{
				// Writes through the indexer, so a booster type missing from the dictionary is
				// added rather than rejected.
				_player.Boosters[type] = amount;
				_savePlayerProfileSignal.Fire();
				
				_playerBoostersUpdateSignal.Fire(type, amount);
			}
		}

		private void ResetDailyBonus()
		{
			// Sets the last-claim time to 0 and empties the list of previous bonuses, so the daily
			// bonus state starts over.
			_player.DailyBonusLastTime = 0;
			_player.DailyBonusPrevious.Clear();
			
			_savePlayerProfileSignal.Fire();
		}
		
		private void ResetPlayerState()
		{
			// Wipes every PlayerPrefs key, including last_levels_sync_time, not just profile data.
			PlayerPrefs.DeleteAll();
			// The profile is loaded again only after the wipe, so the load sees the cleared
			// preferences. The buffers are then reloaded from the resulting player.
			_loadPlayerProfileCommand.Execute();
			
			LoadDefaultValues();
		}

		private void LogPersistentDataDirectoryFiles()
		{
			// Searches recursively, so files in every subfolder under persistentDataPath are
			// logged, one path per log entry.
			var files = Directory.GetFiles(Application.persistentDataPath, "*.*", SearchOption.AllDirectories);
			
			foreach (var file in files)
			{
				Debug.Log(file);
			}
		}

		private void DeleteLevelsDirectory()
		{
			var path = Path.Combine(Application.persistentDataPath, "Levels");

			// The existence check keeps Directory.Delete from throwing when the folder is absent;
			// recursive true also removes its contents.
			if (Directory.Exists(path))
			{
				Directory.Delete(path, true);
			}
		}

		private void ResetLastLevelsSyncTime()
		{
			// Sets the stored sync time to zero rather than deleting the key.
			PlayerPrefs.SetInt("last_levels_sync_time", 0);
		}

		private void RenderCommonPrefs()
		{
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Time scale", GUILayout.Width(Screen.width * 0.2f));
			GUILayout.Label(String.Format("{0:0.00}", Time.timeScale), GUILayout.Width(Screen.width * 0.1f));
			
			// The slider's lower bound of 0.01 keeps the time scale above zero, and 4 allows up to
			// four-times speed.
			Time.timeScale = GUILayout.HorizontalSlider(Time.timeScale, 0.01f, 4f, GUILayout.ExpandWidth(true));
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Target FPS", GUILayout.Width(Screen.width * 0.2f));
			GUILayout.Label(Application.targetFrameRate.ToString(), GUILayout.Width(Screen.width * 0.1f));
			
			// The slider returns a float, and the cast truncates it, so a drag that stops at 59.9
			// sets 59 fps.
			Application.targetFrameRate = (int)GUILayout.HorizontalSlider(Application.targetFrameRate, 1, 120, GUILayout.ExpandWidth(true));
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("vSync", GUILayout.Width(Screen.width * 0.2f));
			GUILayout.Label(QualitySettings.vSyncCount.ToString(), GUILayout.Width(Screen.width * 0.1f));
			
			// Whole vSync counts from 0 to 4, truncated in the same way.
			QualitySettings.vSyncCount = (int)GUILayout.HorizontalSlider(QualitySettings.vSyncCount, 0, 4, GUILayout.ExpandWidth(true));
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Вывести список файлов", GUILayout.Width(Screen.width * 0.2f));
			
			if (GUILayout.Button("Вывести", GUILayout.Width(Screen.width * 0.2f)))
			{
				LogPersistentDataDirectoryFiles();
			}
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Удалить уровни", GUILayout.Width(Screen.width * 0.2f));
			
			if (GUILayout.Button("Удалить", GUILayout.Width(Screen.width * 0.2f)))
			{
				DeleteLevelsDirectory();
			}
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Сбросить время синхронизации", GUILayout.Width(Screen.width * 0.2f));
			
			if (GUILayout.Button("Сбросить", GUILayout.Width(Screen.width * 0.2f)))
			{
				ResetLastLevelsSyncTime();
			}
			
			GUILayout.EndHorizontal();
		}
		
		private void RenderPlayerPrefs()
		{
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Читер", GUILayout.Width(Screen.width * 0.2f));
			// The toggle only changes the buffer; the cheater flag reaches the player only through
			// ApplyPlayerCheater.
			_playerCheater = GUILayout.Toggle(_playerCheater, string.Empty, GUILayout.Width(Screen.width * 0.1f));
			
			GUILayout.FlexibleSpace();
			
			if (GUILayout.Button("Apply", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerCheater();
			}
			
			if (GUILayout.Button("Apply&Close", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerCheater();
				ToggleActive();
			}
			
			GUILayout.EndHorizontal();


			GUILayout.BeginHorizontal();

			GUILayout.Label("Когорта", GUILayout.Width(Screen.width * 0.2f));

			// If parsing fails, Int32.TryParse sets the out value to 0. A cleared or non-numeric
			// field therefore shows 0 on the next frame, while text such as "-5" parses and is
			// later refused by the Apply guard.
			Int32.TryParse(GUILayout.TextField(_playerCohort.ToString(), GUILayout.ExpandWidth(true)), out _playerCohort);
			
			if (GUILayout.Button("Apply", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerCohort();
			}
			
			if (GUILayout.Button("Apply&Close", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerCohort();
				ToggleActive();
			}
			
			GUILayout.EndHorizontal();


			GUILayout.BeginHorizontal();

			GUILayout.Label("Цепочка", GUILayout.Width(Screen.width * 0.2f));

			// The chain is raw text with no parsing, so the edited string goes straight into the
			// buffer.
			_playerChain = GUILayout.TextField(_playerChain, GUILayout.ExpandWidth(true));
			
			if (GUILayout.Button("Apply", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerChain();
			}
			
			if (GUILayout.Button("Apply&Close", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerChain();
				ToggleActive();
			}
			
			GUILayout.EndHorizontal();
			
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Уровень", GUILayout.Width(Screen.width * 0.2f));
			
			Int32.TryParse(GUILayout.TextField(_playerLevel.ToString(), GUILayout.ExpandWidth(true)), out _playerLevel);

			if (GUILayout.Button("-", GUILayout.Width(Screen.width * 0.05f)))
			{
				// Clamped so that pressing minus at level 1 leaves 1, matching the guard in
				// ApplyPlayerLevel.
				_playerLevel = Math.Max(1, _playerLevel - 1);
			}
			
			if (GUILayout.Button("+", GUILayout.Width(Screen.width * 0.05f)))
			{
				_playerLevel += 1;
			}
			
			if (GUILayout.Button("Apply", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerLevel();
			}
			
			if (GUILayout.Button("Apply&Close", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerLevel();
				ToggleActive();
			}
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();

			GUILayout.Label("Жизни", GUILayout.Width(Screen.width * 0.2f));
			
			Int32.TryParse(GUILayout.TextField(_playerHealth.ToString(), GUILayout.ExpandWidth(true)), out _playerHealth);
			
			if (GUILayout.Button("Apply", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerHealth();
			}
			
			if (GUILayout.Button("Apply&Close", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerHealth();
				ToggleActive();
			}
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Очки красоты", GUILayout.Width(Screen.width * 0.2f));
			
			Int32.TryParse(GUILayout.TextField(_playerExperience.ToString(), GUILayout.ExpandWidth(true)), out _playerExperience);
			
			if (GUILayout.Button("Apply", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerExperience();
			}
			
			if (GUILayout.Button("Apply&Close", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerExperience();
				ToggleActive();
			}
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Оплаченные звезды", GUILayout.Width(Screen.width * 0.2f));
			
			Int32.TryParse(GUILayout.TextField(_playerRewardedStars.ToString(), GUILayout.ExpandWidth(true)), out _playerRewardedStars);
			
			if (GUILayout.Button("Apply", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerRewardedStars();
			}
			
			if (GUILayout.Button("Apply&Close", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerRewardedStars();
				ToggleActive();
			}
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Кристаллы", GUILayout.Width(Screen.width * 0.2f));
			
			Int32.TryParse(GUILayout.TextField(_playerHardCurrency.ToString(), GUILayout.ExpandWidth(true)), out _playerHardCurrency);
			
			if (GUILayout.Button("Apply", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerHardCurrency();
			}
			
			if (GUILayout.Button("Apply&Close", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerHardCurrency();
				ToggleActive();
			}
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Монеты", GUILayout.Width(Screen.width * 0.2f));
			
			Int32.TryParse(GUILayout.TextField(_playerSoftCurrency.ToString(), GUILayout.ExpandWidth(true)), out _playerSoftCurrency);
			
			if (GUILayout.Button("Apply", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerSoftCurrency();
			}
			
			if (GUILayout.Button("Apply&Close", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerSoftCurrency();
				ToggleActive();
			}
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Безлимит", GUILayout.Width(Screen.width * 0.2f));
			
			Int32.TryParse(GUILayout.TextField(_playerInfinityLivesTime.ToString(), GUILayout.ExpandWidth(true)), out _playerInfinityLivesTime);
			
			if (GUILayout.Button("+1 hour", GUILayout.Width(Screen.width * 0.1f)))
			{
				// Adds one hour of seconds to the buffer only; for example, two presses from 0
				// give 7200, which is applied only with Apply.
				_playerInfinityLivesTime += 3600;
			}
			
			if (GUILayout.Button("Apply", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerInfinityLivesTime();
			}
			
			if (GUILayout.Button("Apply&Close", GUILayout.Width(Screen.width * 0.1f)))
			{
				ApplyPlayerInfinityLivesTime();
				ToggleActive();
			}

			GUILayout.EndHorizontal();
			
			// Each booster row shares one helper and passes its own buffer by ref, so the helper's
			// edits persist in that field between frames.
			RenderBoosterControls("Бомбы на старте", BoosterType.StartWithBombs, ref _playerStartWithBombsBoosters);
			RenderBoosterControls("Солнце на старте", BoosterType.StartWithSun, ref _playerStartWithSunBoosters);
			RenderBoosterControls("Бомбы + солнце на старте", BoosterType.StartWithSunAndBombs, ref _playerStartWithSunAndBombsBoosters);
			RenderBoosterControls("Лопатки", BoosterType.Shovel, ref _playerShovelBoosters);
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Сбросить дэйлик", GUILayout.Width(Screen.width * 0.2f));
			
			if (GUILayout.Button("Сбросить", GUILayout.Width(Screen.width * 0.2f)))
			{
				ResetDailyBonus();
			}
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label("Сбросить пользователя", GUILayout.Width(Screen.width * 0.2f));
			
			if (GUILayout.Button("Сбросить", GUILayout.Width(Screen.width * 0.2f)))
			{
				ResetPlayerState();
			}
			
			GUILayout.EndHorizontal();
		}

		private void RenderBoosterControls(string title, BoosterType type, ref int field)
		{
			GUILayout.BeginHorizontal();
			
			GUILayout.Label(title, GUILayout.Width(Screen.width * 0.2f));
			
			// Same parse behaviour as the other rows: bad input turns the buffer into 0 through
			// the ref parameter.
			Int32.TryParse(GUILayout.TextField(field.ToString(), GUILayout.ExpandWidth(true)), out field);
			
			if (GUILayout.Button("Apply", GUILayout.Width(Screen.width * 0.1f)))
			{
				SetPlayerBoostersAmount(type, field);
			}
			
			if (GUILayout.Button("Apply&Close", GUILayout.Width(Screen.width * 0.1f)))
			{
				SetPlayerBoostersAmount(type, field);
				ToggleActive();
			}
			
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Derived classes can override this and RenderGamePrefs to draw controls for a specific
		/// scene; the base versions only show a notice.
		/// </summary>
		protected virtual void RenderLobbyPrefs()
		{
			GUILayout.Label("Данные настройки доступны только в сцене лобби", GUILayout.ExpandWidth(true));
		}
		
		protected virtual void RenderGamePrefs()
		{
			GUILayout.Label("Данные настройки доступны только в игровой сцене", GUILayout.ExpandWidth(true));
		}
		
		private void RenderWindowsPrefs()
		{
			if (GUILayout.Button("Бустер разблокирован", GUILayout.Width(Screen.width * 0.3f)))
			{
				// Each preview button pushes a window type with sample options, then closes the
				// panel so the window is visible and the raycaster is back on.
				_pushWindowSignal.Fire
				(
					typeof(BoosterUnlockedWindow), 
					new BoosterUnlockedWindowOptions
					{ 
						Type = BoosterType.StartWithBombs,
						Amount = 1
					}
				);

				ToggleActive();
			}
			
			if (GUILayout.Button("Новая звезда", GUILayout.Width(Screen.width * 0.3f)))
			{
				// First() throws InvalidOperationException if StarRewardsByStar is empty, and the
				// same holds for MetaGame.Worlds below, so both must have at least one entry.
				_pushWindowSignal.Fire
				(
					typeof(StarRewardWindow),
					new StarRewardWindowOptions
					{
						Star = 1,
						StarReward = _settings.StarRewardsByStar.First()
					}
				);

				ToggleActive();
			}
			
			if (GUILayout.Button("Новый участок", GUILayout.Width(Screen.width * 0.3f)))
			{
				_pushWindowSignal.Fire
				(
					typeof(NewLocationWindow), 
					new NewLocationWindowOptions
					{ 
						World = _settings.MetaGame.Worlds.First()
					}
				);

				ToggleActive();
			}
			
			if (GUILayout.Button("Победа", GUILayout.Width(Screen.width * 0.3f)))
			{
				// Fixed sample amounts of 100 used only to fill the window.
				_pushWindowSignal.Fire
				(
					typeof(CompleteLevelWindow),
					new CompleteLevelWindowOptions
					{
						LevelReward = 100,
						MovesReward = 100,
						StarsReward = 100,
						TotalReward = 100
					}
				);

				ToggleActive();
			}
			
			if (GUILayout.Button("Уровни пройдены", GUILayout.Width(Screen.width * 0.3f)))
			{
				_pushWindowSignal.Fire(typeof(EndLevelsWindow), new EndLevelsWindowOptions());
				ToggleActive();
			}
			
			if (GUILayout.Button("Игровая петля", GUILayout.Width(Screen.width * 0.3f)))
			{
				_pushWindowSignal.Fire(typeof(GameLoopWindow), new GameLoopWindowOptions());
				ToggleActive();
			}

			if (GUILayout.Button("Акция", GUILayout.Width(Screen.width * 0.3f)))
			{
				_pushWindowSignal.Fire
				(
					typeof(OfferWindow),
					new OfferWindowOptions
					{
						HardCurrency = 100,
						Price = 0.99f,
						OldPrice = 1.99f,
						Sale = 80,
						InfinityLiveTime = 7200,
						Boosters = new[] { BoosterType.Shovel, BoosterType.Shovel }
					}
				);

				ToggleActive();
			}
		}
	
		/// <summary>
		/// Unity can call OnGUI several times per frame, so every Begin call below must be matched
		/// by its End call in the same pass, or the layout throws.
		/// </summary>
		private void OnGUI()
		{
			if (_active)
			{
				// The skin is set on each pass while the panel is open; the closed-state button is
				// drawn after GUI.skin was last set, which may differ from this skin.
				GUI.skin = _guiSkin;
				GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));

				// Nesting order is area, wrapper column, header row (exit button and toolbar),
				// then content column with a scroll view. The End calls after the switch close
				// these in reverse.
				GUILayout.BeginVertical("wrapper", GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true));
				GUILayout.BeginHorizontal("group", GUILayout.ExpandWidth(true));

				if (GUILayout.Button("Выход", GUILayout.Width(Screen.width * 0.1f)))
				{
					ToggleActive();
				}

				// The toolbar returns the clicked index, from 0 to MainMenuItems.Length - 1. The
				// order of MainMenuItems must match the SettingsType values used in the switch.
				_currentTab = GUILayout.Toolbar(_currentTab, MainMenuItems, GUILayout.ExpandWidth(true));

				GUILayout.EndHorizontal();

				GUILayout.BeginVertical("group", GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true));

				_currentTabScroll = GUILayout.BeginScrollView(_currentTabScroll);

				// An index matching no SettingsType case draws nothing but still keeps the scroll
				// view and column balanced.
				switch (_currentTab)
				{
					case (int) SettingsType.Common:
					{
						RenderCommonPrefs();
						break;
					}

					case (int) SettingsType.Player:
					{
						RenderPlayerPrefs();
						break;
					}

					case (int) SettingsType.Lobby:
					{
						RenderLobbyPrefs();
						break;
					}

					case (int) SettingsType.Game:
					{
						RenderGamePrefs();
						break;
					}

					case (int) SettingsType.Windows:
					{
						RenderWindowsPrefs();
						break;
					}
				}

				GUILayout.EndScrollView();
			
				GUILayout.EndVertical();
				GUILayout.EndVertical();
			
				GUILayout.EndArea();
			}
			else
			{
				// When closed, only this square button is drawn, and clicking it opens the panel
				// and reloads the buffers.
				if (GUI.Button(_rootRect, _rootRectTitle))
				{
					ToggleActive();
				}
			}
		}
	}
}
