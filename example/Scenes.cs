// The engine's part of the game: the scenes "Loader", "main" and "Card0".."Card6" built from the
// game's scripts, wired as the scenes hold them, and the resources, as blank placeholders.
using UnityEngine;

/// <summary>
/// Register must run before any scene is built: it fills bakeTargets and environment first, and
/// only then hands RegisterResources and the scene builders to Host, because those builders read
/// the two fields and would find them null otherwise. Each builder makes fresh objects, so these
/// two placeholders are what the scenes share.
/// </summary>
public static class Scenes
{
    // Placeholders shared by the scenes, as assets are: the bake targets the ball's material shows.
    static RenderTexture[] bakeTargets;
    static Cubemap environment;

    public static void Register()
    {
        // Index 0, 1 and 2 are the diffuse, bump and reflection layers: BuildRigs gives layer n's
        // bake camera bakeTargets[n], and each ball material takes the same three as _MainTex,
        // _BumpMap and _ReflectionMap.
        bakeTargets = new[] { new RenderTexture(256, 256, 0), new RenderTexture(256, 256, 0), new RenderTexture(256, 256, 0) };
        environment = new Cubemap { name = "Environment" };
        Host.Build(RegisterResources);
        Host.RegisterScene("Loader", BuildLoader);
        Host.RegisterScene("main", BuildMain);
        for (int i = 0; i != 7; i++)
        {
            // A copy per pass: the lambda captures card, not i, because the loop's i is one
            // variable that ends at 7, so capturing it would make every scene call BuildCard(7).
            int card = i;
            Host.RegisterScene("Card" + card, () => BuildCard(card));
        }
    }

    // Brush textures: patterns 1-8 (pattern 4 with bump and reflection layers); ball prefabs 1-9.
    static void RegisterResources()
    {
        // Wzor4 is the only pattern with _bump and _refl textures, matching Brush, which fills
        // BumpName and ReflectionName only for Wzor4.
        foreach (string name in new[] { "Wzor1", "Wzor2", "Wzor3", "Wzor4", "Wzor4_bump", "Wzor4_refl", "Wzor5", "Wzor6", "Wzor7", "Wzor8" })
            Host.RegisterResource("Brushes/" + name, new Texture2D(64, 64) { name = name });
        for (int i = 1; i <= 9; i++)
        {
            GameObject ball = Box("Ball " + i, null, Vector3.zero, new Vector3(2.4f, 2.4f, 2.4f));
            ball.AddComponent<MeshCollider>();
            // The three textures are the shared bake targets, so every ball prefab shows what the
            // bake cameras hold; Material's copy constructor copies only its dictionary, so a
            // copied material keeps the same texture objects.
            ball.renderer.material.SetTexture("_MainTex", bakeTargets[0]);
            ball.renderer.material.SetTexture("_BumpMap", bakeTargets[1]);
            ball.renderer.material.SetTexture("_ReflectionMap", bakeTargets[2]);
            Host.RegisterResource("Balls/Ball " + i, Host.MakePrefab(ball));
        }
    }

    static GameObject Obj(string name, GameObject parent, Vector3 local)
    {
        GameObject g = new GameObject(name);
        // The parent is set before localPosition, so local is taken relative to the parent; a null
        // parent leaves the object at the scene's top level.
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = local;
        return g;
    }

    // An object with a renderer of its own material, scaled to the given size.
    static GameObject Box(string name, GameObject parent, Vector3 local, Vector3 size, int materials = 1)
    {
        GameObject g = Obj(name, parent, local);
        g.transform.localScale = size;
        Renderer r = g.AddComponent<Renderer>();
        // The array replaces the single default material a Renderer starts with, and every slot
        // gets a new Material, so no two boxes share one and recolouring the fader or an icon
        // touches only that object.
        r.materials = new Material[materials];
        for (int i = 0; i != materials; i++) r.materials[i] = new Material { name = name };
        return g;
    }

    static Camera MakeCamera(string name, GameObject parent, Vector3 local, bool orthographic)
    {
        Camera c = Obj(name, parent, local).AddComponent<Camera>();
        // Both sizes are set and the orthographic flag picks which one counts. With
        // orthographicSize 12 an orthographic view is 24 units tall and, at the default 1024x768,
        // 32 units wide: a screen point at x 1024 lies (1024 - 512) / 384 x 12 = 16 units right of
        // centre.
        c.orthographic = orthographic;
        c.orthographicSize = 12;
        c.fieldOfView = 30;
        return c;
    }

