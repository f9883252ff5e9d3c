using System.Collections.Generic;
using UnityEngine;

// Parent script for Bonus Stages
public abstract class ABonus : MonoBehaviour {
    /// <summary>
    /// Filled in parallel with streets at creation, one entry per module, but culling later removes
    /// entries from each list independently.
    /// </summary>
    List<Transform> obstacles = new List<Transform>();
    List<Transform> streets = new List<Transform>();
    // Position of Camera
    Transform camera;
    // modulos por bonustage
    int maxStreetLength = 0;

    // variable the detect the actual distance of street
    protected int distanceCreate = -1500;
    // variable to detect if tutorial is complete
    private bool isTutorial;
    // bonus isd
    string m_moduleId;

    // bonus Id
    public string moduleId {
        get { return this.m_moduleId; }
    }

    // abstract methods to implement in scripts that inherit
    public abstract void continueGame(bool isBonusFinished);
    public abstract void continueGame(float timeContinue, bool isBonusFinished);

    // method to initialize diferent bonus Stages 
    public virtual void initBonus(string moduleId, GameObject[] modules, GameObject initStreet, GameObject finishStreet, GameObject[] randomStreet) {
        m_moduleId = moduleId;
        createModules(modules, initStreet, finishStreet, randomStreet);
        // Camera.main must exist when initBonus runs, since culling reads this transform every
        // frame.
        camera = Camera.main.transform;
        // Read once at init, so culling stays off for the whole stage while the "tutoBonusC" pref
        // is 0 or missing.
        isTutorial = PlayerPrefs.GetInt("tutoBonusC", 0) == 0 ? true : false;
    }

    // method that instantiate modules to check obstacles and prepare levels of bonus
    protected void createModules(GameObject[] modules, GameObject initStreet, GameObject finishStreet, GameObject[] randomStreet) {
        // The first module gets initStreet and the last gets finishStreet. With a single module
        // only initStreet is placed, and randomStreet must be non-empty once there are three or
        // more.
        int maxModule = modules.Length;
        Vector3 pos;

        for (int i = 0; i < maxModule; i++) {
            pos = new Vector3();
            // Module and street share the same z. Example: start -1500 with lengths 100 and 200
            // places them at -1500 and -1400, leaving distanceCreate at -1200.
            pos.z = distanceCreate;

            GameObject go = Instantiate(modules[i], pos, Quaternion.identity);
            go.transform.parent = transform;

            obstacles.Add(go.transform);

            GameObject goStreet;
            if (i == 0) {
                goStreet = Instantiate(initStreet, pos, Quaternion.identity);
            } else if (i == maxModule - 1) {
                goStreet = Instantiate(finishStreet, pos, Quaternion.identity);
            } else {
                goStreet = Instantiate(randomStreet[(Random.Range(0, randomStreet.Length))], pos, Quaternion.identity);
            }
            goStreet.transform.parent = transform;

            streets.Add(goStreet.transform);

            // Each street prefab needs a StreetController, and the cast truncates a fractional
            // length.
            int streetLength = (int)goStreet.GetComponent<StreetController>().streetLength;

            if (streetLength > maxStreetLength) {
                maxStreetLength = streetLength;
            }

            distanceCreate += streetLength;
        }
    }

    // method to activate and desactivate objects and modules depending of the camera position
    public virtual void Update() {
        checkObstaclesAndStreet();
    }

    // method to activate and deactivate GameObjects
    private void checkObstaclesAndStreet() {
        if (!isTutorial) {
            Transform temp = null;
            foreach (Transform t in streets) {
                // The active window is camera z ± (maxStreetLength + 10). With max 200 and camera
                // at 0, only z from -210 to 210 stays active.
                if (t.position.z > camera.position.z + maxStreetLength + 10) {
                    t.gameObject.SetActive(false);
                } else if (t.position.z < camera.position.z - maxStreetLength - 10) {
                    // Only the last item behind the window is remembered, because removing inside
                    // the foreach would throw. At most one street and one obstacle are destroyed
                    // per frame.
                    temp = t;
                } else {
                    t.gameObject.SetActive(true);
                }
            }

            if (temp != null) {
                streets.Remove(temp);
                Destroy(temp.gameObject);
            }

            foreach (Transform t in obstacles) {
                if (t.position.z > camera.position.z + maxStreetLength + 10) {
                    t.gameObject.SetActive(false);
                } else if (t.position.z < camera.position.z - maxStreetLength - 10) {
                    temp = t;
                } else {
                    t.gameObject.SetActive(true);
                }
            }

            if (temp != null) {
                obstacles.Remove(temp);
                Destroy(temp.gameObject);
            }
        }
    }
}
