/*
 * Keeps at most one boss per side in a two-slot array indexed by the side enum. Each boss is
 * pulled from the pool and handed to that side's SideViewController, which slides it into view.
 * Start waits one frame, then spawns a blue boss on the left and a yellow boss on the right; later
 * spawns follow BossDie freeing a slot. Combos go to every present boss, and thrown cubes go to
 * the boss on their side. The type of the last boss to die is remembered so the random pick avoids
 * repeating it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossController : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject.
    /// </summary>
    private static BossController _instance = null;
    public static BossController SINGLETON
    {
        get { return _instance; }
    }
    #endregion

    #region Attributes
    private PoolingSystem _poolSystem;
    /// <summary>
    /// Indexed by (int)SideType, and a null slot means that side is free. Left and Right must cast
    /// to 0 and 1 to line up with the child order added in Awake.
    /// </summary>
    private Boss[] _currentBosses = new Boss[2];	
    private List<SideViewController> _sideViewControllers = new List<SideViewController>();
    private Constants.CubeTypes _lastBossDieType = Constants.CubeTypes.None;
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

        for(int i = 0; i < _currentBosses.Length; i++)
        {
            _currentBosses[i] = null;
        }

        // Order matters: index 0 is the LeftSide child and index 1 the RightSide child, matching
        // the side indices used by every lookup below.
        _sideViewControllers.Add(transform.FindChild("LeftSide").GetComponent<SideViewController>());
        _sideViewControllers.Add(transform.FindChild("RightSide").GetComponent<SideViewController>());
    }

    private void Start()
    {
        _poolSystem = PoolingSystem.Instance;

        StartCoroutine(SpawnInitialBosses());
    }

    private IEnumerator SpawnInitialBosses()
    {
        // Waits one frame, so the first spawns happen after Start rather than inside it.
        yield return null;

        SpawnBoss(Constants.SideType.Left, Constants.CubeTypes.BlueCube);
        SpawnBoss(Constants.SideType.Right, Constants.CubeTypes.YellowCube);
    }

    public void SpawnBoss(Constants.SideType side, Constants.CubeTypes type = Constants.CubeTypes.None)
    {

        // A side that already holds a boss is left alone, so repeated calls cannot stack bosses.
        if (_currentBosses[(int)side] != null)
            return;



        // The prefab name is built by cutting the trailing four characters and adding "Boss", so
        // BlueCube gives "BlueBoss"; with None a random type is picked instead. The pooled object
        // is parented to the side controller, and the Boss component is found on its child named
        // "Boss".
        _currentBosses[(int)side] = _poolSystem.InstantiateAPS(
            type == Constants.CubeTypes.None ? GetRandomBossType() : (type.ToString().Substring(0, type.ToString().Length - 4) + "Boss"),
            _sideViewControllers[(int)side].transform.position,
            Quaternion.identity,
            _sideViewControllers[(int)side].gameObject).transform.FindChild("Boss").GetComponent<Boss>();

        _sideViewControllers[(int)side].LaunchInAnimation(_currentBosses[(int)side], side);
    }
    #endregion

    #region Boss Updates & Management
    public void BossDie(Constants.SideType BossSide, bool ZeroLifePoints)
    {
        Boss tempBoss = _currentBosses[(int)BossSide];

        // Recorded before the slot is cleared, so GetRandomBossType can avoid this type next time.
        _lastBossDieType = tempBoss.Type;
        _currentBosses[(int)BossSide] = null;

        // The pooled root is the boss's parent, so the whole parent object goes back to the pool.
        PoolingSystemExtensions.DestroyAPS(tempBoss.transform.parent.gameObject);

        tempBoss = null;

        // ZeroLifePoints sends the game to the GameOver scene instead of refilling the side.
        if (!ZeroLifePoints)
            SpawnBoss(BossSide);
        else 
            EMSceneServer.SINGLETON.GoToScene("GameOver", false);
    }

    public void KillAndSpawnNewBoss(Constants.SideType side)
    {
        // Only starts the outgoing slide; the slot is not cleared here.
        LevelManager.SINGLETON.ShowTutorial(Constants.TutorialInfo.TutorialSteps.MonsterSwap);

        _sideViewControllers[(int)side].LaunchOutAnimation(_currentBosses[(int)side]);
    }

    private string GetRandomBossType()
    {
        // Builds an avoid list from the last dead boss type, the types of the bosses now present
        // and, on Easy, GreenCube. It then redraws until the pick is not on that list.
        Constants.CubeTypes retVal = Constants.CubeTypes.None;
        bool avoided = false;
        List<Constants.CubeTypes> avoidedCubes = new List<Constants.CubeTypes>();
        avoidedCubes.Add(_lastBossDieType);


        for (int i = 0; i < _currentBosses.Length; i++)
        {
            if (_currentBosses[i] != null)
                avoidedCubes.Add(_currentBosses[i].Type);
        }

        if(LevelManager.SINGLETON.DifficultyLevel == Constants.GameplayInfo.DifficultyLevel.Easy)
        {
            avoidedCubes.Add(Constants.CubeTypes.GreenCube);
        }

        do
        {
            // The integer Random.Range excludes its upper bound, so only enum values 0 to 3 can be
            // drawn.
            retVal = (Constants.CubeTypes)Random.Range(0, 4);
            avoided = false;

            for (int i = 0; i < avoidedCubes.Count && !avoided; i++)
                avoided = retVal == avoidedCubes[i];
        } while (avoided);

        avoidedCubes.Clear();
        avoidedCubes = null;

        // Uses the same naming rule as SpawnBoss, e.g. RedCube becomes "RedBoss".
        return retVal.ToString().Substring(0, retVal.ToString().Length - 4) + "Boss";
    }

    public void ProcessCombo(Constants.CubeTypes ComboType)
    {
        // Every present boss receives the combo, so one combo can affect both sides.
        for (int i = 0; i < _currentBosses.Length; i++)
            if (_currentBosses[i] != null)
                _currentBosses[i].ProcessCombo(ComboType);

    }
    #endregion

    #region Interaction between Bosses & Player Abilities
    public void ProcessThrownCube(Constants.CubeTypes CubeType, Constants.SideType side)
    {
        // The cube reaches only the boss on the side it left from; if that side is empty, the cube
        // is dropped.
        if (_currentBosses[(int)side] != null)
            _currentBosses[(int)side].ProcessThrownCube(CubeType);
    }
    #endregion
}
