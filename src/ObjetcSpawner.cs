/*
 * Builds an endless track along z by keeping this object as a spawn marker that jumps forward by
 * _distance each time the player passes it. Each jump places one street segment, taken in order
 * from a randomly chosen cycle of segment types, and segments far behind the player are destroyed.
 * Init must run first: it builds the cycle, the Streets and PowerUps roots and the player and
 * prefab references that Update and the spawn methods rely on. setSpawnJetPackCoins and
 * setSpawnPogoCoins each arm a per-frame coin generator. The two generators share
 * _pogoCoinsPosition, _jetPackCoinsCount and _forwardSpeed, so arming one while the other is
 * running overwrites its progress.
 */
using System.Collections;
using UnityEngine;

public class ObjetcSpawner : MonoBehaviour
{ 
    [SerializeField]
    bool _debug = false;
    [SerializeField]
    int _distance = 50;

    /// <summary>
    /// Fixed time step used to advance the pogo arc on each call, independent of the real frame
    /// time, so the arc's shape does not depend on frame rate.
    /// </summary>
    float _avanceDelta = 0.1f;

    GameObject _coins = null;
    GameObject _streets = null;
    GameObject _powerUps = null;
    Transform _player = null;
    PrefabsList _prefabs = null;
    float _forwardSpeed;

    bool _spawnJetPackCoins = false;
    int _jetPackCoinsCount = 0;
    /// <summary>
    /// Z spacing between consecutive jetpack coins.
    /// </summary>
    float _coinInterval = 4f;

    int _jetPackCoinsLane;
    int _jetPackCoinsLastLane;
    int _maxCoins;

    bool _spawnPogoCoins = false;
    float _verticalSpeedPogoJump;
    Vector3 _pogoCoinsPosition;

    bool _spawnCoins = false;
    int _coinsCount = 0;

    int _coinsCountToChangeLane = 0;
    /// <summary>
    /// Number of jetpack coins placed before the trail switches lane.
    /// </summary>
    int _coinsToChangeLane = 15;

    /// <summary>
    /// StreetCycle entries. _streetIndex is the current entry, and _streetCant is how many segments
    /// of that entry have been placed so far.
    /// </summary>
    ArrayList _streetCycle = new ArrayList();
    int _streetIndex = 0;
    int _streetCant= 0;


    GameObject _streetTest = null, _moduloTest = null;

    public int Distance { get { return _distance; } }
    public GameObject Coins { get { return _coins; } }

    /// <summary>
    /// Rebuilds per-run state. The Coins root is created once and then kept, while the PowerUps and
    /// Streets roots are destroyed and recreated, which removes every segment and power-up under
    /// them. The marker is reset to the origin before the first segment is placed.
    /// </summary>
    public void Init()
    {
        generateCycles();

        if (_coins == null)
        {
            _coins = new GameObject();
            _coins.name = "Coins";
        }

        GetComponent<CoinPool>().Init();

        if(_powerUps != null)
        {
            Destroy(_powerUps);
        }
        _powerUps = new GameObject();
        _powerUps.name = "PowerUps";

        if (_streets != null)
        {
            Destroy(_streets);
        }
        _streets = new GameObject();
        _streets.name = "Streets";

        _spawnJetPackCoins = false;
        _spawnPogoCoins = false;

        _jetPackCoinsCount = 0;

        transform.position = new Vector3(0, 0, 0);
        
        _streetIndex = 0;
        _streetCant = 0;

        _player = Game.Instance.getPlayer().transform;
        _prefabs = Game.Instance.getPrefabsList();

        if (!_debug)
        {
            spawnStreetInicial();
        }
        else
        {
            // The tagged templates are looked up once and deactivated so only their active clones
            // appear; on later Init calls the stored references are reused.
            if (_streetTest == null)
            {
                _streetTest = GameObject.FindWithTag("Street");
                _moduloTest = GameObject.FindWithTag("Complejo");

                _streetTest.SetActive(false);
                _moduloTest.SetActive(false);
            }

            spawnStreetsDebug();
        }
    }

