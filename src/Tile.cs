/*
 * One of the island's 10 x 10 tiles; MapManager gives it its place and type. A settling couple
 * makes it a house: its collider (on this object, on a layer in AstarManager.unwalkableMask)
 * blocks the tile's middle but leaves the corner node walkable, where people caught inside
 * escape to. The house bears MakeChildCount humans every MakeChildSpan seconds and falls after
 * RuinTime seconds, or sooner when a fire spirit burns it; its two people are then gone from the
 * count. Each person born or gone is checked against the town's bounds by itself. It bears nobody
 * once the play has ended. Stop (the tutorial's) stops both its births and its fall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tile : MonoBehaviour {

    private Point pointPos;
    private int type;
    private List<Point> nodes_walkAble = new List<Point>();
    private Collider2D house;
    private IEnumerator coroutine_MakeHuman;
    private IEnumerator coroutine_Ruin;

    private static int makechildcount = 1;
    private static float makechildspan = 12f;
    private static float ruintime = 50f;

    void Awake()
    {
        makechildcount = 1;
        makechildspan = 12f;
        ruintime = 50f;
        house = GetComponent<Collider2D>();
    }

    #region Accesors
    public Point PointPos
    {
        get { return this.pointPos; }
        set { this.pointPos = value; }
    }

    public int Type
    {
        get { return this.type; }
        set { this.type = value; }
    }

    public List<Point> Nodes_WalkAble { get { return this.nodes_walkAble; } }

    public static int MakeChildCount { get { return makechildcount; } set { makechildcount = value; } }
    public static float MakeChildSpan { get { return makechildspan; } set { makechildspan = value; } }
    public static float RuinTime { get { return ruintime; } set { ruintime = value; } }
    #endregion

    public void setWalkableNodes()
    {
        int edge = AstarManager.current.gridCount_TileEdge;
        nodes_walkAble.Clear();
        foreach (Point p in AstarManager.current.getTileNodes(new Point(pointPos.X * edge, pointPos.Y * edge)))
        {
            if (AstarManager.current.Grid[p.X, p.Y].walkable)
            {
                nodes_walkAble.Add(p);
            }
        }
    }

    public void CreateBuilding()
    {
        type = (int)TILETYPE.BUILDING;
        setHouse(true);
        SpiritManager.current.Tiles_buildingTiles.Add(pointPos);
        InterfaceManager.current.Change_house_num(true);
        StartMakingHuman();
        coroutine_Ruin = Ruin_afterTime();
        StartCoroutine(coroutine_Ruin);
    }

    public void StartMakingHuman()
    {
        Stop();
        coroutine_MakeHuman = MakeHuman();
        StartCoroutine(coroutine_MakeHuman);
    }

    IEnumerator MakeHuman()
    {
        while (true)
        {
            yield return new WaitForSeconds(makechildspan);
            if (!EndingManager.current.notend) yield break;
            for (int i = 0; i < makechildcount; i++)
            {
                GameObject human = ObjectPoolManager.current.GetObject((int)LAYERS.HUMAN);
                human.SetActive(true);
                human.GetComponent<HG>().InitHuman(transform.position);
                EndingManager.current.CheckEnding_PeopleBorn();
            }
        }
    }

    public void Stop()
    {
        if (coroutine_MakeHuman != null)
        {
            StopCoroutine(coroutine_MakeHuman);
        }
        if (coroutine_Ruin != null)
        {
            StopCoroutine(coroutine_Ruin);
        }
    }

    public void Fire()
    {
        GameObject ghost = ObjectPoolManager.current.GetObject((int)LAYERS.HUMAN);
        ghost.transform.position = transform.position;
        ghost.SetActive(true);
        ghost.GetComponent<HG>().StartGhost_Building();
        Ruin();
    }

    IEnumerator Ruin_afterTime()
    {
        yield return new WaitForSeconds(ruintime);
        Ruin();
    }

    void Ruin()
    {
        StopAllCoroutines();
        type = (int)TILETYPE.EMPTY;
        setHouse(false);
        MapManager.current.Tiles_settleAble.Add(pointPos);
        SpiritManager.current.Tiles_buildingTiles.Remove(pointPos);
        InterfaceManager.current.Change_house_num(false);
        InterfaceManager.current.De_male_num();
        EndingManager.current.CheckEnding_PeopleDie();
        InterfaceManager.current.De_female_num();
        EndingManager.current.CheckEnding_PeopleDie();
    }

    void setHouse(bool built)
    {
        house.enabled = built;
        AstarManager.current.ModifyGrid(pointPos, new Point(pointPos.X + 1, pointPos.Y + 1));
        setWalkableNodes();
    }
}
