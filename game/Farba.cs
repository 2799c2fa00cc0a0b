/*
 * Holds one paint's settings. A paint either recolours stripes, using a flag and a colour per
 * layer, or pastes texture stripes named by AlbedoName, BumpName and ReflectionName. It also
 * carries its stripe Height and the purchase flag index IAPID.
 */
using UnityEngine;

public class Farba : MonoBehaviour {

    public int ID;
    public Texture2D Icon;

    public string AlbedoName;
    public string BumpName;
    public string ReflectionName;

    public int Height;
    public bool KolorujDiffuse;
    public Color KolorDiffuse;


    public bool KolorujReflection;
    public Color KolorReflecion;


    public int IAPID;

    public float TilingX = 1.0f;


	// Use this for initialization
	void Start () 
    {	    
	}

    /// <summary>
    /// Each read loads "Brushes/" plus the name from Resources again, with no caching. An empty
    /// name yields null, which callers use to skip that layer; Reflection and Bump work the same
    /// way.
    /// </summary>
    public Texture2D Albedo
    {
        get 
        {
            if (AlbedoName != string.Empty)
            {
                return (Texture2D)Resources.Load("Brushes/" + AlbedoName);
            }
            else
            {
                return null;
            }
            
        }
    }

    public Texture2D Reflection
    {
        get
        {
            if (ReflectionName != string.Empty)
            {
                return (Texture2D)Resources.Load("Brushes/" + ReflectionName);
            }
            else
            {
                return null;
            }            
        }
    }
    
    public Texture2D Bump
    {
        get 
        {
            if (BumpName != string.Empty)
            {
                return (Texture2D)Resources.Load("Brushes/" + BumpName);
            }
            else
            {
                return null;
            }            
        }
    }

    [ContextMenu("asdas")]
    void Updatee()
    {
    }
    
}
