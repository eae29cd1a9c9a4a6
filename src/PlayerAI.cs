/*
 * Rides the player's horse along the Points waypoints as an intro, then hands control to the
 * playable player. Start hides Player and GUI, shows AiPlayer and the hint, and starts the
 * footsteps. Update keeps the horse on the terrain and steps through the waypoints by distance. At
 * the last waypoint the archer dismounts once and the footsteps stop. After 3 s the hint is hidden
 * and Player and GUI replace AiPlayer.
 */
using UnityEngine;
using System.Collections;

public class PlayerAI : MonoBehaviour {

    private float next;
    private Transform targetobj;

    public float stop;
    public float moveSpeed = 3f;


    public Transform myTransform;
    public Transform myTransformArcher;
    public GameObject[] Points;
    public GameObject currentPoint;
    public float deerSpeed;
    public int rotationSpeed = 120;

    public float range = 100f;
    public float range2 = 100f;

    private int index;
    public float enemyStopingDistance = 9.8f;

    public bool inPlayerInRange;
    public bool isFound;
    /// <summary>
    /// Set on reaching the last waypoint, so the dismount and the 3 s handover start only once
    /// while Update keeps running.
    /// </summary>
    private bool is_off;

    public int tempIndex;

    public GameObject Player;
    public GameObject AiPlayer;
    public GameObject GUI;
    public GameObject Hint;
    public AudioSource footstepSound;

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            footstepSound.audio.Play();
        }

        Player.SetActive(false);
        AiPlayer.SetActive(true);
        GUI.SetActive(false);

        myTransform = this.gameObject.transform;

        index = 0;

        currentPoint = Points[index];

        targetobj = currentPoint.transform;

        Hint.SetActive(true);

        is_off = false;

    }

    void Update()
    {

        Vector3 position = transform.position;

        // Puts the horse on the terrain surface: the sampled height plus the terrain's Y offset.
        position.y = Terrain.activeTerrain.SampleHeight(transform.position) + Terrain.activeTerrain.transform.position.y;
        transform.position = position;

        float dist = Vector3.Distance(myTransform.position, targetobj.position);


        float playerDistance = Vector3.Distance(myTransform.position, GameObject.FindWithTag("Player").transform.position);

        // With range and range2 both 100 by default, this turn-only branch needs dist of exactly
        // 100.
        if (dist <= range2 && dist >= range)
        {

            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(targetobj.position - myTransform.position), rotationSpeed * Time.deltaTime);

        }
        else if (dist <= range && dist > stop && !isFound) 
        {

            // Slerp's t of rotationSpeed * deltaTime is clamped to 1, so at 120 and 60 fps the
            // horse faces the waypoint within the frame before stepping forward.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(targetobj.position - myTransform.position), rotationSpeed * Time.deltaTime);

            myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;

        }
        else if (dist <= stop)
        {
            // Advance to the next waypoint. The route does not loop, so the last point is where
            // the horse stops.
            if (index < Points.Length - 1)
            {

                index++;

                tempIndex = index;

                currentPoint = Points[index];

                targetobj = currentPoint.transform;

                myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(targetobj.position - myTransform.position), rotationSpeed * Time.deltaTime);

            }
            else
            {

                // At the last waypoint the horse idle plays every frame; the block below runs only
                // once.
                myTransform.animation.Play("horseIdle");

                if (!is_off)
                {

                    is_off = true;

                    // WrapMode.Once plays the dismount a single time instead of looping it.
                    myTransformArcher.animation.wrapMode = WrapMode.Once;
                    myTransformArcher.animation.Play("archerHorseGetOff");

                    footstepSound.audio.Stop();
                    
                    Wait();

                }


            }

        }

    }

    public void Wait()
    {
        StartCoroutine(Delay());
    }

    /// <summary>
    /// Waits 3 s of scaled time, letting the dismount play, then swaps the riding object for the
    /// playable player and shows the GUI.
    /// </summary>
    IEnumerator Delay()
    {

        yield return new WaitForSeconds(3);

        Hint.SetActive(false);

        Player.SetActive(true);
        GUI.SetActive(true);
        AiPlayer.SetActive(false);
        
    }
}
