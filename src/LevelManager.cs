using UnityEngine;
using System.Collections;

/// <summary>
/// Runs a round in scene "Test1": score and difficulty, pause, tutorials, floating messages and the
/// bosses' life bars. Thrown cubes and combos are handed on to the bosses.
/// </summary>
public class LevelManager : MonoBehaviour
{
    #region Singleton
    private static LevelManager _instance = null;
    /// <summary>
    /// Keeps the last round's instance after its scene is gone, so GameOver can read its score.
    /// </summary>
    public static LevelManager SINGLETON
    {
        get { return _instance; }
    }
    #endregion

    #region Attributes
    public GameObject PauseWindow;
    public HelpWindow TutorialWindow;
    public UILabel ScoreLabel;
    /// <summary>
    /// One per side, indexed by (int)SideType.
    /// </summary>
    public UISprite[] LifeBars;
    public GameObject[] InvincibleMarkers;

    private int _playerScore = 0;
    private Constants.GameplayInfo.DifficultyLevel _difficultyLevel = Constants.GameplayInfo.DifficultyLevel.Easy;

    // Screen x of the floating messages as a fraction of the width, indexed by (int)SideType.
    private static readonly float[] _messageScreenX = new float[] { 0.25f, 0.75f, 0.5f };
    #endregion

    #region Getters
    public Constants.GameplayInfo.DifficultyLevel DifficultyLevel
    {
        get { return _difficultyLevel; }
    }

    public int PlayerScore
    {
        get { return _playerScore; }
        set
        {
            _playerScore = value;
            ScoreLabel.text = _playerScore.ToString();

            // Each level starts once the score reaches its StartScore.
            while ((int)_difficultyLevel < Constants.GameplayInfo.Levels.Length - 1 &&
                _playerScore >= Constants.GameplayInfo.Levels[(int)_difficultyLevel + 1].StartScore)
            {
                ++_difficultyLevel;
            }
        }
    }
    #endregion

    #region Initialization
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

    private void Start()
    {
        PlayerScore = 0;
        Resume();
        EMSoundServer.SINGLETON.PlayBGMusic("Gameplay", true);
    }
    #endregion

    #region Pause
    public void Pause()
    {
        Time.timeScale = 0.0f;
        PauseWindow.SetActive(true);
    }

    public void Resume()
    {
        Time.timeScale = 1.0f;
        PauseWindow.SetActive(false);
    }
    #endregion

    #region Bosses
    public void ThrowCube(Constants.CubeTypes type, Constants.SideType side)
    {
        BossController.SINGLETON.ProcessThrownCube(type, side);
    }

    public void ProcessCombo(Constants.CubeTypes type)
    {
        BossController.SINGLETON.ProcessCombo(type);
    }

    public void UpDateLifeBar(Constants.SideType side, float fraction)
    {
        LifeBars[(int)side].fillAmount = fraction;
    }

    public void ActivateInvincibleFeedback(Constants.SideType side, bool on)
    {
        InvincibleMarkers[(int)side].SetActive(on);
    }
    #endregion

    #region Feedback
    /// <summary>
    /// Opens the help window on the step's page, without paging, the first time the profile meets
    /// that step.
    /// </summary>
    public void ShowTutorial(Constants.TutorialInfo.TutorialSteps step)
    {
        if (EMProfileServer.SINGLETON.ProfileModel.TutorialSteps[(int)step])
            return;

        EMProfileServer.SINGLETON.ProfileModel.TutorialSteps[(int)step] = true;
        EMProfileServer.SINGLETON.SaveProfile();

        TutorialWindow.PaginatorOn = false;
        TutorialWindow.Index = (int)step;
        TutorialWindow.gameObject.SetActive(true);
    }

    public void ShowScoreMessage(int size, string text, float height, float speed, float time, Constants.SideType side, bool rainbow = false)
    {
        UILabel label = new GameObject("ScoreMessage").AddComponent<UILabel>();
        label.fontSize = size;
        label.text = text;
        StartCoroutine(FloatMessage(label, height, speed, time, side, rainbow));
    }

    public void ShowLifeMessage(bool gained, float time, float speed, int amount, Constants.SideType side)
    {
        UILabel label = new GameObject("LifeMessage").AddComponent<UILabel>();
        label.text = (gained ? "+" : "-") + amount;
        label.color = gained ? Color.green : Color.red;
        StartCoroutine(FloatMessage(label, LifeBars[(int)side].transform.position.y, speed, time, side, false));
    }

    /// <summary>
    /// Rises from the given world height at speed screen pixels per second, then is removed.
    /// </summary>
    private IEnumerator FloatMessage(UILabel label, float height, float speed, float time, Constants.SideType side, bool rainbow)
    {
        Vector3 start = Camera.main.WorldToScreenPoint(Vector3.up * height);
        start.x = Screen.width * _messageScreenX[(int)side];

        float elapsed = 0;
        while (elapsed < time)
        {
            label.transform.position = Camera.main.ScreenToWorldPoint(start + Vector3.up * speed * elapsed);
            if (rainbow)
            {
                label.color = RainbowEffect.GetRainbowColor(elapsed, 2);
            }

            elapsed += Time.deltaTime;
            yield return null;
        }

        Destroy(label.gameObject);
    }
    #endregion
}
