/*
 * Drops any collider entering this trigger 8 units below the trigger's local position, then two
 * seconds later sends GameOverMessage with ID 3 to the object named Main Camera.
 */
using UnityEngine;

public class Drowned : MonoBehaviour
{
    private bool drowned;
    public GameObject followCam;

	// Use this for initialization
	void Start () {
        drowned = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter(Collider other)
    {
       

        other.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y-8f, transform.localPosition.z);
        Invoke("sendMessageNow",2f);

    }
    void sendMessageNow() {
        // The flag lets only the first delayed call send the message, even when several objects
        // enter.
        if (drowned==false)
        {
            drowned = true;
            GameObject.Find("Main Camera").SendMessage("GameOverMessage",3);
        }
    }
}
