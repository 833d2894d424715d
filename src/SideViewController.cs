/*
 * Slides one side's boss panel in and out of view and tells the boss when its exit is done.
 * LaunchInAnimation places the panel at its off-screen spawn point, sets up the boss and the
 * colored jumping cubes animation, and aims the panel at its in-scene point. LaunchOutAnimation
 * aims the panel back out and remembers the boss. Update moves the panel at Speed each frame until
 * it passes its target, then stops. Going in, it snaps to the target; going out, it calls
 * Die(false) on the boss.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class SideViewController : MonoBehaviour
{
    #region Attributes
    #region Public
    public Constants.SideType Side;
    public float Speed = 5;
    #endregion

    #region Private
    /// <summary>
    /// Index 0 is the left side and 1 the right. Spawn points sit 6 units off center, and in-scene
    /// points sit near the middle.
    /// </summary>
    private List<Vector3> _spawnPos = new List<Vector3>();
    private List<Vector3> _inScenePos = new List<Vector3>();

    private bool _animActive;
    /// <summary>
    /// True while sliding in and false while sliding out; it selects which target test applies.
    /// </summary>
    private bool _inTypeAnimation = true;

    private Vector3 _destinyPosition = Vector3.zero;
    private Vector3 _animDirection = Vector3.zero;

    private SkeletonAnimation _jumpingCubes;
    private FXPlayer _fxPlayer;
    private Boss _boss;
    #endregion
    #endregion

    #region Getters
    public List<Vector3> SpawnPos
    {
        get { return _spawnPos; }
    }

    public List<Vector3> InScenePos
    {
        get { return _inScenePos; }
    }
    #endregion

    #region Initialization
    private void Awake()
    {
        _spawnPos.Add(new Vector3(-6f, 0.4f, 0f));
        _spawnPos.Add(new Vector3(6f, 0.4f, 0f));

        _inScenePos.Add(new Vector3(-0.28f, 0.4f, 0f));
        _inScenePos.Add(new Vector3(0.28f, 0.4f, 0f));

        _jumpingCubes = transform.FindChild("JumpingCubes").GetComponent<SkeletonAnimation>();
        _fxPlayer = GetComponent<FXPlayer>(); 
    }

    private void Start()
    {

    }
    #endregion

    #region Updates
    private void Update()
    {
        if (_animActive)
        {
            // The step can overshoot the target, so the tests below check for passing it rather
            // than for equality.
            transform.position += _animDirection * Speed * Time.deltaTime;
            
            if (Side == Constants.SideType.Left)
            {
                if (_inTypeAnimation)
                {
                    // The left panel slides in moving right, so passing the target means x has
                    // grown beyond it.
                    if (transform.position.x > _destinyPosition.x)
                    {
                        transform.position = _destinyPosition;
                        _animActive = false;
                    }
                }
                else
                {
                    if (transform.position.x < _destinyPosition.x)
                    {
                        _animActive = false;
                        _boss.Die(false);
                    }
                }
            }

            if (Side == Constants.SideType.Right)
            {
                if (_inTypeAnimation)
                {
                    if (transform.position.x < _destinyPosition.x)
                    {
                        transform.position = _destinyPosition;
                        _animActive = false;
                    }
                }
                else
                {
                    // The right panel slides out moving right, so passing the off-screen point
                    // means x exceeds 6.
                    if (transform.position.x > _destinyPosition.x)
                    {
                        transform.position = _destinyPosition;
                        _animActive = false;
                        _boss.Die(false);
                        _boss = null;
                    }
                }
            }
            
        }
    }
    #endregion

    #region Animation Functions
    public void LaunchInAnimation(Boss boss, Constants.SideType side)
    {
        // The start point uses the side parameter, while the direction and target use the Side
        // field, so both must name the same side.
        transform.position = _spawnPos[(int)side];
        // Shifts the boss root a further 6 units outward and 0.6 up in world space.
        boss.transform.parent.position += ((side == Constants.SideType.Left ? Vector3.left : Vector3.right) * 6);
        boss.transform.parent.position += Vector3.up * 0.6f;
        boss.Init(side);

        string typeAnimation = string.Empty;
        // Colors without their own animation fall back to GREEN.
        switch (boss.Type)
        {
            case Constants.CubeTypes.GreenCube:     typeAnimation = "GREEN"; break;
            case Constants.CubeTypes.BlueCube:      typeAnimation = "BLUE"; break;
            case Constants.CubeTypes.RedCube:       typeAnimation = "RED"; break;
            case Constants.CubeTypes.YellowCube:    typeAnimation = "YELLOW"; break;
            default: typeAnimation = "GREEN"; break;
        }

        // Plays on track 0, looping.
        _jumpingCubes.state.SetAnimation(0, typeAnimation, true);
        _inTypeAnimation = true;

        _animDirection = Side == Constants.SideType.Left ? Vector3.right : Vector3.left;

        _destinyPosition = _inScenePos[(int)(Side)];

        _animActive = true;
    }

    public void LaunchOutAnimation(Boss boss)
    {
        _inTypeAnimation = false;
        _animDirection = Side == Constants.SideType.Left ? Vector3.left : Vector3.right;
        _destinyPosition = _spawnPos[(int)Side];
        // Plays the panel's default effect as the exit starts.
        _fxPlayer.Play();

        _animActive = true;     
        // Kept so that Update can call Die on this boss when the exit finishes.
        _boss = boss;
    }
    #endregion
}
