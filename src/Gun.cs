using UnityEngine;
using System.Collections;

public class Gun : MonoBehaviour {

    public FollowArrow followArrow;
    public float range = 100f;
    public float flightTime = 1f;

    // Looses the arrow along the gun's forward: the action camera follows it, a stag that it hits
    // goes down and is counted, and a moment later the camera goes back to the quiver.
    public void Shoot()
    {
        Transform arrow = GameObject.FindWithTag("arrow").transform;
        arrow.position = transform.position;
        arrow.rotation = transform.rotation;

        followArrow.FollowCamera();
        GameObject.Find("ActionCamera").SendMessage("assignTransform");

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit, range))
        {
            arrow.position = hit.point;

            if (hit.collider.GetComponent<AI>())
            {
                hit.collider.gameObject.SetActive(false);
                GameObject.Find("GameManager").SendMessage("EnemyCount", 1);
            }
        }
        else
        {
            arrow.position = transform.position + transform.forward * range;
        }

        StartCoroutine(Return());
    }

    IEnumerator Return()
    {
        yield return new WaitForSeconds(flightTime);
        followArrow.UnFollow();
    }
}
