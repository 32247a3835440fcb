/*
 * Holds the island: 10 x 10 tiles in 10 areas, each under its own fog until its seal opens.
 * FirstCreateMap lays the layout below onto the scene's tiles and seals, lights seal 0 and, outside
 * the tutorial, opens it. The lists record which tiles people may walk (the opened areas) and
 * which are free for a house, and Society_level counts the opened seals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour {
    public static MapManager current;

    /// <summary>
    /// Filled in the scene: the 100 tiles with tile (x, y) at index x * 10 + y, the seals by
    /// crack_num, the fog (child i over seal i's area) and the play screen's normal canvas.
    /// </summary>
    public Tile[] tiles;
    public Crack[] cracks;
    public Transform fog;
    public Canvas Canvas_Normal;

    private Tile[,] tiles_grid = new Tile[10, 10];
    private int society_level = 0;
    private List<Point> tiles_moveAble = new List<Point>();
    private List<Point> tiles_settleAble = new List<Point>();
    private List<int> cracks_opened = new List<int>();

    // The layout, row y = 0 first, column x left to right. areaMap: the seal whose area holds the
    // tile; the areas are 5 x 2 blocks, seal 0's at x 0-4, y 4-5 beside the island's centre.
    // typeMap: '.' EMPTY, '~' WATER (the lakes of Lake.cs), '*' the area's seal (CRACK).
    // connectedCracks[i]: the areas beside area i, which shine once seal i opens.
    private static readonly string[] areaMap = {
        "7777799999",
        "7777799999",
        "3333355555",
        "3333355555",
        "0000011111",
        "0000011111",
        "2222244444",
        "2222244444",
        "6666688888",
        "6666688888" };
    private static readonly string[] typeMap = {
        "..........",
        "..*..~.*..",
        ".~~.......",
        "..*....*..",
        "..........",
        "..*....*..",
        ".....~....",
        "..*....*..",
        "..~.......",
        "..*....*~~" };
    private static readonly int[][] connectedCracks = {
        new int[] { 1, 2, 3 }, new int[] { 0, 4, 5 }, new int[] { 0, 4, 6 }, new int[] { 0, 5, 7 },
        new int[] { 1, 2, 8 }, new int[] { 1, 3, 9 }, new int[] { 2, 8 }, new int[] { 3, 9 },
        new int[] { 4, 6 }, new int[] { 5, 7 } };

    void Awake()
    {
        current = this;
        for (int x = 0; x < 10; x++)
            for (int y = 0; y < 10; y++)
                tiles_grid[x, y] = tiles[x * 10 + y];
    }

    #region Accesors
    public Tile[,] getTiles { get { return this.tiles_grid; } }
    public Crack[] getCracks { get { return this.cracks; } }
    public int Society_level { get { return this.society_level; } }
    public int Society_level_levelLimit { get { return 10; } }
    public List<Point> Tiles_moveAble { get { return this.tiles_moveAble; } }
    public List<Point> Tiles_settleAble { get { return this.tiles_settleAble; } }
    public List<int> Cracks_opened { get { return this.cracks_opened; } }
    #endregion

    public void FirstCreateMap()
    {
        List<Point>[] areaTiles = new List<Point>[cracks.Length];
        for (int i = 0; i < cracks.Length; i++)
        {
            areaTiles[i] = new List<Point>();
        }
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 10; y++)
            {
                Point point = new Point(x, y);
                int area = areaMap[y][x] - '0';
                int type = (int)TILETYPE.EMPTY;
                if (typeMap[y][x] == '~')
                {
                    type = (int)TILETYPE.WATER;
                }
                else if (typeMap[y][x] == '*')
                {
                    type = (int)TILETYPE.CRACK;
                    cracks[area].OnWhichTile = point;
                }
                tiles_grid[x, y].PointPos = point;
                tiles_grid[x, y].Type = type;
                areaTiles[area].Add(point);
            }
        }
        for (int i = 0; i < cracks.Length; i++)
        {
            cracks[i].ConnectedCracks = connectedCracks[i];
            cracks[i].ConnectedTiles = areaTiles[i].ToArray();
            if (i == 0) cracks[i].toOpenAble();
            else cracks[i].toNoOpenAble();
        }

        if (!TutorialManager_PlayScene.ifTutorial)
        {
            cracks[0].Open();
        }
        Spirit_Gold.current.StartGold();
        if (TutorialManager_PlayScene.ifTutorial)
        {
            TutorialPlot_PlayScene.current.Act();
        }
    }

    /// <summary>
    /// Called by each opening seal once its area is walkable; the first one brings the first
    /// townsfolk onto that area.
    /// </summary>
    public void Add_society_level()
    {
        society_level++;
        if (society_level == 1)
        {
            PlaceFirstPeople();
        }
    }

    /// <summary>
    /// Five men and five women: above the level-1 minimum of 7 and below its warning at 17.
    /// </summary>
    void PlaceFirstPeople()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject human = ObjectPoolManager.current.GetObject((int)LAYERS.HUMAN);
            human.SetActive(true);
            human.GetComponent<HG>().InitHuman(AstarManager.current.getRandomNode().WorldPosition, i % 2 == 0);
        }
    }

    public Tile getTile_SettleAble()
    {
        if (tiles_settleAble.Count == 0)
        {
            return null;
        }
        Point point = tiles_settleAble[Random.Range(0, tiles_settleAble.Count)];
        return tiles_grid[point.X, point.Y];
    }

    /// <summary>
    /// Fades the fog over seal crack_num's area away in a second, or back when open is false.
    /// </summary>
    public IEnumerator fog_change(int crack_num, bool open)
    {
        SpriteRenderer rend = fog.GetChild(crack_num).GetComponent<SpriteRenderer>();
        Color color = rend.color;
        float from = open ? 1f : 0f;
        for (float t = 0; t < 1; t += Time.deltaTime)
        {
            color.a = Mathf.Lerp(from, 1 - from, t);
            rend.color = color;
            yield return null;
        }
        color.a = 1 - from;
        rend.color = color;
    }

    /// <summary>
    /// The item "Reduce time for opening seal 10%"; DataManager_PlayScene applies it before
    /// BuffManager.Initialize reads Crack.OpenTime.
    /// </summary>
    public void ApplyItem()
    {
        Crack.OpenTime = Crack.OpenTime * 0.9f;
    }
}
