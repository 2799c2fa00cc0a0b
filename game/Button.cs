/*
 * Turns a click on this object's collider, cast from the GUI camera, into a GameGUI.ButtonPressed
 * call that carries ID.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
	private RaycastHit hit = new RaycastHit();

	public eButtonID ID;

	private float block_timer;

	void Start()
	{

	}

	private bool picked;
	void Update()
	{


		if(block_timer > 0)
		{
			block_timer -= Time.deltaTime;

		}



		if(Input.GetMouseButtonDown(0))
		{
			picked = false;
			if(collider.Raycast(GameGUI.instance.GUICamera.ScreenPointToRay(Input.mousePosition),out hit,10000))
			{
				picked = true;
			}

		}

		if(Input.GetMouseButtonUp(0))
		{
			if(!picked) return;

			if(collider.Raycast(GameGUI.instance.GUICamera.ScreenPointToRay(Input.mousePosition),out hit,10000))
			{
				// The press and the release must both hit the collider. A release within 0.2
				// seconds of the last fired press is dropped.
				if(block_timer <= 0)
				{
					GameGUI.instance.ButtonPressed(ID);
					block_timer = 0.2f;
				}
				picked = false;
			}

		}

	}
}
