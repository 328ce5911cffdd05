/*
 * Drives the game scripts with xUnit: each test builds its objects in code, sends by hand the
 * contacts that Engine never detects, steps frames, and checks the scripts' fields, components and
 * removals. The constructor resets the shared static scene, time and gravity, and seeds Random. It
 * also installs a SoundManager whose AudioSource.clip records the last sound played. Arrow builds
 * the body, tip and blood layout that AchyCollision reads, Hit sends OnTriggerEnter2D to the tip,
 * and Run advances time in 0.02 s frames. Because the scene is static, the tests run one at a
 * time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine stand-in's scene, time and gravity.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The three clips are distinct objects, so Assert.Same on audio.clip tells which one played
    /// last.
    /// </summary>
    readonly AudioSource audio;
    readonly SoundManager sound;

    public GameTests()
    {
        // xUnit builds a new instance for each test, and without this reset objects and scheduled
        // jobs from the previous test would keep stepping.
        Engine.Reset();
        Random.InitState(1);
        audio = Make("sound").AddComponent<AudioSource>();
        sound = audio.gameObject.AddComponent<SoundManager>();
        sound.soundMetal = new AudioClip();
        sound.soundHit = new AudioClip();
        sound.soundWall = new AudioClip();
    }

    // Each thing has a collider, as the engine needs for a contact.
    static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
    {
        // Unlike the example's Make, no position is set, so everything starts at the origin unless
        // a test moves it.
        GameObject ob = new GameObject(name) { tag = tag };
        ob.transform.SetParent(parent ? parent.transform : null);
        ob.AddComponent<BoxCollider2D>();
        return ob;
    }

    // An arrow laid out as AchyCollision reads it, flying without gravity, started by one frame.
    static AchyCollision Arrow(bool dieAll = false, float vx = 10f, float vy = 0f)
    {
        GameObject body = Make("arrow");
        body.AddComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
        // With no gravity the arrow stays on its line; zero gravity is also needed so the Arrow
        // rotation test can read exact numbers.
        body.GetComponent<Rigidbody2D>().gravityScale = 0f;
        body.AddComponent<Arrow>().inshot = true;
        AchyCollision arrow = Make("tip", "Untagged", body).AddComponent<AchyCollision>();
        arrow.dieAll = dieAll;
        Make("blood", "Untagged", arrow.gameObject).SetActive(false);
        // A zero-length frame runs Start and Update once without moving anything.
        Engine.Step(0f);
        return arrow;
    }

    static AchyCollision Hit(GameObject target, bool dieAll = false)
    {
        AchyCollision arrow = Arrow(dieAll);
        // The contact is sent right away, whatever the distance between the arrow and the target.
        arrow.gameObject.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>());
        return arrow;
    }

    /// <summary>
    /// Blood is the tip's first child, as Arrow lays it out.
    /// </summary>
    static bool Blood(AchyCollision arrow) => arrow.transform.GetChild(0).gameObject.activeSelf;

    static void Run(float seconds)
    {
        for (float t = 0f; t < seconds; t += 0.02f) Engine.Step(0.02f);
    }

    [Fact]
    public void ArrowIntoWallPlaysWallClipStopsAndIsRemovedLater()
    {
        // The tip's parent is the arrow body, which holds Arrow and the Rigidbody2D.
        GameObject body = Hit(Make("wall", "tuong")).transform.parent.gameObject;
        Assert.Same(sound.soundWall, audio.clip);
        Assert.False(body.GetComponent<Arrow>().inshot);
        Assert.Null(body.GetComponent<Rigidbody2D>());
        // The expected removal falls between about 2.9 and 3.1 s after the hit.
        Run(2.9f);
        Assert.True(body);
        Run(0.2f);
        Assert.False(body);
    }

    [Fact]
    public void ArrowIntoFlyingRocketShootsItDownAndRidesAlong()
    {
        GameObject rocket = Make("rocket", "b41");
        rocket.AddComponent<Rigidbody2D>().velocity = new Vector2(-5f, 0f);
        rocket.GetComponent<Rigidbody2D>().gravityScale = 0f;
        rocket.AddComponent<B41Bullet>();
        Transform body = Hit(rocket).transform.parent;
        // The body becomes a child of the rocket. Both started at the origin, so the position
        // check needs the body to keep a zero offset while the rocket falls.
        Assert.Same(rocket.transform, body.parent);
        Run(0.5f);
        Assert.True(rocket.GetComponent<Rigidbody2D>().velocity.y < 0f);
        Assert.Equal(rocket.transform.position, body.position);
        // 0.5 s plus 2.6 s passes the rocket's 3 s removal delay.
        Run(2.6f);
        Assert.False(rocket);
        Assert.False(body);
    }

    [Fact]
    public void ArrowIntoGunnerCountsHpDownThenKillsAndFlingsThePart()
    {
        GameObject gunner = Make("gunner");
        gunner.AddComponent<EnamyGun>().hp = 1;
        GameObject arm = Make("arm", "enamygun", gunner);
        GameObject leg = Make("leg", "enamygun", gunner);
        Hit(arm);
        Assert.Equal(0, gunner.GetComponent<EnamyGun>().hp);
        Assert.Null(arm.GetComponent<Rigidbody2D>());
        Hit(arm);
        // The fling is expected to be exactly 30 units a second along x. The leg gets a body too,
        // because the gunner falls apart.
        Assert.Equal(new Vector2(30f, 0f), arm.GetComponent<Rigidbody2D>().velocity);
        Assert.NotNull(leg.GetComponent<Rigidbody2D>());
    }

    [Fact]
    public void ArrowIntoArmouredArcherKnocksArmourOffAndDropsIt()
    {
        EnamyShoot shoot = Make("archer").AddComponent<EnamyShoot>();
        shoot.isArmor = true;
        shoot.checkdie = -2;
        GameObject chest = Make("chest", "enamybody", shoot.gameObject);
        GameObject armour = Make("armour", "Untagged", chest);
        Hit(chest);
        Assert.Same(sound.soundMetal, audio.clip);
        Assert.NotEqual(Vector2.zero, armour.GetComponent<Rigidbody2D>().velocity);
        Assert.True(shoot.isArmor);
        // The second arrow's body ends up under the chest (tip to body to chest), and the armour
        // is dropped.
        Assert.Same(chest.transform, Hit(chest).transform.parent.parent);
        Assert.False(shoot.isArmor);
    }

    [Fact]
    public void ArrowIntoArcherKillsKnocksPartsLooseAndRemoves()
    {
        // Each call builds a new archer that has one part, so the kills below do not share state.
        GameObject Archer(string part) => Make(part, "enamybody", Make("archer").AddComponent<EnamyShoot>().gameObject);
        GameObject chest = Archer("chest");
        EnamyShoot shoot = chest.transform.root.GetComponent<EnamyShoot>();
        // Chest hits in order: the first bleeds and plays the hit clip, the second kills, the
        // third leaves the archer in place, and the fourth removes it. One frame after the kill,
        // the chest's collider is expected to be disabled.
        Assert.True(Blood(Hit(chest)));
        Assert.Same(sound.soundHit, audio.clip);
        Assert.False(shoot.isdie);
        Hit(chest);
        Assert.True(shoot.isdie);
        Engine.Step(0.02f);
        Assert.False(chest.GetComponent<BoxCollider2D>().enabled);
        Hit(chest);
        Assert.True(shoot);
        Hit(chest);
        Assert.False(shoot);

        // A hit on the head, or any dieAll hit, kills at once.
        Assert.True(Hit(Archer("H")).transform.root.GetComponent<EnamyShoot>().isdie);
        Assert.True(Hit(Archer("chest"), true).transform.root.GetComponent<EnamyShoot>().isdie);

        GameObject ch = Archer("CH");
        // "CH" does not bleed. One frame later it is knocked loose with its own body, while the
        // archer stays alive.
        Assert.False(Blood(Hit(ch)));
        Engine.Step(0.02f);
        Assert.NotNull(ch.GetComponent<Rigidbody2D>());
        Assert.False(ch.transform.root.GetComponent<EnamyShoot>().isdie);
    }

    [Fact]
    public void ArrowIntoRunnerAddsByPartAndKillsAtHpMax()
    {
        // Worked counts: the leg adds 1 (1), "dead" adds 2 (3), and a dieAll hit on the leg adds 6
        // (9), still below hPmax 10. The next leg hit reaches 10, which removes the runner.
        Enmayrun run = Make("runner").AddComponent<Enmayrun>();
        run.hPmax = 10;
        GameObject leg = Make("leg", "enamurun", run.gameObject);
        AchyCollision arrow = Hit(leg);
        Assert.Equal(1, run.checkdie);
        Assert.Same(leg.transform, arrow.transform.parent);
        Assert.True(Blood(arrow));
        Hit(Make("dead", "enamurun", run.gameObject));
        Assert.Equal(3, run.checkdie);
        Hit(leg, true);
        Assert.Equal(9, run.checkdie);
        Assert.True(run);
        Hit(leg);
        Assert.False(run);
    }

    [Fact]
    public void ArrowIntoItemsLightsHpItemAndRemovesDieAllItem()
    {
        FlyflowSin hp = Make("hp item", "hp").AddComponent<FlyflowSin>();
        hp.paticcal = Make("particle", "Untagged", hp.gameObject);
        hp.paticcal.SetActive(false);
        Hit(hp.gameObject);
        Assert.True(hp.paticcal.activeSelf);
        FlyflowSin dieall = Make("dieall item", "dieall").AddComponent<FlyflowSin>();
        Hit(dieall.gameObject);
        Assert.False(dieall);
    }

    [Fact]
    public void ArrowFacesItsVelocityAndKeepsRotationAtRest()
    {
        // Velocity (3, -4) has length 5, so the expected facing is (0.6, -0.8). After the velocity
        // is zeroed, the arrow must keep that rotation.
        Rigidbody2D body = Arrow(false, 3f, -4f).transform.parent.GetComponent<Rigidbody2D>();
        Assert.Equal(-0.8f, (body.transform.rotation * Vector3.forward).y, 4);
        Assert.Equal(0.6f, (body.transform.rotation * Vector3.forward).x, 4);
        body.velocity = Vector2.zero;
        Engine.Step(0.02f);
        Assert.Equal(-0.8f, (body.transform.rotation * Vector3.forward).y, 4);
    }

    [Fact]
    public void BowstringRunsThroughTheThreeTargets()
    {
        Canhcung bow = Make("bow").AddComponent<Canhcung>();
        bow.lineRenderer = bow.gameObject.AddComponent<LineRenderer>();
        (bow.tagetdich = Make("end")).transform.position = new Vector3(0f, 1f, 0f);
        (bow.taget = Make("middle")).transform.position = new Vector3(-0.5f, 0f, 0f);
        (bow.taget2 = Make("other end")).transform.position = new Vector3(0f, -1f, 0f);
        // One frame should copy the three targets' world positions into the line, in the order
        // tagetdich, taget, taget2.
        Engine.Step(0.02f);
        Assert.Equal(new Vector3(0f, 1f), bow.lineRenderer.GetPosition(0));
        Assert.Equal(new Vector3(-0.5f, 0f), bow.lineRenderer.GetPosition(1));
        Assert.Equal(new Vector3(0f, -1f), bow.lineRenderer.GetPosition(2));
    }

    [Fact]
    public void BallLauncherReachesItsTargetAndIsRemovedBelowTheGround()
    {
        BallLauncher launcher = Make("ball").AddComponent<BallLauncher>();
        Rigidbody2D ball = launcher.gameObject.AddComponent<Rigidbody2D>();
        // Start runs first, then the reseed fixes the draws that follow.
        Engine.Step(0f);
        Random.InitState(7);
        Vector2 point = launcher.GetPosition();
        Assert.Equal(launcher.target.x / 10f, point.x, 4);
        Assert.Equal(Mathf.Abs(launcher.h) + Mathf.Abs(launcher.target.x), launcher.GetData(), 4);

        launcher.target = new Vector2(5f, 0f);
        launcher.h = 2f;
        ball.position = new Vector2(0f, 1f);
        launcher.Launch();
        // From y 1, up 2 under gravity -18, then down 3.5 to half a unit below the target.
        Assert.Equal(5f / (Mathf.Sqrt(4f / 18f) + Mathf.Sqrt(7f / 18f)), ball.velocity.x, 3);
        Assert.Equal(Mathf.Sqrt(2f * 18f * 2f), ball.velocity.y, 3);
        float nearest = float.MaxValue;
        // The 5 s cap on the shared clock ends the loop even if the launcher is never removed.
        while (launcher && Time.time < 5f)
        {
            Engine.Step(0.01f);
            Vector2 off = ball.position - new Vector2(5f, -0.5f);
            nearest = System.Math.Min(nearest, Mathf.Sqrt(off.x * off.x + off.y * off.y));
        }
        // When the ball passes the aim point it moves at about 12 units a second (falling about
        // 11.2), so the closest sampled frame lies within one 0.01 s step of travel.
        Assert.InRange(nearest, 0f, 12f * 0.01f);
        Assert.False(launcher);
        Assert.True(ball.position.y < -2f);
    }

    [Fact]
    public void RunnerHitsPlayerThreeTimesAndDropsHpItemWhenLow()
    {
        Uimanager ui = Make("ui").AddComponent<Uimanager>();
        ui.slider = ui.gameObject.AddComponent<Slider>();
        ui.slider.value = 300f;
        Make("items").AddComponent<Manageritem>().itemHp = Make("hp item", "hp");
        Controil player = Make("player").AddComponent<Controil>();
        GameObject chest = Make("chest", "playerbody", player.gameObject);
        GameObject head = Make("head", "playerbody", player.gameObject);
        EnamyrunAcyack runner = Make("runner").AddComponent<EnamyrunAcyack>();
        runner.instanceefct = Make("spark");
        // The runner sits at x 2, so the dropped hp item's x shows that it appears at the runner.
        runner.transform.position = new Vector3(2f, 0f, 0f);
        int Count(string name) => Engine.Objects.Count(o => o.name == name);

        runner.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(chest));
        // The first hit leaves 200, above lowHp 100, so no item drops. The second hit leaves 100,
        // which drops one, and the third kills the player, giving the head a body.
        Assert.Equal(200, player.checkDie);
        Assert.Equal(0, Count("hp item(Clone)"));
        runner.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(chest));
        Assert.Equal(2f, Engine.Objects.Single(o => o.name == "hp item(Clone)").transform.position.x);
        runner.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(chest));
        Assert.Equal(0, player.checkDie);
        Assert.NotNull(head.GetComponent<Rigidbody2D>());
        Assert.Equal(3, Count("spark(Clone)"));
        // After 0.5 s the slider must read 0 and the chest, now loose, must be moving.
        Run(0.5f);
        Assert.Equal(0f, ui.slider.value);
        Assert.NotEqual(Vector2.zero, chest.GetComponent<Rigidbody2D>().velocity);
        // After 1.1 s in all, every hit effect must be gone.
        Run(0.6f);
        Assert.Equal(0, Count("spark(Clone)"));
    }

    [Fact]
    public void PlayerShotStartsAtRestAndFalls()
    {
        Player player = Make("player").AddComponent<Player>();
        player.Shot();
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
        // Velocity changes before position in each frame, so a single step from rest already
        // lowers y below 0.
        Engine.Step(0.1f);
        Assert.True(player.transform.position.y < 0f);
    }
}
