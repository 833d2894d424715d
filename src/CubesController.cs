/*
 * Owns the ordered list of cubes in the stack, whose first entry is the base, and runs combo
 * detection over it. Spawned cubes are appended, and evolved cubes are inserted before the cube
 * that followed the destroyed run. Cubes call LookForCombos on contact and RemoveCube when
 * destroyed, while Update keeps the current combo's feedback running until it pays out. Input asks
 * CubeLocked so that cubes in a valid combo cannot be dragged.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubesController : MonoBehaviour
{
    #region Singleton
    private static CubesController _instance = null;
    public static CubesController SINGLETON
    {
        get { return _instance; }
    }
    #endregion

    #region Attributes
    public int CubesCount { get { return _cubeList.Count; } }

    private LinkedList<Cube> _cubeList;
    private LinkedList<Cube>.Enumerator _cubenum;
    private Combo _combo;
    private Cube _auxCube;
    private LinkedListNode<Cube> _node;

    private FXPlayer _fxPlayer;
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

        _cubeList = new LinkedList<Cube>();
        _combo = new Combo();

        _fxPlayer = GetComponent<FXPlayer>();
    }
    #endregion

    #region Updates
    private void Update()
    {
        if (_combo.Valid)
        {
            _combo.UpdateFeedback();
        }
    }
    #endregion

    #region Handling
    private void OnDisable()
    {
        // Drops every reference on disable, so a re-enabled controller starts with an empty stack.
        _cubeList.Clear();
    }

    public void AddCube(Cube newCube)
    {
        AddCube(newCube, null, null);
    }

    public void AddCube(Cube newCube, Cube previous, Cube next)
    {
        if (previous != null)
        {
            // Find is a linear search, and previous must already be in the list, since Find
            // returns null otherwise. The same holds for next below.
            _cubeList.AddAfter(_cubeList.Find(previous), newCube);
        }
        else if (next != null)
        {
            _cubeList.AddBefore(_cubeList.Find(next), newCube);
        }
        else
        {
            _cubeList.AddLast(newCube);
        }
    }
    #endregion

    #region Queries
    public Cube RemoveCube(Cube removedCube)
    {
        if (_cubeList.Find(removedCube) == null)
        {
            return null;
        }

        // The follower is read before removal, because the node leaves the list afterwards.
        _node = _cubeList.Find(removedCube).Next;
        _auxCube = ((_node != null) ? _cubeList.Find(removedCube).Next.Value : null);


        _cubeList.Remove(removedCube);

        return _auxCube;
    }

    public bool IsOnList(Cube cube)
    {
        return _cubeList.Contains(cube);
    }

    public bool IsAtBase(Cube cube)
    {
        // Requires a non-empty list, since the first entry is read directly.
        return _cubeList.First.Value.Equals(cube);
    }

    public void LookForCombos()
    {
        // A combo that is already valid is kept while its feedback runs, so a rescan does not
        // start it over.
        if (!_combo.Valid)
        {
            _combo.Clear();
        }

        _cubenum = _cubeList.GetEnumerator();

        while (_cubenum.MoveNext())
        {
            // When a cube breaks the run, an invalid run is trimmed to its trailing wildcards and
            // the cube is offered again to start the next run. A valid run is kept unchanged.
            if (!_combo.Add(_cubenum.Current))
            {
                if (!_combo.Valid)
                {
                    _combo.Clean();
                }

                _combo.Add(_cubenum.Current);
            }
        }

        _cubenum.Dispose();
    }

    public bool CubeLocked(Cube cube)
    {
        // Only cubes in a combo that has reached validity are locked.
        return _combo.Valid && _combo.Contains(cube);
    }

    public void PlayComboFX(Constants.CubeTypes ComboType)
    {

        // Colored and concrete combos share one effect, bronze, silver and golden share another,
        // and diamond has its own.
        switch (ComboType)
        {
            case Constants.CubeTypes.YellowCube:
            case Constants.CubeTypes.BlueCube:
            case Constants.CubeTypes.RedCube:
            case Constants.CubeTypes.GreenCube:
            case Constants.CubeTypes.ConcreteCube:
                _fxPlayer.Play("combocolor");
                break;

            case Constants.CubeTypes.BronzeCube:
            case Constants.CubeTypes.SilverCube:
            case Constants.CubeTypes.GoldenCube:
                _fxPlayer.Play("comboespecial");
                break;

            case Constants.CubeTypes.DiamondCube:
                _fxPlayer.Play("comborupias");
                break;

            default:
                _fxPlayer.Play("combocolor");
                break;
        }
    }

    #endregion
}
