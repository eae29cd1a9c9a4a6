/*
 * Switches between the FPS camera and a follow camera. Start shows only the FPS camera,
 * FollowCamera enables the follow camera, and UnFollow hides it and moves it back to the quiver.
 */
using UnityEngine;

public class FollowArrow : MonoBehaviour {

    public GameObject Camera;
    public GameObject FPSCamera;
    public Transform quiver;

    // Use this for initialization
    void Start () {
        Camera.SetActive(false);
        FPSCamera.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void FollowCamera()
    {
        
        Camera.SetActive(true);

    }

    public void UnFollow()
    {
        Camera.SetActive(false);
        Camera.transform.position = quiver.transform.position;
    }
}
