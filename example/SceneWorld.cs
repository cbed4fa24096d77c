using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The playable prefabs: characters (the boy and his bat), skins, and levels with their zones,
/// ships and bridges.
/// </summary>
public static partial class Scene
{
    // ---- characters ----

    /// <summary>
    /// The in-game character: a root (the level parents it) holding the boy and, beside him, the
    /// bat. The boy (tag Boy) has a body, a solid collider and the Boy and Perfect scripts. The bat
    /// (tag Bit) rests behind him, its handle 0.6 and its tip 3.6 away, held by spring joints to the
    /// boy's body so it sweeps round when he turns; its far end carries the sweet spot, a trigger
    /// with PerfectPart. Balls come from the front, so a boy who does not turn takes them on his body.
    /// </summary>
    private static GameObject BuildCharacter(string name, string skin, GameObject ball, Effects effects)
    {
        GameObject root = Make(name, Prefabs);

        GameObject boy = Make("Boy", root, new Vector3(0f, BoyHeight, 0f));
        boy.tag = "Boy";
        Rigidbody boyBody = Body(boy, RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ);
        Sphere(boy, 0.5f, false);
        Material skinMaterial = new Material(skin);
        MeshRenderer head = Model("Head", boy, new Vector3(0f, 0.6f, 0f), skinMaterial);
        MeshRenderer torso = Model("Torso", boy, new Vector3(0f, 0f, 0f), skinMaterial);
        MeshRenderer legs = Model("Legs", boy, new Vector3(0f, -0.6f, 0f), skinMaterial);
        GameObject hands = Make("Hands", boy, new Vector3(0f, 0f, -0.5f));
        CharacterJoint grip = hands.AddComponent<CharacterJoint>();

        GameObject perfectObject = Make("Perfect", boy);
        GameObject[][] stages = new GameObject[4][];
        string[] stageNames = { "Sparks", "Aura", "Flames", "Crown" };
        for (int i = 0; i < stages.Length; i++)
        {
            stages[i] = new[] { Particle(stageNames[i], perfectObject, false) };
        }
        Perfect perfect = perfectObject.AddComponent<Perfect>();
        Wire.Set(perfect, "perfectParts", new[] { torso });
        Wire.Set(perfect, "stage1", stages[0]);
        Wire.Set(perfect, "stage2", stages[1]);
        Wire.Set(perfect, "stage3", stages[2]);
        Wire.Set(perfect, "stage4", stages[3]);
        Wire.Set(perfect, "normal", skinMaterial);
        Wire.Set(perfect, "perfect", new Material(skin + " Perfect"));
        Wire.Set(perfect, "perfectParticle", effects.PerfectParticle);
        Wire.Set(perfect, "notPerfectParticle", effects.NotPerfectParticle);

        // The holder is the bat's grandparent, which FreezeBit and UnfreezeBit move between the
        // boy and the root; the pivot turns the bat's own +z (where Boy places it) to point back.
        GameObject holder = Make("BatHolder", root, new Vector3(0f, BoyHeight, 0f));
        GameObject pivot = Make("BatPivot", holder);
        pivot.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        GameObject bat = Make("Bat", pivot, new Vector3(0f, 0f, 2.104f));
        bat.tag = "Bit";
        Rigidbody batBody = Body(bat, RigidbodyConstraints.None);
        BoxCollider batCollider = Box(bat, new Vector3(0f, 0f, 0f), new Vector3(0.6f, 0.6f, 3f), false);
        BoxCollider deathCollider = Box(bat, new Vector3(0f, 0f, 0f), new Vector3(0.6f, 0.6f, 3f), false);
        deathCollider.enabled = false;
        bat.AddComponent<MeshRenderer>().sharedMaterial = new Material("Bat");
        SpringJoint handleSpring = bat.AddComponent<SpringJoint>();
        handleSpring.connectedBody = boyBody;
        handleSpring.spring = 500f;
        handleSpring.tolerance = 0.025f;
        SpringJoint tipSpring = bat.AddComponent<SpringJoint>();
        tipSpring.connectedBody = boyBody;
        tipSpring.spring = 300f;
        tipSpring.tolerance = 0.1f;
        GameObject sweetSpot = Make("SweetSpot", bat, new Vector3(0f, 0f, 1.1f));
        BoxCollider sweetCollider = Box(sweetSpot, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), true);
        sweetSpot.AddComponent<PerfectPart>();

        grip.connectedBody = batBody;
        grip.autoConfigureConnectedAnchor = false;
        grip.connectedAnchor = new Vector3(0f, 0f, -1.604f);