    void Start()
    {

    }

    /// <summary>
    /// Until a player exists, it fetches the player's transform and skips the frame. After that, at
    /// most one segment is placed per frame: with _distance 50 and the marker at z 0, the player
    /// crossing z 0 moves the marker to 50 and places a segment there.
    /// </summary>
    void Update()
    {
        if(!_player)
        {
            _player = Game.Instance.getPlayer().transform;
            return;
        }

        if (transform.position.z < _player.position.z)
        {
            transform.position = new Vector3(0, 0, transform.position.z + _distance);

            // Segments are only cleared once the player is beyond z 360.
            if (_player.position.z>360)
            {
                destroyBackObjects();
            }

            if (!_debug)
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

        if (_spawnPogoCoins)
        {
            spawnPogoCoins();
        }
    }

    /// <summary>
    /// Destroys every segment more than _distance + 20 units behind the player, which is 70 with
    /// the default distance. Destroy takes effect after the current frame, so the child transforms
    /// stay in place while the loop runs.
    /// </summary>
    void destroyBackObjects()
    {
        float vPlayerPosZ = 0, vObjPosZ = 0;
        vPlayerPosZ = _player.position.z;

        foreach (Transform t in _streets.transform)
        {
            vObjPosZ = vPlayerPosZ - t.position.z;
            if (vObjPosZ > _distance + 20)
            {
                Destroy(t.gameObject);
            }
        }
    }

    /// <summary>
    /// Removes Obstacle-tagged objects and power-ups whose z is below the player's z + 20, which
    /// includes everything behind the player. Bus-tagged objects are removed on the same test, and
    /// any bus with positive Velocity is removed wherever it is. SetActive(false) hides each object
    /// at once, because Destroy only completes at the end of the frame.
    /// </summary>
    public void destroyAroundObjects()
    {
        float vPlayerPosZ = 0, vObjPosZ = 0;
        vPlayerPosZ = _player.transform.position.z;

        foreach (GameObject t in GameObject.FindGameObjectsWithTag("Obstacle"))
        {
            vObjPosZ = t.transform.position.z;
            if (vObjPosZ < vPlayerPosZ + 20)
            {
                t.SetActive(false);
                Destroy(t);
            }
        }

        foreach (GameObject t in GameObject.FindGameObjectsWithTag("Bus"))
        {
            vObjPosZ = t.transform.position.z;
            if (vObjPosZ < vPlayerPosZ + 20 || t.GetComponent<BusController>().Velocity > 0)
            {
                t.SetActive(false);
                Destroy(t);
            }
        }

        foreach (Transform t in _powerUps.transform)
        {
            vObjPosZ = t.position.z;
            if (vObjPosZ < vPlayerPosZ + 20)
            {
                t.gameObject.SetActive(false);
                Destroy(t.gameObject);
            }
        }
    }

    /// <summary>
    /// Removes only moving buses (Velocity &gt; 0) whose z lies beyond pPosZ.
    /// </summary>
    public void destroyMovilBus(float pPosZ)
    {
        foreach (GameObject t in GameObject.FindGameObjectsWithTag("Bus"))
        {
            if (t.GetComponent<BusController>().Velocity > 0)
            {
                if (t.transform.position.z > pPosZ)
                {
                    t.SetActive(false);
                    Destroy(t);
                }
            }
        }
    }

    /// <summary>
    /// Removes buses in the same lane as pPos, meaning x within 1 unit, that are behind pPos.z.
    /// </summary>
    public void destroyBackLaneBus(Vector3 pPos)
    {
        foreach (GameObject t in GameObject.FindGameObjectsWithTag("Bus"))
        {
            if (Mathf.Abs(t.transform.position.x - pPos.x) < 1f)
            {
                if (t.transform.position.z < pPos.z)
                {
                    t.SetActive(false);
                    Destroy(t);
                }
            }
        }
    }

    /// <summary>
    /// Alternates the trail between the centre and a side lane. From a side lane (-1 or 1) it
    /// returns 0; from the centre it rerolls Random.Range(-1, 2), which yields -1, 0 or 1, until
    /// the result is non-zero, so it returns -1 or 1 at random.
    /// </summary>
    int calLane(int lastlane)
    {
        int vLane = 0;
        if (lastlane == -1 || lastlane == 1)
        {
            vLane = 0;
        }
        else
        {
            while (vLane == 0)
            {
                vLane = Random.Range(-1, 2);
            }
        }

        return vLane;
    }

    /// <summary>
    /// Runs once per frame while armed and places one coin _coinInterval further along z each time.
    /// The first coin picks a random lane from -1 to 1, scaled by 3.16666666667 to get x. Lane
    /// changes happen on the 16th, 31st, 46th coin and so on, because the counter reaches 15 just
    /// before each of those coins. The coin at a change sits halfway between the old and new lanes:
    /// moving from 0 to 1 gives x = 0.5 × 3.1667 ≈ 1.58. Spawning stops once the count equals
    /// _maxCoins.
    /// </summary>
    void spawnJetPackCoins()
    {
        _pogoCoinsPosition += new Vector3(0, 0, _coinInterval);

        if (_jetPackCoinsCount == 0)
        {
            _jetPackCoinsLane = Random.Range(-1, 2);
            _jetPackCoinsLastLane = _jetPackCoinsLane;
            _pogoCoinsPosition.x = _jetPackCoinsLane * 3.16666666667f;
        }
        else
        {
            if (_coinsCountToChangeLane == _coinsToChangeLane)
            {
                _coinsCountToChangeLane = 0; 
                _jetPackCoinsLane = calLane(_jetPackCoinsLastLane);
                _pogoCoinsPosition.x = Mathf.Lerp(_jetPackCoinsLane, _jetPackCoinsLastLane, 0.5f) * 3.16666666667f;
                _jetPackCoinsLastLane = _jetPackCoinsLane;
            }
            else
            {
                _pogoCoinsPosition.x = _jetPackCoinsLane * 3.16666666667f;
            }
        }

        GameObject vCoin = Game.Instance.getCoinPool().getCoin();
        vCoin.transform.position = _pogoCoinsPosition;
        vCoin.transform.parent = _coins.transform;

        _jetPackCoinsCount++;
        _coinsCountToChangeLane++;

        if (_jetPackCoinsCount == _maxCoins)
        {
            _spawnJetPackCoins = false;
        }
    }

    /// <summary>
    /// The start position is the player position plus the z distance covered during the ascent
    /// (ascend time × run speed factor × base speed × jetpack factor). The added Vector3.up is then
    /// overwritten, since y is replaced with the jetpack jump height. _maxCoins is the distance
    /// flown in the jump time divided by the spacing: a timer of 10 at forward speed 20 gives
    /// floor(200 / 4) = 50 coins. Each coin advances z before it is placed, so the first coin sits
    /// one interval past the start.
    /// </summary>
    public void setSpawnJetPackCoins()
    {
        _pogoCoinsPosition = _player.position +
            Vector3.forward * Game.Instance.MaxJetPackAcsendTime * Game.Instance.getRunSpeedFactor() * Game.Instance.getBaseRunSpeed() * Game.Instance.JetPackSpeedFactor +
            Vector3.up;
        _pogoCoinsPosition.y = Game.Instance.getJetPackJumpHeight();
        _spawnJetPackCoins = true;
        _jetPackCoinsCount = 0;
        _jetPackCoinsLane = 0;
        _jetPackCoinsLastLane = 0;
        _coinsCountToChangeLane = 0;
        _forwardSpeed = Game.Instance.getBaseRunSpeed() * Game.Instance.getRunSpeedFactor() * Game.Instance.JetPackSpeedFactor;

        _maxCoins = Mathf.FloorToInt( Game.Instance.getMaxJetPackJumpTimer() * _forwardSpeed / _coinInterval);
    }

    /// <summary>
    /// Steps a ballistic arc by _avanceDelta on each call. Gravity is 18 while the vertical speed
    /// is between -5 and 5, and 36 otherwise, which softens the top of the arc. While the vertical
    /// speed is still 10 or more, one coin follows the arc in its lane. After that, a row of three
    /// coins at x = -3.1667, 0 and +3.1667 is placed. The counter rises once per call, so the 16th
    /// call stops spawning and places a score-multiplier power-up at the final point under Game's
    /// power-ups root.
    /// </summary>
    void spawnPogoCoins()
    {
        GameObject vCoin;

        int vMaxCoins = 15;

        if (_verticalSpeedPogoJump < 5 && _verticalSpeedPogoJump > -5)
        {
            _verticalSpeedPogoJump -= 18f * _avanceDelta;
        }
        else
        {
            _verticalSpeedPogoJump -= 36f * _avanceDelta;
        }

        _pogoCoinsPosition += new Vector3(0, _verticalSpeedPogoJump * _avanceDelta, _forwardSpeed * _avanceDelta);


        if (_verticalSpeedPogoJump < 10)
        {
            Vector3 vCciPosition = _pogoCoinsPosition;
            vCciPosition.x = 0;

            vCoin = Game.Instance.getCoinPool().getCoin();
            vCoin.transform.position = vCciPosition + Vector3.left * 3.1666666667f;
            vCoin.transform.parent = _coins.transform;

            vCoin = Game.Instance.getCoinPool().getCoin();
            vCoin.transform.position = vCciPosition + Vector3.right * 3.1666666667f;
            vCoin.transform.parent = _coins.transform;

            vCoin = Game.Instance.getCoinPool().getCoin();
            vCoin.transform.position = vCciPosition;
            vCoin.transform.parent = _coins.transform;
        }
        else
        {
            vCoin = Game.Instance.getCoinPool().getCoin();
            vCoin.transform.position = _pogoCoinsPosition;
            vCoin.transform.parent = _coins.transform;
        }

        _jetPackCoinsCount++;

        if (_jetPackCoinsCount > vMaxCoins)
        {
            _spawnPogoCoins = false;
            vCoin = Instantiate(_prefabs.getPowerUp(ePowerUpType.scoremultiplier), _pogoCoinsPosition, Quaternion.identity) as GameObject;
            vCoin.transform.parent = Game.Instance.getPowerUpsRoot();
        }
    }
    
    public void setSpawnPogoCoins(Vector3 pPogoPosition)
    {
        _spawnPogoCoins = true;
        _jetPackCoinsCount = 0;

        // v = sqrt(2gh) with g = 36 is the launch speed that peaks at the pogo height. For h = 5,
        // v ≈ 18.97; the first step subtracts 3.6 to reach 15.37, the second reaches 11.77, and
        // the third, at 8.17, starts the three-coin rows.
        _verticalSpeedPogoJump = Mathf.Sqrt(2 * Game.Instance.getPogoJumpHeight() * 36f);
        _pogoCoinsPosition = pPogoPosition + Vector3.up;

        // Snaps x to the nearest lane, using boundaries at ±1.5833 (half of 3.1667): for example,
        // x = 2 becomes 3.1667 and x = -1 becomes 0.
        if (_pogoCoinsPosition.x < -1.58333333333f)
        {
            _pogoCoinsPosition.x = -1.58333333333f * 2;
        }
        else if (_pogoCoinsPosition.x > 1.58333333333f)
        {
            _pogoCoinsPosition.x = 1.58333333333f * 2;
        }
        else
        {
            _pogoCoinsPosition.x = 0;
        }
        // Forward speed here leaves out JetPackSpeedFactor, unlike the jetpack trail.
        _forwardSpeed = Game.Instance.getBaseRunSpeed() * Game.Instance.getRunSpeedFactor();
    }

    /// <summary>
    /// After the tutorial, places the cityFirst segment at the origin. Otherwise it places the
    /// tutorial segment and pushes the marker one extra _distance forward, so the first cycle
    /// segment lands at 2 × _distance instead of _distance.
    /// </summary>
    void spawnStreetInicial()
    {
        GameObject vStreet = null;
        if (Configuration.Instance.getTutorialFinished() == true)
        {
            vStreet = Instantiate(_prefabs.getStreet(eStreetType.cityFirst), Vector3.zero, Quaternion.identity) as GameObject;
        }
        else
        {
            vStreet = Instantiate(_prefabs.getStreet(eStreetType.tutorial), Vector3.zero, Quaternion.identity) as GameObject;
            transform.position = new Vector3(0, 0, transform.position.z + _distance);
        }     

        vStreet.transform.parent = _streets.transform;
    }

    /// <summary>
    /// Places Cantidad segments of the current entry before moving on, wrapping to index 0 after
    /// the last entry so the cycle repeats forever. For entries city×2 then tunnel×1, starting from
    /// _streetCant 0, the calls produce city, city, tunnel and then the next entry.
    /// </summary>
    void spawnStreets()
    {
        _streetCant++;

        if(_streetCant > ((StreetCycle)_streetCycle[_streetIndex]).Cantidad)
        {
            _streetCant = 1;
            _streetIndex++;
            if (_streetIndex >= _streetCycle.Count)
            {
                _streetIndex = 0;
            }
        }

        GameObject vStreet = null;
        vStreet = Instantiate(_prefabs.getStreet(((StreetCycle)_streetCycle[_streetIndex]).Street), transform.position, Quaternion.identity) as GameObject;
        vStreet.transform.parent = _streets.transform;
    }

    /// <summary>
    /// Reports whether any child of the PowerUps root is a surprise box; it expects every child to
    /// carry a PowerUpController.
    /// </summary>
    public bool getExisteSurpriseBox()
    {
        foreach (Transform t in _powerUps.transform)
        {
            if (t.gameObject.GetComponent<PowerUpController>().PowerUpType == ePowerUpType.surprisebox)
            {
                return true;
            }
        }

        return false;
    }

    public Transform getPowerUpsRoot()
    {
        return _powerUps.transform;
    }

    /// <summary>
    /// Clones both templates at the marker; the clones start inactive because the templates were
    /// deactivated, so each one is activated. The street clone has object spawning turned off.
    /// During a jetpack jump, it also clears moving buses beyond the marker through Game.
    /// </summary>
    void spawnStreetsDebug()
    {
        GameObject vStreet = null;
        vStreet = Instantiate(_streetTest, transform.position, Quaternion.identity) as GameObject;
        vStreet.transform.parent = _streets.transform;
        vStreet.GetComponent<StreetController>().DontSpawnObjects = true;
        vStreet.SetActive(true);

        vStreet = Instantiate(_moduloTest, transform.position, Quaternion.identity) as GameObject;
        vStreet.transform.parent = _streets.transform;
        vStreet.SetActive(true);

        if (Game.Instance.getPlayerController().CharacterState == eCharacterState.JetPackJumping)
        {
            Game.Instance.destroyMovilBus(transform.position.z);
        }
    }

    /// <summary>
    /// Random.Range(1, 5) with int arguments returns 1 to 4, so exactly one of the four cycles
    /// fills the list and spawnStreets never indexes an empty list.
    /// </summary>
    void generateCycles()
    {
        _streetCycle.Clear();
        switch (Random.Range(1, 5))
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

    /// <summary>
    /// Pieces named First, Middle and Last are listed in that order so they are placed
    /// consecutively. This cycle totals 33 segments per loop, or 1650 units at the default
    /// distance.
    /// </summary>
    void Ciclo1()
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
    /// Second fixed order of segment types, with counts per entry.
    /// </summary>
    void Ciclo2()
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
    /// Third fixed order, starting and repeatedly returning to beach segments.
    /// </summary>
    void Ciclo3()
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
    /// Fourth fixed order. Here park and some bridge pieces go straight from First to Last with no
    /// Middle piece.
    /// </summary>
    void Ciclo4()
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
}
