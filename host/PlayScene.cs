// Scene 3, the play: the managers, the island (tiles, fog, seals, lakes and the path grid), the pool, the
// camera, the golden spirit, the reaper and the UI. Objects are made in the order their Awake needs, which
// is also the order of their Start: DataManager_PlayScene's Start, which loads the save and lays the map,
// comes after the camera's and the tutorial's, and before the reaper's.
using UnityEngine;

public static class PlayScene
{
    /// <summary>Each seal's tile; its area is the 5 x 2 block of tiles from (0 or 5, y - 1).</summary>
    static readonly int[,] sealTiles = { { 2, 5 }, { 7, 5 }, { 2, 7 }, { 2, 3 }, { 7, 7 }, { 7, 3 }, { 2, 9 }, { 2, 1 }, { 7, 9 }, { 7, 1 } };

    /// <summary>The water tiles of lakes 0 to 4, as MapManager and Lake lay them.</summary>
    static readonly int[][] lakeTiles = { new[] { 1, 2, 2, 2 }, new[] { 2, 8 }, new[] { 5, 1 }, new[] { 5, 6 }, new[] { 8, 9, 9, 9 } };

    const int HouseLayer = 27, FogLayer = 28;

    /// <summary>Where path node (i, j) lies, with AstarManager at the origin (tile size 0.5, angle 30).</summary>
    public static Vector3 Node(float i, float j)
    {
        return new Vector3(0.4330127f * (i + j + 1f), 0.25f * (j - i), 0f);
    }

    /// <summary>The middle of tile (x, y).</summary>
    static Vector3 TileCentre(int x, int y)
    {
        return Node(5 * x + 2, 5 * y + 2);
    }

    public static void Build()
    {
        Make.Add<BuffManager>("BuffManager", null);
        Make.Add<InterfaceManager>("InterfaceManager", null);
        Make.Add<ChallengeManager>("ChallengeManager", null);
        EndingManager ending = Make.Add<EndingManager>("EndingManager", null);
        Make.Add<TimeManager>("TimeManager", null);
        SoundManager sound = Make.Add<SoundManager>("SoundManager", null);
        sound.sound_bgm = Make.Blank<AudioClip>(3);
        sound.sound_efx_ui = Make.Blank<AudioClip>(7);
        sound.sound_efx_inGame = Make.Blank<AudioClip>(18);
        sound.audio_bgm = sound.gameObject.AddComponent<AudioSource>();
        sound.audio_efx_ui = Make.Add<AudioSource>("efx_ui", sound.transform);
        Make.Add<ArtifactManager>("ArtifactManager", null);
        Make.Add<BossManager>("BossManager", null);
        Make.Add<EffectManager>("EffectManager", null).prefabs = PlayScenePrefabs.Effects();
        Make.Add<TutorialManager_PlayScene>("TutorialManager", null);
        TutorialPlot_PlayScene plot = Make.Add<TutorialPlot_PlayScene>("TutorialPlot", null);
        UIManager_Tutorial_PlayScene tutorialUi = Make.Add<UIManager_Tutorial_PlayScene>("UIManager_Tutorial", null);
        UIManager_PlayScene ui = Make.Add<UIManager_PlayScene>("UIManager", null);
        Make.Add<AdsManager>("AdsManager", null);
        Make.Add<PathRequestManager>("PathRequestManager", null);
        HGManager hg = Make.Add<HGManager>("HGManager", null);
        hg.MaleAnimators = new[] { PlayScenePrefabs.Human("man 0"), PlayScenePrefabs.Human("man 1") };
        hg.FemaleAnimators = new[] { PlayScenePrefabs.Human("woman 0"), PlayScenePrefabs.Human("woman 1") };
        SpiritManager spirits = Make.Add<SpiritManager>("SpiritManager", null);

        MapManager map = Island(spirits);
        PlayScenePrefabs.Pool(Make.Add<ObjectPoolManager>("ObjectPoolManager", null));

        GameObject cam = Make.Object("Main Camera", null);
        cam.tag = "MainCamera";
        cam.transform.position = TileCentre(2, 4) + new Vector3(0f, 0f, -10f);
        cam.AddComponent<Camera>();
        cam.AddComponent<GrayscaleEffect>().enabled = false;
        CameraManager cameraManager = cam.AddComponent<CameraManager>();
        GoldenSpirit();
        Make.Add<DataManager_PlayScene>("DataManager", null);

        // After DataManager_PlayScene, so that Reaper_Slow's Start reads the slow range the save gives.
        Reaper reaper = Reaper(ending);
        cameraManager.Reaper = reaper.gameObject;
        PlaySceneUi.Build(ui, tutorialUi, plot, sound, ending, reaper, cam.transform);
        map.Canvas_Normal = ui.canvas_normal;
        plot.ReaperConsume = reaper.Consume;
        plot.FirstCrack = map.cracks[0];
        plot.SecondCrack = map.cracks[3];
        // The first seal's neighbours, shut once it opens, until step 27 lights the second seal.
        plot.UnopenCracks = new[] { map.cracks[1], map.cracks[2], map.cracks[3] };
    }

