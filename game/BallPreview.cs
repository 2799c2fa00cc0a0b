/*
 * Shows a saved ball read back from PlayerPrefs. Start loads the save named under the
 * "PreviewBall" key, and LoadBall deserializes it as BallSave XML. LoadBall then pushes the save's
 * colour and stripe data into the KoloryMaster and PaskiMaster objects, re-renders the three bake
 * cameras and places one ball prefab under each pivot. GetObject and SetObject are a static pair
 * that write any XmlSerializer-compatible object as a PlayerPrefs string and read it back, and a
 * missing or empty entry reads back as null.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Text;

public class BallPreview : MonoBehaviour {

    //kamera
    public BakeCamera DiffuseBaker;
    public BakeCamera BumpBaker;
    public BakeCamera ReflectionBaker;

    //paski
    public PaskiMaster DiffusePaski;
    public PaskiMaster BumpPaski;
    public PaskiMaster ReflectionPaski;

    //kolory
    public KoloryMaster DiffuseKolory;
    public KoloryMaster ReflectionKolory;

    public GameObject[] BallPivots;
    public GameObject[] Texts;

    public Camera GUICamera;
    public Cubemap EnviromentMap;

    void Start()
    {        
        LoadBall(PlayerPrefs.GetString("PreviewBall",string.Empty));
	}

    void Update()
    {
        if (Input.GetMouseButtonUp(1))
        {
        }
    }

    public void LoadBall(string name)
    {
        // A missing or empty save gives null here, and then nothing is set, baked or spawned.
        BallSave _ball_save = GetObject(name,typeof (BallSave)) as BallSave;

        if (_ball_save != null)
        {
            DiffuseKolory .SetData(_ball_save .DiffuseKolory );
            ReflectionKolory.SetData(_ball_save.ReflectiveKolory);

            DiffusePaski.SetData(_ball_save.DiffuseWzorki );
            BumpPaski.SetData(_ball_save.BumpWzorki );
            ReflectionPaski.SetData(_ball_save.ReflectionWzorki );

            RefreshRenderTextures();


            for (int i = 0; i != BallPivots.Length; i++)
            {
                // The prefab index is ornament_id + 1, so ornament 0 loads "Balls/Ball 1", the
                // same 1-based naming that Control.SelectBall uses.
                GameObject _ball = (GameObject)Instantiate(Resources.Load("Balls/Ball " + (_ball_save.ornament_id + 1), typeof(GameObject)));

                _ball.transform.parent = BallPivots[i].transform;
                _ball.transform.localPosition = Vector3.zero;
                // Each copy takes its pivot's local scale, so pivots with different scales show
                // the same ball at different sizes.
                _ball.transform.localScale = BallPivots[i].transform.localScale;

                _ball.renderer.material.SetTexture("_Cube" , EnviromentMap);
            }            
        }        
    }

    void RefreshRenderTextures()
    {
        DiffuseBaker.Bake();
        BumpBaker.Bake();
        ReflectionBaker.Bake();
    }


    public static object GetObject(string name, System.Type type )
    {        
        string to_de_serialize = PlayerPrefs.GetString(name, string.Empty);

        if (to_de_serialize == string.Empty)
        {
            return null;
        }
        
        XmlSerializer serializer = new XmlSerializer(type);

        using (StringReader reader = new StringReader(to_de_serialize))
        {            
            return serializer.Deserialize(reader);
        }
    }

    public  static void SetObject(string name, object value)
    {
        // A null value stores an empty string, which GetObject later reads back as null.
        string serialized = string.Empty;

        if (value != null)
        {

            XmlSerializer serializer = new XmlSerializer(value.GetType());

            using (MemoryStream memStream = new MemoryStream())
            {

                serializer.Serialize(memStream, value);

                serialized = System.Text.Encoding.ASCII.GetString(memStream.ToArray());

                // Any characters before the first '<' are cut so the stored string starts at the
                // XML. With no '<' (index -1), or with '<' already first (index 0), nothing is
                // removed.
                int xml_start = serialized.IndexOfAny(new char[] { '<' });

                if (xml_start > 0)
                {
                    serialized = serialized.Remove(0, xml_start);
                }

            }

        }
        
        PlayerPrefs.SetString(name, serialized);
        
    }

	
}
