/*
 * Acts as a game-wide notification hub: other code subscribes to the static events, and any caller
 * raises one through its matching static method, which runs the subscribed handlers in the order
 * they were added. Because the events and methods are static, raising and subscribing need no
 * reference to the component.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {

	// global events
	public delegate void VoidHandler();
	public delegate void iAdEvent();


	// event instance
	public static EventManager instance;



	// events
	public static event VoidHandler onEnterMainMenu;
	public static event VoidHandler onEnterPaintingMenu;
	public static event VoidHandler onEnterPaintSelectorMenu;
	public static event VoidHandler onEnterCollectionMenu;
	public static event VoidHandler onUndoChanged;
	public static event VoidHandler onItemBought;
	public static event VoidHandler onNoMoreIAPS;
	public static event VoidHandler onFadeinout;


	/// <summary>
	/// Stores this component in the static instance field; if several copies run Awake, the last
	/// one to run is kept.
	/// </summary>
	void Awake() {
		instance = this;
	}


    // forwarding methods for events
    public static void OnEnterMainMenu(){
		// An event with no subscribers is null, and invoking it would throw, so this check makes
		// raising it with no listeners do nothing.
		if (onEnterMainMenu != null) {
			onEnterMainMenu();
		}	
	}

	public static void OnEnterPaintingMenu(){
		if (onEnterPaintingMenu != null) {
			onEnterPaintingMenu();
		}	
	}

	public static void OnEnterPaintSelectorMenu(){
		if (onEnterPaintSelectorMenu != null) {
			onEnterPaintSelectorMenu();
		}	
	}

	public static void OnEnterCollectionMenu(){
		if (onEnterCollectionMenu != null) {
			onEnterCollectionMenu();
		}	
	}

	public static void OnUndoChanged(){
		if (onUndoChanged != null) {
			onUndoChanged ();
		}
	}

	public static void OnItemBought(){
		if (onItemBought != null) {
			onItemBought ();
		}
	}

	public static void OnNoMoreIAPS(){
		if (onNoMoreIAPS != null) {
			onNoMoreIAPS ();
		}
	}

	public static void OnFadeinout(){
		if (onFadeinout != null) {
			onFadeinout ();
		}
	}




}
