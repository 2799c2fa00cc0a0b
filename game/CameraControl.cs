/*
 * Eases the camera's local position toward one of three offsets from where it started, picked by
 * the mode the Switch methods set. Each frame it also sets the main camera's field of view from
 * the screen aspect.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

    public static CameraControl instance;

    public Vector3 MainMenuDelta;
    public Vector3 NormalDelta;
    public Vector3 PaintingDelta;



    private int mode;
    private Vector3 org_camera_pivot; 

	// Use this for initialization
	void Awake () {
        instance = this;
	}

    void Start()
    {
        org_camera_pivot = transform.localPosition;
    }

	// Update is called once per frame
	void Update () {
        float _aspect = (float)Screen.width / Screen.height;
        // Aspect 1.33 maps to 0 and 1.6 maps to 1, clamped, so a 4:3 screen gets 30 degrees and
        // 16:10 or wider gets 25.
        _aspect = Mathf.InverseLerp(1.33f, 1.6f, _aspect);
        Camera.main.fieldOfView = Mathf.Lerp(30, 25, _aspect);

        Vector3 _target = Vector3.zero;

        if (mode == 0)
        {
            _target = org_camera_pivot + MainMenuDelta;
        }

        if (mode == 1)
        {
            _target = org_camera_pivot + NormalDelta;
        }

        if (mode == 2)
        {
            _target = org_camera_pivot + PaintingDelta;
        }

        if (Vector3.Distance(_target,transform.localPosition ) > 0.01f)
        {
            // Moves a tenth of the remaining distance each frame and stops once it is within 0.01.
            transform.localPosition = Vector3.Lerp(transform.localPosition, _target, 0.1f);
        }        
	}

    public void SwitchToMenuMode()
    {
        mode = 0;
    }

    public void SwitchToNormal()
    {
        mode = 1;
    }

    public void SwitchToPainting()
    {
        mode = 2;
    }
}
