// Does the engine's part by hand: builds one scene in code, as the editor would, then plays it,
// sending the contacts that the engine would detect, and prints what the scripts did.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Every object gets a BoxCollider2D so that Shoot can pass
    /// target.GetComponent&lt;Collider2D&gt;() as the contact. The position is set after SetParent,
    /// so x and y are world coordinates and a child keeps its offset to its parent.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
    {
        GameObject ob = new GameObject(name) { tag = tag };
        // A null or destroyed parent reads as false, which leaves the object at the root.
        ob.transform.SetParent(parent ? parent.transform : null);
        ob.transform.position = new Vector3(x, y, 0f);
        ob.AddComponent<BoxCollider2D>();
        return ob;
    }

    static void Run(float seconds)
    {
        // Frames of 0.02 s run until the summed time reaches seconds, so Run(1f) is about 50
        // frames.
        for (float t = 0f; t < seconds; t += 0.02f) Engine.Step(0.02f);
    }

    /// <summary>
    /// Instantiate appends "(Clone)" to copies, so counting "spark(Clone)" counts the copies made
    /// at run time and never the template.
    /// </summary>
    static int Count(string name) => Engine.Objects.Count(o => o.name == name);

    // Fires an arrow from the bow and, when it reaches the target, sends the contact to its child.
    static GameObject Shoot(GameObject target, Func<string> report, bool dieAll = false)
    {
        // The layout is a body with Rigidbody2D and Arrow, a child "tip" with AchyCollision, and
        // the tip's first child "blood" starting inactive. It starts at x -2.5, just right of the
        // bow at -2.7.
        GameObject body = Make("arrow", -2.5f, 1f);
        // The arrow flies 40 units a second right and 1 up under default gravity, so it drops
        // little before it reaches a target.
        body.AddComponent<Rigidbody2D>().velocity = new Vector2(40f, 1f);
        body.AddComponent<Arrow>().inshot = true;
        GameObject tip = Make("tip", -2.5f, 1f, body);
        tip.AddComponent<AchyCollision>().dieAll = dieAll;
        Make("blood", -2.5f, 1f, tip).SetActive(false);
        // The do loop runs at least one frame, so the new behaviours get Start before the contact.
        // Engine has no collision detection, so the contact is sent by hand once the tip is within
        // 0.3 in x of the target.
        do Engine.Step(0.02f);
        while (target.transform.position.x - tip.transform.position.x > 0.3f);
        // This is the direction the arrow points at the moment of contact, read by turning forward
        // through the body's rotation.
        Vector3 facing = body.transform.rotation * Vector3.forward;
        tip.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>());
        Console.WriteLine($"arrow{(dieAll ? " (dieAll)" : "")} facing {facing} hits {target.name}: {report()}");
        // The body is returned so that the caller can follow the arrow after the hit, riding the
        // rocket or stuck in the wall.
        return body;
    }

    static void Main()
    {
        // A fixed seed makes the Random draws, and so the printed output, the same on every run.
        UnityEngine.Random.InitState(3);
        // SoundManager plays through GetComponent<AudioSource>() on its own object, so both must
        // sit on the same object. The clip names let a report show which sound played last.
        AudioSource audio = Make("sound", 0f, 0f).AddComponent<AudioSource>();
        SoundManager sound = audio.gameObject.AddComponent<SoundManager>();
        sound.soundMetal = new AudioClip { name = "metal" };
        sound.soundHit = new AudioClip { name = "hit" };
        sound.soundWall = new AudioClip { name = "wall" };
        Uimanager ui = Make("ui", 0f, 0f).AddComponent<Uimanager>();
        ui.slider = ui.gameObject.AddComponent<Slider>();
        // The slider starts at 300, the same as Controil.checkDie.
        ui.slider.value = 300f;
        // The template is tagged "hp". Its copies are named "hp item(Clone)", which the runner
        // loop counts.
        Make("items", 0f, 0f).AddComponent<Manageritem>().itemHp = Make("hp item", 0f, 0f, null, "hp");

        // Controil.OnDie gives a Rigidbody2D to each child without one, here the chest and the
        // head.
        Controil player = Make("player", -3.5f, 0f).AddComponent<Controil>();
        GameObject chest = Make("chest", -3.5f, 1f, player.gameObject, "playerbody");
        Make("head", -3.5f, 2f, player.gameObject, "playerbody");
        // The three child targets are the points the bowstring runs through; they are printed in
        // the order tagetdich, taget, taget2.
        Canhcung bow = Make("bow", -2.7f, 1f).AddComponent<Canhcung>();
        bow.lineRenderer = bow.gameObject.AddComponent<LineRenderer>();
        bow.tagetdich = Make("top", -2.7f, 2f, bow.gameObject);
        bow.taget = Make("hand", -3.2f, 1f, bow.gameObject);
        bow.taget2 = Make("bottom", -2.7f, 0f, bow.gameObject);
        Player shot = Make("shot body", 2f, 5f).AddComponent<Player>();

        // The wall is at x 16, beyond every enemy, so the first arrow flies the whole range.
        GameObject wall = Make("wall", 16f, 1f, null, "tuong");
        // A checkdie of -2 and isArmor true make the next three shots knock the armour off, drop
        // it, and then kill through the head.
        EnamyShoot armoured = Make("armoured archer", 6f, 0f).AddComponent<EnamyShoot>();
        armoured.isArmor = true;
        armoured.checkdie = -2;
        GameObject armouredChest = Make("chest", 6f, 1f, armoured.gameObject, "enamybody");
        GameObject armour = Make("armour", 6f, 1f, armouredChest);
        GameObject head = Make("H", 6f, 2f, armoured.gameObject, "enamybody");
        EnamyShoot archer = Make("archer", 8f, 0f).AddComponent<EnamyShoot>();
        GameObject ch = Make("CH", 8f, 0.5f, archer.gameObject, "enamybody");
        GameObject[] archerParts = new[] { "chest", "leg", "arm" }.Select(part => Make(part, 8f, 1f, archer.gameObject, "enamybody")).ToArray();
        // With hp 1, the first arrow into the arm brings hp to 0, and the second kills the gunner
        // and flings the arm.
        EnamyGun gunner = Make("gunner", 10f, 0f).AddComponent<EnamyGun>();
        gunner.hp = 1;
        GameObject arm = Make("arm", 10f, 1f, gunner.gameObject, "enamygun");
        Make("leg", 10f, 0f, gunner.gameObject, "enamygun");
        // The rocket flies level to the left at 6 units a second from x 30 and meets the arrow
        // coming the other way.
        GameObject rocket = Make("rocket", 30f, 0.8f, null, "b41");
        rocket.AddComponent<Rigidbody2D>().gravityScale = 0f;
        rocket.GetComponent<Rigidbody2D>().velocity = new Vector2(-6f, 0f);
        rocket.AddComponent<B41Bullet>();
        Enmayrun runner = Make("runner", 6f, 0f).AddComponent<Enmayrun>();
        runner.hPmax = 3;
        GameObject dead = Make("dead", 6f, 1f, runner.gameObject, "enamurun");
        // The spark template sits at the origin; its copies are the hit effects counted below.
        runner.gameObject.AddComponent<EnamyrunAcyack>().instanceefct = Make("spark", 0f, 0f);
        FlyflowSin hpFlyer = Make("hp flyer", 4f, 1f, null, "hp").AddComponent<FlyflowSin>();
        hpFlyer.paticcal = Make("particle", 4f, 1f, hpFlyer.gameObject);
        hpFlyer.paticcal.SetActive(false);
        GameObject dieallFlyer = Make("dieall flyer", 4f, 1f, null, "dieall");
        dieallFlyer.AddComponent<FlyflowSin>();

        // The wall's arrow is kept so that its removal can be checked after the later frames.
        GameObject stuck = Shoot(wall, () => $"clip {audio.clip.name}");
        Shoot(armouredChest, () => $"clip {audio.clip.name}, armour knocked off at {armour.GetComponent<Rigidbody2D>().velocity}, checkdie {armoured.checkdie}");
        Shoot(armouredChest, () => $"checkdie {armoured.checkdie}, armour dropped {!armoured.isArmor}");
        Shoot(head, () => $"isdie {armoured.isdie}");
        Shoot(ch, () => $"clip {audio.clip.name}, checkdie {archer.checkdie}");
        foreach (GameObject part in archerParts)
            Shoot(part, () => $"CH loose {(bool)ch.GetComponent<Rigidbody2D>()}, checkdie {archer.checkdie}, isdie {archer.isdie}, removed {!archer}");
        Shoot(arm, () => $"gunner hp {gunner.hp}");
        Shoot(arm, () => $"gunner hp {gunner.hp}, part flung at {arm.GetComponent<Rigidbody2D>().velocity}");
        // DestroyBullet(false) removes the rocket 3 s after the hit, so Run(1f) and then Run(2.1f)
        // pass that delay. By then the wall's arrow, shot much earlier, is gone too.
        Transform rider = Shoot(rocket, () => $"shot down, tag now {rocket.tag}").transform;
        Run(1f);
        Console.WriteLine($"rocket falling at {rocket.transform.position}, its arrow riding at {rider.position}");
        Run(2.1f);
        Console.WriteLine($"rocket removed {!rocket}, its arrow removed {!rider}, the wall's arrow removed {!stuck}");

        // The runner gets its own body only here, so the earlier frames never moved it. At 4 units
        // a second from x 6 it needs about 2 s, or 100 frames, to pass x -2.
        Rigidbody2D legs = runner.gameObject.AddComponent<Rigidbody2D>();
        legs.gravityScale = 0f;
        legs.velocity = new Vector2(-4f, 0f);
        while (runner.transform.position.x > -2f) Engine.Step(0.02f);
        legs.velocity = Vector2.zero;
        for (int i = 0; i < 3; i++)
        {
            // Each contact with the player's chest is expected to take 100 from checkDie: 300,
            // 200, 100, 0. An hp item drops once checkDie is at most Manageritem.lowHp, 100.
            runner.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(chest));
            Run(0.3f);
            Console.WriteLine($"runner hits the player: checkDie {player.checkDie}, slider {ui.slider.value}, hp items dropped {Count("hp item(Clone)")}, hit effects {Count("spark(Clone)")}");
        }
        // The hit effects should be gone by now, 1.7 s after the first spark.
        Run(0.8f);
        Console.WriteLine($"hit effects left {Count("spark(Clone)")}, player's chest body {(bool)chest.GetComponent<Rigidbody2D>()}");
        // Each hit on "dead" counts double. The first raises checkdie to 2, below hPmax 3, so the
        // runner stays; the dieAll arrow then removes it.
        Shoot(dead, () => $"clip {audio.clip.name}, runner checkdie {runner.checkdie}, removed {!runner}");
        Shoot(dead, () => $"runner checkdie {runner.checkdie}, removed {!runner}", true);
        Shoot(hpFlyer.gameObject, () => $"particle on {hpFlyer.paticcal.activeSelf}");
        Shoot(dieallFlyer, () => $"removed {!dieallFlyer}");
        Console.WriteLine($"bowstring {bow.lineRenderer.GetPosition(0)} {bow.lineRenderer.GetPosition(1)} {bow.lineRenderer.GetPosition(2)}");

        BallLauncher launcher = Make("thrown", 0f, 0f).AddComponent<BallLauncher>();
        Rigidbody2D ball = launcher.gameObject.AddComponent<Rigidbody2D>();
        // A zero-length frame runs Start without advancing time or moving the body.
        Engine.Step(0f);
        Console.WriteLine($"GetPosition {launcher.GetPosition()}, GetData {launcher.GetData():F2}, target {launcher.target}, h {launcher.h:F2}");
        // The path is drawn for one frame only; DrawLine prints each segment to the console.
        launcher.debugPath = true;
        Engine.Step(0.01f);
        launcher.debugPath = false;
        launcher.Launch();
        Console.WriteLine($"launched at {ball.velocity}");
        // The launch aims half a unit below the target's y, so the ball should cross this height
        // near target.x on its way down.
        float aim = launcher.target.y - 0.5f;
        // The loop ends only when the launcher is destroyed, which happens once the ball falls
        // below y -2.
        while (launcher)
        {
            float before = ball.position.y;
            Engine.Step(0.01f);
            if (before >= aim && ball.position.y < aim && ball.velocity.y < 0f)
                Console.WriteLine($"crossed y {aim:F2} at x {ball.position.x:F2}, target x {launcher.target.x:F2}");
        }
        Console.WriteLine($"thrown body removed below y -2 at {ball.position}");

        // Shot leaves the body at rest, and the next frames show it falling under gravity.
        shot.Shot();
        Console.WriteLine($"shot body at rest {shot.GetComponent<Rigidbody2D>().velocity}, y {shot.transform.position.y:F2}");
        Run(0.5f);
        Console.WriteLine($"shot body falling: y {shot.transform.position.y:F2}");
    }
}
