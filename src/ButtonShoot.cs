/*
 * Handles the on-screen attack button: it fires CurrentGun and tells the Player object it is
 * shooting for half a second. Start disables the assigned CharacterController.
 */
using UnityEngine;
using System.Collections;

public class ButtonShoot : MonoBehaviour {

    public GameObject archer;
    public GameObject joystick;

    public Gun CurrentGun;

    public CharacterController controller;

    // Use this for initialization
    void Start()
    {
        controller.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ApplyDamage(int damage)
    {

        Debug.Log(damage);

    }

    public void BtnControl(string status)
    {
        // Only the "attack" status acts; the shooting flag is sent as true now and as false by the
        // coroutine 0.5 s later.
        if (status == "attack")
        {
            CurrentGun.Shoot();

            GameObject.Find("Player").SendMessage("shooting", true);
            StartCoroutine(shooting_false());
        }
    }
    IEnumerator shooting_false()
    {
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("Player").SendMessage("shooting", false);
    }
}
