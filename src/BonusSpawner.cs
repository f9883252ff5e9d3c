/*
 * Places at most one surprise bonus where this spawner sits, then removes the spawner in every
 * path. Start snaps the spawn point to the ground and to one of three lanes, picks the first
 * active settings entry, and checks chance, run count and score before instantiating the prefab.
 * An entry may also clear obstacles, buses, coin spawners and power-ups around the point first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Script to create the Bonuses
public class BonusSpawner : MonoBehaviour {

    // setting of objects to check for creation
    [SerializeField]
    private List<SettingsSpawn> settingObjectSpawn = new List<SettingsSpawn>();

    // script to instantiate the bonus acording the settingpresets
    private void Start() {
        // The x clamp and ground snap change only this local copy; the spawner itself is not
        // moved.
        Vector3 position = transform.position;
        RaycastHit hit;

        // The ray starts 2 units above the spawner and looks down up to 50 units, so ground
        // slightly above the spawner is still found.
        if (Physics.Raycast(new Ray(position + Vector3.up * 2, Vector3.down), out hit, 50)) {
            position.y = hit.point.y;
        } else {

            position.y = 0;
        }

        // The threshold 3f / 1.9f is about 1.58, so x = 2 snaps to 3.1666667, x = -1 snaps to 0,
        // and x = -2 snaps to -3.1666667.
        if (position.x < -3f / 1.9f) {
            position.x = -3.1666667f;
        } else if (position.x > 3f / 1.9f) {
            position.x = 3.1666667f;
        } else {
            position.x = 0;
        }

        int index = getIndexSpawn();
        if (index == -1) {
            Destroy(gameObject);
            return;
        }
        // BonusController.Start sets this flag when a pogoBonusChina or entranceBonusDowntown
        // pickup appears, so no further entrance bonus is spawned while it stays true.
        if (Game.Instance.InstantiateEntranceBonus == true) {
            if (getTypeSurprise(index) == eTypeSurpriseBonus.pogoBonusChina || getTypeSurprise(index) == eTypeSurpriseBonus.entranceBonusDowntown) {
                Destroy(gameObject);
                return;
            }
        }
        if (InstantiateSpawn(index)) {
            // The area is cleared before the bonus is created, so the new bonus is never caught by
            // the clearing.
            if (deleteObjectAround(index)) {
                destroyObjects();
            }
            GameObject.Instantiate(Game.Instance.getPrefabsList().getSurpriceBonus(getTypeSurprise(index)), position, Quaternion.identity);
        }

        Destroy(gameObject);
    }



    /// <summary>
    /// Returns the first entry with active set; any later active entries are never considered.
    /// Returns -1 for an empty list.
    /// </summary>
    private int getIndexSpawn() {
        for (int i = 0; i < settingObjectSpawn.Count; i++) {
            if (settingObjectSpawn[i].active) {
                return i;
            }
        }

        return -1;
    }

    private bool InstantiateSpawn(int index) {
        // Float Random.Range includes both ends, so a chance of 100 always passes. With a chance
        // of 30, a roll of 45.2 fails.
        float judgeValue = UnityEngine.Random.Range(0f, 100f);
        if (settingObjectSpawn[index].chanceInstantiate < judgeValue) {
            return false;
        }
        if (settingObjectSpawn[index].typeSpawn == eTypeSurpriseBonus.pogoBonusChina) {
            // For the China bonus, the run threshold comes from IxviRo under
            // "chinaBonusSpawnRuns", with numberRun passed alongside.
            if (Configuration.Instance.getGameRun() <= IxviRo.GetInstance().GetIntProperty("chinaBonusSpawnRuns", settingObjectSpawn[index].numberRun)) {
                return false;
            }
        } else {
            // The bonus needs a run count above numberRun; with numberRun 3 it can first appear on
            // run 4.
            if (Configuration.Instance.getGameRun() <= settingObjectSpawn[index].numberRun) {
                return false;
            }
        }
        //Checanding distance
        if (Game.Instance.getScore() < settingObjectSpawn[index].distanceToInstantiate) {
            return false;
        }
        return true;
    }

    private eTypeSurpriseBonus getTypeSurprise(int index) {
        return settingObjectSpawn[index].typeSpawn;
    }

    private bool deleteObjectAround(int index) {
        return settingObjectSpawn[index].deleteObject;
    }

    private void destroyObjects() {
        // Bounds are exclusive. For a spawner at z = 1000, objects with 980 < z < 1250 are
        // removed.
        float backDistance = transform.position.z - 20;
        float forwardDistance = transform.position.z + 250;

        GameObject[] tempObstacle = GameObject.FindGameObjectsWithTag("Obstacle");
        GameObject[] tempBus = GameObject.FindGameObjectsWithTag("Bus");
        GameObject[] tempSpawners = GameObject.FindGameObjectsWithTag("coinsSpawner");


        foreach (GameObject go in tempObstacle) {
            if (go.transform.position.z > backDistance) {
                if (go.transform.position.z < forwardDistance) {
                    Destroy(go);
                }
            }
        }

        foreach (GameObject go in tempBus) {
            if (go.transform.position.z > backDistance) {
                if (go.transform.position.z < forwardDistance) {
                    Destroy(go);
                }
            }
        }

        foreach (GameObject go in tempSpawners) {
            if (go.transform.position.z > backDistance) {
                if (go.transform.position.z < forwardDistance) {
                    Destroy(go);
                }
            }
        }

        foreach (Transform go in Game.Instance.getPowerUpsRoot()) {
            if (go.position.z > backDistance) {
                if (go.position.z < forwardDistance) {
				    // Destroy takes effect at the end of the frame, so deactivating first hides
				    // the power-up at once.
				    go.gameObject.SetActive(false);
                    Destroy(go.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// One candidate bonus; BonusSpawner uses only the first entry whose active flag is set.
    /// </summary>
    [Serializable]
    public class SettingsSpawn {
        [SerializeField]
        [Tooltip("Tipo de objeto que se va a instanciar")]
        public eTypeSurpriseBonus typeSpawn;

        [SerializeField]
        [Tooltip("Activa o desactiva el spawn del objeto(SOLO PUEDE ESTAR 1 ACTIVADO A LA VEZ).")]
        public bool active;

        [SerializeField]
        [Tooltip("Borrar Objectos Alrededor 10 metros adeltante y atras del objeto")]
        public bool deleteObject;

        [Tooltip("Cantidad de veces que tiene que correr de modo inicial para crear('Nuevos juegados')")]
        public int numberRun;

        [Tooltip("Chance de que aparesca el objeto.")]
        [Range(0, 100)]
        public int chanceInstantiate;

        [SerializeField]
        [Tooltip("Distancia que tiene que correr para que aparesca")]
        public int distanceToInstantiate;
    }
}
