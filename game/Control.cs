/*
 * Drives the editable ball. Each frame it reads mouse button 0 and either rotates the camera pivot
 * or, in painting mode, paints where a ray hits BallCollider. Colour paints (KolorujDiffuse or
 * KolorujReflection) recolour one of 32 stripes while dragging. Other paints show a pulsing marker
 * during the drag and paste their texture stripes on release. Each edit first records history in
 * the PaskiMaster or KoloryMaster objects, and each data change is followed by a Bake on the
 * matching camera so its render texture is redrawn. SelectFarba sets the paint that all painting
 * code reads.
 */
using UnityEngine;

public class Control : MonoBehaviour {

    public static Control instance;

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

    //parametry poczatkowe
    public GameObject CameraPivot;

    public Texture2D TeksturaMarkera;

    //kula 
    public GameObject BallPivot;
    public GameObject Ball;
    public Collider BallCollider;

    private bool rotate_grab;
    private bool paint_grab;
    private Vector3 grab_point;
    private Vector3 rotation_angle;
    private Vector3 rotation_angle_target;
    private Vector3 rotation_angle_target2;
    

    private Farba wybrana_farba;

    private Color[] empty_marker;

    private bool painting_mode;

    RaycastHit hit = new RaycastHit();


    private Vector3 org_camera_pivot;
    private Vector3 camera_pivot_target;

    [HideInInspector]
    public int selected_ball;
    [HideInInspector]
    public bool save_temp;

    [HideInInspector]
    public float MinGrabPos;

    private bool automatic_rotation = true;

    public Dyndanie dyndanie;

	void Awake () 
    {
        instance = this;

        org_camera_pivot = CameraPivot.transform .position;
        camera_pivot_target = org_camera_pivot;

        // Starting at the screen height lets drags anywhere on screen rotate the ball. A lower
        // value stops drags at or above it from rotating.
        MinGrabPos = Screen.height;
	}
	 
