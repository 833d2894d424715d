/*
 * Creates cubes from the pool. On a timer set by the current difficulty it drops a random cube
 * onto the stack, and Combo calls AddCube to place evolved cubes at a given height. Random types
 * come from a cumulative probability table, and a type that would appear a third time in a row is
 * bumped to the next one. Each created cube gets a numbered name, the Cube layer, a random
 * horizontal flip and its flash turned off. Start disables the spawner when no CubesController
 * exists.
 */
using UnityEngine;
using System;

public class CubeSpawner : MonoBehaviour
{
    #region Singleton
    private static CubeSpawner _instance = null;
    public static CubeSpawner SINGLETON
    {
        get { return _instance; }
    }
    #endregion

    #region Attributes
    private float _elapsedTime = 0.0f;
    private GameObject _goSpawned = null;
    private Cube _cubeSpawned = null;
    private Vector3 _auxVector3 = Vector3.one;
    private Constants.CubeTypes _lastSpawnedType = Constants.CubeTypes.None;
    private int _cubesCounter = 0;
    private int _spawnChain = 0;

    private Cube _auxCube; 
    private int _auxInt;
    private int _cont;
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
            DestroyObject(this.gameObject);
        }

        // Seeds Unity's generator from the current millisecond, which only takes values 0 to 999.
        UnityEngine.Random.seed = DateTime.Now.Millisecond;
        _lastSpawnedType = Constants.CubeTypes.None;
        _cubesCounter = 0;
        _spawnChain = 0;
    }

    private void Start()
    {
        if (CubesController.SINGLETON == null)
        {
            gameObject.SetActive(false);
        }
    }
    #endregion

    #region Updates
    private void Update()
    {
        if (_elapsedTime < Constants.GameplayInfo.Levels[(int)LevelManager.SINGLETON.DifficultyLevel].SpawnInterval)
        {
            _elapsedTime += Time.deltaTime;
        }
        else
        {
            if (CubesController.SINGLETON.CubesCount < Constants.GameplayInfo.Levels[(int)LevelManager.SINGLETON.DifficultyLevel].MaxCubes)
            {
                // Subtracting the interval keeps any leftover time, so the spawn rhythm does not
                // drift. While the stack is full, the timer stays past the interval and a cube
                // drops as soon as there is room.
                _elapsedTime -= Constants.GameplayInfo.Levels[(int)LevelManager.SINGLETON.DifficultyLevel].SpawnInterval;

                DropCube();
            }
        }
    }
    #endregion

    #region Auxiliar
    public Cube AddCube(Constants.CubeTypes cubeType, float height)
    {
        return CreateCube(cubeType, height);
    }

    private void DropCube()
    {
        _auxCube = CreateCube(GetRandomCubeType(), transform.position.y);
        // Pushes the new cube downward so it falls onto the stack.
        _auxCube.rigidbody2D.AddForce(Vector2.up * -500);

        CubesController.SINGLETON.AddCube(_auxCube);
    }

    private Cube CreateCube(Constants.CubeTypes cubeType, float height)
    {
        _goSpawned = PoolingSystem.Instance.InstantiateAPS(cubeType.ToString(), Vector3.up * height, Quaternion.identity, this.gameObject);

        // Both a missing pool entry and a missing Cube component yield null.
        if (_goSpawned == null)
            return null;

        _cubeSpawned = _goSpawned.GetComponent<Cube>();

        if (_cubeSpawned == null)
            return null;

        _goSpawned.name = _cubeSpawned.CubeType.ToString() + " " + _cubesCounter++;
        _goSpawned.layer = LayerMask.NameToLayer("Cube");

       // Range(0, 2) returns 0 or 1, so x scale becomes -1 or 1 and about half the cubes are
       // mirrored.
       _auxVector3.x = UnityEngine.Random.Range(0, 2) * 2 - 1;
       _goSpawned.transform.localScale = _auxVector3;

        _cubeSpawned.SwitchFlash(false);

        return _cubeSpawned;
    }
    
    private Constants.CubeTypes GetRandomCubeType()
    {
        _cont = 0;
        // The roll is 0 to 100 and the table holds cumulative thresholds. The first threshold at
        // or above the roll gives the type index; with thresholds 25, 50, 75, 100, a roll of 60
        // picks index 2.
        _auxInt = UnityEngine.Random.Range(0, 101);
        
        while (_cont < Constants.GameplayInfo.Levels[(int)LevelManager.SINGLETON.DifficultyLevel].SpawnProbabilities.Length
            && Constants.GameplayInfo.Levels[(int)LevelManager.SINGLETON.DifficultyLevel].SpawnProbabilities[_cont] < _auxInt)
        {
            ++_cont;
        }
        
        // The second same type in a row raises the chain to 2. A third one is moved to the next
        // index, wrapping over Length + 1 values.
        if (_cont == (int)_lastSpawnedType)
        {
            if (_spawnChain > 1)
            {
                _cont = (++_cont) % (Constants.GameplayInfo.Levels[(int)LevelManager.SINGLETON.DifficultyLevel].SpawnProbabilities.Length + 1);
            }
            else
            {
                ++_spawnChain;
            }
        }
        
        // Any change of type restarts the chain at one.
        if(_cont != (int)_lastSpawnedType)
        {
            _lastSpawnedType = (Constants.CubeTypes)_cont;
            _spawnChain = 1;
        }
        
        return _lastSpawnedType;
    }
    #endregion
}
