/*
 * Keeps one buff object per tunable stat, so permanent and temporary modifiers apply on top of the
 * stat's starting value. Initialize copies each live stat from HGManager, SpiritManager,
 * ReaperManager, Tile and Crack in as that buff's origin. It must therefore run after those values
 * are set and before any modifier. ArtifactManager then calls EternalMod and writes the result
 * back to the stat. Each buff computes (origin plus summed additions) times the product of ratios,
 * and the integer version truncates at the end.
 */
using UnityEngine;

public class BuffManager : MonoBehaviour {
    public static BuffManager current;

    #region getter

    /// <summary>
    /// These properties are read-only, so callers can change a buff only through its methods and
    /// never replace it.
    /// </summary>
    public BuffObject_Int Human_CoupleProb
    {
        get { return human_CoupleProb; }
    }

    public BuffObject_Int Human_GenderProb
    {
        get { return human_GenderProb; }
    }

    public BuffObject_Int Human_ResistEvil
    {
        get { return human_ResistEvil; }
    }

    public BuffObject_Int Human_ResistPlague
    {
        get { return human_ResistPlague; }
    }

    public BuffObject_Float Human_Speed
    {
        get { return human_Speed; }
    }

    public BuffObject_Float Spirit_Normal_DisappearTime
    {
        get { return spirit_normal_DisappearTime; }
    }

    public BuffObject_Int Tiles_ChildCount
    {
        get { return tiles_ChildCount; }
    }

    public BuffObject_Float Tiles_ChildSpan
    {
        get { return tiles_ChildSpan; }
    }

    public BuffObject_Float Tiles_RuinTime
    {
        get { return tiles_RuinTime; }
    }

    public BuffObject_Float Crack_OpenTime
    {
        get { return crack_OpenTime; }
    }

    public BuffObject_Int Spirit_Evil_KillProb
    {
        get { return spirit_evil_KillProb; }
    }

    public BuffObject_Int Spirit_Plague_InfectProb
    {
        get { return spirit_plague_InfectProb; }
    }

    public BuffObject_Int Spirit_SpawnTime
    {
        get { return spirit_SpawnTime; }
    }

    public BuffObject_Float Spirit_Speed
    {
        get { return spirit_Speed; }
    }

    public BuffObject_Float Spirit_WaitingTime
    {
        get { return spirit_WaitingTime; }
    }

    public BuffObject_Float Boss_Evil_Speed
    {
        get { return boss_evil_Speed; }
    }

    public BuffObject_Float Boss_Fire_Speed
    {
        get { return boss_fire_Speed; }
    }

    public BuffObject_Float Boss_Water_Speed
    {
        get { return boss_water_Speed; }
    }

    public BuffObject_Float Reaper_Speed
    {
        get { return reaper_Speed; }
    }

    #endregion

    #region Buffable Objects

    private BuffObject_Int human_CoupleProb = new BuffObject_Int();
    private BuffObject_Int human_GenderProb = new BuffObject_Int();
    private BuffObject_Int human_ResistEvil = new BuffObject_Int();
    private BuffObject_Int human_ResistPlague = new BuffObject_Int();
    private BuffObject_Float human_Speed = new BuffObject_Float();

    private BuffObject_Float spirit_normal_DisappearTime = new BuffObject_Float();

    private BuffObject_Int tiles_ChildCount = new BuffObject_Int();
    private BuffObject_Float tiles_ChildSpan = new BuffObject_Float();
    private BuffObject_Float tiles_RuinTime = new BuffObject_Float();

    private BuffObject_Float crack_OpenTime = new BuffObject_Float();

    private BuffObject_Int spirit_evil_KillProb = new BuffObject_Int();
    private BuffObject_Int spirit_plague_InfectProb = new BuffObject_Int();
    private BuffObject_Int spirit_SpawnTime = new BuffObject_Int();
    private BuffObject_Float spirit_Speed = new BuffObject_Float();
    private BuffObject_Float spirit_WaitingTime = new BuffObject_Float();

    private BuffObject_Float boss_evil_Speed = new BuffObject_Float();
    private BuffObject_Float boss_fire_Speed = new BuffObject_Float();
    private BuffObject_Float boss_water_Speed = new BuffObject_Float();

