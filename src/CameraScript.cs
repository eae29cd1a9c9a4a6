using UnityEngine;

public class CameraScript : MonoBehaviour {

    public Transform target;
    public float distance = 10.0f;
    public float height = 3.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    // Use this for initialization
    void Start () {

        if (this.gameObject.name == "ActionCamera")
        {

            target = GameObject.FindWithTag("arrow").transform;

        }

    }


    public void assignTransform()
    {

        if (this.gameObject.name == "ActionCamera")
        {

            target = GameObject.FindWithTag("arrow").transform;

        }

    }

void LateUpdate () {
	if (!target)
            return;
        
	// Calculate the current rotation angles
	var wantedRotationAngle = target.eulerAngles.y;
	var wantedHeight = target.position.y + height;
	
	var currentRotationAngle = transform.eulerAngles.y;
	var currentHeight = transform.position.y;
	
	// Damp the rotation around the y-axis
	currentRotationAngle = Mathf.LerpAngle(currentRotationAngle,wantedRotationAngle,rotationDamping* Time.deltaTime);

	// Damp the height
	currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
	// Convert the angle into a rotation
	var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
	
	// Set the position of the camera on the x-z plane to:
	// distance meters behind the arrow
	transform.position = target.position;
	transform.position -= currentRotation * Vector3.forward * distance;

	// Set the height of the camera
	Vector3 pos = transform.position;
	pos.y = currentHeight;
	transform.position = pos;
	
	// Always look at the arrow
	transform.LookAt (target);
}
}
