/*
 * A horizontal strip of icons parented to this object. Icons are placed from LeftMarker one DeltaX
 * apart, so the call order is Clear, then the Add methods, then Ready. Update drags the strip by
 * 1.3 times the finger movement over TouchArea and treats a short movement as a tap. A tap selects
 * an icon, or buys the next pack for the purchase icon. Each frame the local position moves 25% of
 * the way toward pos_target. Close remembers the selection per mode, and the next Ready restores
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ItemsSelector : MonoBehaviour
{
	private RaycastHit hit = new RaycastHit();

	public GameObject LeftMarker;
	public GameObject RightMarker;

	public GameObject IconPrefab;
	public GameObject IAPIconPrefab;
	
	public Collider TouchArea;

	private GameObject selected_item;
	private Vector3 add_pos;
	public float DeltaX;

	private bool grabbed;
	private Vector3 grab_point;

	private Vector3 org_pos;
	private Vector3 pos_target;
	
	private float move_distance;
	
	/// <summary>
	/// Kept in add order, which is also left-to-right order.
	/// </summary>
	List<GameObject> items = new List<GameObject>();
	
	private float max_slide;

	private int mode;
	private int selection_id;
	
	/// <summary>
	/// One remembered index per mode, so mode must be between 0 and 9.
	/// </summary>
	private int[] prev_selections;

	void Start()
	{
		add_pos = LeftMarker.transform.position;
		org_pos = transform.localPosition;
		
		prev_selections = new int[10];
	}
	
	void Update()
	{
		// With no icons, input is ignored and the strip does not move.
		if(items.Count==0) return;

		if(Input.GetMouseButtonDown(0) && TouchArea.Raycast(GameGUI.instance.GUICamera.ScreenPointToRay(Input.mousePosition),out hit,100))
		{
			grabbed = true;
			grab_point = hit.point;
			
			this.move_distance = 0.0f;

		}
		
		if(Input.GetMouseButton(0) && grabbed)
		{
			TouchArea.Raycast(GameGUI.instance.GUICamera.ScreenPointToRay(Input.mousePosition),out hit,100);
			
			
			
			float dx = hit.point.x - grab_point.x;
			
			// Example: a finger move of 0.1 units moves the target 0.13 units.
			pos_target.x += dx * 1.3f;
			
			move_distance += Mathf.Abs(dx);
			
			grab_point = hit.point;
		}
		
		
		
		if(Input.GetMouseButtonUp(0))
		{
			grabbed = false;
			// Clamping happens only on release, so a drag can overshoot and then springs back.
			pos_target.x = Mathf.Clamp(pos_target.x,-max_slide,0);
		
			Ray r = GameGUI.instance.GUICamera.ScreenPointToRay(Input.mousePosition);
			
			
			// Taps are told from drags by total movement. A drag that adds up to 0.2 units selects
			// nothing.
			if(move_distance < 0.15f)
			{
				for(int i=0;i!=items.Count;i++)
				{
					if(items[i].collider.Raycast(r,out hit,100))
					{
						SelectorItem s = items[i].GetComponent<SelectorItem>();
						if(s.ID==-1)
						{
							Inventory.instance.BuyNextPack();
						}else{
							SelectItem(i);
						}
						
						selection_id = i;
					}
				}
			}
		}
		
		transform.localPosition = Vector3.Lerp(transform.localPosition,pos_target,0.25f);
	}
	
	public void AddPhoto(Texture2D photo,string GUID)
	{

		GameObject icon = GameObject.Instantiate(IconPrefab) as GameObject;

		
		icon.renderer.material.SetTexture("_MainTex",photo);
		
		icon.transform.parent = gameObject.transform;
		
		icon.transform.position = this.add_pos;
		this.add_pos.x += DeltaX;
		
		SelectorItem s = icon.GetComponent<SelectorItem>();
		s.GUID = GUID;

		items.Add(icon);
	}
	
	public void AddItem(Farba item)
	{
		GameObject icon = GameObject.Instantiate(IconPrefab) as GameObject;
		
		icon.renderer.material.SetTexture("_MainTex",item.Icon);
		
		icon.transform.parent = gameObject.transform;
		
		icon.transform.position = this.add_pos;
		this.add_pos.x += DeltaX;
		
		SelectorItem s = icon.GetComponent<SelectorItem>();
		s.ID = item.ID;
		
		items.Add(icon);
	}
	
	public void AddIAPIcon()
	{
		GameObject icon = GameObject.Instantiate(IAPIconPrefab) as GameObject;
		
		icon.transform.parent = gameObject.transform;
		
		icon.transform.position = this.add_pos;
		this.add_pos.x += DeltaX;
		
		SelectorItem s = icon.GetComponent<SelectorItem>();
		s.ID = -1;
		
		items.Add(icon);
	}
	
	
	/// <summary>
	/// An out-of-range index falls back to 0. The highlight is the alpha of the icon's second
	/// material. Selecting then either applies a paint through Control or loads a saved ball,
	/// depending on the item's flags.
	/// </summary>
	public void SelectItem(int i)
	{
		if(i<0 || i>=items.Count)
		{
			i = 0;
		}
	
		if(selected_item != null)
		{
			selected_item.renderer.materials[1].SetColor("_Color", new Color(1,1,1,0));
		}
		
		selected_item = items[i];
		selected_item.renderer.materials[1].SetColor("_Color", new Color(1,1,1,1));
		
		SelectorItem s = selected_item.GetComponent<SelectorItem>();
		
		if(s.Farba)
		{
			Control.instance.SelectFarba(s.ID);
		}
		
		if(s.Photo)
		{
			SaveGame.instance.LoadBall(s.GUID);
		}
		
	}
	
	public void Ready(int mode)
	{
		if(items.Count == 0) return;
		
		// Width is measured between the first and last icon centres. Example: 10 icons with DeltaX
		// 0.5 span 4.5; if the markers are 3 apart, max_slide is 1.5.
		float items_width = items[items.Count-1].transform.position.x - items[0].transform.position.x;
		
		float allowed_width = RightMarker.transform.position.x - LeftMarker.transform.position.x;

		
		this.max_slide = 0;
		
		if(items_width > allowed_width)
		{
			this.max_slide = items_width-allowed_width;
		}
		
		this.selection_id = prev_selections[mode];
		
		// A remembered purchase icon is not restored; the selection resets to 0.
		if(selection_id >= 0 && selection_id < items.Count && items[selection_id].GetComponent<SelectorItem>().ID != -1)
		{
			SelectItem(selection_id);

		}else{
			selection_id = 0;
			SelectItem(0);
		}
		
		// Scrolls the selected icon toward the left marker. Example: index 4 with DeltaX 0.5 gives
		// -2, which is clamped to -1.5.
		pos_target = -selection_id * Vector3.right * DeltaX;
		pos_target.x = Mathf.Clamp(pos_target.x,-max_slide,0);

		// Starts 10 units to the right so the strip slides in through Update's lerp.
		this.transform.localPosition =  Vector3.right * 10;
	}
	
	public void Clear()
	{
		// Resets the placement point and position so the next Add calls begin at LeftMarker again.
		this.add_pos = LeftMarker.transform.position;
		
		transform.localPosition = org_pos;
		
		for(int i=items.Count-1;i>=0;i--)
		{
			// Each instance's material copies are destroyed explicitly along with the object.
			Material[] materials = items[i].renderer.materials;
			for(int m=0;m!=materials.Length;m++)
			{
				Destroy(materials[m]);
			}
			Destroy(items[i]);
		}
		
		items.Clear();
	}
	
	public void Unselect()
	{
		if(selected_item != null)
		{
			selected_item.renderer.materials[1].SetColor("_Color", new Color(1,1,1,0));
		}
	}
	
	public int GetItemsNo()
	{
		return items.Count;
	}
	
	public void Close(int mode)
	{
		this.prev_selections[mode] = this.selection_id;
	
		if(selected_item != null)
		{
			selected_item.renderer.materials[1].SetColor("_Color", new Color(1,1,1,0));
		}
		
		// Sends the strip 30 units right so it slides out of view.
		pos_target = Vector3.right * 30;
	}
}
