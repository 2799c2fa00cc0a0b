/*
 * Keeps the player's saved baubles. Each gets a new GUID, its state stored through
 * BallPreview.SetObject under that key and a 128x128 PNG snapshot from the main camera in the
 * persistent data folder; the list of GUIDs lives in PlayerPrefs joined by ';'. Loading applies a
 * stored BallSave to Control's colour and stripe masters, then selects the ball and refreshes the
 * render textures. The 'TempBall' key holds the state being painted.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class SaveGame : MonoBehaviour
{
	public static SaveGame instance;

	public List<string> SaveIDs;
	public string loaded_ball_guid;

	void Awake()
	{
		instance = this;

		SaveIDs = new List<string>();

		string ids = PlayerPrefs.GetString("SaveIDs",string.Empty);

		// An empty stored string gives an empty list; Split would otherwise yield one empty id.
		if(ids != string.Empty)
		{
			SaveIDs.AddRange(ids.Split(';'));
		}

		loaded_ball_guid = string.Empty;
	}

	public void SaveBall()
	{
		string guid = System.Guid.NewGuid().ToString();

		BallPreview.SetObject(guid,GetBallSave());

		RenderTexture _src = RenderTexture.GetTemporary(128,128,24);
		// The camera renders into the temporary texture, which must be active for ReadPixels; both
		// are reset afterwards so the camera renders to the screen again.
		Camera.main.targetTexture = _src;
		Camera.main.Render();

		RenderTexture.active = _src;

		Texture2D _tmp = new Texture2D(_src.width,_src.height);
		_tmp.ReadPixels(new Rect(0,0,_src.width,_src.height),0,0);

		RenderTexture.active = null;
		Camera.main.targetTexture = null;
		RenderTexture.ReleaseTemporary(_src);

		File.WriteAllBytes(PNGPath(guid),_tmp.EncodeToPNG());
		Destroy(_tmp);

		SaveIDs.Add(guid);
		StoreSaveIDs();

		loaded_ball_guid = guid;
	}

	public void LoadBall(string guid)
	{
		BallSave save = BallPreview.GetObject(guid,typeof(BallSave)) as BallSave;

		if(save != null)
		{
			ApplyBallSave(save);
			loaded_ball_guid = guid;
		}
	}

	public void DeleteBall()
	{
		PlayerPrefs.DeleteKey(loaded_ball_guid);

		if(File.Exists(PNGPath(loaded_ball_guid)))
		{
			File.Delete(PNGPath(loaded_ball_guid));
		}

		SaveIDs.Remove(loaded_ball_guid);
		StoreSaveIDs();

		loaded_ball_guid = string.Empty;
	}

	public void SaveTempBall()
	{
		BallPreview.SetObject("TempBall",GetBallSave());
	}

	public void LoadTempBall()
	{
		BallSave save = BallPreview.GetObject("TempBall",typeof(BallSave)) as BallSave;

		if(save != null)
		{
			ApplyBallSave(save);
		}else{
			// With no temp save, the painting starts from a cleared ball.
			Control.instance.ClearAll();
		}
	}

	public static Texture2D GetExternalPNG(string guid)
	{
		if(!File.Exists(PNGPath(guid)))
		{
			return null;
		}

		// The 2x2 size is replaced by the image's own size when LoadImage decodes the file.
		Texture2D t = new Texture2D(2,2);
		t.LoadImage(File.ReadAllBytes(PNGPath(guid)));

		return t;
	}

	BallSave GetBallSave()
	{
		Control c = Control.instance;

		BallSave save = new BallSave();
		save.DiffuseKolory = c.DiffuseKolory.GetData();
		save.ReflectiveKolory = c.ReflectionKolory.GetData();
		save.DiffuseWzorki = c.DiffusePaski.GetData();
		save.BumpWzorki = c.BumpPaski.GetData();
		save.ReflectionWzorki = c.ReflectionPaski.GetData();
		save.ornament_id = c.selected_ball;

		return save;
	}

	void ApplyBallSave(BallSave save)
	{
		Control c = Control.instance;

		c.DiffuseKolory.SetData(save.DiffuseKolory);
		c.ReflectionKolory.SetData(save.ReflectiveKolory);
		c.DiffusePaski.SetData(save.DiffuseWzorki);
		c.BumpPaski.SetData(save.BumpWzorki);
		c.ReflectionPaski.SetData(save.ReflectionWzorki);

		c.SelectBall(save.ornament_id);
		c.RefreshRenderTextures();
	}

	void StoreSaveIDs()
	{
		PlayerPrefs.SetString("SaveIDs",string.Join(";",SaveIDs.ToArray()));
	}

	static string PNGPath(string guid)
	{
		return Application.persistentDataPath + "/" + guid + ".png";
	}
}
