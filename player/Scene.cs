// The scene of the game, built in code as the Unity player would load it: the world, the main
// camera, the GameManager object, the UI views and ResourceManager's prefabs, wired as the
// scripts' public fields expect. Art is a blank placeholder: named materials and textures with
// nothing in them, silent clips with a length. Sizes and places are in the game's own units.
using UnityEngine;

namespace Player
{
    /// <summary>A blank placeholder for the camera's image effects, which CameraControl_ switches on and off.</summary>
    public class BlankImageEffect : MonoBehaviour { }

    /// <summary>
    /// Builds every object of the scene from small helpers, each of which makes a named GameObject
    /// at a local position under an optional parent and adds one kind of component. The public
    /// fields of the game's scripts are then set to the objects made here.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// The parent is set before localPosition, so x, y and z are relative to the parent.
        /// Without a parent the object is a root at that position, and it is active unless asked
        /// otherwise.
        /// </summary>
        static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
        {
            GameObject g = new GameObject(name);
            if (parent != null) g.transform.parent = parent.transform;
            g.transform.localPosition = new Vector3(x, y, z);
            g.active = active;
            return g;
        }

        /// <summary>
        /// Adds an empty MeshFilter and a MeshRenderer with the given material. Passing false turns
        /// the renderer off while the object stays active, as with the trail flame and the car
        /// shadow.
        /// </summary>
        static MeshRenderer Mesh(GameObject g, Material mat, bool enabled = true)
        {
            g.AddComponent<MeshFilter>();
            MeshRenderer r = g.AddComponent<MeshRenderer>();
            r.sharedMaterial = mat;
            r.enabled = enabled;
            return r;
        }

