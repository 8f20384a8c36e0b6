// The scenes in build order, built the way Unity's scene files would lay them out: object names,
// tags and layers the scripts look up, and inspector values that make the level playable.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        // Registration order gives the indexes Application.loadedLevel reports: Splash 0, Menu 1,
        // Instructions 2, Level2Test 3, GameOver 4, Death 5.
        Add("Splash", () => Make("Splash", 0, 0).AddComponent<splashController>());
        Add("Menu", () => Make("Menu", 0, 0).AddComponent<mainMenu>());
        Add("Instructions", () => Make("Instructions", 0, 0).AddComponent<InstructionsPageController>());
        Add("Level2Test", Level);
        Add("GameOver", GameOver);
        Add("Death", () =>
        {
            var death = Make("Death", 0, 0);
            death.AddComponent<DeathScene>();
            death.AddComponent<GameOverController>();
        });
    }

    /// <summary>
    /// Each builder is wrapped to print "scene &lt;name&gt;" first, so every load shows in the
    /// output before the scene's own messages.
    /// </summary>
    static void Add(string name, System.Action build) => Engine.AddScene(name, () =>
    {
        Engine.Out.WriteLine("scene " + name);
        build();
    });

    // Layers: 8 buildings, 9 enemies, 10 icicles.
    static void Level()
    {
        // Ground spans x -50 to 1850 and its top is at y 0 (centre -5 plus half of 10), the floor
        // the bodies below stand on.
        Solid(Make("Ground", 900, -5, layer: 8), 1900, 10, 20);
        // The wall spans x -10 to -6 and y 0 to 40, just left of Wub's start.
        Solid(Make("Wall", -8, 20, layer: 8), 4, 40, 20);

        var ripple = Make("Ripple", 0, 0);
        ripple.AddComponent<Ripple>();
        // Prefab takes the ripple out of the object list as soon as it is built, so it gets no
        // Awake or frames; Instantiate of the Transform NewWubController holds returns the live
        // clone's Transform.
        Engine.Prefab(ripple);

        // Wub's box is 3.6 high centred at y 1.8, so its bottom sits exactly on the ground top at
        // y 0.
        var wub = Make("Wub", 0, 1.8f);
        Body(wub, 1);
        var wubCollider = Solid(wub, 2, 3.6f, 2);
        wub.AddComponent<NewWubController>().prefab = ripple.transform;
        wub.AddComponent<CameraTargetAttributes>();
        // Children are placed by local offset from Wub, so RightArm starts at (0.8, 2.3); their
        // world position follows Wub as it moves.
        var penguin = Make("penguinTest", 0, 0, wub).AddComponent<Animation>();
        foreach (var clip in new[] { "Idle", "Floating", "Ducking", "Ducked", "Forward", "Backward" }) penguin.AddClip(clip);
        Make("RightArm", 0.8f, 0.5f, wub);
        Make("LeftArm", -0.8f, 0.5f, wub);
        var spkrs = Make("Spkrs", 0, 0, wub);
        spkrs.AddComponent<WubSpkrController>().power = 100;
        spkrs.AddComponent<speakerParticles>().particleSystem = spkrs.AddComponent<ParticleEmitter>();
        // Tagged MainCamera so Camera.main finds it; moved 30 back on z because the camera looks
        // along +z toward the level at z 0.
        var camera = Make("Main Camera", 0, 0, wub, "MainCamera");
        camera.transform.position += new Vector3(0, 0, -30);
        camera.AddComponent<Camera>();
        var music = camera.AddComponent<MusicController>();
        music.regMusic = camera.AddComponent<AudioSource>();
        music.dubMusic = camera.AddComponent<AudioSource>();
        music.regMusic.volume = 0.1f;
        music.dubMusic.volume = 0.05f;

        Make("ScoreObject", 0, 0).AddComponent<ScoreInfo>();
        var hud = Make("HUD", 0, 0).AddComponent<HUDController>();
        hud.inHP = hud.gameObject.AddComponent<GUITexture>();
        hud.outHP = hud.gameObject.AddComponent<GUITexture>();
        hud.blackHP = hud.gameObject.AddComponent<GUITexture>();

        for (int i = 1; i <= 2; i++)
        {
            // Follower1 stands at x 40 and Follower2 at x 60; a 2-high box centred at y 1 rests
            // each on the ground.
            var follower = Make("Follower" + i, 20 + 20 * i, 1, tag: "Follower", layer: 9);
            Solid(follower, 2, 2, 2);
            Body(follower, 1000);
            var script = follower.AddComponent<FollowerController>();
            script.getOne = follower.AddComponent<AudioSource>();
            script.getTwo = follower.AddComponent<AudioSource>();
            follower.AddComponent<ParticleEmitter>();
        }

        // The bear's 5-high box centred at y 2.5 puts its bottom on the ground at x 100.
        var bear = Make("PolarBear", 100, 2.5f, tag: "Bear", layer: 9);
        Solid(bear, 6, 5, 4);
        Body(bear, 1000);
        bear.AddComponent<TargetController>().roar = bear.AddComponent<AudioSource>();
        var bearAnimation = Make("polarBearTest", 0, 0, bear).AddComponent<Animation>();
        bearAnimation.AddClip("Walking");
        bearAnimation.AddClip("Roaring");
        var follow = Make("BearFollow", 0, 3, bear);
        follow.AddComponent<BearFollowParticles>().particleSystem = follow.AddComponent<ParticleEmitter>();
        var roar = Make("BearRoar", 0, 1, bear);
        roar.AddComponent<BearRoarParitcles>().particleSystem = roar.AddComponent<ParticleEmitter>();

        // Shorter than halfOfIcicleHeight (1.5 below its centre), so it lands by its ground ray.
        var icicle = Make("Icicle", 150, 5.5f, layer: 10);
        Solid(icicle, 14, 2, 2);
        var icicleBody = Body(icicle, 1);
        // With gravity off it hangs in place, and with detectCollisions off its box is left out of
        // push-outs and contact and trigger messages while these stay off.
        icicleBody.useGravity = false;
        icicleBody.detectCollisions = false;
        var ice = icicle.AddComponent<Icicle>();
        ice.wubCol = wubCollider;
        ice.collisionSound = icicle.AddComponent<AudioSource>();
        ice.fallingIce = icicle.AddComponent<AudioSource>();

        var spikes = Make("Spikes", 200, 0.5f);
        Solid(spikes, 4, 1, 4);
        spikes.AddComponent<Spikes>().wubCol = wubCollider;

        var speaker = Make("Loudspeaker", 250, 10);
        // A trigger spanning x 225 to 275 and y -15 to 35; having no body of its own, it reports
        // only colliders that have one, such as Wub's.
        Solid(speaker, 50, 50, 20).isTrigger = true;
        speaker.AddComponent<RandomSpeaker>().wubCol = wubCollider;
    }

    static void GameOver()
    {
        var victory = Make("Victory", 0, 0);
        var screen = victory.AddComponent<VictoryController>();
        screen.screen = victory.AddComponent<GUITexture>();
        screen.first = new Texture2D("rank1");
        screen.second = new Texture2D("rank2");
        screen.third = new Texture2D("rank3");
        screen.fourth = new Texture2D("rank4");
        screen.fifth = new Texture2D("rank5");
        screen.time = Make("Time", 0, 0, victory).AddComponent<GUIText>();
        screen.fans = Make("Fans", 0, 0, victory).AddComponent<GUIText>();
    }

    // x and y are local to the parent, when there is one.
    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged", int layer = 0)
    {
        // The parent is set before the position because the position setter subtracts the parent's
        // position, so the stored local offset comes out as (x, y).
        var go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.parent = parent?.transform;
        go.transform.position = (parent?.transform.position ?? Vector3.zero) + new Vector3(x, y, 0);
        return go;
    }

    static BoxCollider Solid(GameObject go, float width, float height, float depth)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, depth);
        return box;
    }

    static Rigidbody Body(GameObject go, float mass)
    {
        var body = go.AddComponent<Rigidbody>();
        body.mass = mass;
        return body;
    }
}
