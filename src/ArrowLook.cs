using UnityEngine;

public class ArrowLook : MonoBehaviour {
   
    public Transform target;
	private Vector3 parkingPosition;
  
   
    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // Re-aimed every frame so the arrow keeps pointing at a moving target.
        transform.LookAt(target.position);
   
	}
}