        /// <summary>
        /// Every label gets its own child object, so moving a label never moves its siblings.
        /// </summary>
        static UILabel Label(string name, GameObject parent, string text = "", float x = 0, float y = 0)
        {
            UILabel label = Obj(name, parent, x, y).AddComponent<UILabel>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// A sprite can start disabled on an active object, as the coin icon, glow and bomb sprites
        /// do.
        /// </summary>
        static UISprite Sprite(string name, GameObject parent, string spriteName, bool enabled = true, float x = 0, float y = 0)
        {
            UISprite sprite = Obj(name, parent, x, y).AddComponent<UISprite>();
            sprite.spriteName = spriteName;
            sprite.enabled = enabled;
            return sprite;
        }

        /// <summary>
        /// Only the panel's clip range is set here. ExhibirStatus.UpdateCarAttribute later changes
        /// just the x of the attribute panels' ranges.
        /// </summary>
        static UIPanel Panel(string name, GameObject parent, Vector4 clipRange, bool active = true)
        {
            UIPanel panel = Obj(name, parent, active: active).AddComponent<UIPanel>();
            panel.clipRange = clipRange;
            return panel;
        }

        /// <summary>
        /// The clip is silent and carries only a name, which is the object's name, and a length in
        /// seconds.
        /// </summary>
        static AudioSource Sound(string name, GameObject parent, float length, bool loop = false)
        {
            AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
            source.clip = new AudioClip { name = name, length = length };
            source.loop = loop;
            return source;
        }

        /// <summary>
        /// Every emitter made here shares the same spread: 10 to 20 particles, size 0.5 to 1.5,
        /// energy 0.5 to 1 and a random velocity of one on each axis. Only the material, the emit
        /// flag, the place and whether the object starts active differ.
        /// </summary>
        static ParticleEmitter Emitter(string name, GameObject parent, Material mat, bool emit, bool active = true, float x = 0, float y = 0, float z = 0)
        {
            GameObject g = Obj(name, parent, x, y, z, active);
            ParticleEmitter e = g.AddComponent<ParticleEmitter>();
            e.emit = emit;
            e.minEmission = 10; e.maxEmission = 20;
            e.minSize = 0.5f; e.maxSize = 1.5f;
            e.minEnergy = 0.5f; e.maxEnergy = 1;
            e.rndVelocity = new Vector3(1, 1, 1);
            g.AddComponent<ParticleRenderer>().sharedMaterial = mat;
            return e;
        }

        static Texture Tex(string name) { return new Texture { name = name }; }

        /// <summary>
        /// Called twice, once for the menus and once for the in-game view, so each view has its own
        /// button and AudioSetting. The image swaps from sound_on to sound_off while pressed, and a
        /// 0.2 second click clip plays.
        /// </summary>
        static AudioSetting SoundButton(GameObject parent)
        {
            GameObject button = Obj("SoundButton", parent, 200, 380);
            UIImageButton image = button.AddComponent<UIImageButton>();
            image.normalSprite = image.hoverSprite = "sound_on";
            image.pressedSprite = "sound_off";
            image.target = Sprite("Background", button, "sound_on");
            button.AddComponent<UIButtonSound>().audioClip = new AudioClip { name = "click", length = 0.2f };
            return button.AddComponent<AudioSetting>();
        }

        /// <summary>Builds the scene; the caller starts it with Engine.Play. Returns the object that takes the UI's button messages.</summary>
        public static GameObject Build()
        {
            // World is the root for the cloud, the rain and the objects ResourceManager places
            // through worldObject_.
            GameObject world = Obj("World");

            GameObject cameraObj = Obj("Main Camera", null, 21.40381f, 18.13796f, -10.62504f);
            // The MainCamera tag is what Unity's Camera.main looks for.
            cameraObj.tag = "MainCamera";
            cameraObj.transform.eulerAngles = new Vector3(37.19997f, 296.4002f, 0);
            cameraObj.AddComponent<Camera>().farClipPlane = 400;
            cameraObj.AddComponent<CamSmoothFollow_>();
            CameraControl_ cameraControl = cameraObj.AddComponent<CameraControl_>();
            // One blank effect gives CameraControl_ a single entry to switch on and off.
            cameraControl.ImageEffects = new MonoBehaviour[] { cameraObj.AddComponent<BlankImageEffect>() };
            cameraObj.AddComponent<ShowFps>();

            // The GameManager, ResourceManager, MenuItemHandler and the looping 60 second menu
            // music all sit on this one object. It is returned to the player, so a click's
            // SendMessage reaches every script on it.
            GameObject managerObj = Obj("GameManager");
            GameManager manager = managerObj.AddComponent<GameManager>();
            ResourceManager resources = managerObj.AddComponent<ResourceManager>();
            managerObj.AddComponent<MenuItemHandler>();
            manager.menubg_sound = managerObj.AddComponent<AudioSource>();
            manager.menubg_sound.clip = new AudioClip { name = "menu_music", length = 60 };
            manager.menubg_sound.loop = true;

            Obj("AndroidNotifier").AddComponent<AndroidNotifier>();

            // Every view under UI Root is created inactive, and nothing in this method switches
            // one on.
            GameObject ui = Obj("UI Root");
            BuildMenus(manager, ui);
            manager.ui_loading = Obj("Loading", ui, active: false);
            Label("Text", manager.ui_loading, "Loading...");
            BuildShop(manager, ui);
            BuildInGame(manager, ui);
            BuildScore(manager, ui);

            GameObject cloud = Obj("Cloud", world, 0, 90, 300);
            ParticleEmitter cloudEmitter = cloud.AddComponent<ParticleEmitter>();
            // The min and max values are equal for energy and emission, so each cloud particle
            // lives 20 seconds and the emitter produces 5 particles. Only the size varies, from 20
            // to 40.
            cloudEmitter.minSize = 20; cloudEmitter.maxSize = 40;
            cloudEmitter.minEnergy = cloudEmitter.maxEnergy = 20;
            cloudEmitter.minEmission = cloudEmitter.maxEmission = 5;
            cloudEmitter.rndVelocity = new Vector3(2, 3, 2);
            cloud.AddComponent<ParticleRenderer>().sharedMaterial = new Material("cloud");
            VolumetriccloudScript cloudScript = cloud.AddComponent<VolumetriccloudScript>();
            cloudScript.CloudColor = new Color(0.6f, 0.6f, 0.65f, 0.5f);
            cloudScript.CloudHighlight = new Color(1, 1, 1, 0.8f);

            GameObject rain = Obj("Rain", world);
            RainsplashManager splashes = rain.AddComponent<RainsplashManager>();
            splashes.areaSize = 40;
            splashes.areaHeight = 5;
            Material splashMat = new Material("rainsplash");
            // Four splash boxes named RainsplashBox0 to RainsplashBox3 sit at z 20, 60, 100 and
            // -200 under Rain. They share one material.
            float[] boxZ = { 20, 60, 100, -200 };
            for (int i = 0; i < boxZ.Length; i++)
            {
                GameObject box = Obj("RainsplashBox" + i, rain, 0, 0, boxZ[i]);
                Mesh(box, splashMat);
                box.AddComponent<RainsplashBox>();
            }

            // The prefabs are built last and returned nothing of their own; the method's result is
            // the GameManager object.
            BuildPrefabs(resources, world);
            return managerObj;
        }

        static void BuildMenus(GameManager manager, GameObject ui)
        {
            // Both FreeCoinAnim and FreeCoinBG sit at (-150, -300), and only the background gets
            // an icon.
            GameObject menus = manager.ui_menus = Obj("Menus", ui, active: false);
            MenuStatus status = menus.AddComponent<MenuStatus>();
            status.ui_audioSetting = SoundButton(menus);
            status.freeCoinAmin = Obj("FreeCoinAnim", menus, -150, -300);
            status.freeCoinBG = Obj("FreeCoinBG", menus, -150, -300);
            Sprite("Icon", status.freeCoinBG, "free_coin");
        }

        static void BuildShop(GameManager manager, GameObject ui)
        {
            // The shop is the view GameManager knows as ui_exhibir. Its BestScore and Gold labels
            // start at "0" until ExhibirStatus fills them in.
            GameObject shop = manager.ui_exhibir = Obj("Shop", ui, active: false);
            ExhibirStatus status = shop.AddComponent<ExhibirStatus>();
            status.scorePointObj = Label("BestScore", shop, "0", -150, 380);
            status.selfCoinObj = Label("Gold", shop, "0", 150, 380);
            status.exhibirCarViewPort = Obj("CarViewPort", shop, 0, 100);
            status.exhibirSelSprit = Obj("Selection", shop, -130, -250);
            Sprite("Frame", status.exhibirSelSprit, "select_frame");
            status.carLockSprit = new UISprite[4];
            for (int i = 0; i < 4; i++)
            {
                // The four car buttons are named "0" to "3" and placed at x = -131 + 129 * i,
                // which gives -131, -2, 127 and 256. Each has a car sprite and a lock sprite, and
                // the lock sprites become carLockSprit.
                GameObject carButton = Obj(i.ToString(), shop, -131 + 129 * i, -250);
                Sprite("Car", carButton, "car_" + i);
                status.carLockSprit[i] = Sprite("Lock", carButton, "lock");
            }
            // The order Acceleration, TopSpeed, Handling, Life matches the indexes 0 to 3 that
            // UpdateCarAttribute reads.
            string[] attributes = { "Acceleration", "TopSpeed", "Handling", "Life" };
            status.carAttributes = new UIPanel[4];
            for (int i = 0; i < 4; i++)
            {
                // Each bar panel is 95 by 20 with its clip centered at zero. Moving the clip's x
                // is what hides part of the bar.
                status.carAttributes[i] = Panel(attributes[i], shop, new Vector4(0, 0, 95, 20));
                Sprite("Bar", status.carAttributes[i].gameObject, "attribute_bar");
            }
            // Makes a button at y -380 with a sprite named after the button in lower case, for
            // example startbutton. Its TweenPosition starts disabled, and TweenPosition.Begin
            // starts it later.
            TweenPosition Slider(string name, float x)
            {
                GameObject button = Obj(name, shop, x, -380);
                Sprite("Background", button, name.ToLower());
                TweenPosition tween = button.AddComponent<TweenPosition>();
                tween.enabled = false;
                return tween;
            }
            // The start places match ExhibirStatus's fields: Start is shown at 0, while Buy at 340
            // and the price at -220 sit at their hide positions.
            status.playTweenObj = Slider("StartButton", 0);
            status.buyTweenObj = Slider("BuyButton", 340);
            status.unlockTweenObj = Slider("UnlockPrice", -220);
            // The price label is a child of the UnlockPrice button, so it slides along with it.
            status.unlockCoinObj = Label("Price", status.unlockTweenObj.gameObject, "0");
            status.freeCoinObj = Obj("FreeCoin", shop, 150, 330);
            Sprite("Icon", status.freeCoinObj, "free_coin");
        }

        static void BuildInGame(GameManager manager, GameObject ui)
        {
            GameObject ingame = manager.ui_ingame = Obj("InGame", ui, active: false);
            InGameStatus status = ingame.AddComponent<InGameStatus>();
            status.ui_time = Label("Time", ingame, "0'0\"00", -180, 400);
            status.ui_distance = Label("Distance", ingame, "0", 0, 400);
            status.ui_score = Label("Score", ingame, "0", 180, 400);
            status.ui_lifePanel = Panel("Lives", ingame, new Vector4(50, 0, 103, 20));
            Sprite("Hearts", status.ui_lifePanel.gameObject, "lives");

            GameObject coinArea = Obj("CoinArea", ingame, 0, 200);
            GameObject coin = Obj("Coin", coinArea);
            // The coin is a template for InGameStatus.coinModel. Its CoinElement, label and both
            // sprites start disabled, and uiElements lists the label, icon and glow objects in
            // that order.
            CoinElement coinElement = coin.AddComponent<CoinElement>();
            coinElement.enabled = false;
            UILabel coinLabel = Label("Amount", coin, "+20");
            coinLabel.enabled = false;
            coinElement.uiElements = new GameObject[] { coinLabel.gameObject, Sprite("Icon", coin, "coin", false).gameObject, Sprite("Glow", coin, "coin_glow", false).gameObject };
            coin.AddComponent<AudioSource>().clip = new AudioClip { name = "coin", length = 0.5f };
            status.coinModel = coin;

            status.ui_spPanel = new UIPanel[2];
            status.ui_spSprite = new UISprite[2];
            for (int i = 0; i < 2; i++)
            {
                // Index 0 is the back bar and index 1 the front bar. They share the same 150 by 30
                // clip at y -380.
                status.ui_spPanel[i] = Panel(i == 0 ? "SpeedBarBack" : "SpeedBarFront", ingame, new Vector4(0, -380, 150, 30));
                status.ui_spSprite[i] = Sprite("Bar", status.ui_spPanel[i].gameObject, "speed_bar");
            }
            status.ui_speedLabel = Label("Speed", ingame, "90", 180, -380);
            status.ui_speedColck = Sprite("ClockNeedle", ingame, "needle", true, 180, -340);
            status.ui_pointFactor = Label("Multiplier", ingame, "1", -180, 340);
            // The Animation components sit on the multiplier and explosion counter label objects,
            // so each animation belongs to the label it plays on.
            status.ui_pointFactorAmin = status.ui_pointFactor.gameObject.AddComponent<Animation>();
            status.ui_bloodSidePanel = Panel("Warning", ingame, new Vector4(0, 0, 480, 854));
            // The full-screen 480 by 854 warning panel stays active, but the panel itself starts
            // disabled.
            status.ui_bloodSidePanel.enabled = false;
            Sprite("Blood", status.ui_bloodSidePanel.gameObject, "blood_side");

            status.ui_explosionCounter = Label("ExplosionCounter", ingame, "3", 0, 100);
            status.ui_explosionCounter.enabled = false;
            status.ui_explosionAmin = status.ui_explosionCounter.gameObject.AddComponent<Animation>();
            status.ui_explosionBG = Sprite("ExplosionIcon", ingame, "bomb", false, 0, 100);
            status.ui_audioSetting = SoundButton(ingame);

            // GameOver and Pause start as inactive objects, unlike Warning, which is active with
            // its panel off. The five GameOver labels start empty and are stacked 60 apart from y
            // 120 down to -120.
            status.ui_gameOverPanel = Panel("GameOver", ingame, new Vector4(0, 0, 480, 854), false);
            GameObject over = status.ui_gameOverPanel.gameObject;
            status.ui_infoTime = Label("Time", over, "", 0, 120);
            status.ui_infoDist = Label("Distance", over, "", 0, 60);
            status.ui_infoScore = Label("Score", over, "", 0, 0);
            status.ui_infoHighScore = Label("HighScore", over, "", 0, -60);
            status.ui_infoCoins = Label("Coins", over, "", 0, -120);
            status.ui_gamePausePanel = Panel("Pause", ingame, new Vector4(0, 0, 480, 854), false);
            Label("Text", status.ui_gamePausePanel.gameObject, "Paused");
        }

        static void BuildScore(GameManager manager, GameObject ui)
        {
            GameObject score = Obj("Score", ui, active: false);
            UIScoreStatus status = manager.ui_score = score.AddComponent<UIScoreStatus>();
            GameObject row = Obj("Row", score, 0, 300);
            UIScoreElem elem = status.scoreElem = row.AddComponent<UIScoreElem>();
            // The background, order, name and score pieces make up one row template that
            // UIScoreElem fills in.
            elem.ui_background = (UISlicedSprite)Obj("Background", row).AddComponent<UISlicedSprite>();
            elem.ui_order = Label("Order", row, "", -180);
            elem.ui_name = Label("Name", row, "", -60);
            elem.ui_score = Label("Score", row, "", 150);
            status.orderIcon = new UISprite[3];
            for (int i = 0; i < 3; i++)
                status.orderIcon[i] = Sprite("OrderIcon" + i, score, "order_" + (i + 1), true, -220, 300 - 60 * i);
        }

        static void BuildPrefabs(ResourceManager res, GameObject world)
        {
            // World, built earlier in Build, is handed over as the root for placed objects.
            res.worldObject_ = world;

            GameObject ground = Obj("RoadGround");
            Mesh(ground, new Material("road"));
            // There is one ground prefab but four road textures.
            res.roadGrounds_ = new[] { ground };
            res.roadTextures_ = new[] { Tex("road_normal"), Tex("road_beach"), Tex("road_desert"), Tex("road_mud") };

            GameObject hole = Obj("RoadHole");
            Mesh(hole, new Material("road_hole"));
            res.roadHole_ = hole;
            // The hole light sits 8 units above the hole, and its renderer is the one RoadHoleObj
            // gets.
            hole.AddComponent<RoadHoleObj>().hole_light_renderer = Mesh(Obj("HoleLight", hole, 0, 8, 0), new Material("hole_light"));

            GameObject obstruct = Obj("Obstruct");
            foreach (string side in new[] { "left", "right" })
            {
                // Two walls 10 wide, 20 high and 2000 long stand at x -20 and x 20, one on each
                // side of the road.
                BoxCollider wall = Obj(side, obstruct, side == "left" ? -20 : 20, 0, 0).AddComponent<BoxCollider>();
                wall.size = new Vector3(10, 20, 2000);
            }
            res.roadObstruct_ = obstruct;

            GameObject skidmarks = Obj("Skidmarks");
            skidmarks.AddComponent<Skidmarks>();
            Mesh(skidmarks, new Material("skidmark"));
            Emitter("SkidSmoke", skidmarks, new Material("smoke"), false);
            res.carSkidmarks_ = skidmarks;

            GameObject firemarks = Obj("Firemarks");
            Firemarks fire = firemarks.AddComponent<Firemarks>();
            // Firemarks keeps at most 12 marks. Each of its two fire emitters also gets a
            // MeshFilter of its own.
            fire.maxMarks = 12;
            Mesh(firemarks, new Material("firemark"));
            Material fireMat = new Material("wheel_fire");
            fire.mpEmitter1 = Emitter("plane_0", firemarks, fireMat, false);
            fire.mpEmitter1.gameObject.AddComponent<MeshFilter>();
            fire.mpEmitter2 = Emitter("plane_1", firemarks, fireMat, false);
            fire.mpEmitter2.gameObject.AddComponent<MeshFilter>();
            res.carWheelFiremarks_ = firemarks;

            GameObject explosion = Obj("Explosion");
            Emitter("Fire", explosion, new Material("explosion"), true);
            // The explosion becomes a prefab right away, before the road cars are built, because
            // each of them keeps it as explosionObj.
            Engine.MakePrefab(explosion);

            res.roadCars_ = new GameObject[4];
            // Four road car prefabs share seven textures, and two racing car prefabs share four
            // textures, two materials and two shadow textures.
            for (int t = 0; t < 4; t++)
                res.roadCars_[t] = RoadCarPrefab(t, explosion);
            res.roadCarTexs = new Texture[7];
            for (int i = 0; i < 7; i++) res.roadCarTexs[i] = Tex("roadcar_" + i);

            res.racingCars_ = new[] { RacingCarPrefab(0), RacingCarPrefab(1) };
            res.racingCarTexs = new Texture[4];
            for (int i = 0; i < 4; i++) res.racingCarTexs[i] = Tex("racingcar_" + i);
            res.racingCarMats = new[] { new Material("exhibit_car"), new Material("racing_car") };
            res.racingCarShadowTex = new[] { Tex("shadow_0"), Tex("shadow_1") };

            res.roadTrees = new TreeObject[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject tree = Obj("Tree" + i);
                TreeObject treeObject = res.roadTrees[i] = tree.AddComponent<TreeObject>();
                treeObject.MatType = i;
                treeObject.Branch = Obj("Branch", tree, 0, 4, 0);
                Mesh(treeObject.Branch, new Material("tree_" + i));
            }

            // Every other object built in this method is passed to Engine.MakePrefab once, after
            // all its fields are set. World is not passed.
            foreach (GameObject prefab in new[] { ground, hole, obstruct, skidmarks, firemarks })
                Engine.MakePrefab(prefab);
            foreach (GameObject prefab in res.roadCars_) Engine.MakePrefab(prefab);
            foreach (GameObject prefab in res.racingCars_) Engine.MakePrefab(prefab);
            foreach (TreeObject prefab in res.roadTrees) Engine.MakePrefab(prefab.gameObject);
        }

        /// <summary>
        /// A road car has drag 2, a 4 by 3 by 9 box raised 1.5 units, and one mesh. Its lights,
        /// wheel fires, explosion points and explosion sound are children so that they follow the
        /// car.
        /// </summary>
        static GameObject RoadCarPrefab(int type, GameObject explosion)
        {
            GameObject car = Obj("RoadCar" + type);
            car.AddComponent<Rigidbody>().drag = 2;
            BoxCollider box = car.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 1.5f, 0);
            box.size = new Vector3(4, 3, 9);
            Mesh(car, new Material("roadcar"));
            RoadCar roadCar = car.AddComponent<RoadCar>();
            Material lightMat = new Material("car_light");
            roadCar.lightObjects = new GameObject[3];
            string[] lights = { "TurnLightL", "TurnLightR", "BrakeLight" };
            for (int i = 0; i < 3; i++)
            {
                // The lights are traced per index: 0 is TurnLightL at (-1.5, 1, 4.5), 1 is
                // TurnLightR at (1.5, 1, 4.5) and 2 is BrakeLight at (1.5, 1, -4.5). All of them
                // start inactive.
                roadCar.lightObjects[i] = Obj(lights[i], car, i == 0 ? -1.5f : 1.5f, 1, i == 2 ? -4.5f : 4.5f, false);
                Mesh(roadCar.lightObjects[i], lightMat);
            }
            Material fireMat = new Material("wheel_fire");
            roadCar.trailFireSides = new WheelFireController[2];
            for (int i = 0; i < 2; i++)
            {
                // The wheel fires sit at x -1.6 and 1.6, 3 units back. The fire and smoke emitters
                // under each start inactive and do not emit.
                GameObject wheel = Obj(i == 0 ? "WheelFireL" : "WheelFireR", car, i == 0 ? -1.6f : 1.6f, 0, -3);
                WheelFireController controller = roadCar.trailFireSides[i] = wheel.AddComponent<WheelFireController>();
                controller.wheelFire = new[] { Emitter("Fire", wheel, fireMat, false, false) };
                controller.wheelSmoke = Emitter("Smoke", wheel, new Material("smoke"), false, false);
            }
            // The explosion point and the bomb point share x 1.5 and z 3, and the bomb point is
            // one unit higher.
            roadCar.explosionPos = Obj("ExplosionPos", car, 1.5f, 0, 3).transform;
            roadCar.bombPos = Obj("BombPos", car, 1.5f, 1, 3).transform;
            roadCar.explosionObj = explosion;
            roadCar.explosionSound = Sound("ExplosionSound", car, 2);
            return car;
        }

