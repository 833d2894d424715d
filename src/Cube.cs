/*
 * Drives one pooled cube. It tracks which other cubes it touches, orders its sprite by height,
 * slides sideways when dragged, and removes itself when pushed off the edge or consumed by a
 * combo. Contacts are kept from both collision callbacks, and each new cube contact asks
 * CubesController to rescan for combos. Destroy unlinks the cube from its neighbours and from the
 * controller list before returning it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cube : MonoBehaviour
{
    #region Attributes
    /// <summary>
    /// The fraction of each drag that is lost, clamped to 0..1 in Move.
    /// </summary>
    public float DragResitance = 0.0f;
    public bool HasContacts { get { return _others.Count > 0; } }
    public Constants.CubeTypes CubeType = Constants.CubeTypes.ConcreteCube;

    private List<Cube> _others;
    private Cube _other;
    private SpriteRenderer _sprite;
    private FXPlayer _player;
    private int _auxInt;
    private bool _firstCollision;
    #endregion

    #region Initialization
    private void Awake()
    {
        renderer.material.shader = Shader.Find("Sprites/DefaultColorFlash");
    }

    private void Start()
    {
        _sprite = GetComponent<SpriteRenderer>();
        _player = GetComponent<FXPlayer>();
    }

    private void OnEnable()
    {
        // Reset on each enable because pooled cubes are reused, so the landing effect plays once
        // per life.
        _firstCollision = true;

       if (_others == null)
        {
            _others = new List<Cube>();
        }
        else
        {
            _others.Clear();
        }
    }
    #endregion

    #region Updates
    private void Update()
    {
        // Higher cubes get a larger order and draw in front; y = 2 gives -9800 and y = 3 gives
        // -9700.
        _sprite.sortingOrder = (int)((transform.position.y - 100) * 100);
    }
    #endregion

    #region Collision Callbacks
    private void OnCollisionEnter2D(Collision2D collision)
    {
        _other = collision.gameObject.GetComponent<Cube>();


        if (_other != null)
        {
            _others.Add(_other);

            CubesController.SINGLETON.LookForCombos();
        }
        
        if(_firstCollision)
        {
            _firstCollision = false;
            _player.Play();
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        _other = collision.gameObject.GetComponent<Cube>();

        if (_other != null)
        {
            _others.Remove(_other);
        }
    }
    #endregion

    #region Action
    public void Move(float distance)
    {
        // With DragResitance 0.25, a drag of 2 moves the cube 1.5 units.
        transform.position += Vector3.right * (distance * (1 - Mathf.Min(Mathf.Max(0.0f, DragResitance), 1.0f)));

        // Beyond 49% of the cube's own width from the center, the cube counts as thrown toward the
        // side given by the sign of x.
        if (Mathf.Abs(transform.position.x) > renderer.bounds.size.x * 0.49f)
        {
            LevelManager.SINGLETON.ThrowCube(CubeType, 
                (transform.position.x > 0 ? Constants.SideType.Right : Constants.SideType.Left));
            CubesInput.SINGLETON.NotifyDestroy(this);

            Destroy();
        }
    }

    public bool IsInContact(Cube other)
    {
        return _others.Contains(other);
    }
    
    public Cube Destroy()
    {

        gameObject.layer = LayerMask.NameToLayer("RemovedCube");
        
        // Each neighbour drops this cube from its contact list, so no combo can link through it
        // afterwards.
        for (_auxInt = 0; _auxInt < _others.Count; ++_auxInt)
        {
            _others[_auxInt].ForceRemoveContact(this);
        }
        
        // Keeps the cube that followed this one in the controller list, or null, and returns it
        // for Combo's insert point.
        _other = CubesController.SINGLETON.RemoveCube(this);
        
        PoolingSystem.DestroyAPS(this.gameObject);
        
        return _other;
    }

    public void ForceRemoveContact(Cube cube)
    {
        _others.Remove(cube);
    }

    public void SwitchFlash(bool on)
    {
        // _sprite is assigned in Start, so a call made before then does nothing.
        if (_sprite == null)
            return;

        for (_auxInt = 0; _auxInt < transform.childCount; ++_auxInt)
        {
            transform.GetChild(_auxInt).gameObject.SetActive(!on);
        }

        _sprite.material.SetFloat("_FlashAmount", on ? 1.0f : 0.0f);
    }
    #endregion
}
