/*
 * Register maps each scene name to a builder method that the host can run. Each builder starts
 * with a tagged camera and then creates its objects through Obj and a few stacking helpers: Sprite
 * adds a renderer, Box adds a collider, and Art and Item build prefabs through Host.Prefab. The
 * builder then assigns the public fields of each controller directly, so the controllers never
 * have to find those objects themselves.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Menu, GamePlay and Shop scenes in code, as Unity would load them from their scene
/// files: the objects, names, tags, components and wired fields that src/ looks up. Art is a blank
/// placeholder sprite.
/// </summary>
public static class Scenes
{
    /// <summary>The x of the red car's two lanes, then the blue car's, where ObsController spawns; ObsRedController's hazards wait above the red lanes.</summary>
    static readonly float[] lanes = { -1.84f, -0.61f, 0.6852159f, 1.9152159f };

    public static void Register()
    {
        // These names are the ones Host.Load expects, for example "Menu" in Program.Main.
        Host.Register("Menu", Menu);
        Host.Register("GamePlay", GamePlay);
        Host.Register("Shop", Shop);
    }

    static void Menu()
    {
        Camera();
        var menu = Obj("MenuManager").AddComponent<MenuManager>();
        menu.MusicOn = Obj("MusicOn");
        menu.MusicOff = Obj("MusicOff");
        menu.SoundOn = Obj("SoundOn");
        menu.SoundOff = Obj("SoundOff");
        // The two sources sit on the same object, and GetComponent would only return the first
        // one. Assigning both fields directly keeps music and effects apart.
        menu.audioBackground = menu.gameObject.AddComponent<AudioSource>();
        menu.audioSound = menu.gameObject.AddComponent<AudioSource>();
        Obj("Ads").AddComponent<initAds>();
    }

    static void GamePlay()
    {
        Camera();
        var game = Obj("GameController").AddComponent<GamePlayController>();
        game.audioBackground = game.gameObject.AddComponent<AudioSource>();
        game.audioSound = game.gameObject.AddComponent<AudioSource>();
        // A clip's length is how long an AudioSource reports isPlaying after PlayOneShot: 0.5 s
        // for ok and 1 s for crash.
        game.ok = new AudioClip("ok", 0.5f);
        game.crash = new AudioClip("crash", 1f);
        game.HowToPlay = Obj("HowToPlay");
        // This screen starts inactive, so GameObject.Find and the click command cannot reach it
        // until something activates it. PlayAgainScreen below starts the same way.
        game.GameOverScreen = Obj("GameOverScreen", active: false);
        game.PauseScreen = Obj("PauseScreen");
        game.PlayAgainSceen = Obj("PlayAgainScreen", active: false);
        game.ButtonPause = Obj("ButtonPause");
        game.ButtonResume = Obj("ButtonResume");
        game.countText = Label("Score");
        game.gameoverScore = Label("GameOverScore");
        game.hightScore = Label("HighScore");
        game.coinText = Label("Coins");

        var blue = Car("BlueCar", 1.85f);
        var blueCar = blue.AddComponent<BlueCarController>();
        blueCar.carType1 = Art("BlueCar1", 0.8f, 1.6f);
        blueCar.carType2 = Art("BlueCar2", 0.8f, 1.6f);
        blueCar.BlueBreak = Effect("BlueBreak");
        var red = Car("RedCar", -1.85f);
        var redCar = red.AddComponent<RedCarController>();
        redCar.carType1 = Art("RedCar1", 0.8f, 1.6f);
        redCar.carType2 = Art("RedCar2", 0.8f, 1.6f);
        redCar.RedBreak = Effect("RedBreak");
        Obj("BlueParticle", 1.85f, -3.6f);
        Obj("RedParticle", -1.85f, -3.6f);

        // Both ObsControllers share the coin and trap prefabs but each gets its own gas. Trap1 to
        // Trap4 are tagged Trap, while Trap5 and Trap6 are tagged runTrap.
        var items = new[] { Item("Coin", "Coin"), Item("Trap1", "Trap"), Item("Trap2", "Trap"), Item("Trap3", "Trap"),
            Item("Trap4", "Trap"), Item("Trap5", "runTrap"), Item("Trap6", "runTrap") };
        foreach (var name in new[] { "ObstructionsBlue", "ObstructionsRed" })
        {
            var obs = Obj(name).AddComponent<ObsController>();
            obs.coin = items[0];
            obs.gas = Item(name == "ObstructionsBlue" ? "Cricle_blue" : "Cricle_red", "Gas");
            obs.trap1 = items[1];
            obs.trap2 = items[2];
            obs.trap3 = items[3];
            obs.trap4 = items[4];
            obs.trap5 = items[5];
            obs.trap6 = items[6];
        }
        var hazards = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            hazards[i] = Item("Hazard" + (i + 1), "runTrap");
            // i / 2 is integer division, so each pair of hazards shares a row. For example, i = 0
            // sits at (-1.84, 5.58), i = 3 at (-0.61, 7.08) and i = 5 at (-0.61, 8.58). Only the
            // red lanes are used.
            hazards[i].transform.position = new Vector3(lanes[i % 2], 5.58f + i / 2 * 1.5f, 0);
        }
        var obsRed = Obj("Hazards").AddComponent<ObsRedController>();
        obsRed.Red1 = hazards[0];
        obsRed.Red2 = hazards[1];
        obsRed.Red3 = hazards[2];
        obsRed.Red4 = hazards[3];
        obsRed.Red5 = hazards[4];
        obsRed.Red6 = hazards[5];

        var road = Obj("Background").AddComponent<BgController>();
        // The three road tiles are 19.17 tall and stacked at y 0, 19.17 and 38.34, so each begins
        // where the one below it ends. Bg3 reuses the Road1 art.
        road.Bg1 = Sprite(Obj("Bg1", 0, 0), "Road1", 5.625f, 19.17f);
        road.Bg2 = Sprite(Obj("Bg2", 0, 19.17f), "Road2", 5.625f, 19.17f);
        road.Bg3 = Sprite(Obj("Bg3", 0, 38.34f), "Road1", 5.625f, 19.17f);
        Sprite(Obj("Backdrop"), "Backdrop", 4, 8).AddComponent<Scaler>();

        // Each touch area is 540 points wide and 1920 tall. ButtonRed covers x 0 to 540 and
        // ButtonBlue covers 540 to 1080, and because Rect.Contains excludes the right edge, a tap
        // at x = 540 lands on ButtonBlue.
        Touch("ButtonBlue", 540, blue, red);
        Touch("ButtonRed", 0, blue, red);
        // Two thin strips span the road width, at y -4.5 and y -6.5. An item box 0.8 tall overlaps
        // the first strip while its centre is within (0.8 + 0.2) / 2 = 0.5 of y -4.5.
        var line = Box(Obj("GameOverCrile", 0, -4.5f), 5.625f, 0.2f).AddComponent<GameOverCrile>();
        line.Blue = Art("BlueCircle", 0.8f, 0.8f);
        line.Blue.AddComponent<AnimationController>();
        line.Red = Art("RedCircle", 0.8f, 0.8f);
        line.Red.AddComponent<AnimationController>();
        Box(Obj("Destroy", 0, -6.5f, "Destroy"), 5.625f, 0.2f);

        var share = Obj("ButtonShare");
        // The Button is added on the same object and handed straight to the share controller.
        share.AddComponent<ShareButtonControler>().buttonShare = share.AddComponent<Button>();
    }

    static void Shop()
    {
        Camera();
        var shop = Obj("ShopManager").AddComponent<ShopManager>();
        shop.coin = Label("Coins");
        shop.coin.gameObject.AddComponent<Animator>();
        shop.priceRed = Label("PriceRed");
        shop.priceBlue = Label("PriceBlue");
        shop.textTime = Label("TextTime");
        shop.carRed = ShopCar("CarRed", "RedCar");
        shop.carBlue = ShopCar("CarBlue", "BlueCar");
        shop.btnBuyCarRed = Obj("BuyRed");
        shop.btnBuyCarBlue = Obj("BuyBlue");
        shop.btnSelectCarRed = Obj("SelectRed");
        // Only the select buttons get a Button component; the buy buttons are plain objects.
        shop.btnSelectCarRed.AddComponent<Button>();
        shop.btnSelectCarBlue = Obj("SelectBlue");
        shop.btnSelectCarBlue.AddComponent<Button>();
    }

    static void Camera()
    {
        // The MainCamera tag is what Camera.main searches for.
        Obj("Main Camera", 0, 0, "MainCamera").AddComponent<UnityEngine.Camera>().orthographicSize = 5;
    }

    static GameObject Obj(string name, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        // The GameObject constructor already adds the object to the scene's list, so the tag and
        // the active state set here only change an object that is already live.
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0);
        obj.SetActive(active);
        return obj;
    }

    static GameObject Sprite(GameObject obj, string sprite, float width, float height)
    {
        obj.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite, new Vector2(width, height));
        return obj;
    }

    static GameObject Box(GameObject obj, float width, float height)
    {
        obj.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return obj;
    }

    static Text Label(string name) => Obj(name).AddComponent<Text>();

    /// <summary>A prefab that holds only a sprite.</summary>
    static GameObject Art(string sprite, float width, float height) => Sprite(Host.Prefab(sprite), sprite, width, height);

    /// <summary>
    /// The body art is the name plus "3", for example "BlueCar3", while carType1 and carType2 use
    /// "BlueCar1" and "BlueCar2". The sprite and the collider are both 0.8 by 1.6, centred at y -3.
    /// </summary>
    static GameObject Car(string name, float x) => Box(Sprite(Obj(name, x, -3), name + "3", 0.8f, 1.6f), 0.8f, 1.6f);

    static GameObject Effect(string name)
    {
        var effect = Host.Prefab(name);
        var particles = effect.AddComponent<ParticleSystem>();
        // These are short bursts: 0.3 s of emission and particles that live 0.5 s.
        particles.duration = 0.3f;
        particles.startLifetime = 0.5f;
        return effect;
    }

    /// <summary>A prefab of something on the road: a coin, gas or a trap.</summary>
    static GameObject Item(string name, string tag)
    {
        // The collider matches the 0.8 square art, and the tag and the ObstructionsControlle go on
        // the prefab itself, so every copy made from it carries them.
        var item = Box(Art(name, 0.8f, 0.8f), 0.8f, 0.8f);
        item.tag = tag;
        item.AddComponent<ObstructionsControlle>();
        return item;
    }

    static void Touch(string name, float left, GameObject blue, GameObject red)
    {
        var button = Obj(name);
        // The RectTransform is added to a plain object, and its rect is the screen area that
        // RectTransformUtility tests against.
        button.AddComponent<RectTransform>().rect = new Rect(left, 0, 540, 1920);
        var touch = button.AddComponent<TouchScreen>();
        touch.carBlue = blue;
        touch.carRed = red;
    }

    /// <summary>The shop's car; its "ChoiseCar" clip ends by calling ChangeCar, as the animation's event does.</summary>
    static GameObject ShopCar(string name, string art)
    {
        var car = Sprite(Obj(name), art + "1", 0.8f, 1.6f);
        // When Play("ChoiseCar") runs, the Animator invokes ChangeCar 0.25 s later on every
        // MonoBehaviour of this object at that moment. That includes the CarAnimation added just
        // below, even though it is added after the Animator.
        car.AddComponent<Animator>().events["ChoiseCar"] = ("ChangeCar", 0.25f);
        var animation = car.AddComponent<CarAnimation>();
        // The three frames use the art names with suffixes 1 to 3, for example "RedCar1" to
        // "RedCar3".
        animation.type1 = Art(art + "1", 0.8f, 1.6f);
        animation.type2 = Art(art + "2", 0.8f, 1.6f);
        animation.type3 = Art(art + "3", 0.8f, 1.6f);
        return car;
    }
}
