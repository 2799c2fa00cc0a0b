/*
 * Keeps one layer's 32 stripe rows, each a brush texture name with its tiling, offset and scale,
 * and shows them on the stripe objects' materials. SetPasek paints a brush over a run of rows,
 * UpdateHistory and Undo keep and restore up to ten earlier copies, and GetData and SetData move
 * rows to and from saves. Warstwa picks which of the brush's texture names the layer uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pasek
{
	public string Tekstura = string.Empty;
	public float TilingX;
	public float OffsetY;
	public float ScaleY;
}

public class PaskiMaster : MonoBehaviour
{
	public GameObject[] Paski;
	public int Warstwa;

	private Pasek[] Wzorki;

	List<Pasek[]> history = new List<Pasek[]>();

	void Awake()
	{
		Wzorki = PustePaski();
	}

	public void SetPasek(Farba farba, int pos_y)
	{
		string tekstura = farba.AlbedoName;

		if(Warstwa == 1)
		{
			tekstura = farba.BumpName;
		}

		if(Warstwa == 2)
		{
			tekstura = farba.ReflectionName;
		}

		int h = farba.Height;

		if(h == 0)
		{
			// A height of 0 still paints one row.
			h = 1;
		}

		for(int j=0;j!=h;j++)
		{
			int y = pos_y + j;

			// Rows outside 0..31 are skipped: a brush of height 8 at pos_y 28 fills only rows 28
			// to 31.
			if(y >= 0 && y < Wzorki.Length)
			{
				Wzorki[y].Tekstura = tekstura;
				Wzorki[y].TilingX = farba.TilingX;
				// Each row shows 1/h of the texture. For h 4 at pos_y 10, rows 10 to 13 get
				// offsets 0.75, 0.5, 0.25 and 0, so row 10 takes the top quarter.
				Wzorki[y].ScaleY = 1.0f / h;
				Wzorki[y].OffsetY = 1.0f - (float)(j + 1) / h;
			}
		}

		RefreshPaski();
	}

	void RefreshPaski()
	{
		for(int i=0;i!=Wzorki.Length;i++)
		{
			Pasek p = Wzorki[i];
			Renderer r = Paski[i].renderer;

			if(p.Tekstura == string.Empty)
			{
				r.enabled = false;
			}else{
				r.enabled = true;
				r.material.SetTexture("_MainTex",(Texture2D)Resources.Load("Brushes/" + p.Tekstura));
				r.material.SetTextureScale("_MainTex",new Vector2(p.TilingX,p.ScaleY));
				r.material.SetTextureOffset("_MainTex",new Vector2(0,p.OffsetY));
			}
		}
	}

	public void UpdateHistory()
	{
		// A copy of the rows as they are now, so later edits don't alter it; it serves as an undo
		// point only if taken before the change.
		history.Add(Kopia(Wzorki));

		if(history.Count > 10)
		{
			history.RemoveAt(0);
		}
	}

	public bool isUndo()
	{
		return history.Count > 0;
	}

	public void Undo()
	{
		if(history.Count > 0)
		{
			// The stored array is used as it is, since it leaves the history at once.
			Wzorki = history[history.Count-1];
			history.RemoveAt(history.Count-1);

			RefreshPaski();
		}
	}

	public void ClearHistory()
	{
		history.Clear();
	}

	public void Clear()
	{
		Wzorki = PustePaski();
		history.Clear();

		RefreshPaski();
	}

	public Pasek[] GetData()
	{
		// Returns the live array; SetData, by contrast, copies what it is given.
		return Wzorki;
	}

	public void SetData(Pasek[] data)
	{
		Wzorki = Kopia(data);
		RefreshPaski();
	}

	Pasek[] PustePaski()
	{
		Pasek[] paski = new Pasek[32];

		for(int i=0;i!=paski.Length;i++)
		{
			paski[i] = new Pasek();
		}

		return paski;
	}

	Pasek[] Kopia(Pasek[] data)
	{
		Pasek[] kopia = new Pasek[data.Length];

		for(int i=0;i!=data.Length;i++)
		{
			kopia[i] = new Pasek();
			kopia[i].Tekstura = data[i].Tekstura;
			kopia[i].TilingX = data[i].TilingX;
			kopia[i].OffsetY = data[i].OffsetY;
			kopia[i].ScaleY = data[i].ScaleY;
		}

		return kopia;
	}
}
