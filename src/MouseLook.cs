/*
 * Turns the object from mouse input on one or both axes, with sensitivity read from player
 * preferences each frame. In the two-axis mode it accumulates and clamps yaw and pitch and writes
 * them as absolute local angles. The single-axis modes either rotate yaw incrementally or set a
 * clamped pitch while keeping the current yaw.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour {

	public float sensitivityX = 15F;
	public float sensitivityY = 15F;

	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;

    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;

    public float rotationY = 0F;
    public float rotationX = 0f;

    void Update()
    {
        // Overwrites both inspector sensitivities every frame with the stored integer under
        // "Sentivi", defaulting to 3.
        sensitivityX = sensitivityY = PlayerPrefs.GetInt("Sentivi", 3);
        if(axes == RotationAxes.MouseXAndY)
        {
            rotationX += Input.GetAxis("Mouse X") * sensitivityX;
            rotationX = Mathf.Clamp(rotationX, minimumX, maximumX);   
            // For example, sensitivity 3 and a Mouse Y delta of 2 add 6 degrees, then clamp to
            // between minimumY and maximumY.
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);      
            // Pitch is negated so moving the mouse up tilts the view up, since a positive X euler
            // angle tilts down.
            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
            // This mode unlocks and shows the cursor every frame.
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        else if (axes == RotationAxes.MouseX)
		{
			transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);

			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
    }

	void Start ()
	{
		// Freezing Rigidbody rotation keeps physics from fighting the rotation set in Update.
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
}
