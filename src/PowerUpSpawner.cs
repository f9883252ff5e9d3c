/*
 * At Start, spawns at most one power-up chosen from the enabled types and then destroys its own
 * game object. Candidate prefabs come from Game's prefab list, and the surprise box is a candidate
 * only when it has not been collected and none exists. A random spawn point is dropped onto the
 * ground with a raycast and snapped to one of three lanes, and the instance is parented under
 * Game's power-up root.
 */
using System;
using UnityEngine;
using System.Collections;

public class PowerUpSpawner : MonoBehaviour {

	#region Variables

	#region Serializables
	#endregion

    [SerializeField]
    private Transform[] _spawnPoints;
    [SerializeField] private bool Pogo;
    [SerializeField] private bool Shoes;
    [SerializeField] private bool JetPack;
    [SerializeField] private bool Magnet;
    [SerializeField] private bool ScoreMultiplier;
    [SerializeField] private bool SurpriseBox;
	#endregion

	#region Properties

	#endregion

	#region UnityCallbacks

    private void Start()
    {
        spawn();
    }

	private void Update () 
	{
	
	}

	#endregion

	#region Publics

	#endregion

	#region Privates

    void spawn()
    {
        // Each enabled flag adds one prefab, so every enabled type has the same chance of being
        // picked.
        ArrayList powerUps = new ArrayList();

        if (Pogo)
        {
            powerUps.Add(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.pogo));
        }

        if (Shoes)
        {
            powerUps.Add(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.shoes));
        }

        if (JetPack)
        {
            powerUps.Add(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.jetpack));
        }

        if (Magnet)
        {
            powerUps.Add(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.magnet));
        }

        if (ScoreMultiplier)
        {
            powerUps.Add(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.scoremultiplier));
        }

        if (SurpriseBox && !Game.Instance.SurpriseCollected && !Game.Instance.getExisteSurpriseBox())
        {
            powerUps.Add(Game.Instance.getPrefabsList().getPowerUp(ePowerUpType.surprisebox));
        }

        if (powerUps.Count > 0)
        {
            // Integer Random.Range excludes its upper bound, so any spawn point can be chosen;
            // _spawnPoints must not be empty.
            Vector3 point = _spawnPoints[UnityEngine.Random.Range(0, _spawnPoints.Length)].position;

            RaycastHit hit;
            // Casts down from 2 units above the point for up to 50 units. When nothing is hit, y
            // falls back to 0.
            if(Physics.Raycast(new Ray(point + Vector3.up * 2, Vector3.down), out hit, 50))
            {
                point.y = hit.point.y;
            }
            else
            {
                point.y = 0;
            }

            // Snaps x to a lane, with thresholds halfway between lanes. For example, -2 becomes
            // -3.1666667, 1 becomes 0, and 2 becomes 3.1666667.
            if (point.x < -1.5833334f)
            {
                point.x = -3.1666667f;
            }
            else if (point.x > 1.5833334f)
            {
                point.x = 3.1666667f;
            }
            else
            {
                point.x = 0;
            }

            // The cast is needed because ArrayList stores plain objects.
            GameObject powerUpObj = Instantiate(((GameObject)powerUps[UnityEngine.Random.Range(0, powerUps.Count)]), point, Quaternion.identity);
            powerUpObj.transform.parent = Game.Instance.getPowerUpsRoot();
        }

        // Runs whether or not anything spawned, so each spawner fires once.
        Destroy(this.gameObject);
    }

	#endregion

}
