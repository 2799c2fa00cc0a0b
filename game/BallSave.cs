/*
 * Plain data of one saved bauble: two colour sets, three stripe layers and the chosen ball.
 */
using UnityEngine;

public class BallSave
{
	public Color[] DiffuseKolory;
	public Color[] ReflectiveKolory;
	public Pasek[] DiffuseWzorki;
	public Pasek[] BumpWzorki;
	public Pasek[] ReflectionWzorki;
	public int ornament_id;
}
