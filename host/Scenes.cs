// The scenes and prefabs the scripts expect, as plain placeholders with blank art: the plainest
// stand-in for Unity's scene and prefab files. Fields the table leaves unlinked are wired by Wire.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// Register fills Engine.Scenes with one builder per scene name and hands Prefab to Engine.Prefabs;
/// each builder creates its objects and ends with Wire, which fills only fields still null, so
/// anything a builder links by hand first is kept.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The game's own assembly: Wire links fields only on types from it, and Prefab searches it for
    /// the script named after a prefab.
    /// </summary>
    private static readonly Assembly Game = typeof(AppManager).Assembly;

    public static void Register(AppManager.MARKET market)
    {
        // The project's gravity: a jump (13.6 up) rises 3.1 and lasts 0.9 s, so a double jump peaks
        // under 6.8, inside the view (3.1 +- 4.7), and a bugster's hop ends within its 1 s cycle.
        Physics2D.gravity = new Vector2(0, -30);
        // The lambda captures market, so the build chosen at start reaches AppManager each time
        // Init is built.
        Engine.Scenes["Init"] = () => Init(market);
        Engine.Scenes["Splash"] = () => Wire(Obj("SplashScene", typeof(SplashScene)));
        Engine.Scenes["Title"] = () =>
        {
            MainCamera();
            Wire(Obj("TitleManager", typeof(TitleManager)));
            Background(true);
        };
        Engine.Scenes["Game"] = GameScene;
        Engine.Scenes["Collection"] = () => { MainCamera(); Wire(Obj("RiderSettingManager", typeof(RiderSettingManager))); };
        Engine.Scenes["Setting"] = () => { MainCamera(); Wire(Obj("SettingSceneManager", typeof(SettingSceneManager))); };
        Engine.Scenes["Gatya"] = () =>
        {
            MainCamera();
            GameObject go = Obj("GatyaManager", typeof(GatyaManager));
            GatyaManager gatya = go.GetComponent<GatyaManager>();
            // Linked by hand before Wire so the child carries a Button and an Image; left to Wire,
            // a GameObject field gets a child with only a blank sprite.
            gatya.pointGatyaBtn = Child(go, "pointGatyaBtn", typeof(Button), typeof(Image));
            Wire(go);
        };
        Engine.Prefabs = Prefab;
    }

    /// <summary>
    /// Puts AppManager and the managers it works with on one root object, linking by hand the
    /// fields where Wire's rules would give the wrong shape, then wires the rest.
    /// </summary>
    private static void Init(AppManager.MARKET market)
    {
        GameObject root = Obj("AppManager", typeof(AppManager));
        AppManager app = root.GetComponent<AppManager>();
        app.market = market;
        // Set by hand so the ad component sits on the root itself; Wire would put a component
        // field on a new child named after the field.
        app.adfuri = root.AddComponent<AdfurikunMovieRewardUtility>();

        PointManager point = root.AddComponent<PointManager>();
        point.pointUI = Child(root, "pointUI", typeof(RectTransform));
        point.pointUI.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        point.pointTx = Child(point.pointUI, "pointTx", typeof(Text)).GetComponent<Text>();
        point.unitTx = Child(point.pointUI, "unitTx", typeof(Text)).GetComponent<Text>();
        point.sleepPointTx = Child(point.pointUI, "sleepPointTx", typeof(Text)).GetComponent<Text>();
        point.creditTx = Child(point.pointUI, "creditTx", typeof(Text)).GetComponent<Text>();
        point.inGameTx = Engine.BuildAsset(() => Obj("inGameTx", typeof(Text), typeof(PointTextInGame)));
        point.inGameTx.tag = "ScrollPointInGame";

        SoundManager sound = root.AddComponent<SoundManager>();
        // One blank clip per SeDataIndex value, named after it; Enum.GetValues orders values by
        // number, so clip k belongs to the k-th smallest value. The private _seClips is set by
        // reflection before Wire, which then passes it over as no longer null.
        var clips = Enum.GetValues(typeof(SeDataIndex)).Cast<SeDataIndex>().Select(se => new AudioClip { name = se.ToString() }).ToArray();
        typeof(SoundManager).GetField("_seClips", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sound, clips);

        root.AddComponent<AppPurchaseManager>();
        Child(root, "GAv4", typeof(GoogleAnalyticsV4));
        Wire(root);
        MainCamera();
    }

    /// <summary>
    /// Builds the play scene: the GameManager object with its UI, the rider with its weapon areas,
    /// and a camera that follows the rider and carries the course manager, background and clouds.
    /// </summary>
    private static void GameScene()
    {
        GameObject manager = Obj("GameManager", typeof(GameManager), typeof(GameUIManager));
        GameUIManager ui = manager.GetComponent<GameUIManager>();
        // playingUI and pauseUI are linked by hand so each child carries its UI script; Wire would
        // give a GameObject field only a blank-sprite child.
        ui.playingUI = Child(manager, "playingUI", typeof(GameUI_Playing));
        GameObject gauge = ui.playingUI;
        // Eleven gauge children, gaze0 to gaze10, set by hand because Wire gives an unlinked array
        // only an empty one.
        gauge.GetComponent<GameUI_Playing>().gaze = Enumerable.Range(0, 11).Select(i => Child(gauge, "gaze" + i, typeof(SpriteRenderer))).ToArray();
        ui.pauseUI = Child(manager, "pauseUI", typeof(GameUI_Pause));
        Wire(manager);

        GameObject riderObj = Obj("Rider", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Rider));
        riderObj.tag = "Rider";
        riderObj.layer = LayerMask.NameToLayer("Rider");
        riderObj.transform.localPosition = new Vector3(0, 0.6f);
        // With a 1 x 1 box, this offset puts the collider's bottom at 0.6 - 0.5 - 0.5 = -0.4, the
        // height of the top Ground gives a course laid at y 0.
        riderObj.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.5f);
        Rider rider = riderObj.GetComponent<Rider>();
        // A layer mask has one bit per layer, so layer index n becomes 1 << n; a Ground layer at
        // index 8 would give 256.
        rider.groundLayer = 1 << LayerMask.NameToLayer("Ground");
        rider.hammerBlow = Weapon(riderObj, "hammerBlow");
        rider.swordBlow = Weapon(riderObj, "swordBlow");
        rider.swordJump2 = Weapon(riderObj, "swordJump2");
        rider.kick = Weapon(riderObj, "kick");
        Wire(riderObj);

        GameObject cam = MainCamera();
        cam.AddComponent<RiderFollower>().target = riderObj.transform;
        cam.AddComponent<CourseManager>();
        // SetParent with false keeps the local position, so the background sits at the camera's
        // origin and moves with it.
        Background(false).transform.SetParent(cam.transform, false);
        GameObject cloud = Child(cam, "Cloud", typeof(SpriteRenderer), typeof(CloudManager));
        cloud.GetComponent<SpriteRenderer>().sprite = new Sprite();
        cloud.GetComponent<CloudManager>().speed = -0.01f;
        cloud.transform.localPosition = new Vector3(0, 3);
    }

    /// <summary>
    /// Each weapon is a trigger box child with a WeaponArea: as a trigger it reports overlaps
    /// without pushing other bodies.
    /// </summary>
    private static GameObject Weapon(GameObject rider, string name)
    {
        GameObject weapon = Child(rider, name, typeof(BoxCollider2D), typeof(WeaponArea));
        weapon.GetComponent<BoxCollider2D>().isTrigger = true;
        // Off until Rider.SetAnimation switches it on for its move.
        weapon.SetActive(false);
        return weapon;
    }

    private static GameObject MainCamera()
    {
        GameObject cam = Obj("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        // orthographicSize is half the view's height: 4.7 units above and below the camera, 9.4 in
        // all.
        cam.GetComponent<Camera>().orthographicSize = 4.7f;
        return cam;
    }

    private static GameObject Background(bool isTitleField)
    {
        GameObject go = Obj("BackgroundManager", typeof(BackgroundManager));
        go.GetComponent<BackgroundManager>().isTitleField = isTitleField;
        Wire(go);
        return go;
    }

    /// <summary>A placeholder named after the path's last part, carrying the script of that name
    /// where one exists and a blank 1 x 1 sprite; the table adds only what a name doesn't say.</summary>
    private static GameObject Prefab(string path)
    {
        // LastIndexOf gives -1 when there is no slash, so a bare name stays whole;
        // Prefab/Game/Coin/PointCoin gives PointCoin.
        string name = path.Substring(path.LastIndexOf('/') + 1);
        GameObject go = Obj(name, typeof(SpriteRenderer));
        go.GetComponent<SpriteRenderer>().sprite = new Sprite();
        // The first MonoBehaviour in the game's assembly whose name matches, ignoring case; the
        // lines below replace it for the names they list.
        Type script = Game.GetTypes().FirstOrDefault(t => typeof(MonoBehaviour).IsAssignableFrom(t) && string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        if (name == "WakeUpPopUp_NoAd") script = typeof(WakeUpPopUp);
        if (name == "ItemInfoPopUp" || name == "TempGameStopPopUp" || name == "NetConnectPopUp") script = typeof(DefaultPopUp);
        if (name == "Brave") script = typeof(RiderBrave);
        if (name == "Snipe") script = typeof(RiderSnipe);
        if (name.StartsWith("GamePopFont")) script = typeof(PopGameFont);
        if (script != null) go.AddComponent(script);

        // Five price texts, pricesTx0 to pricesTx4, set by hand because Wire gives an unlinked
        // array only an empty one.
        if (name == "BuyItemPopUp")
            go.GetComponent<BuyItemPopUp>().pricesTx = Enumerable.Range(0, 5).Select(i => Child(go, "pricesTx" + i, typeof(Text)).GetComponent<Text>()).ToArray();
        if (path == "Prefab/ItemCard/ItemCard") go.tag = "ItemCard";
        if (path.StartsWith("Prefab/Title/"))
        {
            // gravityScale 0 keeps the walkers from falling under the -30 gravity set in Register.
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            go.AddComponent<TitleWalker>();
        }
        if (path.StartsWith("Prefab/Game/Course/"))
        {
            Ground(go);
            // Coins asks Prefab for a coin path, which does not start with Prefab/Game/Course/, so
            // the call does not come back here.
            Coins(go);
        }
        if (path.StartsWith("Prefab/Game/Enemy/BugsterV_"))
        {
            go.tag = "Enemy";
            go.AddComponent<BoxCollider2D>();
            // Inspector values: the runner, the elite and the rocket come at the rider; the rocket flies level.
            go.GetComponent<EnemyDefault>().speed = name == "BugsterV_Rocket" ? -6 : name == "BugsterV_run" ? -3 : name == "BugsterV_Elite" ? -2 : 0;
            if (name == "BugsterV_Rocket") go.AddComponent<Rigidbody2D>().gravityScale = 0;
        }
        if (path.StartsWith("Prefab/Game/Coin/"))
        {
            // Coins sit on the Item layer as triggers, so the rider passes through them while the
            // touch is still reported.
            go.layer = LayerMask.NameToLayer("Item");
            go.AddComponent<BoxCollider2D>().isTrigger = true;
        }
        if (path.StartsWith("Prefab/Game/Companion/") && go.GetComponent<Companion>() != null)
            go.AddComponent<BoxCollider2D>().isTrigger = true;
        if (name == "SnipeShot") go.AddComponent<BoxCollider2D>();
        if (name == "MagnetArea")
        {
            // A magnet's reach: 3 units each way around the rider.
            BoxCollider2D reach = go.AddComponent<BoxCollider2D>();
            reach.isTrigger = true;
            reach.size = new Vector2(6, 6);
        }
        if (name == "Belt_Animation") go.AddComponent<Animator>();
        if (name == "PushGatyaParticle") go.AddComponent<MovingGameObject>();
        if (path.StartsWith("Prefab/Game/Building/")) go.AddComponent<BuildingDeleter>();
        // Wire runs last, over this object and all its children; children already wired in their
        // own Prefab call, such as coins, keep their values because no field is null any more.
        Wire(go);
        return go;
    }

    /// <summary>One child tagged Ground, 30 wide, its collider's left edge at the course's origin
    /// and its top at y -0.4.</summary>
    private static void Ground(GameObject course)
    {
        GameObject ground = Child(course, "Ground", typeof(BoxCollider2D), typeof(Ground), typeof(TilingTextureForGround));
        ground.tag = "Ground";
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.transform.localPosition = new Vector3(0, -0.9f);
        BoxCollider2D box = ground.GetComponent<BoxCollider2D>();
        box.size = new Vector2(30, 1);
        // Size 30 with offset 15 spans x 0 to 30 from the ground's origin; at y -0.9 with height 1
        // it spans -1.4 to -0.4.
        box.offset = new Vector2(15, 0);
        GameObject tile = Obj("tile", typeof(SpriteRenderer));
        tile.GetComponent<SpriteRenderer>().sprite = new Sprite();
        ground.GetComponent<TilingTextureForGround>().tilePrefab = tile;
    }

    /// <summary>A row of point coins, x 5 to 29: three on the running rider's way, three that a jump
    /// reaches and three that a double jump reaches.</summary>
    private static void Coins(GameObject course)
    {
        float[] heights = { 0.5f, 0.5f, 0.5f, 3, 3, 3, 5.5f, 5.5f, 5.5f };
        for (int i = 0; i < heights.Length; i++)
        {
            GameObject coin = Prefab("Prefab/Game/Coin/PointCoin");
            coin.transform.SetParent(course.transform, false);
            // x = 5 + 3i: i 0 gives 5 and i 8 gives 29, all over the ground's 0 to 30.
            coin.transform.localPosition = new Vector3(5 + 3 * i, heights[i]);
        }
    }

    private static GameObject Obj(string name, params Type[] components)
    {
        var go = new GameObject(name);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = Obj(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>Links the public and [SerializeField] fields of the game's scripts in this tree
    /// that are left unlinked: a Rigidbody2D or SpriteRenderer the object's own, another component a
    /// child named after the field carrying it, a GameObject a child with a blank sprite, a Sprite
    /// or AudioClip a blank asset, an array an empty one.</summary>
    private static void Wire(GameObject root)
    {
        // The list is taken once, so scripts Wire adds during the loop, on children it creates,
        // are not wired themselves.
        foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>())
        {
            if (script.GetType().Assembly != Game) continue;
            GameObject go = script.gameObject;
            // Walks up the base classes while they are in the game's assembly, because
            // DeclaredOnly with NonPublic on one type does not return private fields of its bases.
            for (Type t = script.GetType(); t.Assembly == Game; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only public fields and those marked [SerializeField] are linked; other
                    // private fields stay as the script left them.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // Values set earlier are kept; a value-type field boxes to a non-null object
                    // and so is never touched.
                    if (f.GetValue(script) != null) continue;
                    Type type = f.FieldType;
                    object value = null;
                    if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (type == typeof(Rigidbody2D) || type == typeof(SpriteRenderer))
                        value = go.GetComponent(type) ?? go.AddComponent(type);
                    else if (type == typeof(Transform)) value = Child(go, f.Name).transform;
                    else if (type == typeof(GameObject))
                    {
                        GameObject child = Child(go, f.Name, typeof(SpriteRenderer));
                        child.GetComponent<SpriteRenderer>().sprite = new Sprite();
                        value = child;
                    }
                    else if (typeof(Selectable).IsAssignableFrom(type)) value = Child(go, f.Name, type, typeof(Image)).GetComponent(type);
                    else if (typeof(Component).IsAssignableFrom(type)) value = Child(go, f.Name, type).GetComponent(type);
                    else if (type == typeof(Sprite) || type == typeof(AudioClip)) value = Activator.CreateInstance(type);
                    // Types no branch covers, such as string, stay null.
                    if (value != null) f.SetValue(script, value);
                }
        }
    }
}
