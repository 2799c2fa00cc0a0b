/*
 * Data on a selector icon: an id, a GUID and whether it shows a brush or a photo.
 */
using UnityEngine;

public class SelectorItem : MonoBehaviour
{
	public int ID;
	public string GUID;
	public bool Farba;
	public bool Photo;
}
