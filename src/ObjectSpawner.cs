/*
 * Builds the endless track ahead of the player and spawns collectible coin paths for two movement
 * modes. Init creates fresh root objects for streets, obstacles and power-ups, picks a cyclic
 * street sequence and places the first street; after that, Update moves this object's z ahead by
 * the last street's length each time the player passes it, spawns the next street there, and
 * prunes objects left behind. setSpawnJetPackCoins and setSpawnPogoCoins arm per-frame coin
 * generators that Update then drives. Both generators share one position cursor and one coin
 * counter. A debug mode replays hand-placed scene layouts in z order instead of the random cycle.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;



/// <summary>
/// This class spawns the streets ahead of the player, plus coin trails and power-ups.
/// </summary>
public class ObjectSpawner : MonoBehaviour
{
    #region Exposed Variables
    /// <summary>
    /// When set, Init gathers street and module layouts already placed in the scene and replays
    /// them instead of running the generated cycle, provided the tutorial is finished.
    /// </summary>
    [SerializeField]
    private bool _debug = false;
    #endregion
    #region variables
    /// <summary>
    /// Fixed step used by the pogo arc. Each call to spawnPogoCoins advances the simulated jump by
    /// this much time, not by the real frame time, so the arc's shape does not depend on frame
    /// rate.
    /// </summary>
    private float _avanceDelta = 0.1f;
    /// <summary>
    /// Z spacing between consecutive jetpack coins. It is also the divisor when the jetpack coin
    /// count is derived from the distance flown.
    /// </summary>
    private float _coinInterval = 4.0f;
    /// <summary>
    /// Root for pooled coins. It is created once and survives later Init calls, so the pool is set
    /// up only one time.
    /// </summary>
    private GameObject _coins;
    /// <summary>
    /// Parent of every spawned street. It is recreated on each Init and walked by
    /// destroyBackObjects to drop streets behind the player.
    /// </summary>
    private GameObject _streets;
    private GameObject _powerUps;
    private GameObject _obstacles;
    /// <summary>
    /// Most recently spawned street. Its streetLength sets how far this spawner moves forward, and
    /// it is the distance yardstick for pruning obstacles and power-ups.
    /// </summary>
    private StreetController lastStreet;
    /// <summary>
    /// Cached player transform. While it is null, Update keeps trying to fetch the player and does
    /// nothing else.
    /// </summary>
    private Transform _player;
    private PrefabsList _prefabs;
    private float _forwardSpeed;
    /// <summary>
    /// While true, Update places one jetpack coin per frame until _maxCoins coins exist.
    /// </summary>
    private bool _spawnJetPackCoins = false;
    /// <summary>
    /// Coins placed in the current run. The jetpack and pogo generators both use it, so arming
    /// either one resets the other's progress.
    /// </summary>
    private int _jetPackCoinsCount;
    /// <summary>
    /// Lane index of the current jetpack coin trail (-1, 0 or 1) and the lane it came from, used to
    /// place a midpoint coin when the trail switches lanes.
    /// </summary>
    private int _jetPackCoinsLane;
    private int _jetPackCoinsLastLane;
    [HeaderAttribute("JetPack")]
    [SerializeField]
    private int _coinsToChangeLane = 8;
    /// <summary>
    /// Total jetpack coins for the current flight, computed in setSpawnJetPackCoins.
    /// </summary>
    private int _maxCoins;
    /// <summary>
    /// While true, Update advances the pogo arc one step per frame and places coins along it.
    /// </summary>
    private bool _spawnPogoCoins = false;
    /// <summary>
    /// Simulated vertical speed of the pogo arc. It starts positive and is reduced every step, so
    /// the coin path rises and then falls.
    /// </summary>
    private float _verticalSpeedPogoJump = 0f;
    /// <summary>
    /// Cursor where the next coin goes. The jetpack trail and the pogo arc both read and move it.
    /// </summary>
    private Vector3 _pogoCoinsPosition;
    private bool _spawnCoins = false;
    private int _coinsCount;
    private int _coinsCountToChangeLane;
    /// <summary>
    /// Prefab instantiated at random next to jetpack coins.
    /// </summary>
    [SerializeField]
    private GameObject _surpriseBox;

    /// <summary>
    /// Percent chance, rolled once per jetpack coin, of spawning the surprise box. With 2, about
    /// one coin in fifty tries to spawn one until a box exists.
    /// </summary>
    [SerializeField]
    private float _chancePercentageBox;
    /// <summary>
    /// Stops more than one surprise box per jetpack flight. Update clears it once jetpack coin
    /// spawning has stopped.
    /// </summary>
    private bool _isCreateBox;
    /// <summary>
    /// Ordered StreetCycle entries, each a street type plus its Cantidad repeat count. spawnStreets
    /// loops over them forever.
    /// </summary>
    private ArrayList _streetCycle = new ArrayList();
    /// <summary>
    /// Entry of _streetCycle currently being spawned.
    /// </summary>
    private int _streetIndex;
    /// <summary>
    /// How many streets of the current entry have been spawned so far. It runs from 1 up to that
    /// entry's Cantidad.
    /// </summary>
    private int _streetCant;

    /// <summary>
    /// Index into the debug layout arrays of the next pair to instantiate.
    /// </summary>
    private int nextPosition;
    /// <summary>
    /// Scene objects tagged Street, sorted by ascending z. They are kept inactive and used as
    /// templates for debug spawning.
    /// </summary>
    private GameObject[] _streetTest;
    /// <summary>
    /// Scene objects tagged Complejo, sorted the same way. Each one is paired by index with
    /// _streetTest and spawned under the obstacles root.
    /// </summary>
    private GameObject[] _moduloTest;
    private bool EnterMenu = false;
    #endregion
    #region properties
    /// <summary>
    /// Root transform owner for pooled coins.
    /// </summary>
    public GameObject Coins
    {
        get { return _coins; }
    }

    /// <summary>
    /// Parent for spawned obstacle layouts. destroyBackObjects prunes its children.
    /// </summary>
    public GameObject ObstaclesRoot
    {
        get
        {
            return _obstacles;
        }
    }
    #endregion
    private CoinPool coinPool;

    /// <summary>
    /// Resets the spawner for a new run. Coins are set up once, the three content roots are
    /// replaced, counters are zeroed, and the first street is placed. The player and prefab list
    /// are fetched from Game.Instance, so the game must already have them when this runs.
    /// </summary>
    public void Init()
    {
        coinPool = this.GetComponent<CoinPool>();
        generateCycles();

        // The coin root and its pool are only built the first time. Later calls keep the same
        // pool.
        if (_coins == null)
        {
            _coins = new GameObject();
            _coins.name = "Coins";
            _coins.transform.SetParent(this.transform);
            this.GetComponent<CoinPool>().Init();
        }

        // The old power-up, street and obstacle roots are destroyed together with all their
        // children. Unity removes them at the end of the frame, while the new empty roots below
        // are usable at once.
        if (_powerUps != null)
        {
            Destroy(_powerUps);
        }

        _powerUps = new GameObject();
        _powerUps.name = "PowerUpsPivot";

        if (_streets != null)
        {
            Destroy(_streets);
        }

        _streets = new GameObject();
        _streets.name = "Streets";

        if (_obstacles != null)
        {
            Destroy(_obstacles);
        }

        _obstacles = new GameObject();
        _obstacles.name = "Obstacles";

        // Both coin generators are switched off so a previous run's trail does not continue into
        // the new one.
        _spawnJetPackCoins = false;
        _spawnPogoCoins = false;
        _jetPackCoinsCount = 0;

        // Moves the spawn cursor back to the origin. The first street is placed at z 0 and Update
        // moves forward from there.
        this.transform.position = new Vector3(0, 0, 0);
        // The cycle restarts at its first entry. With _streetCant at 0, the next spawnStreets call
        // counts 1 and stays on entry 0.
        _streetIndex = 0;
        _streetCant = 0;

        _player = Game.Instance.getPlayer().transform;
        _prefabs = Game.Instance.getPrefabsList();
        // Normal play places one opening street. Debug mode instead replays the scene layouts, or
        // the tutorial street if the tutorial is not finished.
        if (!_debug)
        {
            spawnStreetInicial();
        }
        else
        {
            // The scene layouts are collected only once, when _streetTest is still null. Later
            // Init calls reuse the same sorted arrays.
            if (Configuration.Instance.getTutorialFinished())
            {
                if (_streetTest == null)
                {
                    // Collects both tagged sets before any are deactivated. Inactive objects would
                    // not be found by FindGameObjectsWithTag.
                    List<GameObject> goList = new List<GameObject>(GameObject.FindGameObjectsWithTag("Street"));
                    List<GameObject> goList2 = new List<GameObject>(GameObject.FindGameObjectsWithTag("Complejo"));

                    int totalToOrder = goList.Count;
                    int totalToOrder2 = goList2.Count;
                    _streetTest = new GameObject[totalToOrder];
                    _moduloTest = new GameObject[totalToOrder2];
                    int index = 0;
                    // Selection sort by z. Each pass finds the smallest remaining z, appends it,
                    // and removes it from the list. The >= comparison means that among equal z
                    // values the one latest in the list is picked first. For example, z values 50,
                    // 0, 100 end up ordered 0, 50, 100.
                    while (totalToOrder != 0)
                    {
                        float lastPosition = goList[0].transform.position.z;
                        int indexPosition = 0;
                        for (int i = 0; i < goList.Count; i++)
                        {
                            if (lastPosition >= goList[i].transform.position.z)
                            {
                                lastPosition = goList[i].transform.position.z;
                                indexPosition = i;
                            }
                        }

                        _streetTest[index] = goList[indexPosition];
                        goList.Remove(goList[indexPosition]);
                        index++;
                        totalToOrder--;
                    }

                    index = 0;
                    // The same selection sort, applied to the Complejo-tagged modules so that
                    // index i in both arrays refers to the same stretch of track.
                    while (totalToOrder2 != 0)
                    {
                        float lastPosition = goList2[0].transform.position.z;
                        int indexPosition = 0;
                        for (int i = 0; i < goList2.Count; i++)
                        {
                            if (lastPosition >= goList2[i].transform.position.z)
                            {
                                lastPosition = goList2[i].transform.position.z;
                                indexPosition = i;
                            }
                        }

                        _moduloTest[index] = goList2[indexPosition];
                        goList2.Remove(goList2[indexPosition]);
                        index++;
                        totalToOrder2--;
                    }

                    // The originals are hidden so only the copies made by spawnStreetsDebug
                    // appear. The hidden originals stay as templates.
                    for (int i = 0; i < _streetTest.Length; i++)
                    {
                        _streetTest[i].SetActive(false);
                    }
                    for (int i = 0; i < _moduloTest.Length; i++)
                    {
                        _moduloTest[i].SetActive(false);
                    }
                }
                // Debug spawning restarts at the first layout pair, and one pair is placed right
                // away at the cursor.
                nextPosition = 0;
                spawnStreetsDebug();
            }
            else
            {
                // Tutorial in debug mode places one tutorial street at the origin. lastStreet is
                // read from the prefab, because that is where streetLength comes from.
                GameObject street = _prefabs.getStreet(eStreetType.tutorial);
                lastStreet = street.GetComponent<StreetController>();
                GameObject go = Instantiate(street, Vector3.zero, Quaternion.identity);
                // The cursor is pushed one street length ahead here, so Update's first advance
                // comes one street later than in normal play.
                transform.position = new Vector3(0, 0, transform.position.z + lastStreet.streetLength);
                go.transform.parent = _streets.transform;
            }
        }
    }

    /// <summary>
    /// Per frame, this keeps the track one street ahead of the player and drives whichever coin
    /// generator is armed.
    /// </summary>
    void Update()
    {
        // Without a player, the player is fetched only while the scene named SceneIngame is
        // active. The frame then ends without spawning.
        if (!_player)
        {

            if (SceneManager.GetActiveScene().name == "SceneIngame")
            {
                _player = Game.Instance.getPlayer().transform;
            }
            return;
        }
        // This object's z marks where the next street begins. Once the player passes it, the
        // cursor moves forward by the last street's length and a new street is placed there. For
        // example, with 60-unit streets the cursor steps 0 → 60 → 120 as the player crosses each
        // mark. Only one street is added per frame.
        if (this.transform.position.z < _player.position.z)
        {
            this.transform.position = new Vector3(0, 0, this.transform.position.z + lastStreet.streetLength);

            // Pruning starts only after the player is past z 360, so the opening stretch is never
            // scanned.
            if (_player.position.z > 360)
            {
                destroyBackObjects();
            }
            // The generated cycle is used in normal play and also in debug mode when no scene
            // layouts were collected, such as the tutorial case.
            if (!_debug || _streetTest == null)
            {
                spawnStreets();

            }
            else
            {
                spawnStreetsDebug();
            }
        }

        if (_spawnJetPackCoins)
        {
            spawnJetPackCoins();
        }
        else
        {
            // With no jetpack trail running, the box flag is cleared so the next jetpack flight
            // can roll for a box again.
            if (_isCreateBox)
            {
                _isCreateBox = false;
            }
        }

        if (_spawnPogoCoins)
        {
            spawnPogoCoins();
        }
    }

    /// <summary>
    /// Destroys children of the street, obstacle and power-up roots that are far enough behind the
    /// player. Each street is judged by its own length plus 20. Obstacles and power-ups are judged
    /// by the last street's length plus 20. For example, with 60-unit streets, an object 81 units
    /// behind the player is removed and one 80 units behind is kept.
    /// </summary>
    private void destroyBackObjects()
    {
        float distance = 0f;

        foreach (Transform child in _streets.transform)
        {
            distance = _player.position.z - child.position.z;
            // Every child of the streets root is expected to carry a StreetController, because its
            // length is read here.
            if (distance > child.GetComponent<StreetController>().streetLength + 20)
            {
                Destroy(child.gameObject);
            }
        }
        foreach (Transform child in _obstacles.transform)
        {
            distance = _player.position.z - child.position.z;
            if (distance > lastStreet.streetLength + 20)
            {
                Destroy(child.gameObject);
            }
        }
        foreach (Transform child in _powerUps.transform)
        {
            distance = _player.position.z - child.position.z;
            if (distance > lastStreet.streetLength + 20)
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Overload that clears around the player, including objects named Monoriel.
    /// </summary>
    public void destroyAroundObjects(int pDistance)
    {
        destroyAroundObjects(pDistance, true);
    }

    /// <summary>
    /// Overload that clears ahead of a given position, including objects named Monoriel.
    /// </summary>
    public void destroyAroundObjects(int pDistance, Vector3 position)
    {
        destroyAroundObjects(pDistance, true, position);
    }

    /// <summary>
    /// Overload that measures from the player's current position.
    /// </summary>
    public void destroyAroundObjects(int pDistance, bool pDestroyMonoriel)
    {
        destroyAroundObjects(pDistance, pDestroyMonoriel, _player.transform.position);
    }

    /// <summary>
    /// Clears the way for a position. Obstacles and stationary buses with z below position.z +
    /// pDistance are removed, as is every moving bus wherever it is. Power-ups are removed within
    /// twice that reach. Because only an upper z bound is checked, objects behind the position go
    /// too. For example, position z 100 and pDistance 30 remove obstacles below z 130 and power-ups
    /// below z 160.
    /// </summary>
    public void destroyAroundObjects(int pDistance, bool pDestroyMonoriel, Vector3 position)
    {
        float position_z = position.z;
        float object_z;

        //Destroy Obstacles
        GameObject[] obstaclesGameObjects;
        // Scene-wide tag lookup, so obstacles are found whether or not they sit under the
        // obstacles root.
        obstaclesGameObjects = GameObject.FindGameObjectsWithTag("Obstacle");
        GameObject obs;

        for (int i = obstaclesGameObjects.Length - 1; i >= 0; i--)
        {
            obs = obstaclesGameObjects[i];
            object_z = obs.transform.position.z;
            // Each object is hidden first and then destroyed. Destroy only takes effect at the end
            // of the frame, and hiding it keeps it from being seen or collided with for the rest
            // of this frame.
            if (object_z < (position_z + pDistance) && obs.tag != "FracturedTrigger" && obs.tag != "HoleTrigger")
            {
                // Objects named Monoriel are kept unless pDestroyMonoriel is true. The overloads
                // without that flag pass true.
                if (obs.name == "Monoriel")
                {
                    if (pDestroyMonoriel)
                    {
                        obs.SetActive(false);
                        Destroy(obs);
                    }
                }
                else
                {
                    obs.SetActive(false);
                    Destroy(obs);
                }
            }
        }

        //Destroy Buses
        obstaclesGameObjects = GameObject.FindGameObjectsWithTag("Bus");
        for (int i = obstaclesGameObjects.Length - 1; i >= 0; i--)
        {
            obs = obstaclesGameObjects[i];
            object_z = obs.transform.position.z;
            BusController busController = obs.GetComponent<BusController>();
            // A bus counts as moving when it has a BusController with a positive Velocity. Buses
            // without the component are treated as stationary.
            bool isMovBus = (busController != null && busController.Velocity > 0);
            // Moving buses are removed regardless of distance. Stationary ones are removed only
            // inside the range.
            if (object_z < (position_z + pDistance) || isMovBus)
            {
                obs.SetActive(false);
                Destroy(obs);
            }
        }

        // Only power-ups under this spawner's root are checked here, not scene-wide tags, and they
        // use double the obstacle reach.
        foreach (Transform child in _powerUps.transform)
        {
            object_z = child.position.z;
            if (object_z < (position_z + pDistance * 2))
            {
                child.gameObject.SetActive(false);
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// With the reference at the origin, pPosZ acts as an absolute z. Moving buses beyond it are
    /// removed.
    /// </summary>
    public void destroyMovilBus(float pPosZ)
    {
        destroyMovilBus(pPosZ, Vector3.zero);
    }

    /// <summary>
    /// Removes only moving buses whose z is greater than postion.z + pPosZ. Buses at or before that
    /// mark, and all stationary buses, stay.
    /// </summary>
    public void destroyMovilBus(float pPosZ, Vector3 postion)
    {
        //Destroy Buses
        GameObject[] obstaclesGameObjects = GameObject.FindGameObjectsWithTag("Bus");

        for (int i = obstaclesGameObjects.Length - 1; i >= 0; i--)
        {
            GameObject obs = obstaclesGameObjects[i];
            BusController busController = obs.GetComponent<BusController>();
            bool isMovBus = (busController != null && busController.Velocity > 0);
            if (isMovBus)
            {
                // For example, postion.z 200 and pPosZ 50 remove a moving bus at z 260 but keep
                // one at z 250.
                if (obs.transform.position.z > postion.z + pPosZ)
                {
                    obs.SetActive(false);
                    Destroy(obs);
                }
            }
        }
    }

    /// <summary>
    /// Removes buses in the same lane as pPos and behind it in z. Since lanes are about 3.17 units
    /// apart, the under-1 x test matches only the given lane.
    /// </summary>
    public void destroyBackLaneBus(Vector3 pPos)
    {
        //Destroy Buses
        GameObject[] obstaclesGameObjects = GameObject.FindGameObjectsWithTag("Bus");

        for (int i = obstaclesGameObjects.Length - 1; i >= 0; i--)
        {
            GameObject obs = obstaclesGameObjects[i];
            if (Mathf.Abs(obs.transform.position.x - pPos.x) < 1f)
            {
                if (obs.transform.position.z < pPos.z)
                {
                    obs.SetActive(false);
                    Destroy(obs);
                }
            }
        }
    }


    /// <summary>
    /// Picks the next jetpack lane so the trail always moves to an adjacent lane. From an outer
    /// lane (-1 or 1) it goes to the center. From the center it randomly goes to -1 or 1.
    /// </summary>
    private int calLane(int lastlane)
    {
        int result = 0;
        if (lastlane == -1 || lastlane == 1)
        {
            result = 0;
        }
        else
        {
            // The integer Range(-1, 2) returns -1, 0 or 1. Rolling again on 0 leaves only the two
            // outer lanes, each at even odds.
            while (result == 0)
            {
                result = UnityEngine.Random.Range(-1, 2);
            }
        }

        return result;
    }

    /// <summary>
    /// Places one jetpack coin per call, coinInterval further ahead than the last. It switches
    /// lanes after each run of _coinsToChangeLane coins, may add a surprise box, and stops after
    /// _maxCoins.
    /// </summary>
    private void spawnJetPackCoins()
    {
        // The cursor moves forward before placing. The first coin therefore lands one interval
        // past the start point set in setSpawnJetPackCoins.
        _pogoCoinsPosition = _pogoCoinsPosition + new Vector3(0, 0, _coinInterval);
        // The first coin of a flight picks a random lane among -1, 0 and 1. Lane index times
        // 3.1666667 gives x, so lanes sit at about -3.17, 0 and 3.17.
        if (_jetPackCoinsCount == 0)
        {
            _jetPackCoinsLane = UnityEngine.Random.Range(-1, 2);
            _jetPackCoinsLastLane = _jetPackCoinsLane;
            _pogoCoinsPosition.x = (_jetPackCoinsLane) * 3.1666667f;

        }
        else
        {
            // _coinsCountToChangeLane is zeroed when the flight is armed and raised after every
            // coin. Coins 1 to 8 therefore share a lane, coin 9 triggers the switch, and each
            // later switch comes 8 coins after the last.
            if (_coinsCountToChangeLane == _coinsToChangeLane)
            {
                _coinsCountToChangeLane = 0;
                _jetPackCoinsLane = calLane(_jetPackCoinsLastLane);

                // The switching coin sits halfway between the old and new lanes. For example,
                // going from lane 0 to lane 1 gives Lerp(1, 0, 0.5) = 0.5, so x is about 1.58.
                _pogoCoinsPosition.x = Mathf.Lerp(Mathf.Round(_jetPackCoinsLane), Mathf.Round(_jetPackCoinsLastLane), 0.5f) * 3.1666667f;
                _jetPackCoinsLastLane = _jetPackCoinsLane;
            }
            else
            {
                _pogoCoinsPosition.x = (_jetPackCoinsLane) * 3.1666667f;
            }
        }

        // Coins come from the game's coin pool and are detached to the scene root, so they are not
        // pruned with streets or obstacles.
        GameObject go = Game.Instance.getCoinPool().GetCoin();
        go.transform.position = _pogoCoinsPosition;
        go.transform.parent = null;
        //Si no se creo ninguna surpriceBox ni ninguna se ha cogido
        if (_isCreateBox == false && Game.Instance.SurpriseCollected == false)
        {
            // Rolled once per coin, only while no box exists in this flight and
            // Game.Instance.SurpriseCollected is false.
            if (UnityEngine.Random.Range(0.0f, 100.0f) < _chancePercentageBox)
            {
                GameObject box = Instantiate(_surpriseBox);
                // The box gets its own random lane, independent of the coin trail, at the same
                // height and z as the coin just placed.
                box.transform.position = new Vector3(UnityEngine.Random.Range(-1, 2) * 3.1666667f, _pogoCoinsPosition.y, _pogoCoinsPosition.z);
                _isCreateBox = true;
            }
        }

        _jetPackCoinsCount++;
        _coinsCountToChangeLane++;
        // The trail ends when exactly _maxCoins coins have been placed.
        if (_jetPackCoinsCount == _maxCoins)
        {
            _spawnJetPackCoins = false;
        }
    }

    /// <summary>
    /// Arms the jetpack coin trail. It must be called while the player exists, since the start
    /// point is measured from the player.
    /// </summary>
    public void setSpawnJetPackCoins()
    {
        // The trail starts ahead of the player by the distance covered during the jetpack's
        // ascent: ascent time × run speed factor × base speed × jetpack speed factor. It is then
        // raised one unit.
        _pogoCoinsPosition = _player.transform.position + Vector3.forward * Game.Instance.MaxJetPackAcsendTime * Game.Instance.getRunSpeedFactor() * Game.Instance.getBaseRunSpeed() *
            Game.Instance.JetPackSpeedFactor + Vector3.up;
        // The y value is then replaced by the jetpack flight height, so the trail runs level at
        // that height.
        _pogoCoinsPosition.y = Game.Instance.getJetPackJumpHeight();
        _spawnJetPackCoins = true;
        _jetPackCoinsCount = 0;
        _jetPackCoinsLane = 0;
        _jetPackCoinsLastLane = 0;
        _coinsCountToChangeLane = 0;
        // Forward speed while jetpacking. The pogo generator later overwrites this field with its
        // own value.
        _forwardSpeed = Game.Instance.getBaseRunSpeed() * Game.Instance.getRunSpeedFactor() * Game.Instance.JetPackSpeedFactor;
        // Coins that fit in the flight: flight time × speed ÷ interval, rounded down. For example,
        // a 10 s flight at speed 12 gives floor(120 / 4) = 30 coins.
        _maxCoins = Mathf.FloorToInt(Game.Instance.getMaxJetPackJumpTimer() * _forwardSpeed / _coinInterval);
    }

    /// <summary>
    /// Advances a simulated pogo jump by one fixed step per call and drops coins along its arc.
    /// While the arc is rising fast, one coin goes at the cursor. After that, a row of three coins
    /// goes across all lanes. After the fifteenth step it places a score multiplier power-up and
    /// stops.
    /// </summary>
    private void spawnPogoCoins()
    {
        int maxJumps = 14;

        // Gravity is halved near the top of the arc, while vertical speed is between -5 and 5,
        // which makes the apex linger. Outside that band, speed drops by 3.6 per step (36 × 0.1);
        // inside it, by 1.8.
        if (_verticalSpeedPogoJump < 5 && _verticalSpeedPogoJump > -5)
        {
            _verticalSpeedPogoJump = _verticalSpeedPogoJump - 18f * _avanceDelta;
        }
        else
        {
            _verticalSpeedPogoJump = _verticalSpeedPogoJump - 36f * _avanceDelta;
        }
        // Simple Euler step: height changes by speed × 0.1 and z by forward speed × 0.1. For
        // example, a speed of 8.4 raises the cursor by 0.84 on that step.
        _pogoCoinsPosition = _pogoCoinsPosition + new Vector3(0, _verticalSpeedPogoJump * _avanceDelta, _forwardSpeed * _avanceDelta);
        // Vertical speed below 10 switches from a single coin to a row of three at x -3.17, 0 and
        // 3.17. For example, a starting speed of 12 falls to 8.4 on the first step, so even the
        // first step places a full row.
        if (_verticalSpeedPogoJump < 10f)
        {
            Vector3 position = _pogoCoinsPosition;
            position.x = 0;
            GameObject go = Game.Instance.getCoinPool().GetCoin();
            go.transform.position = position + Vector3.left * 3.1666667f;
            go.transform.parent = null;
            GameObject go2 = Game.Instance.getCoinPool().GetCoin();
            go2.transform.position = position + Vector3.right * 3.1666667f;
            go2.transform.parent = null;
            GameObject go3 = Game.Instance.getCoinPool().GetCoin();
            go3.transform.position = position;
            go3.transform.parent = null;
        }
        else
        {
            GameObject go = Game.Instance.getCoinPool().GetCoin();
            go.transform.position = _pogoCoinsPosition;
            go.transform.parent = null;
        }

        // The count is raised before the check, so rows are placed on steps 1 to 15 and the
        // power-up follows on step 15.
        _jetPackCoinsCount++;
        if (_jetPackCoinsCount > maxJumps)
        {
            _spawnPogoCoins = false;
            // The power-up goes one more step along the arc, with double the vertical move, and
            // lands in a random lane.
            _pogoCoinsPosition = _pogoCoinsPosition + new Vector3(0, _verticalSpeedPogoJump * _avanceDelta * 2, _forwardSpeed * _avanceDelta);
            float laneOffset = 3.1666667f * UnityEngine.Random.Range(-1, 2);
            _pogoCoinsPosition.x = 0;
            GameObject pu;
            pu = Instantiate(_prefabs.getPowerUp(ePowerUpType.scoremultiplier), _pogoCoinsPosition + Vector3.right * laneOffset, Quaternion.identity);
            pu.transform.parent = Game.Instance.getPowerUpsRoot();
        }
    }

    /// <summary>
    /// Arms the pogo arc from the given position, starting one unit above it.
    /// </summary>
    public void setSpawnPogoCoins(Vector3 pPogoPosition)
    {
        _spawnPogoCoins = true;
        _jetPackCoinsCount = 0;
        // Launch speed comes from v = √(2·g·h) with g = 36, so the arc peaks near the pogo jump
        // height. For example, a height of 2 gives √144 = 12.
        _verticalSpeedPogoJump = Mathf.Sqrt(2 * 36f * Game.Instance.getPogoJumpHeight());
        _pogoCoinsPosition = (pPogoPosition + Vector3.up);
        // Snaps x to the nearest lane using half the lane width (1.5833334) as the boundary. For
        // example, x 2.0 becomes 3.1666667 and x -1.0 becomes 0.
        if (_pogoCoinsPosition.x < -1.5833334f)
        {
            _pogoCoinsPosition.x = -3.1666667f;
        }
        else if (_pogoCoinsPosition.x > 1.5833334f)
        {
            _pogoCoinsPosition.x = 3.1666667f;
        }
        else
        {
            _pogoCoinsPosition.x = 0;
        }


        // Pogo coins advance at plain run speed, without the jetpack factor.
        _forwardSpeed = Game.Instance.getBaseRunSpeed() * Game.Instance.getRunSpeedFactor();
    }

    /// <summary>
    /// Places the opening street at the origin: a tutorial street until the tutorial is finished,
    /// otherwise the first-city street. It also records the street as lastStreet so Update knows
    /// how far to advance.
    /// </summary>
    private void spawnStreetInicial()
    {
        GameObject go;
        if (Configuration.Instance.getTutorialFinished())
        {
            go = Instantiate(_prefabs.getStreet(eStreetType.cityFirst), Vector3.zero, Quaternion.identity);
        }
        else
        {
            go = Instantiate(_prefabs.getStreet(eStreetType.tutorial), Vector3.zero, Quaternion.identity);
        }

        lastStreet = go.GetComponent<StreetController>();
        go.transform.parent = _streets.transform;
    }

    /// <summary>
    /// Spawns the next street from the cycle at the cursor. Each entry repeats Cantidad times, then
    /// the index moves on and wraps to 0 after the last entry. For example, with entries (city, 2)
    /// and (tunnel, 1), the calls spawn city, city, tunnel, then return to the start.
    /// </summary>
    private void spawnStreets()
    {
        _streetCant++;
        // The count is raised first, so reaching Cantidad + 1 means the entry is finished. The
        // count is set to 1, not 0, because this call already spawns the first street of the next
        // entry.
        if (_streetCant > (_streetCycle[_streetIndex] as StreetCycle).Cantidad)
        {
            _streetCant = 1;
            _streetIndex++;
            if (_streetIndex >= _streetCycle.Count)
            {
                _streetIndex = 0;
            }
        }

        GameObject go = null;
        // The street is placed at the cursor, which Update has already moved past the previous
        // street.
        go = Instantiate(_prefabs.getStreet((_streetCycle[_streetIndex] as StreetCycle).Street), transform.position, Quaternion.identity);
        lastStreet = go.GetComponent<StreetController>();
        go.transform.parent = _streets.transform;
    }

    /// <summary>
    /// Reports whether any power-up under this spawner's root is a surprise box. Children tagged
    /// PogoBonusStage, and children without a PowerUpController, are skipped.
    /// </summary>
    public bool getExisteSurpriseBox()
    {
        foreach (Transform child in _powerUps.transform)
        {
            if (child.tag != "PogoBonusStage")
            {
                PowerUpController pu = child.gameObject.GetComponent<PowerUpController>();
                if (pu != null && pu.PowerUpType == ePowerUpType.surprisebox)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Exposes the power-up root so other code can check or add power-ups that are pruned along
    /// with the track.
    /// </summary>
    public Transform getPowerUpsRoot()
    {
        return _powerUps.transform;
    }

    #region debug

    /// <summary>
    /// Spawns a copy of the next street template and its paired module at the cursor. After the
    /// last pair it continues from index 1, so pair 0 appears only at the start. _moduloTest needs
    /// at least as many entries as _streetTest for the index pairing to work.
    /// </summary>
    private void spawnStreetsDebug()
    {
        GameObject go = null;
        if (nextPosition == _streetTest.Length)
        {
            nextPosition = 1;
        }

        go = Instantiate(_streetTest[nextPosition], transform.position, Quaternion.identity);
        go.transform.parent = _streets.transform;
        // Object spawning is turned off on the street copy. The obstacle layout comes instead from
        // the paired module copy.
        go.GetComponent<StreetController>().DontSpawnObjects = true;
        // Copies of the inactive templates start inactive, so each one is switched on after it is
        // placed.
        go.SetActive(true);
        lastStreet = go.GetComponent<StreetController>();
        go = Instantiate(_moduloTest[nextPosition], transform.position, Quaternion.identity);
        go.transform.parent = _obstacles.transform;
        go.SetActive(true);

        // While the player is jetpacking, the new street's z is passed to
        // Game.Instance.destroyMovilBus.
        if (Game.Instance.getPlayerController().CharacterState == eCharacterState.JetPackJumping)
        {
            Game.Instance.destroyMovilBus(transform.position.z);
        }
        nextPosition++;
    }
    #endregion

    /// <summary>
    /// Parents a power-up under this spawner's root so it is pruned with the track and found by
    /// getExisteSurpriseBox.
    /// </summary>
    public void AddChildPowerUp(Transform child)
    {
        child.parent = _powerUps.transform;
    }

    /// <summary>
    /// Refills _streetCycle with one preset sequence. The PlayerPrefs value VsGame selects it: 1
    /// uses CicloInitChina, 0 picks one of CicloNormal1 to CicloNormal4, and any other value picks
    /// one of Ciclo1 to Ciclo4. GetInt returns 0 when the key is missing, so the CicloNormal set is
    /// the default.
    /// </summary>
    private void generateCycles()
    {
        _streetCycle.Clear();

        int vs = PlayerPrefs.GetInt("VsGame");
        if (vs == 1)
        {
            CicloInitChina();
        }
        else if (vs == 0)
        {
            // The integer Range(1, 5) returns 1 to 4, so each case is equally likely.
            switch (UnityEngine.Random.Range(1, 5))
            {
                case 1:
                    CicloNormal1();
                    break;
                case 2:
                    CicloNormal2();
                    break;
                case 3:
                    CicloNormal3();
                    break;
                case 4:
                    CicloNormal4();
                    break;
            }
        }
        else
        {
            switch (UnityEngine.Random.Range(1, 5))
            {
                case 1:
                    Ciclo1();
                    break;
                case 2:
                    Ciclo2();
                    break;
                case 3:
                    Ciclo3();
                    break;
                case 4:
                    Ciclo4();
                    break;
            }
        }
    }

    /// <summary>
    /// The four CicloNormal sequences use only city, tunnel, subway, sewer, park, subte, forest,
    /// bridge and beach street types. First, Middle and Last pieces of a stretch are always listed
    /// back to back.
    /// </summary>
    private void CicloNormal1()
    {
        _streetCycle.Add(new StreetCycle(eStreetType.city, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
    }

    /// <summary>
    /// Same set of street types as CicloNormal1, in a different order, with longer city runs and
    /// two beach-and-bridge passes.
    /// </summary>
    private void CicloNormal2()
    {
        _streetCycle.Add(new StreetCycle(eStreetType.city, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 4));
        _streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
    }

    /// <summary>
    /// A beach-heavy ordering: most other stretches are followed by a beach and beachLast pair.
    /// </summary>
    private void CicloNormal3()
    {
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkMiddle, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
    }

    /// <summary>
    /// Shortest stretches of the normal set. Parks and some bridges go straight from First to Last
    /// without a Middle piece.
    /// </summary>
    private void CicloNormal4()
    {
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 4));
        _streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
    }

    /// <summary>
    /// The Ciclo sequences add downtown and china street types to the normal set. Downtown park
    /// pieces always run ParkFirst, ParkTrigger, ParkRiver in that order.
    /// </summary>
    private void Ciclo1()
    {
        _streetCycle.Add(new StreetCycle(eStreetType.city, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkTrigger, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkRiver, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaBonus, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaBonus, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
    }

    /// <summary>
    /// Starts inside a china stretch instead of the city, then alternates between downtown and the
    /// normal street types.
    /// </summary>
    private void Ciclo2()
    {
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkTrigger, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkRiver, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaBonus, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
    }

    /// <summary>
    /// Opens on a beach, then a long downtown stretch, with china stretches repeated several times
    /// through the loop.
    /// </summary>
    private void Ciclo3()
    {
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaBonus, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkMiddle, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkTrigger, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkRiver, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaBonus, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaBonus, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
    }

    /// <summary>
    /// Mixes short China runs with First-to-Last bridges and parks that have no Middle piece, like
    /// CicloNormal4.
    /// </summary>
    private void Ciclo4()
    {
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaBonus, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkTrigger, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkRiver, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwayStreetLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaBonus, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 4));
        _streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkTrigger, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkRiver, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
    }

    /// <summary>
    /// Used when VsGame is 1. It opens with a downtown stretch and places china stretches between
    /// the normal street types.
    /// </summary>
    private void CicloInitChina()
    {
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownMiddleCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownNearCross, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkTrigger, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkRiver, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
    }

    private void CicloInitDowntown()
    {
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownPark, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.parkLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 3));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownPark, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.subteFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subteLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.forestFractured, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.forest, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beach, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.beachLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeMiddle, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.bridgeLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtown, 4));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 2));
        _streetCycle.Add(new StreetCycle(eStreetType.chinatunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.chinaFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.china, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerMiddle, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.subwaySewerLast, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.tunnel, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.city, 1));
    }

    private void CicloTest()
    {
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkFirst, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkTrigger, 1));
        _streetCycle.Add(new StreetCycle(eStreetType.downtownParkRiver, 1));
    }
}
