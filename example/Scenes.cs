/*
 * Register hands Host the two builders in build order, so Menu is level 0, the one Program.Start
 * loads, and Game is level 1. Each builder runs inside Application.Load while Host is building, so
 * no Awake fires until the whole scene exists and every field set here is in place. Obj and Add
 * create and parent objects, Canvas and Shop serve both scenes, and Zone makes the tagged boxes
 * that raycasts and Program's trigger commands find.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the two scenes in code, as Unity would load them: the game's own scripts with their fields
/// wired, art as blank placeholders. Objects have unique names, but for a vehicle's children, which
/// are reached by path (KRAZ/Wheels/WheelRL).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layers are turned into masks by shifting: ground gives 1 &lt;&lt; 8 = 256, and wall gives 1
    /// &lt;&lt; 9 = 512.
    /// </summary>
    public const int GroundLayer = 8, WallLayer = 9;
    /// <summary>
    /// One index runs through these names, the shop's carBox and carStats, and GameManager.car: 0
    /// is ZIL, and 3 is KAMAZ.
    /// </summary>
    static readonly string[] trucks = { "ZIL", "KRAZ", "URAL", "KAMAZ" };

    public static void Register()
    {
        Host.AddScene("Menu", Menu);
        Host.AddScene("Game", Game);
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        // Parenting comes before SetActive, and the parent setter keeps the world pose. A new
        // child therefore sits at the world origin whatever its parent's position, so builders set
        // local positions afterwards or move the parent last.
        o.transform.parent = parent == null ? null : parent.transform;
        // While a scene is being built, the AwakeAll inside SetActive does nothing. Objects made
        // inactive here get Awake only once they are shown.
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static tgGame Canvas(bool menu)
    {
        GameObject canvas = Obj("Canvas");
        tgGame game = canvas.AddComponent<tgGame>();
        game.strSceneMainMenu = "Menu";
        game.strSceneGame = "Game";
        game.isDebugMode = !menu;
        // GameController sits beside tgGame and points at it. GameManager.Death reaches the
        // canvas's Lose through GameController.Instance.GameCanvas.
        canvas.AddComponent<GameController>().GameCanvas = game;
        canvas.AddComponent<AudioSource>();
        game.moneytext = Add<Text>("ScoreText", canvas);
        return game;
    }

    static void Menu()
    {
        tgGame game = Canvas(true);
        GameObject canvas = game.gameObject;
        game.popupMainMenu = Obj("MainMenu", canvas);
        game.popupLevels = Obj("Levels", canvas, false);
        game.popupOptions = Obj("Options", canvas, false);
        game.popupSteerControl = Obj("SteerControl", canvas, false);
        game.imgSoundBtn = Add<Image>("SoundButton", game.popupOptions);
        game.spSoundOn = new Sprite { name = "SoundOn" };
        game.spSoundOff = new Sprite { name = "SoundOff" };
        game.sliderSound = Add<Slider>("SoundSlider", game.popupOptions);
        game.levelBtns = new tgLevelBtn[6];
        for (int i = 0; i < 6; i++)
        {
            // Level buttons are named Level1 to Level6 under the hidden Levels popup, with stars
            // named like Level1Star1. tgLevelBtn.SetStars reads the Button added next.
            tgLevelBtn level = game.levelBtns[i] = Add<tgLevelBtn>("Level" + (i + 1), game.popupLevels);
            level.gameObject.AddComponent<Button>();
            level.lockImage = Obj(level.name + "Lock", level.gameObject);
            level.stars = new GameObject[3];
            for (int s = 0; s < 3; s++)
            {
                level.stars[s] = Obj(level.name + "Star" + (s + 1), level.gameObject);
            }
        }

        GameObject garage = Obj("Garage");
        menuController bikes = garage.AddComponent<menuController>();
        bikes.planes = new GameObject[4];
        bikes.bikes = new Purchase[4];
        for (int i = 0; i < 4; i++)
        {
            bikes.planes[i] = Obj("Bike" + i, garage);
            bikes.planes[i].AddComponent<Animator>();
            bikes.planes[i].AddComponent<ParticleSystem>();
            // Bike i starts with base speed i, so Bike2 has 2, against fixed maxima of 5, 4 and 3
            // for speed, acceleration and handling.
            bikes.bikes[i] = new Purchase { baseSpeed = i, baseAcceleration = 1, baseHandling = 0, maxSpeed = 5, maxAcceleration = 4, maxHandling = 3 };
        }
        bikes.planePrice = new[] { 0, 500, 1000, 2000 };
        bikes.boughtModels = new bool[4];
        bikes.upgradePrices = new[] { 100, 200, 300, 400, 500 };
        bikes.speedPanel = Add<Image>("SpeedBar", garage);
        bikes.accelerationPanel = Add<Image>("AccelerationBar", garage);
        bikes.handlingPanel = Add<Image>("HandlingBar", garage);
        bikes.maxSpeedPanel = Add<Image>("MaxSpeedBar", garage);
        bikes.maxAccelerationPanel = Add<Image>("MaxAccelerationBar", garage);
        bikes.maxHandlingPanel = Add<Image>("MaxHandlingBar", garage);
        bikes.speedPrice = Add<Text>("SpeedPrice", garage);
        bikes.accelerationPrice = Add<Text>("AccelerationPrice", garage);
        bikes.handlingPrice = Add<Text>("HandlingPrice", garage);
        bikes.moneyText = Add<Text>("GarageMoney", garage);
        bikes.btnBuy = Add<Button>("BuyButton", garage);
        bikes.btnText = bikes.btnBuy.gameObject.AddComponent<Text>();
        bikes.price = Obj("Price", garage);
        bikes.priceText = bikes.price.AddComponent<Text>();
        // ShopController gets the very same array object as menuController.planes, so both work on
        // the same four bikes.
        garage.AddComponent<ShopController>().bikes = bikes.planes;
        garage.AddComponent<GBNHZshow>();

        GBNHZbtnReward reward = Add<GBNHZbtnReward>("RewardButton");
        // GBNHZbtnReward.OnClick and EndLoading both read this Button. OnClick also shows the
        // Loading child, which starts hidden.
        reward.gameObject.AddComponent<Button>();
        reward.loading = Obj("Loading", reward.gameObject, false);

        GameObject shop = Obj("TruckShop");
        ShopManager trucksShop = Shop(shop, 0);
        trucksShop.carImage = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Only the first truck and its image start active. The trucks' carStatsBox components
            // stay disabled here, so Host gives them no Start, Update or FixedUpdate. The active
            // truck's carStatsBox still gets Awake, since AwakeAll ignores enabled.
            trucksShop.carBox[i].carModel.SetActive(i == 0);
            trucksShop.carStats[i].enabled = false;
            trucksShop.carImage[i] = Obj(trucks[i] + "Image", shop, i == 0);
        }
        trucksShop.barHp = Add<Image>("HpBar", shop);
        trucksShop.barFuel = Add<Image>("FuelBar", shop);
        trucksShop.barAccel = Add<Image>("AccelBar", shop);
        trucksShop.barMobility = Add<Image>("MobilityBar", shop);
        trucksShop.hpCount = Add<Text>("HpPrice", shop);
        trucksShop.fuelCount = Add<Text>("FuelPrice", shop);
        trucksShop.accelCount = Add<Text>("AccelPrice", shop);
        trucksShop.mobilityCount = Add<Text>("MobilityPrice", shop);
        trucksShop.carCost = Add<Text>("TruckCost", shop);
        trucksShop.buttonShopText = Add<Text>("TruckButton", shop);
        trucksShop.LOCK = Obj("Lock", shop, false);
    }

    /// <summary>
    /// The truck shop: in the menu (level 0) on its own object, in the game on GameManager's.
    /// </summary>
    static ShopManager Shop(GameObject holder, int level)
    {
        ShopManager shop = holder.AddComponent<ShopManager>();
        int[] prices = { 0, 800, 1500, 2500 };
        shop.carBox = new ShopManager.Garage[4];
        shop.carStats = new carStatsBox[4];
        for (int i = 0; i < 4; i++)
        {
            // Stats grow with the index: ZIL gets hp 10, fuel 10 and accel 100, while KAMAZ (i =
            // 3) gets 16, 19 and 250.
            GameObject truck = Vehicle(trucks[i], 10 + 2 * i, 10 + 3 * i, 100 + 50 * i);
            shop.carBox[i] = new ShopManager.Garage { count = prices[i], carModel = truck };
            shop.carStats[i] = truck.GetComponent<carStatsBox>();
        }
        // The text's name depends on the scene, TruckMoney in the menu and ShopMoney in the game,
        // which keeps names unique for Program's lookups.
        shop.moneyText = Add<Text>(level == 0 ? "TruckMoney" : "ShopMoney", holder);
        return shop;
    }

    /// <summary>
    /// One builder for all four trucks, each with its rider.
    /// </summary>
    static GameObject Vehicle(string name, int hp, int fuel, int accel)
    {
        GameObject v = Obj(name);
        // All four trucks carry the Player tag. GameController.GetPlayer returns whichever of them
        // is first active in creation order.
        v.tag = "Player";
        v.AddComponent<Rigidbody>();
        RCCCarControllerV2 controller = v.AddComponent<RCCCarControllerV2>();
        v.AddComponent<RMCRealisticMotorcycleController>();
        carStatsBox stats = v.AddComponent<carStatsBox>();
        stats.HpStart = hp;
        stats.FuelStart = fuel;
        stats.AccelStart = accel;
        stats.MassCar = 3000;
        stats.MaxSpeedCar = 90;
        RagdollToggler ragdoll = v.AddComponent<RagdollToggler>();
        v.AddComponent<RollChecker>();
        v.AddComponent<ScoreCounter>();
        SurfaceNormal surface = v.AddComponent<SurfaceNormal>();
        surface.raycastOrigin = v.transform;
        surface.layerMask = 1 << GroundLayer;
        Obj("campos", v).transform.localPosition = new Vector3(0, 3, -8);

        // MudChecker climbs transform.parent.parent to reach carStatsBox, so a wheel must stay
        // exactly two levels below the vehicle, under this Wheels object.
        GameObject wheels = Obj("Wheels", v);
        stats.WheelBox = new MudChecker[2];
        WheelCollider[] rear = new WheelCollider[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject wheel = Obj(i == 0 ? "WheelRL" : "WheelRR", wheels);
            wheel.transform.localPosition = new Vector3(i == 0 ? -1 : 1, -0.5f, -2);
            rear[i] = wheel.AddComponent<WheelCollider>();
            stats.WheelBox[i] = wheel.AddComponent<MudChecker>();
            wheel.AddComponent<carBreakeSpeed>();
            wheel.AddComponent<RotateWheels>();
        }
        controller.RearLeftWheelCollider = rear[0];
        controller.RearRightWheelCollider = rear[1];

        GameObject rider = Obj("Rider", v);
        AnimController anim = rider.AddComponent<AnimController>();
        anim.bike = controller;
        // One Animator serves both AnimController.biker and the ragdoll's ragdollAnimator.
        anim.biker = ragdoll.ragdollAnimator = rider.AddComponent<Animator>();
        foreach (string bone in new[] { "Hips", "Head" })
        {
            GameObject b = Obj(bone, rider);
            b.AddComponent<Rigidbody>();
            b.AddComponent<CharacterJoint>();
        }
        ragdoll.objectsToDetach = new[] { rider.transform.Find("Hips").gameObject };
        // The vehicle is moved last. Its children were made while it stood at the origin, so their
        // local positions are the plain values set above, and they follow it. Every truck starts
        // at (0, 1, 0).
        v.transform.position = new Vector3(0, 1, 0);
        return v;
    }

    static void Game()
    {
        tgGame game = Canvas(false);
        GameObject canvas = game.gameObject;
        game.healthBar = Add<tgBar>("HealthBar", canvas);
        game.healthBar.gameObject.AddComponent<Image>();
        game.popupPause = Obj("Pause", canvas, false);
        game.popupWin = Obj("Win", canvas, false);
        game.popupLose = Obj("Lose", canvas, false);
        game.popupShop = Obj("Shop", canvas, false);
        game.starsOn = new GameObject[3];
        game.starsOff = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            game.starsOn[i] = Obj("StarOn" + (i + 1), game.popupWin);
            game.starsOff[i] = Obj("StarOff" + (i + 1), game.popupWin);
        }

        GameObject missText = Obj("MissText", null, false);
        missText.AddComponent<missTextInv>();
        missText.AddComponent<Text>();

        GameObject holder = Obj("GameManager");
        GameManager manager = holder.AddComponent<GameManager>();
        manager.MissText = missText;
        manager.times = new[] { 30, 45, 60 };
        manager.missionInfo = "to reach the checkpoint";
        ShopManager shop = Shop(holder, 1);
        holder.AddComponent<MissionManager>();
        manager.car = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // GameManager.car[i] and the shop's carBox[i] hold the same truck object.
            manager.car[i] = shop.carBox[i].carModel;
            shop.carStats[i].btnFuel = Obj(trucks[i] + "FuelButton", canvas);
        }
        shop.shopButton = Obj("ShopButton", canvas);
        shop.CamShop = Obj("CamShop").transform;
        shop.CamShop.position = new Vector3(5, 3, 5);
        shop.CarPos = Obj("CarPos").transform;
        shop.CarPos.position = new Vector3(0, 1, 20);

        GameObject mainCamera = Obj("MainCamera");
        // Camera.main needs an enabled Camera on an active object tagged MainCamera.
        // GameManager.CamReset reaches RCCCarCamera through it.
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<RCCCarCamera>();
        SmoothCamera follow = Add<SmoothCamera>("BikeCamera");
        follow.transform.position = new Vector3(0, 4, -12);
        follow.layerMask = 1 << WallLayer;

        // The ground box is 200 by 1 by 200, centred half a unit down, so its top lies at y = 0.
        // It is also the default other body of Program's hit command.
        Zone("Ground", "Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200)).layer = GroundLayer;
        Zone("Wall", "Wall", new Vector3(50, 3, -10), new Vector3(10, 10, 1)).layer = WallLayer;
        Zone("Water", "Water", new Vector3(-30, 0, 0), new Vector3(10, 1, 10));
        // Tags are compared exactly, so this zone's tag is "shop" in lower case.
        Zone("ShopZone", "shop", new Vector3(10, 0, 0), new Vector3(5, 5, 5)).AddComponent<MeshRenderer>().enabled = false;
        Zone("FuelZone", "fuel", new Vector3(-10, 0, 0), new Vector3(5, 5, 5));
        Zone("MudZone", "Mud", new Vector3(0, 0, 40), new Vector3(10, 1, 10));
        GameObject checkPoint = Zone("CheckPoint", "CheckPoint", new Vector3(0, 1, 60), new Vector3(5, 5, 1));
        iLook arrow = Add<iLook>("Arrow");
        arrow.transform.position = new Vector3(20, 3, 0);
        arrow.target = checkPoint.transform;
        Add<lookAtMe>("Sign").transform.position = new Vector3(3, 2, 10);
        Add<rotate>("Coin").speed = 5;
    }

    /// <summary>
    /// Each zone gets an enabled Collider, which raycasts treat as a box of the zone's localScale
    /// about its position. The tag is how Program's enter, stay and exit commands pick the zone.
    /// </summary>
    static GameObject Zone(string name, string tag, Vector3 position, Vector3 size)
    {
        GameObject zone = Obj(name);
        zone.tag = tag;
        zone.transform.position = position;
        zone.transform.localScale = size;
        zone.AddComponent<Collider>();
        return zone;
    }
}