    /// <summary>"Map" at the island's centre with its 100 tiles, the fog over each seal's area, the 10 seals, the
    /// 5 lakes, and the path grid, which AstarManager lays in Awake from these colliders.</summary>
    static MapManager Island(SpiritManager spirits)
    {
        MapManager map = Make.Add<MapManager>("Map", null);
        map.transform.position = Node(24.5f, 24.5f);
        map.tiles = new Tile[100];
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 10; y++)
            {
                GameObject g = Make.Object("tile " + x + " " + y, map.transform);
                g.layer = HouseLayer;
                g.transform.position = TileCentre(x, y);
                BoxCollider2D house = g.AddComponent<BoxCollider2D>();
                house.size = new Vector2(2.6f, 0.9f);
                house.enabled = false;
                map.tiles[x * 10 + y] = g.AddComponent<Tile>();
            }
        }

        map.fog = Make.Object("fog", map.transform).transform;
        map.cracks = new Crack[10];
        for (int i = 0; i < 10; i++)
        {
            int x = sealTiles[i, 0], y = sealTiles[i, 1];
            int i0 = x < 5 ? 0 : 25, j0 = 5 * (y - 1);
            GameObject fog = Make.Object("fog " + i, map.fog);
            fog.layer = FogLayer;
            Vector3[] corners = { Node(i0 - 0.5f, j0 - 0.5f), Node(i0 + 24.5f, j0 - 0.5f), Node(i0 + 24.5f, j0 + 9.5f), Node(i0 - 0.5f, j0 + 9.5f) };
            fog.transform.position = (corners[0] + corners[2]) * 0.5f;
            PolygonCollider2D shape = fog.AddComponent<PolygonCollider2D>();
            shape.points = new Vector2[4];
            for (int k = 0; k < 4; k++) shape.points[k] = corners[k] - fog.transform.position;
            fog.AddComponent<SpriteRenderer>();

            GameObject seal = Make.Object("seal " + i, map.transform);
            seal.layer = (int)LAYERS.CRACK;
            seal.transform.position = TileCentre(x, y);
            PlayScenePrefabs.Circle(seal, 0.4f).enabled = false;
            seal.AddComponent<AudioSource>();
            Make.Object("light", seal.transform, false);
            map.cracks[i] = seal.AddComponent<Crack>();
            map.cracks[i].crack_num = i;
            map.cracks[i].particle_openEffect = PlayScenePrefabs.Effect("open effect", seal.transform, 2);
        }

        spirits.lakes_lake = new Lake[lakeTiles.Length];
        for (int i = 0; i < lakeTiles.Length; i++)
        {
            int[] t = lakeTiles[i];
            GameObject lake = Make.Object("lake " + i, map.transform);
            lake.layer = (int)LAYERS.LAKE;
            lake.transform.position = (TileCentre(t[0], t[1]) + TileCentre(t[t.Length - 2], t[t.Length - 1])) * 0.5f;
            PlayScenePrefabs.Circle(lake, t.Length == 2 ? 0.6f : 0.9f);
            spirits.lakes_lake[i] = lake.AddComponent<Lake>();
            spirits.lakes_lake[i].lake_num = i;
        }

        AstarManager astar = Make.Add<AstarManager>("Astar", null);
        astar.unwalkableMask = (1 << (int)LAYERS.LAKE) | (1 << HouseLayer) | (1 << FogLayer);
        return map;
    }

    /// <summary>The reaper on its layer in the first area, with its consume, slow and block circles as children
    /// on the default layer, so that only its body opens seals and meets what looks for the reaper.</summary>
    static Reaper Reaper(EndingManager ending)
    {
        GameObject g = Make.Object("Reaper", null);
        g.layer = (int)LAYERS.REAPER;
        g.transform.position = TileCentre(2, 4);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<Animator>();
        g.AddComponent<AudioSource>();
        PlayScenePrefabs.Circle(g, 0.2f);
        Reaper reaper = g.AddComponent<Reaper>();
        g.AddComponent<ReaperManager>();
        reaper.skill_active_icon = Make.Blank<Sprite>(8);

        GameObject consume = Make.Object("consume", g.transform);
        reaper.Consume = PlayScenePrefabs.Circle(consume, 0.5f);
        consume.AddComponent<Reaper_Consume>();
        GameObject slow = Make.Object("slow", g.transform);
        PlayScenePrefabs.Circle(slow, 3f);
        slow.AddComponent<Reaper_Slow>();
        ending.ReaperSlow = slow;
        GameObject block = Make.Object("block", g.transform);
        block.tag = "reaper_block";
        PlayScenePrefabs.Circle(block, 0.3f);

        reaper.ui_effect_click_animator = Make.Add<Animator>("effect_click", null);
        ending.effect_shockWave = Make.Object("effect_shockWave", null, false);
        ending.effect_shockWave.AddComponent<ParticleSystem>();
        return reaper;
    }

    /// <summary>The golden spirit on its layer, active until its Awake hides it; child 1 holds its detection circle.</summary>
    static void GoldenSpirit()
    {
        GameObject g = Make.Object("Spirit_Gold", null);
        g.layer = (int)LAYERS.SPIRIT_GOLD;
        g.AddComponent<Animator>();
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<Rigidbody2D>();
        PlayScenePrefabs.Circle(g, 0.3f);
        g.AddComponent<Spirit_Gold>();
        Make.Object("shadow", g.transform);
        GameObject detection = Make.Object("detection", g.transform);
        PlayScenePrefabs.Circle(detection, 1.5f);
        detection.AddComponent<Spirit_Gold_Detection>();
    }
}
