/*
 * Shows a paged help panel. Setting Index moves a marker, swaps the image and caption, and toggles
 * the navigation buttons' colliders at either end. PaginatorOn shows or hides the pager and
 * resizes the window. When the object is enabled with the pager on, it resets to page zero, and
 * the page handlers step Index by one.
 */
using UnityEngine;

public class HelpWindow : MonoBehaviour
{
    public UISprite Window;
    public GameObject ScrollController;
    public Transform PageMarker;
    public UIButton NextButton, BackButton;
    public UI2DSprite HelpImage;
    public UILabel TextHelp;
    public Sprite[] HelpSprites;

    private int _realIndex;

    string[] _textsHelp = new[]
    {
        "SWIPE",
        "COMBO",
        "RIGHT COLOR",
        "WRONG COLOR",
        "BOSS SWAP",
        "INVINCIBLE",
    };

    public int Index
    {
        get { return _realIndex; }
        set
        {
            _realIndex = value;
            // The marker's x is -100 plus 40 per page, so page 2 sits at -20.
            PageMarker.localPosition = Vector3.right * (-100 + _realIndex * 40);

            // The index is clamped here, so pages beyond the last sprite reuse the final sprite.
            HelpImage.sprite2D = HelpSprites[Mathf.Min(_realIndex, HelpSprites.Length - 1)];
            TextHelp.text = _textsHelp[_realIndex];

            // Only the colliders are toggled. Next stops accepting clicks one page before the step
            // count in Constants, and Back stops at page zero.
            NextButton.collider2D.enabled = _realIndex < Constants.TutorialInfo.TutorialStepsCount - 1;
            BackButton.collider2D.enabled = _realIndex > 0;
        }
    }

    public bool PaginatorOn
    {
        get { return ScrollController.activeSelf; }
        set 
        { 
            ScrollController.SetActive(value);
            // The window's bottom offset is -290 while the pager is shown and -180 while it is
            // hidden.
            Window.bottomAnchor.SetVertical(Window.bottomAnchor.target, ScrollController.activeSelf ? -290 : -180);
        }
    }

    void OnEnable()
    {
        if (PaginatorOn)
        {
            Index = 0;
        }
    }

    void Start()
    {
        // The panel starts hidden until something enables it.
        gameObject.SetActive(false);
    }

    public void NexPage()
    {
        Index++;
    }

    public void PreviousPage()
    {
        Index--;
    }
}
