/*
 * Runs the game-over screen. On start it lowers the background music, plays an effect and shows
 * this run's score. It then picks one of two states: a submit state when the run beats the stored
 * profile score, or a try-again state otherwise. A submit first checks the typed name and network
 * reachability. It then sends the score right away, or after a login coroutine that polls until
 * login succeeds. The outcome comes back through a callback that is registered only while the
 * loading window is open. The four dialog windows exclude each other: each Show method hides the
 * other three first. Showing a window disables the background controls, and hiding one enables
 * them again.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class GameOverGUIController : MonoBehaviour
{
    public GameObject LoadingWindow;

    public GameObject ErrorWindow;

    public GameObject SubmitOkWindow;

    public GameObject InvalidNameWindow;

    /// <summary>
    /// These colliders are switched on and off to block or allow clicks on the controls underneath
    /// while a dialog is open.
    /// </summary>
    private BoxCollider2D _submitButton;
    private CircleCollider2D _homeButton;
    private CircleCollider2D _replayButton;

    private UILabel _label;

    private TweenScale _labelScale;

    private UILabel _labelScorePoints;

    private BoxCollider2D _nameField;

    private FXPlayer _fxPlayer;

    private UILabel _myRecordLabel;

    #region  Unity callbacks

    private void Awake()
    {
        _fxPlayer = GetComponent<FXPlayer>();

        // Each child must exist under these exact names, or a later call on the missing component
        // fails.
        _submitButton = transform.FindChild("Submit").GetComponent<BoxCollider2D>();
        _homeButton = transform .FindChild("Home").GetComponent<CircleCollider2D>();
        _replayButton = transform.FindChild("Replay").GetComponent<CircleCollider2D>();
        _nameField = transform.FindChild("NameField").GetComponent<BoxCollider2D>();
        _label = transform.FindChild("Label").GetComponent<UILabel>();
        _labelScale = _label.transform.GetComponent<TweenScale>();
        _labelScorePoints = transform.FindChild("Score").GetComponent<UILabel>();
        _myRecordLabel = transform.FindChild("MyRecordLabel").GetComponent<UILabel>();
    }

    void Start()
    {
        EMSoundServer.SINGLETON.SetBGMusicVolume(0.1f);       
        _fxPlayer.Play();

        _labelScorePoints.text = LevelManager.SINGLETON.PlayerScore.ToString();

        _myRecordLabel.gameObject.SetActive(false);     
        

        // Only a strictly higher score opens the submit path. With a stored 120, a score of 120
        // leads to try-again and 121 leads to submit.
        if (EMProfileServer.SINGLETON.ProfileModel.UserScore < LevelManager.SINGLETON.PlayerScore)
        {
           SubmitState();
        }
        else
        {
           TryAgainState();
        }
    }

    #endregion

    #region Gamedonia callbacks

    /// <summary>
    /// Rejects an empty name, the exact text "Your Name", and a name made only of spaces. For
    /// example "   " becomes "" once spaces are removed, so it returns false.
    /// </summary>
    private bool IsAValidName(string UserName)
    {

        string tmpName = UserName;

        if (tmpName.Length == 0) return false;
        if (tmpName == "Your Name") return false;
        

        tmpName = tmpName.Replace(" ", string.Empty);

        if (tmpName.Length == 0) return false;
        
        return true;
    }

    public void SendScoreToGamedonia()
    {
        // The trimmed label text is checked here, and the same trimmed text is what gets sent
        // later.
        if (!IsAValidName(_nameField.GetComponent<UILabel>().text.Trim()))
        {
            ShowInvalidNameWindow();
        }
        else if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Opening the loading window registers SubmitScoreEvent, and this must happen before
            // the send so the result reaches this controller.
            ShowLoadingWindow();

            if (GamedoniaScoreController.SINGLETON.UserLogged)
            {
                GamedoniaScoreController.SINGLETON.SendScoreToGamedoniaCloud(_nameField.GetComponent<UILabel>().text.Trim(), LevelManager.SINGLETON.PlayerScore);
            }
            else 
            {
                StartCoroutine(LoginAndSubmitScore());
            }
        }
        else
        {
            ShowInternetErrorWindow();
        }
        
    }

    /// <summary>
    /// Authentication is tried once, then again after each half-second wait, for up to 20 waits.
    /// That is at most 21 attempts over about ten seconds before the error window is shown.
    /// </summary>
    private IEnumerator LoginAndSubmitScore()
    {
        GamedoniaScoreController.SINGLETON.AuthenticateUser();

        int cont = 0;
        
        while (!GamedoniaScoreController.SINGLETON.UserLogged && cont < 20)
        {
            cont++;
            yield return new WaitForSeconds(0.5f);
            GamedoniaScoreController.SINGLETON.AuthenticateUser();
        }

        if (GamedoniaScoreController.SINGLETON.UserLogged)
        {
            GamedoniaScoreController.SINGLETON.SendScoreToGamedoniaCloud(_nameField.GetComponent<UILabel>().text.Trim(), LevelManager.SINGLETON.PlayerScore);
        }
        else
        {
            ShowInternetErrorWindow();
        }
        
        // This final yield only ends the coroutine; the outcome has already been decided above.
        yield return null;

    }

    /// <summary>
    /// Receives the submit result. A rejection for a lower score still shows the OK window, and
    /// enum values not listed here do nothing. Showing either window hides the loading window,
    /// which unregisters this callback.
    /// </summary>
    private void SubmitScoreEvent(Constants.GamedoniaScoresEvent TypeResult, string UserName, int UserScore)
    {
        switch (TypeResult)
        {
            case Constants.GamedoniaScoresEvent.SubmitSuccessfull:
                ShowSubmitOkWindow();
                break;

            case Constants.GamedoniaScoresEvent.SubmitFail:
                ShowInternetErrorWindow();
                break;

            case Constants.GamedoniaScoresEvent.SubmitFailLowerScore:
                ShowSubmitOkWindow();
                break;
        }
    }

    #endregion

    #region Player UI State functions

    /// <summary>
    /// Greys out and disables submit, hides the name field and shows the stored record in its
    /// place.
    /// </summary>
    void TryAgainState()
    {
        SetLabelText("TRY AGAIN");

        _submitButton.enabled = false;
        _submitButton.GetComponent<UIButton>().defaultColor = Color.gray;

        _nameField.gameObject.SetActive(false);
        _myRecordLabel.gameObject.SetActive(true);

        _myRecordLabel.text = "YOUR RECORD: " + EMProfileServer.SINGLETON.ProfileModel.UserScore;
        _myRecordLabel.color = new Color(0.674f, 0.545f, 0.219f);

    }

    void SubmitState()
    {
        SetLabelText("NEW RECORD !!");

        // Pre-fills the name field with the profile name, so a returning player can submit without
        // typing.
        _nameField.GetComponent<UILabel>().text = EMProfileServer.SINGLETON.ProfileModel.UserName;

        

    }

    #endregion

    #region Auxiliar/helper functions

    /// <summary>
    /// An empty string leaves the label unchanged; otherwise the text is coloured yellow and the
    /// scale tween is toggled.
    /// </summary>
    void SetLabelText(string NewText)
    {
        if (NewText != string.Empty)
        {
            _label.color = Color.yellow;
            _label.text = NewText;
            _labelScale.Toggle();
        }
    }

    #endregion

    #region Dialog Box custom function



    /// <summary>
    /// The handler is registered only when the window is not already open, so a second call while
    /// it is showing does not register it again.
    /// </summary>
    void ShowLoadingWindow()
    {
        //HIDE OLD WINDOW
        HideInternetErrorWindow();
        HideSubmitOkWindow();
        HideInvalidNameWindow();
        
        //SHOW WINDOW
        if (!LoadingWindow.activeInHierarchy)
        {
            GamedoniaScoreController.SINGLETON.RegisterScoreSubmitEvent(SubmitScoreEvent);
            LoadingWindow.SetActive(true);
            DisableBackgroundButtons();
        }
    }

    /// <summary>
    /// Unregisters the callback only if the window was open, which keeps registration paired with
    /// ShowLoadingWindow.
    /// </summary>
    void HideLoadingWindow()
    {
        if (LoadingWindow.activeInHierarchy)
        {
            GamedoniaScoreController.SINGLETON.UnregisterScoreSubmitEvent(SubmitScoreEvent);
            LoadingWindow.SetActive(false);
            EnableBackgroundButtons();
        }
    }

    public void ShowInternetErrorWindow()
    {
        //HIDE OLD WINDOW
        HideLoadingWindow();
        HideSubmitOkWindow();
        HideInvalidNameWindow();

        //SHOW WINDOW
        if (!ErrorWindow.activeInHierarchy)
        {
            ErrorWindow.SetActive(true);
            DisableBackgroundButtons();
        }
    }

    public void HideInternetErrorWindow()
    {
        if (ErrorWindow.activeInHierarchy)
        {
            ErrorWindow.SetActive(false);
            EnableBackgroundButtons();
        }
    }

    void ShowSubmitOkWindow()
    {
        //HIDE OLD WINDOW
        HideLoadingWindow();
        HideInternetErrorWindow();
        HideInvalidNameWindow();

        //SHOW WINDOW
        if (!SubmitOkWindow.activeInHierarchy)
        {
            SubmitOkWindow.SetActive(true);
            DisableBackgroundButtons();
        }

    }

    /// <summary>
    /// EnableBackgroundButtons runs first, and then submit and the name field are switched off
    /// again. After a successful submit, only replay and home stay usable. Reversing this order
    /// would leave submit active.
    /// </summary>
    public void HideSubmitOkWindow()
    {
        if (SubmitOkWindow.activeInHierarchy)
        {
            SubmitOkWindow.SetActive(false);
            EnableBackgroundButtons();
     
            _submitButton.enabled = false;
            _submitButton.GetComponent<UIButton>().defaultColor = Color.gray;

            _nameField.enabled = false;
         
            _label.text = "RECORD SUBMITTED";

        }
    }


    void ShowInvalidNameWindow()
    {
        //HIDE OLD WINDOW
        HideLoadingWindow();
        HideInternetErrorWindow();
        HideSubmitOkWindow();

        //SHOW WINDOW
        if (!InvalidNameWindow.activeInHierarchy)
        {
            InvalidNameWindow.SetActive(true);
           
            DisableBackgroundButtons();
        }
        
    }

    public void HideInvalidNameWindow()
    {
        if (InvalidNameWindow.activeInHierarchy)
        {
            InvalidNameWindow.SetActive(false);
            EnableBackgroundButtons();
        }
    }

    /// <summary>
    /// Each control's collider is switched on and its default colour set to white. For the name
    /// field, the sprite on its first child is tinted instead of a button colour.
    /// </summary>
    void EnableBackgroundButtons()
    {
        //Submit
        _submitButton.enabled = true;
        _submitButton.GetComponent<UIButton>().defaultColor = Color.white;


        //Name field
        _nameField.enabled = true;
        _nameField.transform.GetChild(0).GetComponent<UISprite>().color = Color.black;
      

        //Replay button
        _replayButton.enabled = true;
        _replayButton.GetComponent<UIButton>().defaultColor = Color.white;

        //Home button
        _homeButton.enabled = true;
        _homeButton.GetComponent<UIButton>().defaultColor = Color.white;

        
    }

    /// <summary>
    /// This mirrors EnableBackgroundButtons: it disables the same colliders and greys the buttons.
    /// </summary>
    void DisableBackgroundButtons()
    {
        //Submit
        _submitButton.enabled = false;
        _submitButton.GetComponent<UIButton>().defaultColor = Color.gray;


        //Name field
        _nameField.enabled = false;
        // The name field's first child sprite gets a dark tint while input is blocked.
        _nameField.transform.GetChild(0).GetComponent<UISprite>().color = new Color(0.145f, 0.098f, 0.043f);


        //Replay button
        _replayButton.enabled = false;
        _replayButton.GetComponent<UIButton>().defaultColor = Color.gray;

        //Home button
        _homeButton.enabled = false;
        _homeButton.GetComponent<UIButton>().defaultColor = Color.gray;
    }

    #endregion


}
