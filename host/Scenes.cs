// The host's scenes, built in code with the game's classes wired as Unity's inspector would.
// Art and sound are blank placeholders: sprites and clips that have only a name.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each scene builder is registered by name with Engine.AddScene; it creates that scene's objects
/// and fills in the fields that the game's components read.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Host.Start loads this scene when no scene name is given.
    /// </summary>
    public const string First = "PreLoader";

    public static void Register()
    {
        // The floor uses layer 8 and every enemy prefab uses layer 9; Bullet tests for layer 9 by
        // number.
        LayerMask.names[8] = "Floor";
        LayerMask.names[9] = "Enemy";
        Engine.AddScene("PreLoader", PreLoaderScene);
        Engine.AddScene("Menu", MenuScene);
        // The Loading scene holds only one object, which carries LoadingScreen.
        Engine.AddScene("Loading", () => Obj("LoadingScreen", null, typeof(LoadingScreen)));
        Engine.AddScene("StartLevel", StartLevelScene);
        Engine.AddScene("Shop", ShopScene);
        // Both level scenes come from LevelScene; only the boss map passes true.
        Engine.AddScene("Level01", () => LevelScene(false));
        Engine.AddScene("BossMapScene", () => LevelScene(true));
        Engine.AddScene("EndGame", EndGameScene);
    }

    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        // The constructor adds one component for each listed type.
        var go = new GameObject(name, types);
        // Passing false keeps the object's local values rather than its world position.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject At(string name, Transform parent, float x, float z, params Type[] types)
    {
        GameObject go = Obj(name, parent, types);
        // y is always 0, so points lie on the floor plane.
        go.transform.localPosition = new Vector3(x, 0f, z);
        return go;
    }

    /// <summary>
    /// Each call makes a new child object that carries just this one component.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component { return Obj(name, parent).AddComponent<T>(); }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent, params UnityAction[] onClick)
    {
        Button b = Add<Button>(name, parent);
        // A click runs the listeners in the order they were added; the shop's Start button depends
        // on that order.
        foreach (UnityAction a in onClick) b.onClick.AddListener(a);
        return b;
    }

    /// <summary>
    /// Each call makes a new root object named Canvas with a RectTransform, which is why callers
    /// can cast it to RectTransform.
    /// </summary>
    static Transform Canvas() { return Obj("Canvas", null, typeof(RectTransform)).transform; }

    static GameObject Prefab(string name, params Type[] types) { return Engine.Prefab(new GameObject(name, types)); }

    /// <summary>A popup prefab: faded out at first, its text and buttons as children.</summary>
    static GameObject Popup<T>(params string[] buttons) where T : Component
    {
        GameObject popup = Prefab(typeof(T).Name, typeof(RectTransform), typeof(T));
        // At alpha 0, Host's show marks the popup and its children as hidden until something
        // raises the alpha.
        popup.AddComponent<CanvasGroup>().alpha = 0f;
        // Content is always child 0 and the buttons follow in the order passed; MenuScene and
        // PopupOne read them back with GetChild.
        Label("Content", popup.transform);
        foreach (string b in buttons) Btn(b, popup.transform);
        return popup;
    }

    static void PreLoaderScene()
    {
        Transform canvas = Canvas();
        PreLoader preLoader = Obj("PreLoader", null).AddComponent<PreLoader>();
        preLoader.message = Label("Message", canvas);
        // okBtn is a panel's CanvasGroup, not a button; at alpha 0 the Download button inside it
        // shows as hidden.
        preLoader.okBtn = Obj("DownloadPanel", canvas).AddComponent<CanvasGroup>();
        preLoader.okBtn.alpha = 0f;
        // Clicking Download calls the PreLoader's OnClickObbDownload.
        Btn("Download", preLoader.okBtn.transform, preLoader.OnClickObbDownload);
    }

    static void MenuScene()
    {
        Transform canvas = Canvas();
        // All four menu components sit on one object, so the GetComponent calls below find them
        // together.
        GameObject menu = Obj("Menu", null, typeof(PlayerInfo), typeof(MenuController), typeof(StartGame), typeof(LocalizationUI));
        StartGame startGame = menu.GetComponent<StartGame>();
        MenuController controller = menu.GetComponent<MenuController>();
        Button newGame = Btn("NewGame", canvas, startGame.StartNewGame);
        // Continue loads StartLevel through MenuController, and StartGame keeps the button in
        // continueBtn.
        startGame.continueBtn = Btn("Continue", canvas, () => controller.LoadScene("StartLevel"));
        Button exit = Btn("Exit", canvas, controller.ExitGame);
        // Each of the three buttons gets a child Text named after it, for example NewGameText.
        foreach (Button b in new[] { newGame, startGame.continueBtn, exit }) Label(b.name + "Text", b.transform);
        // goArray holds the three button objects in the order NewGame, Continue, Exit.
        menu.GetComponent<LocalizationUI>().goArray = new[] { newGame.gameObject, startGame.continueBtn.gameObject, exit.gameObject };
        // Children 0, 1 and 2 of this popup are Content, Yes and No.
        GameObject popup = Popup<PopupTwoButtons>("Yes", "No");
        PopupTwoButtons two = popup.GetComponent<PopupTwoButtons>();
        two.contentText = popup.transform.GetChild(0).GetComponent<Text>();
        two.yesBtn = popup.transform.GetChild(1).GetComponent<Button>();
        two.noBtn = popup.transform.GetChild(2).GetComponent<Button>();
        startGame.popupPrefab = popup;
        startGame.popupParent = (RectTransform)canvas;
    }

    static GameObject PopupOne()
    {
        GameObject popup = Popup<PopupOneButtons>("OK");
        PopupOneButtons one = popup.GetComponent<PopupOneButtons>();
        one.contentText = popup.transform.GetChild(0).GetComponent<Text>();
        one.okBtn = popup.transform.GetChild(1).GetComponent<Button>();
        return popup;
    }

    static void StartLevelScene()
    {
        Transform canvas = Canvas();
        GameObject screen = Obj("StartLevel", null, typeof(PlayerInfo), typeof(MenuController), typeof(StartLevel));
        StartLevel startLevel = screen.GetComponent<StartLevel>();
        MenuController controller = screen.GetComponent<MenuController>();
        startLevel.levelsGrop = Add<ToggleGroup>("Levels", canvas);
        // Toggles Level1 to Level8 share one group and all start non-interactable; each has a
        // LevelNumber whose id matches its number, plus a hidden Done image.
        for (int id = 1; id <= 8; id++)
        {
            Toggle toggle = Add<Toggle>("Level" + id, startLevel.levelsGrop.transform);
            toggle.group = startLevel.levelsGrop;
            toggle.interactable = false;
            LevelNumber number = toggle.gameObject.AddComponent<LevelNumber>();
            number.id = id;
            number.DoneMark = Add<Image>("Done" + id, toggle.transform);
            number.DoneMark.sprite = new Sprite("done");
            number.DoneMark.gameObject.SetActive(false);
        }
        startLevel.coins = Label("Coins", canvas);
        startLevel.crystals = Label("Crystals", canvas);
        startLevel.score = Label("Score", canvas);
        // These match the cheapest weapon (Rifle, 4 coins) and the cheapest guard (Guard1, 3
        // coins) set up in ShopScene.
        startLevel.minWeaponCost = 4;
        startLevel.minGuardCost = 3;
        Btn("Play", canvas, startLevel.StartGame);
        // Both buttons call LoadShopScene and differ only in the name they pass.
        Btn("Shop", canvas, () => controller.LoadShopScene("Shop"));
        Btn("Equipment", canvas, () => controller.LoadShopScene("Equipment"));
        startLevel.popupOneBtnPrefab = PopupOne();
        startLevel.popupParent = (RectTransform)canvas;
    }

    static void ShopScene()
    {
        Transform canvas = Canvas();
        GameObject go = Obj("Shop", null, typeof(PlayerInfo), typeof(MenuController), typeof(AudioSource), typeof(Shop));
        Shop shop = go.GetComponent<Shop>();
        shop.playerInfo = go.GetComponent<PlayerInfo>();
        shop.playerIcon = new Sprite("player");
        shop.purchaseClip = new AudioClip("purchase");
        shop.hpPrice = 2;
        // Arguments are id, name, price, ammo and ammo price; for example, the Shotgun is id 1 at
        // 20 coins with 20 ammo at 0.5 each, and each id equals its index.
        shop.shopWeapons = new[] { Weapon(0, "Rifle", 4, 30, 0.1f), Weapon(1, "Shotgun", 20, 20, 0.5f), Weapon(2, "Flamethrower", 40, 100, 0.1f) };
        // Mine and guard ids also start at 0 and follow array order.
        shop.shopMines = new[] { new ShopMine { id = 0, name = "FireMine", icon = new Sprite("FireMine"), coinsPrice = 1 },
                                 new ShopMine { id = 1, name = "PlasmaMine", icon = new Sprite("PlasmaMine"), coinsPrice = 2 } };
        shop.shopGuards = new[] { new ShopGuard { id = 0, name = "Guard1", icon = new Sprite("Guard1"), coinsPrice = 3 },
                                  new ShopGuard { id = 1, name = "Guard2", icon = new Sprite("Guard2"), coinsPrice = 30 } };
        shop.coinsText = Label("Coins", canvas);
        shop.crystalsText = Label("Crystals", canvas);
        shop.scoreText = Label("Score", canvas);
        // The shop window, equip window and slide buttons start inactive, so Host's list and show
        // skip them until they are turned on.
        shop.ShopWindow = Obj("ShopWindow", canvas);
        shop.ShopItemsContainer = Obj("ShopItems", shop.ShopWindow.transform).transform;
        shop.ShopWindow.SetActive(false);
        shop.EquipWindow = Obj("EquipWindow", canvas, typeof(ScrollRect));
        shop.EquipItemsContainer = Obj("EquipItems", shop.EquipWindow.transform).transform;
        shop.EquipWindow.SetActive(false);
        shop.SlideButtons = Obj("SlideButtons", canvas);
        Btn("Left", shop.SlideButtons.transform);
        Btn("Right", shop.SlideButtons.transform);
        shop.SlideButtons.SetActive(false);
        shop.StartButton = Add<CanvasGroup>("StartPanel", canvas);
        // A Start click runs NextButton first and then ShopingDone.
        Btn("Start", shop.StartButton.transform, shop.NextButton, shop.ShopingDone);
        shop.popupOneBtnPrefab = PopupOne();
        shop.popupParent = (RectTransform)canvas;

        // The item prefab's own Button calls its OnClickItem; its children are Picture, Frame and
        // CoinsPrice, with the Price label under CoinsPrice.
        ShopItem item = Prefab("ShopItem", typeof(Button), typeof(ShopItem)).GetComponent<ShopItem>();
        item.GetComponent<Button>().onClick.AddListener(item.OnClickItem);
        item.itemPicture = Add<Image>("Picture", item.transform);
        item.itemFrame = Add<Image>("Frame", item.transform);
        item.itemFrame.sprite = new Sprite("frame");
        item.coinsPrice = Add<Image>("CoinsPrice", item.transform);
        item.coinsPrice.sprite = new Sprite("coin");
        item.itemPrice = Label("Price", item.coinsPrice.transform);
        // The Frame image starts with the frame sprite; shopItemFrame is a separate boughtFrame
        // sprite.
        item.shopItemFrame = new Sprite("boughtFrame");
        shop.ShopItemClosePrefab = item.gameObject;

        // Each weapon row has a picture, a toggle, an ammo label and a BuyAmmo button wired to the
        // row's own BuyAmmo.
        EquipWeapon row = Prefab("EquipWeapon", typeof(EquipWeapon)).GetComponent<EquipWeapon>();
        row.weaponPicture = Add<Image>("WeaponPicture", row.transform);
        row.toggle = Add<Toggle>("WeaponToggle", row.transform);
        row.ammoText = Label("Ammo", row.transform);
        row.buyAmmoButton = Btn("BuyAmmo", row.transform, row.BuyAmmo).gameObject;
        // The equipment tile has a health slider, a Buy button with the price label inside it, and
        // a Weapons container for rows made from equipWeaponPrefab.
        EquipItem tile = Prefab("EquipItem", typeof(EquipItem)).GetComponent<EquipItem>();
        tile.itemPicture = Add<Image>("Picture", tile.transform);
        tile.healthProgress = Add<Slider>("Health", tile.transform);
        tile.buyButton = Btn("Buy", tile.transform, tile.OnClickBuy).gameObject;
        tile.itemPrice = Label("Price", tile.buyButton.transform);
        tile.equipWeaponsContainer = Obj("Weapons", tile.transform).transform;
        tile.equipWeaponPrefab = row.gameObject;
        shop.EquipItemClosePrefab = tile.gameObject;
    }

    static ShopWeapon Weapon(int id, string name, int price, int ammo, float ammoPrice)
    {
        // The icon sprite takes the weapon's name, so show prints, for example, image Rifle.
        return new ShopWeapon { id = id, name = name, icon = new Sprite(name), coinsPrice = price, ammo = ammo, ammoPrice = ammoPrice };
    }

    static void EndGameScene()
    {
        Transform canvas = Canvas();
        MenuController controller = Obj("EndGame", null).AddComponent<MenuController>();
        Label("EndText", canvas, "Congratulations! You have cleared every level.");
        Btn("Menu", canvas, () => controller.LoadScene("Menu"));
    }

    /// <summary>Level01 and the boss map: one level; the boss map sets isMapBoss, so only its boss comes.</summary>
    static void LevelScene(bool bossMap)
    {
        // The floor is a 600 by 400 box, 0.1 thick, on the layer that Register names Floor.
        GameObject floor = At("Floor", null, 0f, 0f, typeof(BoxCollider));
        floor.layer = 8;
        floor.GetComponent<BoxCollider>().size = new Vector3(600f, 0.1f, 400f);
        Transform hud = Canvas();
        GameObject music = Obj("AudioController", null, typeof(AudioSource), typeof(AudioController));
        AudioController audioController = music.GetComponent<AudioController>();
        // AudioController.PlayMusic picks one of these clips by its name.
        audioController.musicClips = Array.ConvertAll(new[] { "level", "scalapendra", "boss", "boss2", "boss3" }, n => new AudioClip(n));
        FaceIconController faceIcon = Obj("FaceIcon", hud, typeof(Image), typeof(Animator), typeof(FaceIconController)).GetComponent<FaceIconController>();

        // All player components sit on one object tagged Player, so each can reach the others with
        // GetComponent.
        GameObject player = Obj("Player", null, typeof(Rigidbody), typeof(Animator), typeof(AudioSource), typeof(PlayerInfo), typeof(PlayerController),
            typeof(PlayerHealth), typeof(PlayerMovement), typeof(BombController), typeof(WeaponController), typeof(GuardsManager), typeof(BonusController));
        player.tag = "Player";
        player.AddComponent<SphereCollider>();
        PlayerController controller = player.GetComponent<PlayerController>();
        PlayerHealth health = player.GetComponent<PlayerHealth>();
        health.playerInfo = player.GetComponent<PlayerInfo>();
        health.healthSlider = Add<Slider>("HealthSlider", hud);
        health.damageImage = Add<Image>("DamageImage", hud);
        // The damage overlay starts fully transparent.
        health.damageImage.color = Color.clear;
        health.halfLifeIcon = Add<CanvasGroup>("HalfLifeIcon", hud);
        health.faceIcon = faceIcon;
        // PlayerHealth gets the music object's AudioSource, not its AudioController.
        health.audioController = music.GetComponent<AudioSource>();
        health.deathClip = new AudioClip("death");
        controller.fistButton = Obj("Fist", hud, typeof(Image), typeof(FistButton)).GetComponent<FistButton>();
        controller.mutantAttack = Obj("MutantAttack", hud, typeof(Image), typeof(MutantAttack)).GetComponent<MutantAttack>();
        controller.mutantAttack.playerController = controller;
        controller.mutantAttack.shootBtn = controller.mutantAttack.GetComponent<Image>();
        // The button image and shootBtnOff share one mutantOff sprite, so the button starts in its
        // off look.
        controller.mutantAttack.shootBtn.sprite = controller.mutantAttack.shootBtnOff = new Sprite("mutantOff");
        controller.mutantAttack.shootBtnOn = new Sprite("mutantOn");
        GameObject fist = Prefab("FistPunch", typeof(SphereCollider), typeof(FistCollider));
        fist.GetComponent<FistCollider>().attackDamage = 1;
        fist.GetComponent<FistCollider>().FistHitFX = Prefab("FistHit");
        controller.fistPrefab = fist;
        GameObject mutant = Prefab("MutantBlast", typeof(SphereCollider), typeof(MutantAttackBullet));
        MutantAttackBullet blast = mutant.GetComponent<MutantAttackBullet>();
        blast.sphereCollider = mutant.GetComponent<SphereCollider>();
        // The blast collider is a trigger of radius 3 that starts disabled; the blast deals 5
        // damage after a 0.3 second delay.
        blast.sphereCollider.radius = 3f;
        blast.sphereCollider.isTrigger = true;
        blast.sphereCollider.enabled = false;
        blast.GroundEmitter = Obj("GroundFX", mutant.transform, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
        blast.damageDelay = 0.3f;
        blast.attackDamage = 5;
        controller.mutantAttackPrefab = mutant;

        // One bullet prefab with a radius of 0.2 serves the Rifle, the Shotgun and both guard
        // guns; the Flamethrower, at index 2, gets its own flame.
        GameObject bullet = Prefab("Bullet", typeof(Rigidbody), typeof(Bullet));
        bullet.AddComponent<SphereCollider>().radius = 0.2f;
        string[] guns = { "Rifle", "Shotgun", "Flamethrower" };
        var weapons = new Weapons[3];
        for (int i = 0; i < 3; i++)
        {
            PlayerShooting gun = Gun(guns[i], player.transform, bullet, i == 2);
            gun.playerController = controller;
            Image icon = Add<Image>(guns[i] + "Icon", hud);
            icon.sprite = new Sprite(guns[i]);
            gun.ammoAmountUI = Label(guns[i] + "Ammo", icon.transform);
            // Ids 0, 1 and 2 are Rifle, Shotgun and Flamethrower, the same ids the shop uses; each
            // entry links the gun, its ammo label and its HUD icon.
            weapons[i] = new Weapons { id = i, WeaponPrefab = gun.gameObject, AmmonAmountUI = gun.ammoAmountUI, weaponButton = icon.gameObject };
        }
        player.GetComponent<WeaponController>().weapons = weapons;
        var guards = new Guards[2];
        for (int i = 0; i < 2; i++)
        {
            // The guards are root objects at (-2, 0, -2) and (2, 0, -2), not children of the
            // player, and each has its own PlayerHealth.
            GameObject guard = At("Guard" + (i + 1), null, i == 0 ? -2f : 2f, -2f, typeof(Animator), typeof(AudioSource), typeof(PlayerHealth), typeof(GuardAttack));
            // Each guard's gun is a child of that guard and points back to the guard's
            // GuardAttack.
            Gun("Guard" + (i + 1) + "Gun", guard.transform, bullet, false).guardAttack = guard.GetComponent<GuardAttack>();
            guards[i] = new Guards { id = i, guardGO = guard };
        }
        player.GetComponent<GuardsManager>().guards = guards;

        BombController bombs = player.GetComponent<BombController>();
        bombs.fireBombCountUI = Label("FireBombCount", hud);
        bombs.plasmaBombCountUI = Label("PlasmaBombCount", hud);
        Btn("FireBomb", hud, bombs.SetFireBomb);
        Btn("PlasmaBomb", hud, bombs.SetPlasmaBomb);
        bombs.fireBombPrefab = Prefab("FireMine");
        bombs.plasmaBombPrefab = Prefab("PlasmaMine");
        bombs.ExploisionFXPrefab = Prefab("Explosion");
        bombs.ExploisionFXPlasmaPrefab = Prefab("PlasmaExplosion");
        bombs.TimerPrefab = Prefab("BombTimer");
        Obj("TimerText", bombs.TimerPrefab.transform, typeof(TextMesh));
        // Bombs go off after 3 seconds with a blast radius of 10.
        bombs.BombTime = 3f;
        bombs.bombRadius = 10f;
        bombs.explosionSound = new AudioClip("explosion");

        GameObject rig = Obj("CameraRig", null, typeof(CameraFollow));
        // The rig starts 10 units behind the player, who is at the origin, and CameraFollow keeps
        // that starting offset; the camera itself sits 20 units above the rig.
        rig.transform.position = new Vector3(0f, 0f, -10f);
        rig.GetComponent<CameraFollow>().target = player.transform;
        GameObject cam = Obj("Main Camera", rig.transform, typeof(Camera), typeof(CameraShake));
        cam.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0f, 20f, 0f);

        // All enemies share one blood prefab and one appear prefab.
        GameObject blood = Prefab("Blood"), appear = Prefab("AppearFX");
        GameObject managers = Obj("EnemyManager", null, typeof(LevelManager), typeof(EnemyManager));
        EnemyManager enemies = managers.GetComponent<EnemyManager>();
        enemies.isMapBoss = bossMap;
        enemies.playerHealth = health;
        enemies.player = player.transform;
        enemies.AudioController = audioController;
        enemies.cameraShake = cam.GetComponent<CameraShake>();
        enemies.cameraFollow = rig.GetComponent<CameraFollow>();
        enemies.faceIcon = faceIcon;
        // Given as name, health and score: Zombie 3 and 10, Runner 2 and 15, Brute 6 and 25.
        enemies.enemyPrefabs = new[] { Enemy("Zombie", 3f, 10, false, blood, appear), Enemy("Runner", 2f, 15, false, blood, appear), Enemy("Brute", 6f, 25, false, blood, appear) };
        enemies.spawnPoints = Transforms(Points("SpawnPoint", null, -15f, 10f, 15f, 10f, -15f, -10f, 15f, -10f));
        enemies.ScalapendraPrefab = Enemy("Scalapendra", 2f, 5, false, blood, appear);
        enemies.ScalapendrasPoints = Points("ScalapendraPoint", null, -10f, 15f, 10f, 15f);
        enemies.ScalapendrasPointFX = new[] { Prefab("ScalapendraHole") };
        // The bosses have 40, 50 and 80 health and are worth 100, 150 and 300 points.
        enemies.bossPrefab = new[] { Enemy("Boss1", 40f, 100, true, blood, appear), Enemy("Boss2", 50f, 150, true, blood, appear), Enemy("Boss3", 80f, 300, true, blood, appear) };
        enemies.BossPoints = Points("BossPoint", null, -20f, 20f, 20f, -20f);
        // The additional boss points lie 4 units further out on x than the main ones.
        enemies.BossPointsAdditional = Points("BossPointB", null, -24f, 20f, 24f, -20f);

        // The HUD canvas object itself carries the Animator, AudioSource, MenuController and
        // UIManager.
        GameObject ui = hud.gameObject;
        ui.AddComponent<Animator>();
        ui.AddComponent<AudioSource>();
        ui.AddComponent<MenuController>();
        UIManager uiManager = ui.AddComponent<UIManager>();
        uiManager.playerHealth = health;
        uiManager.bombController = bombs;
        uiManager.audioController = audioController;
        uiManager.enemyManager = enemies;
        uiManager.GameOverScreenDelay = 1f;
        uiManager.victoryClip = new AudioClip("victory");
        uiManager.gameoverClip = new AudioClip("gameover");
        uiManager.flashText = Label("FlashText", hud);
        uiManager.endText = Label("EndText", hud);
        // EnemyManager and UIManager each hold a reference to the other.
        enemies.uiManager = uiManager;
        // The Score object gets its ScoreManager first and its Text afterwards.
        Add<ScoreManager>("Score", hud).gameObject.AddComponent<Text>();
        Btn("Menu", hud, uiManager.BackToMenu);

        StarManager stars = Obj("StarManager", null).AddComponent<StarManager>();
        stars.starPoints = Transforms(Points("StarPoint", null, -8f, 8f, 8f, -8f));
        stars.starPrefab = Prefab("Star");
        // Stars and carrots use a 35 second spawn delay; mushrooms use 5 seconds.
        stars.spawnDelay = 35f;
        stars.fairyPrefab = Prefab("Fairy", typeof(Fairy));
        stars.spawnFairyPoint = At("FairyPoint", null, 0f, 12f).transform;
        stars.player = player.transform;
        CarrotManager carrots = Obj("CarrotManager", null).AddComponent<CarrotManager>();
        carrots.carrotPoints = Transforms(Points("CarrotPoint", null, -12f, -4f, 12f, 4f));
        carrots.carrotPrefab = Prefab("Carrot");
        carrots.spawnDelay = 35f;
        MashroomManager mashrooms = Obj("MashroomManager", null).AddComponent<MashroomManager>();
        mashrooms.mashroomPoints = Transforms(Points("MashroomPoint", null, -5f, -12f, 0f, -12f, 5f, -12f));
        mashrooms.mashroomPrefab = Prefab("Mashroom");
        mashrooms.spawnDelay = 5f;
    }

    static GameObject Enemy(string name, float health, int score, bool boss, GameObject blood, GameObject appear)
    {
        GameObject enemy = Prefab(name, typeof(Animator), typeof(EnemyHealth), typeof(EnemyFX), typeof(EnemyAnimator), typeof(EnemyTarget));
        // Layer 9 is the one that Bullet checks before dealing damage.
        enemy.layer = 9;
        // Bosses get a collider radius of 2; all other enemies get 1.
        enemy.AddComponent<SphereCollider>().radius = boss ? 2f : 1f;
        EnemyHealth h = enemy.GetComponent<EnemyHealth>();
        h.startingHealth = health;
        h.scoreValue = score;
        h.isBoss = boss;
        enemy.GetComponent<EnemyFX>().bloodPrefab = blood;
        enemy.GetComponent<EnemyFX>().appearPrefab = appear;
        enemy.GetComponent<EnemyAnimator>().appearTime = 0.5f;
        enemy.GetComponent<EnemyTarget>().TargetPoint = enemy.transform;
        return enemy;
    }

    static GameObject[] Points(string name, Transform parent, params float[] xz)
    {
        // Values are read as x, z pairs: six values give three points named name1 to name3, and an
        // odd last value is dropped.
        var points = new GameObject[xz.Length / 2];
        for (int i = 0; i < points.Length; i++) points[i] = At(name + (i + 1), parent, xz[2 * i], xz[2 * i + 1]);
        return points;
    }

    static Transform[] Transforms(GameObject[] points) { return Array.ConvertAll(points, p => p.transform); }

    /// <summary>A gun: its fire effect in front, bullets from a prefab or (static) a flame it carries.</summary>
    static PlayerShooting Gun(string name, Transform holder, GameObject bullet, bool flame)
    {
        GameObject gun = Obj(name, holder, typeof(AudioSource), typeof(PlayerShooting));
        // The gun sits 0.5 above its holder, and its fire effect sits 1.5 ahead of the gun.
        gun.transform.localPosition = new Vector3(0f, 0.5f, 0f);
        PlayerShooting shooting = gun.GetComponent<PlayerShooting>();
        // The flamethrower's effect is a ParticleEmitter; every other gun gets a ParticleSystem
        // plus a Light.
        shooting.FXFire = Obj(name + "Fire", gun.transform, flame ? typeof(ParticleEmitter) : typeof(ParticleSystem));
        shooting.FXFire.transform.localPosition = new Vector3(0f, 0f, 1.5f);
        if (flame)
        {
            // The flame is a static Bullet with radius 2, placed 2 units ahead of the fire effect,
            // and it replaces the bullet argument.
            GameObject fire = Obj("Flame", shooting.FXFire.transform, typeof(Bullet));
            fire.transform.localPosition = new Vector3(0f, 0f, 2f);
            fire.GetComponent<Bullet>().isStatic = true;
            fire.AddComponent<SphereCollider>().radius = 2f;
            bullet = fire;
        }
        else shooting.FXFire.AddComponent<Light>();
        // For ordinary guns this is the shared prefab's transform; for the flamethrower it is the
        // flame's own transform.
        shooting.bullet = bullet.transform;
        return shooting;
    }
}