        Boy script = boy.AddComponent<Boy>();
        Wire.Set(script, "bitRigidbody", batBody);
        Wire.Set(script, "bitColliders", new Collider[] { batCollider, sweetCollider });
        Wire.Set(script, "bitDeathCollider", deathCollider);
        Wire.Set(script, "perfect", perfect);
        Wire.Set(script, "allBoyParts", new[] { head, torso, legs });
        Wire.Set(script, "myBall", ball);
        Wire.Set(script, "stackJoint", grip);
        Wire.Set(script, "bitTransform", bat.transform);
        return root;
    }

    // The model shown on the unlocked-character screen.
    private static GameObject BuildSkin(string name, string characterName)
    {
        GameObject go = Make(name, Prefabs);
        Model("Model", go, new Vector3(0f, 0f, 0f), new Material(name));
        CharacterName script = go.AddComponent<CharacterName>();
        Wire.Set(script, "name", characterName);
        return go;
    }

    // ---- levels ----

    /// <summary>
    /// A level: zone i has its player position at z = 40 i with ships[i] ships 25 ahead, and needs
    /// quotas[i] bat hits; a bridge joins each zone to the next. The first zone is active and its
    /// ships come at once; later zones are inactive and rise from the water when reached.
    /// </summary>
    private static GameObject BuildLevel(string name, string environment, int[] ships, float[] quotas, GameObject ball, bool onboarding)
    {
        GameObject go = Make(name, Prefabs);
        Level level = go.AddComponent<Level>();
        Material water = new Material(environment + " Water");
        Model("Water", go, new Vector3(0f, 0f, 0f), water);

        int zones = ships.Length;
        Transform[] playerPositions = new Transform[zones];
        GameObject[] playZones = new GameObject[zones];
        GameObject[] bridges = new GameObject[zones - 1];
        for (int i = 0; i < zones; i++)
        {
            GameObject position = Make("PlayerPos" + i, go, new Vector3(0f, 0f, ZoneSpacing * i));
            Model("Raft", position, new Vector3(0f, 0f, 0f), new Material(environment + " Raft"));
            playerPositions[i] = position.transform;
            playZones[i] = BuildZone("Zone" + i, go, i, ships[i], environment);
        }
        for (int i = 0; i < bridges.Length; i++)
        {
            bridges[i] = BuildBridge("Bridge" + i, go, ZoneSpacing * i + ZoneSpacing / 2f, environment);
        }

        Wire.Set(level, "zoneNeedBallsToHit", (float[])quotas.Clone());
        Wire.Set(level, "zoneBallsHitted", new float[zones]);
        Wire.Set(level, "playZones", playZones);
        Wire.Set(level, "playerPos", playerPositions);
        Wire.Set(level, "bridges", bridges);
        Wire.Set(level, "finalZone", zones);
        Wire.Set(level, "ball", ball);
        if (onboarding)
        {
            GameObject spawn = Make("OnBoardingBallSpawnPoint", go, new Vector3(0f, BoyHeight, ShipDistance - 2f));
            Wire.Set(level, "onboardingBallSpawnPoint", spawn.transform);
        }
        return go;
    }

    // Ships spread across the lane ahead of the player position, and a shredder behind it that
    // removes the balls that got past.
    private static GameObject BuildZone(string name, GameObject level, int index, int shipCount, string environment)
    {
        GameObject go = Make(name, level, new Vector3(0f, 0f, ZoneSpacing * index));
        PlayZone zone = go.AddComponent<PlayZone>();
        List<Target> targets = new List<Target>();
        for (int i = 0; i < shipCount; i++)
        {
            float x = shipCount == 1 ? 0f : -4.5f + 9f * i / (shipCount - 1);
            targets.Add(BuildShip("Ship" + i, go, new Vector3(x, 0f, ShipDistance), environment));
        }
        GameObject shredder = Make("Shredder", go, new Vector3(0f, BoyHeight, -10f));
        Box(shredder, new Vector3(0f, 0f, 0f), new Vector3(40f, 6f, 1f), false);
        shredder.AddComponent<Shrederer>();

        Wire.Set(zone, "riseFromWater", index > 0);
        Wire.Set(zone, "targets", targets);
        Wire.Set(zone, "aliveTargets", new List<Target>());
        Wire.Set(zone, "notSpawnedTargets", new List<Target>());
        go.SetActive(index == 0);
        return go;
    }

    // A ship (hidden until its zone spawns it): two cannons at the boy's height facing him, three
    // masts that break off, three fires. It slides in from 2 units nearer, then drifts slowly away.
    private static Target BuildShip(string name, GameObject zone, Vector3 localPosition, string environment)
    {
        GameObject go = Make(name, zone, localPosition);
        Rigidbody body = Body(go, RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ);
        Model("Hull", go, new Vector3(0f, 0f, 0f), new Material(environment + " Ship"));
        Transform[] cannons =
        {
            Make("Cannon0", go, new Vector3(-0.6f, BoyHeight, -2f)).transform,
            Make("Cannon1", go, new Vector3(0.6f, BoyHeight, -2f)).transform
        };
        GameObject[] fires = new GameObject[3];
        GameObject[] masts = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            fires[i] = Particle("Fire" + i, go, false);
            masts[i] = Make("Mast" + i, go, new Vector3(0f, 2.5f, -1.2f + 1.2f * i));
            Box(masts[i], new Vector3(0f, 0f, 0f), new Vector3(0.2f, 3f, 0.2f), false).enabled = false;
            Body(masts[i], RigidbodyConstraints.None).isKinematic = true;
            masts[i].AddComponent<MeshRenderer>().sharedMaterial = new Material("Mast");
        }
        Target target = go.AddComponent<Target>();
        Wire.Set(target, "targetTransform", go.transform);
        Wire.Set(target, "_rigidbody", body);
        Wire.Set(target, "ballSpawnPositions", cannons);
        Wire.Set(target, "pushVector", new Vector3(0f, 0f, 0.02f));
        Wire.Set(target, "burnFire1", fires[0]);
        Wire.Set(target, "burnFire2", fires[1]);
        Wire.Set(target, "burnFire3", fires[2]);
        Wire.Set(target, "mast1", masts[0]);
        Wire.Set(target, "mast2", masts[1]);
        Wire.Set(target, "mast3", masts[2]);
        go.SetActive(false);
        return target;
    }

    // A bridge between two zones (hidden until the next zone has risen): it comes up from below,
    // its first half slides into place, then its second half folds down; each half drops coins.
    private static GameObject BuildBridge(string name, GameObject level, float z, string environment)
    {
        GameObject go = Make(name, level, new Vector3(0f, 0f, z));
        Bridge bridge = go.AddComponent<Bridge>();
        float halfLength = ZoneSpacing / 2f;
        GameObject halfOne = Make("HalfOne", go, new Vector3(0f, 0f, -halfLength / 2f));
        Transform partOne = BuildBridgePart("PartOne", halfOne, new Vector3(0f, 0f, -6f), environment);
        GameObject halfTwo = Make("HalfTwo", go, new Vector3(0f, 0f, halfLength / 2f));
        Transform partTwo = BuildBridgePart("PartTwo", halfTwo, new Vector3(0f, 0f, -halfLength / 2f), environment);
        partTwo.localRotation = Quaternion.Euler(-90f, 0f, 0f);

        Wire.Set(bridge, "moveUpTimer", 0.5f);
        Wire.Set(bridge, "bridgePartOneTuneTimer", 0.5f);
        Wire.Set(bridge, "bridgePartTuneTunePause", 0.1f);
        Wire.Set(bridge, "bridgePartTwoTuneTimer", 0.5f);
        Wire.Set(bridge, "removingTimer", 1f);
        Wire.Set(bridge, "startPosModifier", new Vector3(0f, -6f, 0f));
        Wire.Set(bridge, "removePosModifier", new Vector3(0f, -8f, 0f));
        Wire.Set(bridge, "bridgePartOne", partOne);
        Wire.Set(bridge, "bridgePartTwo", partTwo);
        go.SetActive(false);
        return go;
    }

    private static Transform BuildBridgePart(string name, GameObject half, Vector3 localStart, string environment)
    {
        GameObject part = Make(name, half, localStart);
        MeshRenderer deck = Model("Deck", part, new Vector3(0f, 0f, 0f), new Material(environment + " Bridge"));
        GameObject coins = Make("Coins", part);
        BridgeCoinSpawner spawner = part.AddComponent<BridgeCoinSpawner>();
        Wire.Set(spawner, "bridgeLength", ZoneSpacing / 2f);
        Wire.Set(spawner, "bridgeWidth", 6f);
        Wire.Set(spawner, "spawnCoinHeight", BoyHeight);
        Wire.Set(spawner, "coinsParent", coins.transform);
        Wire.Set(spawner, "bridgeBody", deck.transform);
        return part.transform;
    }
}
