/*
 * Moves an enemy along the Points waypoints over the terrain, and switches it between walking,
 * running and attacking by its distance to the Player-tagged object. Each frame Update first puts
 * it on the ground. It then picks a waypoint branch by the distance to the current target, and
 * finally a player branch that sets speed, animation and isFound. While the player is within 4
 * units, isFound holds the enemy on the spot and lets the damage message go to GameManager only
 * once per contact.
 */
using UnityEngine;

public class AI : MonoBehaviour {

    private float next;
    private Transform targetobj;

    public float stop;
    public float moveSpeed = 3f;


    public Transform myTransform;
    public GameObject[] Points;
    public GameObject currentPoint;
    public int rotationSpeed = 120;

    public float deerSpeed;


    private int index;

    public float range = 100f;
    public float range2 = 100f;
    public float enemyStopingDistance = 10f;

    public bool inPlayerInRange;
    public bool isFound;

    public int tempIndex;

    // Use this for initialization
    void Start() {

        myTransform = this.gameObject.transform;

        index = 0;

        currentPoint = Points[index];

        targetobj = currentPoint.transform;
    }

    void Update() {

        Vector3 position = transform.position;

        // Keeps the object on the ground: Y becomes the active terrain's sampled height at this
        // point plus the terrain's own Y offset.
        position.y = Terrain.activeTerrain.SampleHeight(transform.position) + Terrain.activeTerrain.transform.position.y;
        transform.position = position;

        float dist = Vector3.Distance(myTransform.position, targetobj.position);


        float playerDistance = Vector3.Distance(myTransform.position, GameObject.FindWithTag("Player").transform.position);

        // With the default range and range2 both 100, this turn-only branch is taken only when
        // dist is exactly 100; it covers a band only when range2 is larger than range.
        if (dist <= range2 && dist >= range) 
        {

            // Slerp's t is rotationSpeed * deltaTime, and Unity clamps it to 1. At 120 and 60 fps,
            // t is about 2, so the turn completes in this frame.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(targetobj.position - myTransform.position), rotationSpeed * Time.deltaTime);

        }
        else if (dist <= range && dist > stop && !isFound) 
        {

            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(targetobj.position - myTransform.position), rotationSpeed * Time.deltaTime);

            myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;

        } 
        else if (dist <= stop && !isFound) 
        {

            // Advance to the next waypoint; tempIndex is set alongside index so the player
            // branches below reload the same target.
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

                index = 0;

                tempIndex = index;

                // Start sets index to 0 and retargets Points[0], so the route loops back to the
                // first waypoint.
                Start();
            }
        }

        if (playerDistance < enemyStopingDistance) {

            Debug.Log("running");

            inPlayerInRange = true;

            index = tempIndex;


            currentPoint = Points[index];

            targetobj = currentPoint.transform;

            // Within 4 units the enemy attacks. The isFound guard sends 100 damage to
            // CalculatePlayerHealth only on the first attack frame. isFound then stays true,
            // pausing waypoint movement, until the player is 4 or more units away.
            if (playerDistance < 4) {

                animation.clip = animation["hornAttack1"].clip;
                animation.CrossFade("hornAttack1", 0.2f, PlayMode.StopAll);

                if (!isFound)
                {
                    GameObject.Find("GameManager").SendMessage("CalculatePlayerHealth", 100f);
                }
                
                isFound = true;

            } else {

                // Between 4 units and enemyStopingDistance the enemy runs. The raised moveSpeed is
                // used by the waypoint branch on the next frame.
                moveSpeed = 4f;

                animation.clip = animation["run"].clip;
                animation.CrossFade("run", 0.2f, PlayMode.StopAll);

                isFound = false;

                return;

            }

        }
        else 
        {

            // Out of player range: walk animation at speed 1, plus one more forward step and a
            // turn toward the waypoint each frame.
            animation.Play( "walk" );

            moveSpeed = 1f;

            inPlayerInRange = false;

            index = tempIndex;

            currentPoint = Points[index];

            targetobj = currentPoint.transform;

            myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;

            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(targetobj.position - myTransform.position), rotationSpeed * Time.deltaTime);
            isFound = false;

        }

    }
}
