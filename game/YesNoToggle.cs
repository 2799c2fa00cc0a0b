/*
 * Slides a parent icon's LocalDelta between its starting value and Target when a mouse click both
 * starts and ends on this collider. Movement eases 30% of the remaining distance each frame, and
 * the glue master re-lays positions while the icon moves. OnPageOpen snaps the icon back to the
 * first target.
 */
using UnityEngine;

public class YesNoToggle : MonoBehaviour
{
    public IconGlue     ParentIcon;
    public IconGlueMaster GlueMaster;

    private bool        picked;

    public Vector2      Target;
    private Vector2[]   targets;
    private Vector2     move_target;
    private int         state;

    private RaycastHit hit = new RaycastHit();
	// Use this for initialization
	void Start ()
    {
        targets = new Vector2[2];
        // The first target is whatever LocalDelta holds at Start.
        targets[0] = ParentIcon.LocalDelta;
        targets[1] = Target;
        move_target = targets[0];
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Easing stops once within 0.001, so re-layout runs only while moving.
        if (Vector2.Distance(ParentIcon.LocalDelta, move_target) > 0.001f)
        {
            ParentIcon.LocalDelta = Vector2.Lerp(ParentIcon.LocalDelta, move_target, 0.3f);
            GlueMaster.UpdatePositions();
        }

        if (Input.GetMouseButtonDown(0))
        {
            picked = false;
            // Only a press that hits this collider arms the toggle.
            if ( collider.Raycast(GameGUI.instance.GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 10000f))
            {
                picked = true;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            // A release off the collider leaves picked set until the next press clears it.
            if (picked == false)
                return;

            if (collider.Raycast(GameGUI.instance.GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 10000f))
            {
                state++;
                // State alternates 0, 1, 0, picking the target to ease toward.
                state %= 2;
                move_target = targets[state];
                picked = false;
            }
        }
	}

    void OnPageOpen()
    {
        // Resets without animation and re-lays at once.
        state = 0;
        ParentIcon.LocalDelta = targets[0];
        move_target = ParentIcon.LocalDelta;
        GlueMaster.UpdatePositions();
    }
}