   void Start()
   {
        // One pixel slot per marker texel, reused by ClearMarker to blank the whole texture in a
        // single SetPixels call.
        empty_marker = new Color[TeksturaMarkera.width * TeksturaMarkera.height];

        ClearMarker();        

        SaveGame.instance.LoadTempBall();
   }
	// Update is called once per frame
	void Update () 
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (painting_mode)
            {
                // Returning here ends the whole Update for this frame, so the rotation easing
                // below is skipped too.
                if (BallCollider == null) return;

                if (BallCollider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100))
                {
                    rotate_grab = false;
                    paint_grab = true;

                    // History is recorded once on press, before the drag changes any stripe.
                    if (wybrana_farba.KolorujDiffuse)
                    {
                        DiffuseKolory.UpdateHistory();
                        EventManager.OnUndoChanged();
                    }

                    if (wybrana_farba.KolorujReflection)
                    {
                        ReflectionKolory.UpdateHistory();
                        EventManager.OnUndoChanged();
                    }
                }
            }
            else
            {
                if (BallCollider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100))
                {
                    // Outside painting mode, a tap on the ball nudges it through Dyndanie, and any
                    // press also starts a rotation drag.
                    dyndanie.Tap();
                }

                rotate_grab = true;
                grab_point = Input.mousePosition;
            }
        }

        if (Input.GetMouseButton(0))
        {
            if (paint_grab && painting_mode)
            {
                if (BallCollider == null) return;

                if (BallCollider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100))
                {
                    // Stays true only for paints that colour nothing, which then get the marker
                    // preview instead of an immediate edit.
                    bool _paste = true;

                    if (wybrana_farba.KolorujDiffuse)
                    {
                        DiffuseKolory.SetKolorStripe(wybrana_farba.KolorDiffuse, HitToStripe(hit.textureCoord.y), true);
                        DiffuseBaker.Bake();
                        _paste = false;
                    }

                    if (wybrana_farba.KolorujReflection)
                    {
                        ReflectionKolory.SetKolorStripe(wybrana_farba.KolorReflecion, HitToStripe(hit.textureCoord.y), false);
                        ReflectionBaker.Bake();
                        _paste = false;
                    }

                    if (_paste)
                    {
                        ClearMarker();
                        // The marker is cleared first so only the stripes under the current hit
                        // are lit.
                        PasteMarker(HitToStripe(hit.textureCoord.y), wybrana_farba.Height);
                    }

                }
            }


            if (rotate_grab)
            {
                if (Input.mousePosition .y < MinGrabPos)
                {
                    // Each pixel of drag turns 0.2 degrees, so a 50-pixel horizontal drag changes
                    // yaw by 10. Vertical drags change pitch, which is then clamped to -20..5
                    // degrees.
                    rotation_angle_target.y -= (grab_point.x - Input.mousePosition.x) * 0.2f;
                    rotation_angle_target.x += (grab_point.y - Input.mousePosition.y) * 0.2f;

                    rotation_angle_target.x = Mathf.Clamp(rotation_angle_target.x, -20, 5);
                }

                // Updated even above MinGrabPos, so returning to the lower area does not jump by
                // the distance moved outside it.
                grab_point = Input.mousePosition;
            }
            
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (paint_grab && painting_mode)
            {
                if (!wybrana_farba.KolorujDiffuse && !wybrana_farba.KolorujReflection)
                {
                    // No new raycast is made on release, so this uses the hit from the last frame
                    // the ray struck the ball.
                    PasteTexture(HitToStripe(hit.textureCoord.y));
                    ClearMarker();
                }
            }

            rotate_grab = false;
            paint_grab = false;
        }

        if (automatic_rotation)
        {
            // 0.35 degrees per frame, so the spin speed follows the frame rate.
            rotation_angle_target.y += 0.35f;
        }

        rotation_angle_target2.x = - (1.0f + Input.acceleration .z);
        rotation_angle_target2.y = - Input.acceleration.y;
             

        // The pivot eases a tenth of the way to the target each frame, which smooths both drags
        // and the auto-spin.
        rotation_angle = Vector3.Lerp(rotation_angle, rotation_angle_target, 0.1f);

        CameraPivot.transform.rotation = Quaternion.AngleAxis(rotation_angle.y, Vector3.up) * Quaternion.AngleAxis(rotation_angle.x, Vector3.right);

	}

    public void FillColor()
    {
        // Unlike painting, FillColor records no undo history before changing colours.
        if (wybrana_farba.KolorujDiffuse)
        {
            DiffuseKolory.Fill(wybrana_farba.KolorDiffuse);
            DiffuseBaker.Bake();
        }

        if (wybrana_farba.KolorujReflection)
        {
            ReflectionKolory.Fill(wybrana_farba.KolorReflecion);
            ReflectionBaker.Bake();
        }
    }
    
    private int HitToStripe(float v)
    {
        // Texture v runs bottom to top, so it is flipped. v 1.0 gives stripe 0, and v 0.9 gives
        // floor(3.2) = 3. v 0.0 gives 32, which the range check in PasteMarker skips.
        return Mathf .FloorToInt((1.0f - v) * 32.0f);
    }

    public void UndoDiffuseKolory()
    {
        DiffuseKolory.Undo();
        DiffuseBaker.Bake();

        EventManager.OnUndoChanged();
    }

    public void UndoReflectionKolory()
    {
        ReflectionKolory.Undo();
        ReflectionBaker.Bake();

        EventManager.OnUndoChanged();
    }

    /// <summary>
    /// The pattern layers are undone together because PasteTexture records history on all three at
    /// once, even for layers the paint leaves unchanged.
    /// </summary>
    public void UndoWzorki()
    {
        DiffusePaski.Undo();
        BumpPaski.Undo();
        ReflectionPaski.Undo();

        DiffuseBaker.Bake();
        BumpBaker.Bake();
        ReflectionBaker.Bake();

        EventManager.OnUndoChanged();
    }

    public void ClearUndoHistory()
    {
        DiffusePaski.ClearHistory();
        BumpPaski.ClearHistory();
        ReflectionPaski.ClearHistory();

        DiffuseKolory.ClearHistory();
        ReflectionKolory.ClearHistory();
    }

    public bool isUndoWzorow()
    {
        // Only the diffuse history is checked, since the three pattern layers are recorded
        // together here.
        return DiffusePaski .isUndo() ;
    }

    public bool isUndoDiffuseKolorow()
    {
        return DiffuseKolory.isUndo() ;
    }

    public bool isUndoReflectionKolorow()
    {
        return ReflectionKolory.isUndo();
    }

    void PasteTexture(int pos_y)
    {
        DiffusePaski.UpdateHistory();
        BumpPaski.UpdateHistory();
        ReflectionPaski.UpdateHistory();

        EventManager.OnUndoChanged();

        // A layer changes only when the paint has a texture for it. Albedo, Bump and Reflection
        // each load from Resources on every read.
        if (wybrana_farba.Albedo != null)
        {
            DiffusePaski.SetPasek(wybrana_farba, pos_y);
            DiffuseBaker.Bake();
        }

        if (wybrana_farba.Bump != null)
        {
            BumpPaski.SetPasek(wybrana_farba, pos_y);
            BumpBaker.Bake();
        }
        

        if (wybrana_farba.Reflection != null)
        {            
            ReflectionPaski.SetPasek(wybrana_farba,pos_y);
            ReflectionBaker.Bake();
        }        
    }

    public void ClearMarker()
    {
        // Does nothing until Start has built the buffer.
        if (empty_marker == null) return;

        for (int i = 0; i != empty_marker.Length; i++)
        {
            empty_marker[i] = new Color(0, 0, 0, 0);
        }

        TeksturaMarkera.SetPixels(empty_marker);
        TeksturaMarkera.Apply(false);
    }

    void PasteMarker(int pos_y,int height)
    {
        if (height == 0)
        {
            height = 1;
        }

        Color _color;
        // Brightness pulses between 0.5 and 1.0 over time, and alpha uses the same value, so the
        // marker blinks while the button is held.
        float _brightness = 0.5f + Mathf.PingPong(Time.time, 0.5f);
        _color.r = _brightness;
        _color.g = _brightness;
        _color.b = _brightness;
        _color.a = _brightness;

        // Fills columns 0 to 7 for rows pos_y to pos_y + height - 1 and skips rows outside 0..31.
        // For example, pos_y 30 with height 4 paints only rows 30 and 31.
        for (int i = 0; i != height; i++)
        {
            if (pos_y >= 0 && pos_y < 32)
            {
                TeksturaMarkera.SetPixel(0, pos_y, _color);
                TeksturaMarkera.SetPixel(1, pos_y, _color);
                TeksturaMarkera.SetPixel(2, pos_y, _color);
                TeksturaMarkera.SetPixel(3, pos_y, _color);
                TeksturaMarkera.SetPixel(4, pos_y, _color);
                TeksturaMarkera.SetPixel(5, pos_y, _color);
                TeksturaMarkera.SetPixel(6, pos_y, _color);
                TeksturaMarkera.SetPixel(7, pos_y, _color);
            }

            pos_y++;
        }

        TeksturaMarkera.Apply(false);
    }

    public void SelectFarba(int farba_id)
    {
        wybrana_farba = Inventory.instance .GetFarba(farba_id);
    }

    public void SwitchBall(int delta)
    {        
        selected_ball += delta;

        // Stepping back from 0 wraps to the last ball the packs allow.
        if (selected_ball < 0)
        {
            selected_ball = Inventory.instance.IAPs[2] ? 8 : Inventory.instance.IAPs[1] ? 5 : 2;
        }

        // Balls 3 to 5 need pack 1, and balls 6 to 8 need pack 2. Stepping forward from 2 without
        // pack 1 gives 3, then 6, and then 0 if pack 2 is also missing.
        if (selected_ball == 3 && !Inventory.instance .IAPs [1])
        {            
            selected_ball = 6;
        }

        if (selected_ball == 6 && !Inventory .instance.IAPs[2])
        {            
            selected_ball = 0;
        }


        // Going past 8 wraps around: 8 + 1 = 9 becomes 0.
        selected_ball = selected_ball % 9;

        SelectBall(selected_ball);
    }

    public void SelectBall(int id)
    {                
        selected_ball = id;

        if (Ball != null)
        {
            Destroy(Ball);
            BallCollider   = null;
        }

        // Prefab names are 1-based, so id 0 loads "Balls/Ball 1".
        Ball = (GameObject)Instantiate(Resources.Load("Balls/Ball " + (selected_ball + 1), typeof(GameObject)));


        Ball.transform.parent = BallPivot.transform;
        Ball.transform.localPosition = Vector3.zero;
        Ball.transform.localRotation = Quaternion.identity;

        // The collider is taken from the new prefab's children, and every painting raycast uses
        // it.
        BallCollider = Ball.GetComponentInChildren<MeshCollider>();


    }

    public void EnableAutomaticRotation()
    {
        automatic_rotation = true;
    }

    public void DisableAutomaticRotation()
    {
        automatic_rotation = false;
    }

    public void EnablePainting()
    {
        painting_mode = true;
    }

    public void DisablePainting()
    {
        painting_mode = false;
    }

    public void LoadSave(string name)
    {
        SaveGame.instance.LoadBall(name);
    }

    void OnApplicationPause(bool aPause)
    {
        // Saves on pause, and only when save_temp is set.
        if (aPause == true)
        {
            if (save_temp == true)
            {
                SaveGame.instance.SaveTempBall();
            }
        }
    }

    public void RefreshRenderTextures()
    {
        DiffuseBaker.Bake();
        BumpBaker.Bake();
        ReflectionBaker.Bake();
    }

    public void Clear()
    {
        DiffusePaski .Clear();
        BumpPaski.Clear();
        ReflectionPaski.Clear();

        DiffuseKolory.Clear();
        ReflectionKolory.Clear();

        // Clearing the data alone leaves the old images on screen, so all three render textures
        // are baked again.
        RefreshRenderTextures();

    }

    public void ClearAll()
    {
        Clear();

        // Ball 0 and theme 0 are the reset state.
        SelectBall(0);
        ThemeMaster.instance.SetTheme(0);
    }
}
