// The host's part of the start: builds the game's three scenes in code, with the objects, components, field
// values and button wiring that the editor's scene files would hold. Art is a blank placeholder: a sprite is
// only a name.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine's scene load after the previous scene's objects are gone, so it
/// builds everything new. Awake and OnEnable reach these scripts only once the builder returns, so
/// the order of wiring within a builder doesn't matter to them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The menu's shop sprites and each gameplay ball's sprites are both built from this list, so
    /// an index names the same ball in both scenes; index 0 is the one the shop shows first.
    /// </summary>
    static readonly string[] BallNames = { "BallDefault", "BallBlue", "BallRainbow", "BallRed", "BallYellow", "BallGrey" };

    /// <summary>
    /// Engine.Boot and later loads accept only names registered here, matched without regard to
    /// case. Any other name logs an error and loads nothing, so this must run before Boot, as
    /// Program does.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["Splash"] = Splash;
        Engine.Scenes["STB"] = Menu;
        Engine.Scenes["Gameplay"] = Gameplay;
    }

    /// <summary>
    /// The name is all a sprite carries; Program.Screen prints it in brackets.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// x and y set the local position, so for a child of the camera they are offsets from the
    /// camera. With no parent the object is a scene root.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The default text is a single space, which Program.Screen treats as blank, so a label lists
    /// nothing until a script writes real text into it.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = " ", bool active = true)
    {
        var label = Obj(name, parent, active: active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>An Image whose sprite is named after the object: panels, pictures and buttons.</summary>
    static GameObject Picture(string name, GameObject parent, bool active = true)
    {
        var go = Obj(name, parent, active: active);
        go.AddComponent<Image>().sprite = Art(name);
        return go;
    }

    /// <summary>A tap calls the handlers in order, as the scene's OnClick entries would.</summary>
    static GameObject Btn(GameObject go, params Action[] onClick)
    {
        // The Image makes the button show in Program.Screen, which lists only texts and sprites,
        // and the Button is what Engine.Tap looks for. The menu passes its click sound last, so a
        // button's own action runs before the sound.
        go.AddComponent<Image>().sprite = Art(go.name);
        var button = go.AddComponent<Button>();
        foreach (var call in onClick) button.onClick.AddListener(call);
        return go;
    }

    /// <summary>
    /// Creates a fresh object at the parent's origin and wires it as above.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, params Action[] onClick) => Btn(Obj(name, parent), onClick);

    /// <summary>
    /// A world-space sprite on a SpriteRenderer rather than a UI Image, placed at x, y.
    /// </summary>
    static GameObject Drawn(string name, GameObject parent, float x, float y, string tag = "Untagged", bool active = true)
    {
        var go = Obj(name, parent, x, y, tag, active);
        go.AddComponent<SpriteRenderer>().sprite = Art(name);
        return go;
    }

    /// <summary>
    /// The object is first built as a root, then taken out of the scene, so finds skip it and its
    /// scripts don't run until it is copied. A radius of 0 or less adds no collider.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged", float radius = 0)
    {
        var go = Drawn(name, null, 0, 0, tag);
        if (radius > 0) go.AddComponent<CircleCollider2D>().radius = radius;
        return Engine.Prefab(go);
    }

    /// <summary>
    /// The image is its own root object, not a child of Splash; the fade script only holds a
    /// reference to its Image.
    /// </summary>
    static void Splash() => Obj("Splash", null).AddComponent<SplashFade>().splashImage = Picture("SplashImage", null).GetComponent<Image>();

    static void Menu()
    {
        var mm = Obj("MainMenu", null).AddComponent<MainMenuScript>();
        mm.gameObject.AddComponent<AudioSource>();
        var missions = mm.gameObject.AddComponent<MainMenuMissionsScript>();
        Obj("IapManager", null).AddComponent<IapManager>();
        // Bound once and passed as the last handler of every menu button.
        Action click = mm.onClickButtonSound;

        mm.BestScore = Label("BestScore", null);
        mm.isSoundText = Label("SoundText", null);
        Btn("Play", null, mm.onClickPlayButton, click);
        Btn("Settings", null, mm.onClickSettingButton, click);
        Btn("Shop", null, mm.onClickShopButton, click);
        // A second way into the shop: it runs the same handler as Shop, and the menu script keeps
        // its Image.
        mm.ShopAlertImage = Btn("ShopAlert", null, mm.onClickShopButton, click).GetComponent<Image>();
        mm.SoundButtonGameObject = Btn("Sound", null, mm.onClickSoundButton, click);
        // Kept in the order off, then on.
        mm.SoundButtonImages = new[] { Art("SoundOff"), Art("SoundOn") };
        Btn("Missions", null, mm.onClickMissionButton, click);
        Btn("Leaderboard", null, mm.onClickLeaderboard, click);
        Btn("Achievements", null, mm.onClickAchivements, click);
        // Created bare first because the button's handler belongs to an IAPModel, which has to be
        // added to this same object before Btn can take the handler.
        mm.AdButton = Obj("AdButton", null);
        Btn(mm.AdButton, mm.AdButton.AddComponent<IAPModel>().onClickNoAds, click);
        Btn("Facebook", null, mm.onClickFacebook, click);
        Btn("Google", null, mm.onClickGoogle, click);
        Btn("Twitter", null, mm.onClickTwitter, click);

        // The panels below are scene roots that start inactive; only their own children sit under
        // them.
        mm.SettingPanel = Picture("SettingPanel", null, false);
        Btn("Credits", mm.SettingPanel, mm.onClickCreditsButton, click);
        Btn("SettingCancel", mm.SettingPanel, mm.onClickSettingCancelButton, click);
        mm.CreditsPanel = Picture("CreditsPanel", null, false);
        Btn("CreditsCancel", mm.CreditsPanel, mm.onClickCreditsCancelButton, click);

        var shop = mm.ShopPanel = Picture("ShopPanel", null, false);
        mm.SwitchesText = Label("SwitchesText", shop);
        mm.NoOfLivesText = Label("NoOfLivesText", shop);
        mm.WarningText = Label("WarningText", shop);
        // New Sprite objects built from BallNames, separate from the ones each gameplay ball gets.
        mm.BallSprites = BallNames.Select(Art).ToArray();
        mm.ShopDisplayBallSprite = Obj("ShopDisplayBallSprite", shop);
        mm.ShopDisplayBallSprite.AddComponent<Image>().sprite = mm.BallSprites[0];
        mm.DefaultBall = Btn("DefaultBall", shop, mm.onClickDefaultBall, click);
        mm.BlueBall = Btn("BlueBall", shop, mm.onClickBlueBallButton, click);
        // Each entry is the button name, the price shown on its label and its handler; the price
        // here is only label text.
        var priced = new (string, string, Action)[]
        {
            ("RainbowBall", "500", mm.onClickRainbowBallButton), ("RedBall", "1500", mm.onClickRedBallButton),
            ("YellowBall", "5000", mm.onClickYellowBallButton), ("GreyBall", "7500", mm.onClickLastBallButton),
        };
        // Each built button is paired by Zip with its entry and gets a child label named Price
        // showing that entry's price, e.g. RedBall shows 1500.
        var paid = priced.Select(p => Btn(p.Item1, shop, p.Item3, click)).ToArray();
        foreach (var (ball, (_, price, _)) in paid.Zip(priced)) Label("Price", ball, price);
        (mm.RainbowBall, mm.RedBall, mm.YellowBall, mm.GreyBall) = (paid[0], paid[1], paid[2], paid[3]);
        Btn("ShopCancel", shop, mm.onClickShopCancelButton, click);

        // The mission list starts inactive; its ContentInMissionText child holds the fifty
        // objective buttons made below.
        mm.MissionView = Picture("MissionView", null, false);
        mm.ContentInMissionText = Obj("ContentInMissionText", mm.MissionView);
        Btn("MissionsBack", mm.MissionView, mm.onClickBackButtonOfMissions, click);
        // One panel and one text are shared by the menu script and the missions script, so both
        // act on the same objects.
        mm.MissionTextPanel = missions.MissionTextPanel = Picture("MissionTextPanel", null, false);
        mm.MissionText = missions.MissionText = Label("MissionText", mm.MissionTextPanel);
        Btn("MissionTextCancel", mm.MissionTextPanel, mm.onClickCancelButtonOfMissionPanel, click);
        mm.MissionDoneSprite = Art("MissionDone");
        // Objectives are numbered 1 to 50: Objective7 has a Number label reading 7. Every
        // objective's MissionButtonsScript is handed the same MissionText and MissionTextPanel.
        for (int i = 1; i <= 50; i++)
        {
            var objective = Obj("Objective" + i, mm.ContentInMissionText);
            var script = objective.AddComponent<MissionButtonsScript>();
            (script.MissionsText, script.MissiontextPanel) = (mm.MissionText, mm.MissionTextPanel);
            Btn(objective, script.onClickMissionButton, click);
            Label("Number", objective, i.ToString());
        }
    }

    /// <summary>Lanes 1 to 3 run at y 9, -1 and -11 between bars at 14, 4, -6 and -16; the spawn points are 30 ahead of the camera.</summary>
    static void Gameplay()
    {
        // Tagged MainCamera. It follows the first ball once m_Target is set below, and the
        // backdrop, bars and spawn points are its children.
        var camera = Obj("Main Camera", null, tag: "MainCamera");
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<SmoothFollow2D>();
        camera.AddComponent<Animator>();
        camera.AddComponent<AudioSource>();
        var quads = Obj("Quads", camera);
        var popper = quads.AddComponent<TextPopper>();
        popper.BackgroundObject = Obj("Background", quads);
        popper.BackgroundObject.AddComponent<SpriteRenderer>();
        popper.BackgroundSprite = new[] { Art("Background1"), Art("Background2"), Art("Background3") };
        popper.BoostSprite = Art("BoostBackground");
        // Bar i sits at y 14 - 10 i, giving 14, 4, -6 and -16. Each lane's two bars are therefore
        // 10 apart, with the lane's y halfway between them.
        var bars = Enumerable.Range(0, 4).Select(i => Obj("Bar" + i, camera, 0, 14 - 10 * i)).ToArray();
        foreach (var bar in bars) bar.AddComponent<SpriteRenderer>().sprite = Art("Bar");
        var transparent = Obj("Transparent", camera);
        // A root AudioSource set to volume 0.
        Obj("Audio Source", null).AddComponent<AudioSource>().volume = 0;
        // Built with a RectTransform because the next line casts its transform to one; a plain
        // transform would make that cast throw.
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        popper.Canvas = (RectTransform)canvas.transform;
        var ui = canvas.AddComponent<UIScript>();
        canvas.AddComponent<AudioSource>();

        // Generation, pooling, missions and the shared bar references all sit on this one root.
        var manager = Obj("GameManager", null);
        var statics = manager.AddComponent<StaticClass>();
        (statics.bars, statics.Transparent) = (bars, transparent);
        var generation = manager.AddComponent<WeaponGeneration>();
        generation.FirstQuad = Obj("FirstQuad", quads, 30, 9);
        generation.SecondQuad = Obj("SecondQuad", quads, 30, -1);
        generation.ThirdQuad = Obj("ThirdQuad", quads, 30, -11);
        // The warnings sit 8 closer to the camera than the spawn points, at the same lane heights,
        // and start hidden.
        generation.FirstQuadWarning = Drawn("FirstQuadWarning", quads, 22, 9, active: false);
        generation.SecondQuadWarning = Drawn("SecondQuadWarning", quads, 22, -1, active: false);
        generation.ThirdQuadWarning = Drawn("ThirdQuadWarning", quads, 22, -11, active: false);
        // Tagged Collectable with a radius 1 collider. The scripts are added after it has become a
        // prefab, so they run only in copies, where Engine's clone makes them wake anew.
        generation.CollectableObject = Prefab("Collectable", "Collectable", 1);
        generation.CollectableObject.AddComponent<Weapon1Script>();
        generation.CollectableObject.AddComponent<Rotator>();
        var pooler = manager.AddComponent<ObjectPooler>();
        // The three hazard prefabs are tagged Weapon, each with a radius 1 collider and its own
        // Weapon1Script, and they become the pooler's three objects.
        var hazards = new[] { "Hazard0", "Hazard1", "Hazard2" }.Select(h => Prefab(h, "Weapon", 1)).ToArray();
        foreach (var hazard in hazards) hazard.AddComponent<Weapon1Script>();
        (pooler.pooledObject1, pooler.pooledObject2, pooler.pooledObject3) = (hazards[0], hazards[1], hazards[2]);
        var missions = manager.AddComponent<MissionsScript>();

        // Lanes 0, 1 and 2 start at y 9, -1 and -11. The first ball is tagged Ball and the others
        // carry their own names as tags. Each has a Rigidbody2D and a collider, so Engine's
        // physics moves it and sends it trigger entries.
        var balls = new[] { "FirstBall", "SecondBall", "ThirdBall" }.Select((name, lane) =>
        {
            var ball = Obj(name, null, 0, 9 - 10 * lane, lane == 0 ? "Ball" : name).AddComponent<BallScript>();
            ball.gameObject.AddComponent<SpriteRenderer>();
            ball.gameObject.AddComponent<TrailRenderer>();
            ball.gameObject.AddComponent<CircleCollider2D>();
            ball.gameObject.AddComponent<Rigidbody2D>();
            (ball.bar, ball.bar1, ball.amplitude, ball.VerticalSpeed) = (bars[lane], bars[lane + 1], 6, 2);
            ball.BallSprites = BallNames.Select(Art).ToArray();
            return ball;
        }).ToArray();
        // Only the first ball gets the PlayerScript and an AudioSource; the script is handed all
        // three balls.
        var first = balls[0];
        first.gameObject.AddComponent<AudioSource>();
        var player = first.gameObject.AddComponent<PlayerScript>();
        (player.FirstBall, player.SecondBall, player.ThirdBall) = (first.gameObject, balls[1].gameObject, balls[2].gameObject);
        player.SwitchBall = new AudioClip { name = "Switch" };
        follow.m_Target = first.transform;
        var victory = Obj("Victory", null, tag: "VictoryParticleSystem").AddComponent<ParticleSystemScript>();
        victory.ParticleSystemForBestScore = Prefab("Celebration");

        // The popup prefab is a UI object with a RectTransform, and its text reads +5.
        var popup = Engine.Prefab(new GameObject("PopupText", typeof(RectTransform)));
        popup.AddComponent<Text>().text = "+5";
        popper.PopupText = popup;
        ui.ScoreText = Label("ScoreText", canvas, "0");
        player.SwitchesText = Label("SwitchesText", canvas);
        ui.MissionText = missions.MissionText = Label("MissionText", canvas);
        ui.TimerTextInCanvas = Label("TimerText", canvas, active: false);
        missions.ScoreTextForMissionSound = Label("MissionSound", canvas);
        // This label's AudioSource starts disabled.
        missions.ScoreTextForMissionSound.gameObject.AddComponent<AudioSource>().enabled = false;
        ui.FastButton = Btn("FastButton", canvas, ui.onClickFastModeButton, ui.onClickButtonSound);
        ui.FastButton.AddComponent<Animator>();
        ui.ButtonImages = Enumerable.Range(1, 6).Select(i => Art("Boost" + i)).ToArray();
        ui.TutorialPanel = Picture("TutorialPanel", canvas, false);
        player.TutorialText = Label("TutorialText", canvas, active: false);
        player.TutorialHand = Picture("TutorialHand", canvas, false);

        // AdPanel, LifeRemainingPanel and GameOverPanel start active and NoLifePanel inactive, so
        // the first three show in Program.Screen at load unless a script hides them.
        var adPanel = Picture("AdPanel", canvas);
        var lives = Label("LifeIndicatorText", adPanel);
        var ads = Btn("VideoAd", adPanel).AddComponent<UnityAdsButton>();
        // AdPanel is a non-public instance field of UnityAdsButton, so it is set by reflection. If
        // the field is renamed or made public, GetField returns null and SetValue throws.
        typeof(UnityAdsButton).GetField("AdPanel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ads, adPanel);
        (ads.FirstBall, ads.SecondBall, ads.ThirdBall) = (player.FirstBall, player.SecondBall, player.ThirdBall);
        // Two buttons are named UseLife and two Cancel, and Engine.Tap presses the last active one
        // in hierarchy order. With both panels up, tap UseLife hits LifeRemainingPanel's, and tap
        // Cancel hits NoLifePanel's whenever that panel is shown. None of these get the click
        // sound.
        Btn("UseLife", adPanel, first.onClickLifeButton);
        Btn("Skip", adPanel, first.onClickSkipButton);
        var lifePanel = Picture("LifeRemainingPanel", canvas);
        var livesLeft = Label("LifeRemainingPanelText", lifePanel);
        Btn("UseLife", lifePanel, first.onClickLifeButton);
        Btn("Cancel", lifePanel, first.onClickCancelButtonLifeRemainingPanel);
        var noLifePanel = Picture("NoLifePanel", canvas, false);
        Btn("Cancel", noLifePanel, first.onClickCancelButtonOfNoLifeIndicatorPanel);
        var over = Picture("GameOverPanel", canvas);
        var switches = Label("Switches", over);
        var total = Label("TotalSwitches", over);
        ui.ScoreTextInGameOverPanel = Label("Score", over);
        ui.BestTextInGameOverPanel = Label("Best", over);
        // The mission-complete image and text start hidden inside the game-over panel.
        missions.MissionCompleteImage = Picture("MissionCompleteImage", over, false).GetComponent<Image>();
        missions.MissionCompleteText = Label("MissionCompleteText", over, "Mission Complete", false);
        missions.Objective2Text = Label("Objective2Text", over);
        Btn("Replay", over, ui.onClickGameOverReplay, ui.onClickButtonSound);
        Btn("Exit", over, ui.onClickExitButton, ui.onClickButtonSound);
        Btn("Leaderboard", over, first.onClickLeaderBoards, ui.onClickButtonSound);

        // Explosion is a prefab with a ParticleSystem; Sparkle is a bare prefab whose
        // ParticleSystem component is what the balls receive.
        var explosion = Prefab("Explosion");
        explosion.AddComponent<ParticleSystem>();
        var sparkle = Engine.Prefab(new GameObject("Sparkle")).AddComponent<ParticleSystem>();
        // All three balls share the same panels, texts, bars and prefabs; only the AudioClips are
        // made anew for each ball.
        foreach (var ball in balls)
        {
            (ball.VideoAd, ball.AdPanel, ball.LifeRemainingPanel, ball.NoLifePanel, ball.GameOverPanel) = (ads.gameObject, adPanel, lifePanel, noLifePanel, over);
            (ball.Bar0, ball.Bar1, ball.Bar2, ball.Bar3, ball.Transparent) = (bars[0], bars[1], bars[2], bars[3], transparent);
            (ball.SwitchesText, ball.TotalSwitchesText, ball.BestText, ball.ScoreTextInCanvas) = (switches, total, ui.BestTextInGameOverPanel, ui.ScoreText);
            (ball.LifeIndicatorText, ball.LifeRemainingPanelText) = (lives, livesLeft);
            (ball.particle1, ball.CollectableParticleObject) = (explosion, sparkle);
            (ball.CollectableClip, ball.DeathClip) = (new AudioClip { name = "Collect" }, new AudioClip { name = "Death" });
        }
    }
}
