/*
 * Places an icon inside a rectangle: its parent's renderer bounds, or the whole screen in world
 * space when it has no parent. UpdateLepy first places the parent chain recursively, so each
 * ancestor's bounds are current before they are read. ParentDelta picks a point across the free
 * space, and LocalDelta adds an offset in multiples of the icon's own size.
 */
using UnityEngine;


public class IconGlue : MonoBehaviour
{
    public IconGlue Parent;
    public Vector2 ParentDelta;
    public Vector2 LocalDelta;

    void Awake ()
    {
    }
	
	// Update is called once per frame
	void Update ()
	{
    }

    public void UpdateLepy(Camera GUICamera)
    {
        Bounds area = new Bounds(Vector3.zero, Vector3.zero);
        if (Parent == null)
        {
            area.SetMinMax(GUICamera.ScreenToWorldPoint(new Vector3(0,0,0)),
                            GUICamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)));
        }
        else
        {
            Parent.UpdateLepy(GUICamera);
            area = Parent.renderer.bounds;
        }

        Vector3 pos = transform.position;
        Vector3 minpos = area.min;
        minpos.z = pos.z;

        // The gap is the room left for the icon's centre. For example, an area 10 wide with
        // extents 1 gives a gap of 8, so ParentDelta.x 0.5 lands the centre at min + 1 + 4.
        float gap_x = area.max.x - renderer.bounds.extents.x - (area.min.x + renderer.bounds.extents.x);
        float gap_y = area.max.y - renderer.bounds.extents.y - (area.min.y + renderer.bounds.extents.y);

        minpos.x += renderer.bounds.extents.x + gap_x * ParentDelta.x;
        // Y is inverted, so ParentDelta.y 0 puts the icon against the top edge.
        minpos.y += renderer.bounds.extents.y + gap_y * (1f - ParentDelta.y);

        minpos.x += renderer.bounds.size.x * LocalDelta.x;
        minpos.y += renderer.bounds.size.y * LocalDelta.y;

        transform.position = minpos;
    }
}
