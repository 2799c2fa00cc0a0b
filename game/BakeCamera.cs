using UnityEngine;

public class BakeCamera : MonoBehaviour
{
    public Camera BakeCam;
    public bool Normal;

	// Use this for initialization
	void Awake ()	    
	{
    }

    // Update is called once per frame
    void Update ()
    {
	
	}

    public void OnApplicationPause(bool pause)
    {                
        // Invoke finds the method by its name string, so renaming ForceRender stops this re-render
        // without any compile error.
        this.Invoke("ForceRender", 0.2f);    
    }

    void ForceRender()
    {
        this.BakeCam.Render();        
    }

    public void Bake()
    {
        this.BakeCam.Render();                
    }

    /// <summary>
    /// Holds the last render, so call Bake first when stripe data has changed.
    /// </summary>
    public RenderTexture getBakedTexture()
    {
        return BakeCam.targetTexture;
    }

    public void KillMe()
    {
        Destroy(gameObject);
    }
}
