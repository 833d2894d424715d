/*
 * Tracks one run of touching cubes, walked in stack order, and decides whether the run counts as a
 * combo. Once it counts, the run plays its blink feedback and pays out. CubesController feeds
 * cubes in through Add, calls Clean when a run breaks, and calls UpdateFeedback every frame while
 * Valid holds. Concrete cubes act as wildcards that join any run, and three of them in a row
 * become a concrete combo of their own. When the blink ends, the cubes are destroyed, the score is
 * added and one evolved cube is inserted at their mid height in their place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Combo : IDisposable
{
    #region Attributes
    private List<Cube> _cubes;
    /// <summary>
    /// Counts every wildcard in _cubes; _wildcardChain counts only the wildcards after the last
    /// colored cube.
    /// </summary>
    private int _wildcards;
    private int _wildcardChain;
    private int _cont;
    /// <summary>
    /// Holds which half of the blink cycle was last applied, so flashes are switched only when the
    /// half changes.
    /// </summary>
    private bool _lastInterval;
    private float _elapsedTime = 0;

    /// <summary>
    /// Cube.Destroy returns the cube that followed each destroyed one. After the loop this holds
    /// the follower of the last one, which becomes the insert point for the evolved cube.
    /// </summary>
    private Cube _auxCube;
    private Constants.CubeTypes _comboType = Constants.CubeTypes.None;
    private float _maxHeight, _minHeight;
    #endregion

    #region Construction
    public Combo()
    {
        _cubes = new List<Cube>();
        _comboType = Constants.CubeTypes.None;
        _wildcards = 0;
    }
    #endregion

    #region Getters
    public Constants.CubeTypes ComboType
    {
        get { return _comboType; }
    }

     private int _score
    {
        get
        {
            // Wildcards pay through the multiplier rather than per cube, except in a pure concrete
            // combo. Example: 3 red cubes plus 1 concrete give Rewards[Red] * 3 * max(1,
            // WildcardMultiplier * 1).
            return (int)(Constants.ComboConstants.Rewards[(int)_comboType] * 
                (_comboType == Constants.CubeTypes.ConcreteCube ?
                _cubes.Count :
                 _cubes.Count - _wildcards) * 
                Mathf.Max(1.0f, (Constants.ComboConstants.WildcardMultiplier * _wildcards)));
        }
    }

    public bool Valid
    {
        // A run counts once it has more than two wildcards in a row or more than two non-wildcard
        // cubes.
        get { return _wildcardChain > 2 || _cubes.Count - _wildcards > 2; }
    }
    #endregion

    #region Actions
    public void UpdateFeedback()
    {
        // An elapsed time of zero marks the first frame of the feedback, so the effect plays once
        // per combo.
        if (_elapsedTime == 0)
        {
            CubesController.SINGLETON.PlayComboFX(_comboType);
        }

        _elapsedTime += Time.deltaTime;

        if (_elapsedTime < Constants.ComboConstants.TotalBlinkTime)
        {
            // Counts whole blink intervals: with BlinkTime 0.1, an elapsed 0.25 gives 2, which is
            // even, so the flash is off; 0.35 gives 3, so it is on. Comparing against
            // _lastInterval touches the cubes only when the state flips.
            if ((int)(_elapsedTime / Constants.ComboConstants.BlinkTime) % 2 == 1 != _lastInterval)
            {
                _lastInterval = !_lastInterval;

                _cont = 0;
                while (_cont < _cubes.Count)
                {
                    _cubes[_cont].SwitchFlash(_lastInterval);

                    ++_cont;
                }
            }
        }
        else
        {
            // Reset first, so the next combo again plays its effect on its first frame.
            _elapsedTime = 0;

            LevelManager.SINGLETON.ShowTutorial(Constants.TutorialInfo.TutorialSteps.Combo);
            LevelManager.SINGLETON.ProcessCombo(_comboType);
            // _score reads _cubes and _wildcards, so it must run before Clear empties them.
            LevelManager.SINGLETON.PlayerScore += _score;

            _maxHeight = float.MinValue;
            _minHeight = float.MaxValue;

            _cont = 0;
            while (_cont < _cubes.Count)
            {
                _maxHeight = Mathf.Max(_cubes[_cont].transform.position.y, _maxHeight);
                _minHeight = Mathf.Min(_cubes[_cont].transform.position.y, _minHeight);

                _auxCube = _cubes[_cont].Destroy();

                ++_cont;
            }

            // _minHeight now holds the midpoint of the combo's vertical span; cubes spanning 1 to
            // 3 give 2. Both the score message and the new cube use this height.
            _minHeight = _minHeight + (_maxHeight - _minHeight) / 2f;

            LevelManager.SINGLETON.ShowScoreMessage(48, _score.ToString(),
                _minHeight, 100, .5f, Constants.SideType.Center, true);
            // The evolved cube is inserted before _auxCube, the cube that followed the last
            // destroyed one, so the stack order is kept. If _auxCube is null, the new cube is
            // appended.
            CubesController.SINGLETON.AddCube(CubeSpawner.SINGLETON.AddCube(GetEvolvedType(), _minHeight), null, _auxCube);
            Clear();
        }
    }

    public bool Add(Cube newCube)
    {
        // Also returns true for a cube already in the run, without counting it twice.
        if (CanBeAdded(newCube))
        {
            if(!_cubes.Contains(newCube))
            {
                _cubes.Add(newCube);

                if (IsWildcard(newCube.CubeType))
                {
                    ++_wildcards;
                    ++_wildcardChain;

                    // A third wildcard in a row turns the run into a concrete combo. The colored
                    // cubes are dropped, and the type becomes that of the first remaining cube,
                    // which is a wildcard.
                    if (_wildcardChain > 2)
                    {
                        for (int i = _cubes.Count - 1; i >= 0; --i)
                        {
                            if (!IsWildcard(_cubes[i].CubeType))
                            {
                                _cubes.Remove(_cubes[i]);
                            }
                        }

                        _comboType = _cubes[0].CubeType;
                    }
                }
                else
                {
                    // A colored cube breaks the wildcard chain and sets the run's color.
                    _wildcardChain = 0;

                    _comboType = newCube.CubeType;
                }
            }
            
            return true;
        }

        return false;
    }

    /// <summary>
    /// Keeps only the trailing wildcard chain so it can seed the next run. For example, red, red,
    /// concrete, concrete leaves the two concretes with _wildcards = 2. A wildcard combo keeps
    /// nothing.
    /// </summary>
    public void Clean() 
    {
        if (IsWildcard(_comboType))
        {
            _cubes.Clear();
            _wildcards = 0;
            _wildcardChain = 0;
        }
        else
        {
            _wildcards = _wildcardChain;

            if (_cubes.Count > 0)
                _cubes.RemoveRange(0, Mathf.Max(0, _cubes.Count - _wildcardChain));
        }

        _comboType = Constants.CubeTypes.None;
    }

    public void Clear()
    {
        _cubes.Clear();
        _wildcards = 0;
        _wildcardChain = 0;
    }

    public bool Contains(Cube cube)
    {
        return _cubes.Contains(cube);
    }

    public void Dispose()
    {
        _cubes.Clear();
    }
    #endregion

    #region Auxiliar
    // Returns the CubeType evolved from the combo type
    private Constants.CubeTypes GetEvolvedType()
    {
        switch (_comboType)
        {
            case Constants.CubeTypes.YellowCube:
            case Constants.CubeTypes.BlueCube:
            case Constants.CubeTypes.RedCube:
            case Constants.CubeTypes.GreenCube:
                {
                    return Constants.CubeTypes.BronzeCube;
                }
            case Constants.CubeTypes.BronzeCube:
            case Constants.CubeTypes.SilverCube:
            case Constants.CubeTypes.GoldenCube:
                {
                    // Relies on Bronze, Silver and Golden being consecutive enum values, so each
                    // steps to the next value.
                    return _comboType + 1;
                }
            case Constants.CubeTypes.ConcreteCube:
            case Constants.CubeTypes.DiamondCube:
                {
                    return Constants.CubeTypes.DiamondCube;
                }
            default:
                {
                    return Constants.CubeTypes.None;
                }
        }
    }

    private bool IsWildcard(Constants.CubeTypes ct)
    {
        return ct == Constants.CubeTypes.ConcreteCube;
    }

    // Checks if the execution of Add will return true
    private bool CanBeAdded(Cube newCube)
    {
        // A cube fits when the run is empty, when the cube is already in it, or when it touches
        // either end of the run. In that last case it must also match the run color or be a
        // wildcard, unless the run has no color yet.
        return _cubes.Count == 0 || _cubes.Contains(newCube) ||
            ((_cubes[0].IsInContact(newCube) ||
            _cubes[_cubes.Count - 1].IsInContact(newCube)) &&
            (_comboType == Constants.CubeTypes.None ||
            IsWildcard(newCube.CubeType) ||
            _comboType == newCube.CubeType));
    }
    #endregion
}
