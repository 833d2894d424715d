using UnityEngine;

public class CameraFix : MonoBehaviour 
{
	public Camera Cam;
	public float Factor = 0;
	// Use this for initialization
	void Awake ()
	{
		Fix ();
	}

	private void Fix()
	{
		if (Cam == null)
			return;
		
		// Size follows the aspect ratio, e.g. Factor 5 on 1080x1920 gives 5/1080*1920 ≈ 8.9.
		Cam.orthographicSize = (Factor / Screen.width) * Screen.height;
	}

}
