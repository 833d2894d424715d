/*
 * Turns touch contacts from EMInputServer into horizontal drags of one cube at a time. A contact
 * that begins or moves over an upright cube in the stack claims it, and only that contact moves
 * it, by its delta in world units. The claim ends when the contact ends or the cube is destroyed.
 * Input is ignored whenever the time scale is not 1 or there is no main camera.
 */
using UnityEngine;

public class CubesInput : MonoBehaviour
{
    #region Singleton
    private static CubesInput _instance = null;
    public static CubesInput SINGLETON
    {
        get { return _instance; }
    }
    #endregion

    #region Attributes
    private float _dragDelta = 0;
    private Cube _active;
    /// <summary>
    /// -1 means no contact owns the active cube.
    /// </summary>
    private int _activeContact = -1;

    private Collider2D _auxColl;
    private Cube _touchedCube;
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

    void OnEnable()
    {
        // Registering here and unregistering in OnDisable tie the callback to the component's
        // enabled state.
        EMInputServer.SINGLETON.RegisterContact(CheckInput);
    }

    private void OnDisable()
    {
        EMInputServer.SINGLETON.UnRegisterContact(CheckInput);
    }
    #endregion

    #region Managment
    private void CheckInput(int contact, TouchPhase phase, Vector2 pos, Vector2 delta)
    {
        if (Time.timeScale != 1.0f || Camera.main == null)
            return;

        // Converting both the delta and the screen origin and subtracting them gives the delta in
        // world units, independent of camera position; only x is used.
        _dragDelta = (Camera.main.ScreenToWorldPoint(delta) - Camera.main.ScreenToWorldPoint(Vector2.zero)).x;
        
        switch (phase)
        {
            case (TouchPhase.Began):
                {
                    // A touch that starts on a cube moves it in the same frame.
                    SelectCube(ref contact, ref pos);
                    MoveActive(contact);
                    break;
                }

            case (TouchPhase.Stationary):
            case (TouchPhase.Moved):
                {
                    // A contact that began off a cube can still pick one up by sliding onto it.
                    if(_active == null)
                    {
                        SelectCube(ref contact, ref pos);
                    }

                    MoveActive(contact);
                    break;
                }


            case (TouchPhase.Ended):
            case (TouchPhase.Canceled):
                {
                    // The last delta is applied before the claim is released.
                    MoveActive(contact);

                    if (_active != null && contact == _activeContact)
                    {
                        _active = null;
                        _activeContact = -1;
                    }
                    break;
                }
        }
    }

    private void SelectCube(ref int contact, ref Vector2 pos)
    {
        if (_active == null)
        {
            _auxColl = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(pos));

            if (_auxColl == null)
                return;

            _touchedCube = _auxColl.GetComponent<Cube>();

            if (_touchedCube != null && CubesController.SINGLETON.IsOnList(_touchedCube))
            {
                // Cubes tilted more than 45 degrees from upright cannot be picked.
                if (Vector2.Angle(Vector2.up, _touchedCube.transform.up) > 45.0f)
                    return;
                
                _active = _touchedCube;
                _activeContact = contact;
            }
        }
    }

    private void MoveActive(int contact)
    {
        // Cubes locked in a valid combo ignore drags until the combo pays out.
        if (_active != null && contact == _activeContact && !CubesController.SINGLETON.CubeLocked(_active))
        {
            _active.Move(_dragDelta);
        }
    }

    /// <summary>
    /// Called from Cube.Move before the cube returns to the pool, so the stale reference is not
    /// moved later.
    /// </summary>
    public void NotifyDestroy(Cube cube)
    {
        if (_active == cube)
            _active = null;
    }
    #endregion
}
