/*
 * Lays out every IconGlue below this object, inactive ones included, and records the screen size
 * it used. When running inside the editor, ticking UpdateMe re-lays the icons every frame, even in
 * edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IconGlueMaster : MonoBehaviour
{
    public Camera   GUICamera;
    public bool     UpdateMe;

    private int updated_width;
    private int updated_height;
    // Use this for initialization
	void Start ()
    {
        UpdateMe = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Application.isEditor)
        {
            if (UpdateMe)
            {
                UpdatePositions();
            }
        }
	}

    public void UpdatePositions()
    {
        IconGlue[] glue_list = gameObject.GetComponentsInChildren<IconGlue>(true);
        for (int i = 0; i != glue_list.Length; ++i)
        {
            // Each call also places the icon's whole parent chain, so a shared parent may be
            // placed several times in one pass.
            glue_list[i].UpdateLepy(GUICamera);
        }
        updated_width = Screen.width;
        updated_height = Screen.height;
    }
    
    private void UpdateGlue()
    {
        UpdatePositions();
    }
}