    static void BuildLoader()
    {
        Obj("Loader", null, Vector3.zero).AddComponent<Loader>();
        GameObject music = Obj("Music", null, Vector3.zero);
        // The AudioSource goes on before MusicMaster, whose Play looks it up with GetComponent on
        // the same object.
        music.AddComponent<AudioSource>();
        MusicMaster m = music.AddComponent<MusicMaster>();
        m.MainClip = new AudioClip { name = "main" };
        m.CardClip = new AudioClip { name = "card" };
        Obj("AdMob", null, Vector3.zero).AddComponent<AdMobAndroidAdapter>().adMobPubliserId = "publisher-id";
    }

    // The three layers' bake rigs: 32 stripes each, seen by a camera that renders into the layer's
    // target; diffuse and reflection also have their colour stripes.
    class Rigs
    {
        public BakeCamera[] bakers = new BakeCamera[3];
        public PaskiMaster[] paski = new PaskiMaster[3];
        public KoloryMaster diffuse, reflection;

        // Control and BallPreview hold the rigs under the same field names.
        public void WireInto(MonoBehaviour script)
        {
            // values and names are paired by position, and every name must be a public instance
            // field on the script's type: GetField returns null for a missing one and the SetValue
            // call then throws.
            object[] values = { bakers[0], bakers[1], bakers[2], paski[0], paski[1], paski[2], diffuse, reflection };
            string[] names = { "DiffuseBaker", "BumpBaker", "ReflectionBaker", "DiffusePaski", "BumpPaski", "ReflectionPaski", "DiffuseKolory", "ReflectionKolory" };
            for (int i = 0; i != names.Length; i++) script.GetType().GetField(names[i]).SetValue(script, values[i]);
        }
    }