        /// <summary>
        /// A racing car has drag 2, a 4 by 2 by 8 box raised one unit, a center of mass half a unit
        /// up, and four wheel pivots at x ±1.6 and z ±2.6.
        /// </summary>
        static GameObject RacingCarPrefab(int type)
        {
            GameObject car = Obj("RacingCar" + type);
            car.AddComponent<Rigidbody>().drag = 2;
            BoxCollider box = car.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 1, 0);
            box.size = new Vector3(4, 2, 8);
            Mesh(car, new Material("racing_car"));
            CarControl_ control = car.AddComponent<CarControl_>();
            control.CenterOfMass = Obj("CenterOfMass", car, 0, 0.5f, 0).transform;
            control.PivotFL = Obj("PivotFL", car, -1.6f, 0, 2.6f).transform;
            control.PivotFR = Obj("PivotFR", car, 1.6f, 0, 2.6f).transform;
            control.PivotRL = Obj("PivotRL", car, -1.6f, 0, -2.6f).transform;
            control.PivotRR = Obj("PivotRR", car, 1.6f, 0, -2.6f).transform;
            GameObject body = Obj("Body", car);
            // The Body object is both the only mesh in meshGroup and the only part in
            // exhibirParts.
            control.meshGroup = new[] { Mesh(body, new Material("racing_car")) };
            control.exhibirParts = new[] { body };
            // The five sounds are at indexes 0 to 4 in this order: Turn (0.8 s), Hurt, Run
            // (looping), Engine (looping) and Countdown (3 s).
            control.sounds = new[] {
                Sound("TurnSound", car, 0.8f), Sound("HurtSound", car, 1), Sound("RunSound", car, 2, true),
                Sound("EngineSound", car, 3, true), Sound("CountdownSound", car, 3) };
            control.trailFireSides = new TrailFireController[2];
            for (int i = 0; i < 2; i++)
            {
                // The trail fires sit at x -0.8 and 0.8, 0.8 units up and 4.2 units back. Each
                // holds a flare emitter, a glow emitter and a flame mesh whose renderer starts
                // off.
                GameObject side = Obj(i == 0 ? "TrailFireL" : "TrailFireR", car, i == 0 ? -0.8f : 0.8f, 0.8f, -4.2f);
                TrailFireController trail = control.trailFireSides[i] = side.AddComponent<TrailFireController>();
                GameObject flame = Obj("Trail", side);
                Mesh(flame, new Material("trail_fire"), false);
                trail.trailFire = new[] { Emitter("Flare", side, new Material("flare"), false).gameObject, Emitter("Glow", side, new Material("glow"), false).gameObject, flame };
            }
            // The shadow sits 0.05 units above the car's base with its renderer off.
            control.shadowObj = Obj("Shadow", car, 0, 0.05f, 0);
            Mesh(control.shadowObj, new Material("shadow"), false);
            return car;
        }
    }
}
