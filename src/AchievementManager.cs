/*
 * Tracks game achievements, stores their progress and completion in PlayerPrefs, and reports them
 * to Game Center through the Prime31 bindings. Achievement is a small view over PlayerPrefs keys
 * of the form "Achievement_<id>_<field>". AchievementManager builds a fixed list of 19
 * achievements in Awake and addresses each one by its list index. Gameplay events, a one-second
 * poll and pause or level changes call AchievementState, which writes progress and asks for a
 * report. Game Center success or failure callbacks then set each achievement's reported flag, and
 * Start re-sends completed achievements that were never marked as reported.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

/// <summary>
/// Keeps only refName, id, type and threshold in memory; completion, the reported flag and count
/// are read from PlayerPrefs on each access, so any instance with the same id shares that state.
/// </summary>
public class Achievement
{
    public enum AchievementType
    {
        Bool,
        Percentage
    }

    /// <summary>
    /// Used for Percentage achievements, where threshold is the count that equals 100 percent.
    /// </summary>
    public Achievement(string refName, string id, AchievementType type, int threshold)
    {
        this.refName = refName;
        this.id = id;
        this.type = type;
        this.threshold = threshold;
    }

    /// <summary>
    /// Stores Bool as the type whatever value is passed in, and leaves threshold at 0.
    /// </summary>
    public Achievement(string refName, string id, AchievementType type)
    {
        this.refName = refName;
        this.id = id;
        this.type = AchievementType.Bool;
    }


    public string refName { get; set; }
    public string id { get; set; }

    /// <summary>
    /// A missing key reads as 0, so an achievement that has never been saved counts as incomplete.
    /// </summary>
    public bool hasComplete
    {
        get
        {
            return PlayerPrefs.GetInt("Achievement_" + id + "_HasComplete") == 1;
        }
    }

    public bool hasReported
    {
        get
        {
            return PlayerPrefs.GetInt("Achievement_" + id + "_HasReported") == 1;
        }
    }

    public AchievementType type { get; set; }
    public int threshold { get; set; }

    public int count
    {
        get
        {
            return PlayerPrefs.GetInt("Achievement_" + id + "_Count");
        }
    }

    /// <summary>
    /// Floors count as a share of threshold and clamps it to 0–100; count 150 with threshold 400
    /// gives 37.5, floored to 37. Bool achievements always return 0.
    /// </summary>
    public int percentage
    {
        get
        {
            int temp = 0;
            if (type == AchievementType.Percentage)
            {
                temp = Mathf.FloorToInt(((float)count / threshold) * 100);
                temp = Mathf.Clamp(temp, 0, 100);
            }
            return temp;
        }
    }
}

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Other methods look up entries by fixed index (0–18), so the insertion order in Awake must
    /// not change.
    /// </summary>
    private List<Achievement> _achievementList = new List<Achievement>();

    /// <summary>
    /// Time of the last stone counted in the current quick-collection streak; compared against
    /// _timeThreshold.
    /// </summary>
    private float _lastTimeCollectedBlueStone;
    private float _currentTime;
    /// <summary>
    /// Largest gap in seconds between two stones that still extends the streak.
    /// </summary>
    private float _timeThreshold = 0.5f;
    /// <summary>
    /// Length of the current streak. It lives only in this component and is never saved.
    /// </summary>
    private int _blueStoneCount;
    private bool _startToCollect;

    /// <summary>
    /// Each Insert uses the current list length as its index, so it acts as an append that keeps
    /// index and position equal.
    /// </summary>
    void Awake()
    {
        SetGameCenterStates();

        //Level Completed
        _achievementList.Insert(0, new Achievement("completeWorld_1", "001", Achievement.AchievementType.Bool));
        _achievementList.Insert(1, new Achievement("completeWorld_2", "002", Achievement.AchievementType.Bool));
        _achievementList.Insert(2, new Achievement("completeWorld_3", "003", Achievement.AchievementType.Bool));
        _achievementList.Insert(3, new Achievement("completeWorld_4", "004", Achievement.AchievementType.Bool));

        //Boss Level
        _achievementList.Insert(4, new Achievement("get_3_Star_BossLevel_1", "005", Achievement.AchievementType.Bool));
        _achievementList.Insert(5, new Achievement("get_3_Star_BossLevel_2", "006", Achievement.AchievementType.Bool));
        _achievementList.Insert(6, new Achievement("get_3_Star_BossLevel_3", "007", Achievement.AchievementType.Bool));
        _achievementList.Insert(7, new Achievement("get_3_Star_BossLevel_4", "008", Achievement.AchievementType.Bool));

        // Targets come from the save data's maximum counts, so collecting all of them yields 100
        // percent.
        _achievementList.Insert(8, new Achievement("unlockAllimages", "009", Achievement.AchievementType.Percentage, GetSaveData.maxBlueStoneCount));
        _achievementList.Insert(9, new Achievement("unlockAllAudios", "010", Achievement.AchievementType.Percentage, GetSaveData.maxMedallionCount));

        //Statistics
        _achievementList.Insert(10, new Achievement("withoutDying_X_Times", "011", Achievement.AchievementType.Percentage, 30));
        _achievementList.Insert(11, new Achievement("halt_X_Times", "012", Achievement.AchievementType.Percentage, 400));
        _achievementList.Insert(12, new Achievement("doublejump_X_Times", "013", Achievement.AchievementType.Percentage, 750));
        _achievementList.Insert(13, new Achievement("glide_X_MinTotal", "014", Achievement.AchievementType.Percentage, 600));
        _achievementList.Insert(14, new Achievement("roll_X_Times", "015", Achievement.AchievementType.Percentage, 100));

        //Bluestone Related
        _achievementList.Insert(15, new Achievement("collect_x_Bluestone_InARow_1", "016", Achievement.AchievementType.Percentage, 30));
        _achievementList.Insert(16, new Achievement("collect_x_Bluestone_InARow_2", "017", Achievement.AchievementType.Percentage, 60));
        _achievementList.Insert(17, new Achievement("collect_x_Bluestone_InARow_3", "018", Achievement.AchievementType.Percentage, 120));

        _achievementList.Insert(18, new Achievement("readInfo", "019", Achievement.AchievementType.Bool));
    }

    /// <summary>
    /// Gameplay scenes listen for level end, blue stone pickups and level loads; the main menu
    /// listens only for the credits. Both listen for Game Center report results.
    /// </summary>
    void OnEnable()
    {
        if (Application.loadedLevelName != "MainMenu")
        {
            EndOfLevelTrigger.OnEndOfLevel += this.EndOfLevel;
            BlueStoneCollect.OnCollectedBlueStone += this.CollectBlueStone;
            GameManager.OnLoadLevel += this.LoadLevel;
        }
        else
        {
            CreditsTextScroll.OnReadCredits += this.ReadCredits;
        }

        GameCenterManager.reportAchievementFailedEvent += this.ReportAchievementFailed;
        GameCenterManager.reportAchievementFinishedEvent += this.ReportAchievementFinished;
    }

    /// <summary>
    /// Mirrors OnEnable by using the same scene-name test, so each handler is removed from the
    /// event it was added to.
    /// </summary>
    void OnDisable()
    {
        if (Application.loadedLevelName != "MainMenu")
        {
            EndOfLevelTrigger.OnEndOfLevel -= this.EndOfLevel;
            BlueStoneCollect.OnCollectedBlueStone -= this.CollectBlueStone;
            GameManager.OnLoadLevel -= this.LoadLevel;
        }
        else
        {
            CreditsTextScroll.OnReadCredits -= this.ReadCredits;
        }

        GameCenterManager.reportAchievementFailedEvent -= this.ReportAchievementFailed;
        GameCenterManager.reportAchievementFinishedEvent -= this.ReportAchievementFinished;
    }

    /// <summary>
    /// Re-sends completed achievements whose report never succeeded, for example after a failure
    /// callback reset the flag or while the player was not authenticated.
    /// </summary>
    void Start()
    {
        foreach (Achievement achivement in _achievementList)
        {
            if (achivement.hasComplete && !achivement.hasReported)
            {
                ReportAchievment(achivement, 100);
            }
        }

        // The string must match the method name. The poll starts after 0.1 seconds and repeats
        // every second.
        if (Application.loadedLevelName != "MainMenu")
            InvokeRepeating("GetAchievementStates", 0.1f, 1.0f);
    }

    /// <summary>
    /// Only pausing saves progress; resuming does nothing.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (Application.loadedLevelName != "MainMenu")
        {
            if (pause)
                CheckAndSave();
        }
    }

    #region Stat Achievements

    /// <summary>
    /// Saves stat progress first, then grants the world and boss achievements for the level just
    /// finished.
    /// </summary>
    void EndOfLevel()
    {
        CheckAndSave();

        // Level ids 10, 20, 30 and 40 map to entries 0–3 (completeWorld_1–4). A 3-star rating on
        // the same level also grants entries 4–7.
        switch (GameManager.Instance.levelId)
        {
            case 10:
                AchievementState(_achievementList[0]);

                if (GetSaveData.LevelStar(GameManager.Instance.levelName) == 3)
                    AchievementState(_achievementList[4]);
                break;

            case 20:
                AchievementState(_achievementList[1]);

                if (GetSaveData.LevelStar(GameManager.Instance.levelName) == 3)
                    AchievementState(_achievementList[5]);
                break;

            case 30:
                AchievementState(_achievementList[2]);

                if (GetSaveData.LevelStar(GameManager.Instance.levelName) == 3)
                    AchievementState(_achievementList[6]);
                break;

            case 40:
                AchievementState(_achievementList[3]);

                if (GetSaveData.LevelStar(GameManager.Instance.levelName) == 3)
                    AchievementState(_achievementList[7]);
                break;
            default:
                break;
        }

        // These run at every level end and overwrite the stored count with the current save
        // totals.
        AchievementState(_achievementList[8], GetSaveData.totalBlueStone);
        AchievementState(_achievementList[9], GetSaveData.totalMedallion);
        AchievementState(_achievementList[10], GetSaveData.TotalPerfectFinish);
    }

    void LoadLevel()
    {
        CheckAndSave();
    }

    #endregion

    #region BlueStone Achievements

    /// <summary>
    /// Non-triple pickups build a streak: stones at t=0, 0.3 and 0.6 give counts 1, 2 and 3. A
    /// triple pickup leaves the streak untouched but still runs the checks below.
    /// </summary>
    void CollectBlueStone(bool trippleCollect)
    {
        if (!trippleCollect)
        {
            if (!_startToCollect)
            {
                _startToCollect = true;
                _blueStoneCount++;
                _lastTimeCollectedBlueStone = Time.time;
            }
            else
            {
                if (Time.time - _lastTimeCollectedBlueStone < _timeThreshold)
                {
                    _blueStoneCount++;
                    _lastTimeCollectedBlueStone = Time.time;
                }
                else
                {
                    // A gap of 0.5 s or more sets the count to 0 without counting the current
                    // stone, so the next pickup starts a new streak at 1.
                    _blueStoneCount = 0;
                    _startToCollect = false;
                }
            }
        }


        // Runs only after the streak goes strictly above a threshold (31 for threshold 30), so the
        // stored count already gives 100 percent. Partial streak progress is never written. Only
        // the first unfinished tier that qualifies is updated on each call.
        if (_blueStoneCount > _achievementList[15].threshold && !_achievementList[15].hasComplete)
        {
            AchievementState(_achievementList[15], _blueStoneCount);
        }
        else if (_blueStoneCount > _achievementList[16].threshold && !_achievementList[16].hasComplete)
        {
            AchievementState(_achievementList[16], _blueStoneCount);
        }
        else if (_blueStoneCount > _achievementList[17].threshold && !_achievementList[17].hasComplete)
        {
            AchievementState(_achievementList[17], _blueStoneCount);
        }
    }

    #endregion

    #region Reading Info Achievements

    void ReadCredits()
    {
        AchievementState(_achievementList[18]);
    }

    #endregion

    /// <summary>
    /// Called by Game Center with the id that was reported. Clearing the flag makes Start retry a
    /// completed achievement on the next launch.
    /// </summary>
    void ReportAchievementFailed(string id)
    {
        SaveTheReportData(id, 0);
    }

    void ReportAchievementFinished(string id)
    {
        SaveTheReportData(id, 1);
    }

    /// <summary>
    /// Once an achievement is complete, later calls change nothing. The count default of 0 matters
    /// only for Bool achievements, which ignore it.
    /// </summary>
    void AchievementState(Achievement achievement, int count = 0)
    {
        if (achievement.type == Achievement.AchievementType.Bool)
        {
            if (!achievement.hasComplete)
            {
                string key = "Achievement_" + achievement.id + "_HasComplete";
                PlayerPrefs.SetInt(key, 1);
                ReportAchievment(achievement, 100);
            }
        }

        if (achievement.type == Achievement.AchievementType.Percentage)
        {
            if (!achievement.hasComplete)
            {
                string key = "Achievement_" + achievement.id + "_Count";
                // Stores the given count in place of the previous value, without comparing it to
                // what is already saved.
                PlayerPrefs.SetInt(key, count);

                if (achievement.percentage == 100)
                {
                    key = "Achievement_" + achievement.id + "_HasComplete";
                    PlayerPrefs.SetInt(key, 1);
                    // A reported partial progress is not the completion, so Start re-sends it
                    // until the completion itself is reported.
                    SaveTheReportData(achievement.id, 0);
                }
                ReportAchievment(achievement, achievement.percentage);
            }
        }
    }

    /// <summary>
    /// When the player is not authenticated, nothing is sent and nothing is flagged; Start covers
    /// completed achievements later, but partial progress waits for the next save.
    /// </summary>
    void ReportAchievment(Achievement achievement, int percentage)
    {
        if (GameCenterBinding.isPlayerAuthenticated())
        {
            SendReport(achievement, percentage);
        }
    }

    void SendReport(Achievement achievement, int percentage)
    {
        GameCenterBinding.reportAchievement(achievement.id, percentage);
    }

    /// <summary>
    /// Runs every second in gameplay. It sums the saved totals with the current run's counts and
    /// writes only once a target is reached, so completion is reported during play.
    /// </summary>
    void GetAchievementStates()
    {
        if (!_achievementList[11].hasComplete)
        {
            int count = GameManager.Instance.stopCountTotal + GameManager.Instance.stopCount;
            if (count >= _achievementList[11].threshold)
            {
                AchievementState(_achievementList[11], count);
            }
        }

        if (!_achievementList[12].hasComplete)
        {
            int count = GameManager.Instance.doubleJumpCountTotal + GameManager.Instance.doubeJumpCount;
            if (count >= _achievementList[12].threshold)
            {
                AchievementState(_achievementList[12], count);
            }
        }

        if (!_achievementList[13].hasComplete)
        {
            // Glide time is a float and is floored to a whole number before it is compared with
            // the target of 600.
            int count = Mathf.FloorToInt(GameManager.Instance.glideTimeTotal + GameManager.Instance.glideTime);
            if (count >= _achievementList[13].threshold)
            {
                AchievementState(_achievementList[13], count);
            }
        }

        if (!_achievementList[14].hasComplete)
        {
            int count = GameManager.Instance.rollCountTotal + GameManager.Instance.rollCount;
            if (count >= _achievementList[14].threshold)
            {
                AchievementState(_achievementList[14], count);
            }
        }
    }

    /// <summary>
    /// Writes current progress for entries 11–14 even below their targets and reports the resulting
    /// percentages. Called at level end, on level load and on pause.
    /// </summary>
    void CheckAndSave()
    {
        AchievementState(_achievementList[11], GameManager.Instance.stopCountTotal + GameManager.Instance.stopCount);
        AchievementState(_achievementList[12], GameManager.Instance.doubleJumpCountTotal + GameManager.Instance.doubeJumpCount);
        AchievementState(_achievementList[13], Mathf.FloorToInt(GameManager.Instance.glideTimeTotal + GameManager.Instance.glideTime));
        AchievementState(_achievementList[14], GameManager.Instance.rollCountTotal + GameManager.Instance.rollCount);
    }

    /// <summary>
    /// State 1 means Game Center confirmed the report. State 0 makes the achievement eligible for
    /// the resend loop in Start.
    /// </summary>
    void SaveTheReportData(string achievementId, int state)
    {
        string key = "Achievement_" + achievementId + "_HasReported";
        PlayerPrefs.SetInt(key, state);
    }

    /// <summary>
    /// Asks Game Center to authenticate the local player if needed, and turns on its banner for
    /// completed achievements.
    /// </summary>
    private void SetGameCenterStates()
    {
        if (!GameCenterBinding.isPlayerAuthenticated())
        {
            GameCenterBinding.authenticateLocalPlayer();
        }

        GameCenterBinding.showCompletionBannerForAchievements();
    }
}