    static Rigs BuildRigs()
    {
        Rigs rigs = new Rigs();
        string[] names = { "Diffuse", "Bump", "Reflection" };
        for (int layer = 0; layer != 3; layer++)
        {
            // Rigs stand at x 1000, 1100 and 1200, 100 units apart and far from the ball pivot at
            // the origin, more than the 32-unit width an orthographic camera here spans.
            GameObject rig = Obj(names[layer] + " Bake", null, new Vector3(1000 + 100 * layer, 0, 0));
            Camera cam = MakeCamera(names[layer] + " Bake Camera", rig, new Vector3(0, 0, -10), true);
            cam.targetTexture = bakeTargets[layer];
            rigs.bakers[layer] = rig.AddComponent<BakeCamera>();
            rigs.bakers[layer].BakeCam = cam;
            rigs.bakers[layer].Normal = layer == 1;
            GameObject[] stripes = new GameObject[32];
            // Exactly 32, because PaskiMaster keeps 32 rows and RefreshPaski reads Paski[i] for
            // each row index.
            for (int i = 0; i != 32; i++) stripes[i] = Box("Pasek " + i, rig, Vector3.zero, Vector3.one);
            rig.AddComponent<PositionStripes>().Stripes = stripes;
            rig.SendMessage("UpdateStripes");
            rigs.paski[layer] = rig.AddComponent<PaskiMaster>();
            rigs.paski[layer].Paski = stripes;
            // Warstwa is the layer index, which PaskiMaster uses to pick the brush's albedo (0),
            // bump (1) or reflection (2) texture name.
            rigs.paski[layer].Warstwa = layer;
            // The bump layer has no colour stripes, so rigs.diffuse and rigs.reflection are set
            // only for layers 0 and 2.
            if (layer == 1) continue;
            KoloryMaster kolory = Box(names[layer] + " Kolory", rig, new Vector3(0, 0, 6), new Vector3(10, 10, 1)).AddComponent<KoloryMaster>();
            kolory.Target = new Texture2D(8, 64) { name = names[layer] + " Kolory" };
            kolory.DefaultColor = layer == 0 ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);
            if (layer == 0) rigs.diffuse = kolory; else rigs.reflection = kolory;
        }
        return rigs;
    }

    static GameObject Fader(Camera gui)
    {
        // A child of the GUI camera at local z 1, sized 40x30 so it covers the camera's 32x24
        // view; its material starts opaque black.
        GameObject fader = Box("Fader", gui.gameObject, new Vector3(0, 0, 1), new Vector3(40, 30, 1));
        fader.renderer.material.color = new Color(0, 0, 0, 1);
        fader.AddComponent<GlobalFader>();
        return fader;
    }

    static Farba Brush(GameObject inventory, int id, int iap, string albedo, int height, Color diffuse, Color reflection, bool kolorujDiffuse, bool kolorujReflection)
    {
        Farba f = Obj("Farba " + id, inventory, Vector3.zero).AddComponent<Farba>();
        f.ID = id;
        f.IAPID = iap;
        f.Icon = new Texture2D(16, 16) { name = "Icon " + id };
        f.AlbedoName = albedo;
        // For every brush but Wzor4 these names are empty, so PaskiMaster hides the stripes such a
        // brush paints on the bump and reflection layers; colour brushes, with an empty
        // AlbedoName, hide the stripes they paint on all three layers.
        f.BumpName = albedo == "Wzor4" ? "Wzor4_bump" : "";
        f.ReflectionName = albedo == "Wzor4" ? "Wzor4_refl" : "";
        f.Height = height;
        f.TilingX = 2;
        f.KolorDiffuse = diffuse;
        f.KolorujDiffuse = kolorujDiffuse;
        f.KolorReflecion = reflection;
        f.KolorujReflection = kolorujReflection;
        return f;
    }

    static void BuildMain()
    {
        Obj("EventManager", null, Vector3.zero).AddComponent<EventManager>();
        Obj("GameMaster", null, Vector3.zero).AddComponent<GameMaster>();

        // Brushes: ids 1-8 patterns, 11-18 colours, 21-28 reflective; in each, the third is in
        // pack 1, the fourth in pack 2, the others free.
        GameObject inv = Obj("Inventory", null, Vector3.zero);
        Color none = new Color(0, 0, 0, 0);
        Farba[] wzorki = new Farba[8], kolory = new Farba[8], reflective = new Farba[8];
        int[] packs = { 0, 0, 1, 2, 0, 0, 0, 0 };
        Color[] colours = { new Color(1, 0, 0, 1), new Color(0, 0.6f, 0, 1), new Color(0, 0, 1, 1), new Color(1, 0.8f, 0, 1),
            new Color(1, 1, 1, 1), new Color(0.5f, 0, 0.5f, 1), new Color(1, 0.5f, 0, 1), new Color(0, 0, 0, 1) };
        for (int i = 0; i != 8; i++)
        {
            // Pattern heights run 2, 4, 6, 8 and repeat, so Wzor4 and Wzor8 cover 8 stripe rows,
            // each showing 1/8 of the texture.
            wzorki[i] = Brush(inv, 1 + i, packs[i], "Wzor" + (i + 1), 2 + 2 * (i % 4), none, none, false, false);
            kolory[i] = Brush(inv, 11 + i, packs[i], "", 1, colours[i], none, true, false);
            reflective[i] = Brush(inv, 21 + i, packs[i], "", 1, none, colours[i], false, true);
        }
        Inventory inventory = inv.AddComponent<Inventory>();
        inventory.InventoryWzorki = wzorki;
        inventory.InventoryFarbyKolor = kolory;
        inventory.InventoryFarbyReflective = reflective;

        Obj("SaveGame", null, Vector3.zero).AddComponent<SaveGame>();
        GameObject[] themes = new GameObject[3];
        // Three theme backdrops at z 20; ThemeMaster shows one at a time and the theme button
        // steps through them.
        for (int i = 0; i != 3; i++) themes[i] = Box("Theme " + i, null, new Vector3(0, 0, 20), new Vector3(60, 40, 1));
        Obj("Themes", null, Vector3.zero).AddComponent<ThemeMaster>().Themes = themes;

        Rigs rigs = BuildRigs();

        GameObject cameraPivot = Obj("CameraPivot", null, Vector3.zero);
        Camera main = MakeCamera("Main Camera", cameraPivot, new Vector3(0, 0, -10), false);
        // Camera.main finds the camera by this tag, and SaveGame.SaveBall renders through
        // Camera.main, so in this scene it must be this camera and no bake or GUI camera may carry
        // the tag.
        main.gameObject.tag = "MainCamera";
        CameraControl cc = main.gameObject.AddComponent<CameraControl>();
        cc.MainMenuDelta = new Vector3(0, 0, -2);
        cc.PaintingDelta = new Vector3(0, 0, 2);

        GameObject ballPivot = Obj("BallPivot", null, Vector3.zero);
        ballPivot.AddComponent<Rigidbody>();
        Dyndanie dyndanie = ballPivot.AddComponent<Dyndanie>();

        Control control = Obj("Control", null, Vector3.zero).AddComponent<Control>();
        rigs.WireInto(control);
        control.CameraPivot = cameraPivot;
        control.TeksturaMarkera = new Texture2D(8, 32) { name = "Marker" };
        control.BallPivot = ballPivot;
        control.dyndanie = dyndanie;

        BuildGUI();
    }

    // Pages sit side by side, 100 units apart; the GUI camera moves to the open one.
    static void BuildGUI()
    {
        GameObject root = Obj("GUI", null, Vector3.zero);
        // The GUI camera starts over Page 0 at (0, 500, 0), far above the ball scene; the pages
        // follow at x 0, 100, and so on up to 500.
        Camera gui = MakeCamera("GUI Camera", root, new Vector3(0, 500, 0), true);
        Fader(gui);
        GameObject[] pages = new GameObject[6];
        for (int i = 0; i != 6; i++)
        {
            pages[i] = Obj("Page " + i, root, new Vector3(100 * i, 500, 0));
            pages[i].AddComponent<IconGlueMaster>().GUICamera = gui;
        }
        GameGUI g = root.AddComponent<GameGUI>();
        g.GUICamera = gui;
        g.MenuEmptyPage = pages[0];
        g.MenuMainPage = pages[1];
        g.MenuMalowaniePage = pages[2];
        g.MenuKolekcjaPage = pages[3];
        g.MenuFarbyPickerPage = pages[4];
        g.MenuIAPPage = pages[5];

        pages[1].AddComponent<MainPage>();
        // Column over 8 gives the screen fraction, so columns 2, 4 and 6 sit a quarter, half and
        // three quarters across, on the bottom edge (y 1).
        Button(pages[1], eButtonID.Collection, 2, 1);
        Button(pages[1], eButtonID.PaintingMode, 4, 1);
        Button(pages[1], eButtonID.IAPMenu, 6, 1);

        pages[2].AddComponent<MalowaniePage>();
        eButtonID[] row = { eButtonID.MainMenu, eButtonID.Farby1, eButtonID.Farby2, eButtonID.Farby3, eButtonID.PaintingMode,
            eButtonID.WybierzMnie, eButtonID.ThemeButton, eButtonID.Clear, eButtonID.BallReady };
        // Nine buttons fill columns 0 to 8, from the left edge (0) to the right edge (1).
        for (int i = 0; i != row.Length; i++) Button(pages[2], row[i], i, 1);
        // A drawer on the left edge that slides out and back on a tap.
        GameObject drawer = Glued(pages[2], "Drawer", 0, 0.5f);
        drawer.AddComponent<BoxCollider>();
        YesNoToggle toggle = drawer.AddComponent<YesNoToggle>();
        toggle.ParentIcon = drawer.GetComponent<IconGlue>();
        toggle.GlueMaster = pages[2].GetComponent<IconGlueMaster>();
        toggle.Target = new Vector2(1, 0);

        KolekcjaPage kolekcja = pages[3].AddComponent<KolekcjaPage>();
        kolekcja.Selector = Selector(pages[3], true);
        Button(pages[3], eButtonID.MainMenu, 0, 1);
        Button(pages[3], eButtonID.DeleteBall, 4, 1);
        Button(pages[3], eButtonID.MakePhoto, 8, 1);

        FarbyPage farby = pages[4].AddComponent<FarbyPage>();
        farby.Selector = Selector(pages[4], false);
        Button(pages[4], eButtonID.PaintingMode, 0, 1);
        farby.UndoButton = Button(pages[4], eButtonID.UndoButton, 7, 1);
        farby.FillButton = Button(pages[4], eButtonID.FillButton, 8, 1);

        IAPPage iap = pages[5].AddComponent<IAPPage>();
        // The three purchase buttons sit halfway down the screen, a quarter, half and three
        // quarters across; Restore sits below them at the bottom centre.
        iap.IAPButton1 = Button(pages[5], eButtonID.IAP1, 2, 0.5f);
        iap.IAPButton2 = Button(pages[5], eButtonID.IAP2, 4, 0.5f);
        iap.IAPButton3 = Button(pages[5], eButtonID.IAP3, 6, 0.5f);
        iap.RestoreTransactions = Button(pages[5], eButtonID.RestoreTransactions, 4, 1);
        Button(pages[5], eButtonID.MainMenu, 0, 1);
    }

    // A 2x2 icon that IconGlue places by screen fractions: column 0..8 across, y 0 top to 1 bottom.
    static GameObject Glued(GameObject page, string name, int column, float y)
    {
        GameObject g = Box(name, page, new Vector3(0, 0, 5), new Vector3(2, 2, 1));
        g.AddComponent<IconGlue>().ParentDelta = new Vector2(column / 8f, y);
        return g;
    }

    static GameObject Button(GameObject page, eButtonID id, int column, float y)
    {
        GameObject g = Glued(page, id.ToString(), column, y);
        // The BoxCollider is what a tap's ray hits; the Button's ID carries the eButtonID that
        // page scripts such as MainPage compare in OnButton.
        g.AddComponent<BoxCollider>();
        g.AddComponent<Button>().ID = id;
        return g;
    }

    // A row of icons along the top of the page, 2.5 units apart from x -13; a drag slides it while
    // it is longer than from there to the middle. Its items are photos of saved baubles or brushes.
    static ItemsSelector Selector(GameObject page, bool photos)
    {
        ItemsSelector s = Obj("Selector", page, Vector3.zero).AddComponent<ItemsSelector>();
        // Markers sit 10.5 units above the page's centre, 1.5 below the top of the 24-unit-tall
        // view; the touch area spans the whole 32-unit width at the default screen size.
        s.LeftMarker = Obj("LeftMarker", page, new Vector3(-13, 10.5f, 5));
        s.RightMarker = Obj("RightMarker", page, new Vector3(0, 10.5f, 5));
        GameObject area = Box("TouchArea", page, new Vector3(0, 10.5f, 5), new Vector3(32, 2.5f, 1));
        s.TouchArea = area.AddComponent<BoxCollider>();
        s.DeltaX = 2.5f;
        s.IconPrefab = Icon(photos ? "Photo" : "Brush", photos);
        // Passing null leaves both Photo and Farba false on the purchase icon, since photo == true
        // and photo == false are each false for null.
        s.IAPIconPrefab = Icon("Purchase", null);
        return s;
    }

    // Icon prefabs: materials[1] is the highlight of the selected one.
    static GameObject Icon(string name, bool? photo)
    {
        GameObject g = Box(name, null, Vector3.zero, new Vector3(2, 2, 1), 2);
        g.AddComponent<BoxCollider>();
        SelectorItem item = g.AddComponent<SelectorItem>();
        item.Photo = photo == true;
        item.Farba = photo == false;
        return Host.MakePrefab(g);
    }

    // Card N: the saved bauble on 1 to 3 pivots, three lines of text and the four card buttons.
    static void BuildCard(int card)
    {
        Box("Card " + card, null, new Vector3(0, 0, 10), new Vector3(40, 30, 1));
        Camera main = MakeCamera("Main Camera", null, new Vector3(0, 0, -10), false);
        main.gameObject.tag = "MainCamera";
        Camera gui = MakeCamera("GUI Camera", null, new Vector3(0, 500, 0), true);
        Fader(gui);
        Rigs rigs = BuildRigs();

        BallPreview preview = Obj("BallPreview", null, Vector3.zero).AddComponent<BallPreview>();
        rigs.WireInto(preview);
        preview.GUICamera = gui;
        preview.EnviromentMap = environment;
        // One to three pivots by card number: Card0 gets 1, Card1 2, Card2 3, Card3 1, and so on
        // to Card6 with 1; the pivots stand at x -3, 0 and 3.
        preview.BallPivots = new GameObject[1 + card % 3];
        for (int i = 0; i != preview.BallPivots.Length; i++)
            preview.BallPivots[i] = Obj("BallPivot " + i, null, new Vector3(-3 + 3 * i, 0, 0));

        preview.Texts = new GameObject[3];
        for (int i = 0; i != 3; i++)
        {
            // Text lines at y 507, 505.5 and 504, above the GUI camera at y 500 and within its
            // 12-unit half height.
            preview.Texts[i] = Box("text " + (i + 1), null, new Vector3(0, 507 - 1.5f * i, 5), Vector3.one);
            preview.Texts[i].AddComponent<TextMesh>();
        }

        string[] buttons = { "Exit", "Text", "Change", "Send" };
        for (int i = 0; i != 4; i++)
        {
            // Buttons at x -13, -4.5, 4 and 12.5, 10 units below the GUI camera's centre; each
            // gets exactly one of the four flags.
            GameObject b = Box(buttons[i], null, new Vector3(-13 + 8.5f * i, 490, 5), new Vector3(3, 2, 1));
            b.AddComponent<BoxCollider>();
            CardButton cb = b.AddComponent<CardButton>();
            cb.Exit = i == 0;
            cb.Text = i == 1;
            cb.Change = i == 2;
            cb.Send = i == 3;
        }
    }
}
