// The play scene's prefabs (inactive objects, so their copies wake when first activated): the pooled
// townsfolk, couples, spirits, bosses and spirit map icons, the effects by index, and the animation
// controllers whose clips raise messages.
using UnityEngine;
using UnityEngine.UI;

public static class PlayScenePrefabs
{
    /// <summary>A human's clips: walking on after standing (state 1) or crying (2), the ghost after dying (4, 5).</summary>
    public static RuntimeAnimatorController Human(string name)
    {
        var c = new RuntimeAnimatorController { name = name };
        c.AddEvent("state", 1, "DecideTarget", 1.5f);
        c.AddEvent("state", 2, "DecideTarget", 1f);
        c.AddEvent("state", 4, "StartGhost", 1f);
        c.AddEvent("state", 5, "StartGhost", 1f);
        return c;
    }

    /// <summary>An effect that plays once and, with a time limit, switches itself off.</summary>
    public static GameObject Effect(string name, Transform parent, int timeLimit)
    {
        GameObject g = Make.Object(name, parent, false);
        g.AddComponent<ParticleSystem>().playOnAwake = false;
        g.AddComponent<ParticleEffect>().timeLimit = timeLimit;
        return g;
    }

    /// <summary>Effects 0 to 9, by the indexes the scripts ask for; the ones a script pools back have no time limit.</summary>
    public static GameObject[] Effects()
    {
        string[] names = { "ghost rising", "heart", "plague mark", "harvest burst", "spare", "evil kill", "knock-back stars", "blink", "speed-up aura", "broken heart" };
        int[] limits = { 2, 0, 0, 1, 1, 1, 0, 1, 0, 2 };
        var effects = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++) effects[i] = Effect("effect " + names[i], null, limits[i]);
        return effects;
    }

    /// <summary>The pool's prefabs on the layers its switch reads, with small buffers (the pool grows).</summary>
    public static void Pool(ObjectPoolManager pool)
    {
        GameObject human = Prefab("human", (int)LAYERS.HUMAN, 0.2f);
        human.AddComponent<Animator>();
        human.AddComponent<HG>();
        Make.Object("shadow", human.transform);

        GameObject couple = Prefab("couple", (int)LAYERS.COUPLE, 0f);
        couple.AddComponent<Couple>().coupleRadius = 0.15f;

        GameObject evil = Prefab("boss_evil", (int)LAYERS.BOSS_EVIL, 0.4f);
        evil.AddComponent<Animator>();
        Boss_Evil bossEvil = Rotating<Boss_Evil>(evil);
        bossEvil.AnimController = new RuntimeAnimatorController { name = "boss_evil" };
        GameObject fire = Prefab("boss_fire", (int)LAYERS.BOSS_FIRE, 0.4f);
        Rotating<Boss_Fire>(fire);
        Circle(Make.Object("detection", fire.transform), 2f).gameObject.AddComponent<Boss_Fire_Detection>();
        GameObject plague = Prefab("boss_plague", (int)LAYERS.BOSS_PLAGUE, 0.4f);
        Rotating<Boss_Plague>(plague);
        GameObject water = Prefab("boss_water", (int)LAYERS.BOSS_WATER, 0.4f);
        Rotating<Boss_Water>(water);
        GameObject lantern = Make.Object("lantern", water.transform);
        lantern.transform.localPosition = new Vector3(1f, 0f, 0f);
        Circle(lantern, 0.3f).gameObject.AddComponent<Boss_Water_Lanton>();

        GameObject icon = Make.Object("spirit_icon", null, false);
        icon.layer = (int)LAYERS.SPIRITMAPOBJECT;
        icon.AddComponent<Image>();
        SpiritMapObject mapObject = icon.AddComponent<SpiritMapObject>();
        mapObject.spiritImages_evil = Make.Blank<Sprite>(2);
        mapObject.spiritImages_fire = Make.Blank<Sprite>(2);
        mapObject.spiritImages_water = Make.Blank<Sprite>(2);
        mapObject.spiritImages_plague = Make.Blank<Sprite>(2);

        pool.prefabs = new[]
        {
            human, couple,
            Spirit<Spirit_Evil>("spirit_evil", (int)LAYERS.SPIRIT_EVIL), Spirit<Spirit_Fire>("spirit_fire", (int)LAYERS.SPIRIT_FIRE),
            Spirit<Spirit_Plague>("spirit_plague", (int)LAYERS.SPIRIT_PLAGUE), Spirit<Spirit_Water>("spirit_water", (int)LAYERS.SPIRIT_WATER),
            evil, fire, plague, water, icon
        };
        pool.amountToBuffer = new[] { 20, 4, 4, 4, 4, 4, 1, 1, 1, 1, 8 };
    }

    static GameObject Prefab(string name, int layer, float radius)
    {
        GameObject g = Make.Object(name, null, false);
        g.layer = layer;
        g.AddComponent<SpriteRenderer>();
        g.AddComponent<AudioSource>();
        if (radius > 0f) Circle(g, radius);
        return g;
    }

    public static CircleCollider2D Circle(GameObject g, float radius)
    {
        CircleCollider2D c = g.AddComponent<CircleCollider2D>();
        c.radius = radius;
        return c;
    }

    static GameObject Spirit<T>(string name, int layer) where T : Spirit
    {
        GameObject g = Prefab(name, layer, 0.25f);
        g.AddComponent<T>().rotates = Make.Blank<Sprite>(16);
        return g;
    }

    /// <summary>A boss: its sprites by direction, and a body so that its own children's circles do not meet it.</summary>
    static T Rotating<T>(GameObject g) where T : Boss
    {
        g.AddComponent<Rigidbody2D>();
        T boss = g.AddComponent<T>();
        boss.rotates = Make.Blank<Sprite>(16);
        return boss;
    }
}