    private BuffObject_Float reaper_Speed = new BuffObject_Float();
    #endregion

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Calling this again resets each origin but keeps the permanent modifiers already stored.
    /// </summary>
    public void Initialize()
    {
        human_CoupleProb.SetOrigin(HGManager.current.CoupleProb);
        human_GenderProb.SetOrigin(HGManager.current.GenderProb);
        human_ResistEvil.SetOrigin(HGManager.current.Resist_Evil);
        human_ResistPlague.SetOrigin(HGManager.current.Resist_Plague);
        human_Speed.SetOrigin(HGManager.current.Speed);

        spirit_normal_DisappearTime.SetOrigin(HGManager.current.Spirit_normal_disappearTime);

        tiles_ChildCount.SetOrigin(Tile.MakeChildCount);

        tiles_ChildSpan.SetOrigin(Tile.MakeChildSpan);
        tiles_RuinTime.SetOrigin(Tile.RuinTime);
        crack_OpenTime.SetOrigin(Crack.OpenTime);
        spirit_evil_KillProb.SetOrigin(SpiritManager.current.Evil_KillProb);
        spirit_plague_InfectProb.SetOrigin(SpiritManager.current.Plague_InfectProb);
        spirit_SpawnTime.SetOrigin(SpiritManager.current.SpawnTime);
        spirit_Speed.SetOrigin(SpiritManager.current.Speed);
        spirit_WaitingTime.SetOrigin(SpiritManager.current.WaitingTime);

        reaper_Speed.SetOrigin(ReaperManager.current.Speed);
    }
}

/// <summary>
/// Example: origin 20 with EternalMod(5) gives 25, then EternalMod(0, 0.5f) gives (int)(25 times
/// 0.5), which is 12. A later TempMod(3) gives (int)(28 times 0.5), which is 14, without storing
/// the 3.
/// </summary>
public class BuffObject_Int
{
    private int original;
    /// <summary>
    /// Additions are summed here and always applied before any ratio.
    /// </summary>
    private int eter_mod = 0;
    /// <summary>
    /// Ratios multiply together, starting from 1.
    /// </summary>
    private float eter_ratio = 1;

    public void SetOrigin(int _original)
    {
        original = _original;
    }

    /// <summary>
    /// The temporary change affects only this result; stored modifiers stay as they are.
    /// </summary>
    public int TempMod(int temp_mod = 0, float temp_ratio = 1)
    {
        return Calculate(original + eter_mod + temp_mod, eter_ratio * temp_ratio);
    }

    public int ReturnMod()
    {
        return Calculate(original + eter_mod, eter_ratio);
    }

    /// <summary>
    /// Permanent: both changes are kept for every later call, then the updated value is returned.
    /// </summary>
    public int EternalMod(int add_mod = 0, float add_ratio = 1)
    {
        eter_mod += add_mod;
        eter_ratio *= add_ratio;
        return ReturnMod();
    }

    private int Calculate(int num, float ratio)
    {
        // The cast truncates toward zero, so 4.9 becomes 4 and -4.9 becomes -4.
        return (int)(num * ratio);
    }
}

/// <summary>
/// Uses the same formula as BuffObject_Int but without truncation: origin 2 with EternalMod(0,
/// 1.2f) twice gives about 2.88.
/// </summary>
public class BuffObject_Float
{
    private float original;
    private float eter_mod = 0;
    private float eter_ratio = 1;

    public void SetOrigin(float _original)
    {
        original = _original;
    }

    public float TempMod(float temp_mod = 0, float temp_ratio = 1)
    {
        return Calculate(original + eter_mod + temp_mod, eter_ratio * temp_ratio);
    }

    public float ReturnMod()
    {
        return Calculate(original + eter_mod, eter_ratio);
    }

    public float EternalMod(float add_mod = 0, float add_ratio = 1)
    {
        eter_mod += add_mod;
        eter_ratio *= add_ratio;
        return ReturnMod();
    }

    private float Calculate(float num, float ratio)
    {
        return num * ratio;
    }
}
