/*
 * Cycles a camera rig through a fixed sequence of views, one step per UpdateAngles call: the pivot
 * turns to 90, 180 and 270 degrees about Y, then back to 0 with the first camera enabled, and then
 * the second camera takes over before the cycle restarts.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public Transform pivot;
    public Camera[] totalcameras;
    private cameraangles angles;
    public int click;

    
    public enum cameraangles { left=0,right=1,front=2,inside=3,standard=4 };
   

	// Use this for initialization
	void Start () {
        angles = cameraangles.left;
        click = 0;
	}
   
   /// <summary>
   /// Each case applies the view for the current state and then stores the next state, so after
   /// Start's left state the first call turns the pivot to 90 degrees; click counts every call, and
   /// totalcameras must hold at least two cameras.
   /// </summary>
   public void UpdateAngles() {
       switch (angles) {
           case cameraangles.left:
           {
               pivot.localRotation = Quaternion.Euler(0, 90, 0);
               angles = cameraangles.front ;
               click++;
               break;
           }
           case cameraangles.front:{
               pivot.localRotation = Quaternion.Euler(0, 180, 0);
               angles = cameraangles.right;
               click++;
               break;
           }
           case cameraangles.right:{
               pivot.localRotation = Quaternion.Euler(0, 270, 0);
               angles = cameraangles.inside;
               click++;
               break;
           }
           case cameraangles.inside:{
               pivot.localRotation = Quaternion.Euler(0, 0, 0);
               totalcameras[0].enabled = true;
               totalcameras[1].enabled = false;
               angles = cameraangles.standard;
               click++;
               break;
           }
           case cameraangles.standard:{
               totalcameras[0].enabled = false;
               totalcameras[1].enabled =true;
               angles = cameraangles.left;
               click++;
               break;
           }
           default :break;
            
   
       }
        
   }
	
}
