/*
 * Keeps 32 colour stripes in Kolory and mirrors them into Target. Stripe i fills columns 0 to 7 of
 * rows 2i and 2i+1, so Target needs at least 8 by 64 writable pixels. Fill and Undo use a history
 * of up to 10 snapshots, while Clear empties it. Start allocates the array, so it must run before
 * any other method.
 */
using UnityEngine;
using System.Collections.Generic;

public class KoloryMaster : MonoBehaviour
{
	public Texture2D Target;
	public Color DefaultColor;
	private Color[] Kolory;

	public bool random;

	List<Color[]> history = new List<Color[]>();

	void Start ()
	{
		Kolory = new Color[32];
		
		if(this.random)
		{
			// Random default colour with one channel cut to 70%. Example: (0.9, 0.5, 0.8) with
			// case 1 becomes (0.9, 0.35, 0.8).
			this.DefaultColor = new Color(Random.value,Random.value,Random.value,1.0f);
			switch(Random.Range(0,3))
			{
			case 0:
				this.DefaultColor.r *= 0.7f;
				break;
			case 1:
				this.DefaultColor.g *= 0.7f;
				break;
			case 2:
				this.DefaultColor.b *= 0.7f;
				break;
			}
		}
		
	}
	
	/// <summary>
	/// Because history is emptied, a Clear cannot be undone.
	/// </summary>
	public void Clear()
	{
		for(int i=0;i!=Kolory.Length;i++)
		{
			Kolory[i] = DefaultColor;
		}
		
		history.Clear();
		
		RefreshKolory();
	}

	public void Fill(Color fill_color)
	{
		UpdateHistory();
		
		for(int i=0;i!=Kolory.Length;i++)
		{
			Kolory[i] = fill_color;
		}
		
		RefreshKolory();
	}
	
	public void ClearHistory()
	{
		history.Clear();
	}
	
	/// <summary>
	/// y is a stripe index from 0 to 31, and no history is recorded. With lerp, each call moves the
	/// colour 5% toward c: from 0 toward 1 it gives 0.05, then 0.0975.
	/// </summary>
	public void SetKolorStripe(Color c,int y,bool lerp)
	{
		Color target_color = Kolory[y];
		
		if(lerp)
		{
			target_color = Color.Lerp(target_color,c,0.05f);
		}else{
			target_color = c;
		}
		
		Kolory[y] = target_color;
		
		
		y *= 2;
		
		Target.SetPixel(0,y,target_color);
		Target.SetPixel(1,y,target_color);
		Target.SetPixel(2,y,target_color);
		Target.SetPixel(3,y,target_color);
		Target.SetPixel(4,y,target_color);
		Target.SetPixel(5,y,target_color);
		Target.SetPixel(6,y,target_color);
		Target.SetPixel(7,y,target_color);
		
		Target.SetPixel(0,y+1,target_color);
		Target.SetPixel(1,y+1,target_color);
		Target.SetPixel(2,y+1,target_color);
		Target.SetPixel(3,y+1,target_color);
		Target.SetPixel(4,y+1,target_color);
		Target.SetPixel(5,y+1,target_color);
		Target.SetPixel(6,y+1,target_color);
		Target.SetPixel(7,y+1,target_color);

		Target.Apply(false);
	}
	
	public void RefreshKolory()
	{
		int y = 0;
		
		for(int i=0;i!=Kolory.Length;i++)
		{
			Color c = Kolory[i];
			
			
			y = i*2;
			
			Target.SetPixel(0,y,c);
			Target.SetPixel(1,y,c);
			Target.SetPixel(2,y,c);
			Target.SetPixel(3,y,c);
			Target.SetPixel(4,y,c);
			Target.SetPixel(5,y,c);
			Target.SetPixel(6,y,c);
			Target.SetPixel(7,y,c);
			
			Target.SetPixel(0,y+1,c);
			Target.SetPixel(1,y+1,c);
			Target.SetPixel(2,y+1,c);
			Target.SetPixel(3,y+1,c);
			Target.SetPixel(4,y+1,c);
			Target.SetPixel(5,y+1,c);
			Target.SetPixel(6,y+1,c);
			Target.SetPixel(7,y+1,c);

		}
		
		Target.Apply(false);
	}
	
	public void UpdateHistory()
	{
		Color[] new_element = new Color[Kolory.Length];
		
		for(int i=0;i!=Kolory.Length;i++)
		{
			new_element[i] = new Color(Kolory[i].r,Kolory[i].g,Kolory[i].b,Kolory[i].a);
		}
		
		history.Add(new_element);
		
		// Only the 10 newest snapshots are kept; the oldest is dropped.
		if(history.Count > 10)
		{
			history.RemoveAt(0);
		}
		
	}
	
	public bool isUndo()
	{
		if(history.Count > 0)
		{
			return true;
		}
		
		return false;
	}
	
	public void Undo()
	{
		if(history.Count > 0)
		{
			// The snapshot array itself becomes Kolory.
			Kolory = history[history.Count-1];
			history.RemoveAt(history.Count-1);
			
			RefreshKolory();
		}
	}
	
	/// <summary>
	/// Returns the live array, so later edits show through it. SetData clones its input instead.
	/// </summary>
	public Color[] GetData()
	{
		return Kolory;
	}
	
	public void SetData(Color[] data)
	{
		this.Kolory = (Color[])data.Clone();
		RefreshKolory();
	}

}
