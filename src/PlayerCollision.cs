/*
 * Keeps this object on the terrain surface each frame and enables the switch-player button when
 * any trigger is entered; leaving a trigger changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCollision : MonoBehaviour {

    public Button btn_switch_player;

    void Update()
    {

        Vector3 position = transform.position;

        position.y = Terrain.activeTerrain.SampleHeight(transform.position) + Terrain.activeTerrain.transform.position.y;
        transform.position = position;

    }

    void OnTriggerEnter(Collider collisionInfo)
    {
        btn_switch_player.enabled = true;
    }

    void OnTriggerExit(Collider collisionInfo)
    {


            
    }

}
