/*
 * Builds a GridSizeX by GridSizeY lattice of path nodes along lines tilted by angle. A node is
 * walkable when no collider on unwalkableMask overlaps it. Step i moves along xPlus (right and
 * down) and step j along yPlus (right and up), so grid rows show as diagonals in the world.
 * NodeFromWorldPoint inverts that mapping, GetNeighbours feeds the A* search, and ModifyGrid
 * rechecks walkability when part of the map changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AstarManager : MonoBehaviour {
    public static AstarManager current;

    public int GridSizeX = 50;
	public int GridSizeY = 50;
    /// <summary>
    /// The world length of one grid step along either axis.
    /// </summary>
    public float tilesize = 0.5f;
    public float angle = 30;
	public LayerMask unwalkableMask;
    /// <summary>
    /// The number of nodes per tile side; tile coordinates are multiplied by this to get node
    /// indices.
    /// </summary>
    public int gridCount_TileEdge = 5;
    public bool displayGridGizmos;
	private Node[,] grid;
    private float radangle;

    private Vector3 xPlus;
    private Vector3 yPlus;

    void Awake() {
        current = this;
        radangle = angle / 180 * Mathf.PI;

        // With tilesize 0.5 and angle 30, xPlus is about (0.433, -0.25) and yPlus about (0.433,
        // 0.25).
        xPlus = new Vector3(tilesize * Mathf.Cos(radangle), -tilesize * Mathf.Sin(radangle), 0);
        yPlus = new Vector3(tilesize * Mathf.Cos(radangle), tilesize * Mathf.Sin(radangle), 0);

        CreateGrid();
    }

    void CreateGrid() {
        Vector3 x = new Vector3(tilesize * Mathf.Cos(radangle), 0, 0);
        // The half-step offset along x centres each node inside the cell that NodeFromWorldPoint
        // floors to.
        Vector3 origin = transform.position + x;

        // The probe radius for walkability; with tilesize 0.5 and angle 30 it is 0.433 times 0.25
        // divided by 2, about 0.054.
        float r = tilesize*Mathf.Cos(radangle) * tilesize*Mathf.Sin(radangle) / 2;

        grid = new Node[GridSizeX, GridSizeY];
		for (int i=0;i<GridSizeX;i++)
			for (int j=0;j<GridSizeY;j++) {

                Vector3 dot = origin + i * xPlus + j * yPlus;
                bool walkAble = !(Physics2D.OverlapCircle(dot, r, unwalkableMask));
                grid[i,j] = new Node(walkAble, dot, i, j);
			}
	}

	public List<Node> GetNeighbours(Node node) {
		List<Node> neighbours = new List<Node>();

        // Covers all eight surrounding nodes, diagonals included; the bounds check leaves a corner
        // node with only three.
        for (int x=-1;x<=1;x++)
			for (int y=-1;y<=1;y++) {
				if (x == 0 && y == 0)
					continue;

				int checkX = node.gridX + x;
				int checkY = node.gridY + y;
                
				if (checkX >= 0 && checkX < GridSizeX && checkY >= 0 && checkY < GridSizeY)
					neighbours.Add(grid[checkX,checkY]);
			}

		return neighbours;
	}

    public Node getRandomNode()
    {
        // Both lists must be non-empty, or the index lookup fails.
        Point p = MapManager.current.Tiles_moveAble[Random.Range(0,MapManager.current.Tiles_moveAble.Count)];
        Tile t = MapManager.current.getTiles[p.X, p.Y];
        Point p2 = t.Nodes_WalkAble[Random.Range(0, t.Nodes_WalkAble.Count)];
        return grid[p2.X,p2.Y];
    }

    public Node getRandomNode(bool allnode)
    {
        // The flag is not read; this picks uniformly from every node, walkable or not.
        return grid[Random.Range(0, GridSizeX), Random.Range(0, GridSizeY)];
    }

    public float getRotateAngle(Vector3 fromvec, Vector3 tovec)
    {
        // Assumes the two points lie in adjacent nodes; the sum of the step's components picks the
        // direction.
        Node fromnode = NodeFromWorldPoint(fromvec);
        Node tonode = NodeFromWorldPoint(tovec);

        Point dist = new Point(tonode.gridX - fromnode.gridX, tonode.gridY - fromnode.gridY);
        float myangle = 0;

        // Example: a step of (1, 1) is xPlus plus yPlus, straight right, which gives 0. A step of
        // (1, -1) points straight down and gives 3 pi / 2. A step of (1, 0) runs along xPlus and
        // gives -radangle. Equal nodes land in case 0 and also give 3 pi / 2, and sums outside -2
        // to 2 leave 0.
        switch(dist.X + dist.Y)
        {
            case -2:
                myangle = Mathf.PI;
                break;
            case -1:
                if (dist.X == -1)
                    myangle = Mathf.PI - radangle;
                else
                    myangle = Mathf.PI + radangle;
                break;
            case 0:
                if (dist.X == -1)
                    myangle = Mathf.PI/2;
                else
                    myangle = Mathf.PI * 3 / 2;
                break;
            case 1:
                if (dist.X == 1)
                    myangle = -radangle;
                else
                    myangle = radangle;
                break;
            case 2:
                myangle = 0;
                break;
        }

        return myangle;
    }

    /// <summary>
    /// Only computes the block of indices; it does not check them against the grid size.
    /// </summary>
    public Point[,] getTileNodes(Point bottomLeftPoint)
    {
        Point[,] ans = new Point[gridCount_TileEdge, gridCount_TileEdge];

        for(int x = 0; x < gridCount_TileEdge; x++)
        {
            for (int y = 0; y < gridCount_TileEdge; y++)
            {
                ans[x, y] = new Point(bottomLeftPoint.X + x, bottomLeftPoint.Y + y);
            }
        }
        return ans;
    }

    public void ModifyGrid(Point lowerleft, Point upperright)
    {
        float r = tilesize * Mathf.Cos(radangle) * tilesize * Mathf.Sin(radangle) / 2;
        // Tile bounds are inclusive at the lower end and exclusive at the upper. For example,
        // tiles (1,2) to (3,4) with 5 nodes per edge recheck nodes i 5 to 14 and j 10 to 19.
        for (int i = lowerleft.X*gridCount_TileEdge; i < upperright.X* gridCount_TileEdge; i++)
        {
            for (int j = lowerleft.Y * gridCount_TileEdge; j < upperright.Y * gridCount_TileEdge; j++)
            {
                grid[i, j].walkable = !(Physics2D.OverlapCircle(grid[i, j].WorldPosition, r, unwalkableMask));
            }
        }
    }

	public Node NodeFromWorldPoint(Vector3 worldPos) {
        // Inverts the lattice, measured from the world origin rather than from transform.position.
        // At a node centre, x times tan(angle) minus y, divided by 2 times tilesize times
        // sin(angle), equals i + 0.5; the expression with plus y gives j + 0.5. Example with
        // tilesize 0.5 and angle 30: node (2,3) sits at about (2.598, 0.25), which gives 2.5 and
        // 3.5, floored to (2,3). A point off the grid gives out-of-range indices, and the array
        // lookup throws.
        int i = Mathf.FloorToInt((worldPos.x * Mathf.Tan(radangle) - worldPos.y) / (tilesize*2*Mathf.Sin(radangle)));
        int j = Mathf.FloorToInt((worldPos.x * Mathf.Tan(radangle) + worldPos.y) / (tilesize * 2 * Mathf.Sin(radangle)));
		return grid[i,j];
	}

	void OnDrawGizmos() {
		if (grid != null && displayGridGizmos) {
			foreach (Node n in grid) {
				Gizmos.color = (n.walkable)?Color.white:Color.red;
				Gizmos.DrawWireSphere(n.worldPosition, 0.05f);
			}
		}
	}

    public Node[,] Grid
    {
        get { return grid; }
    }

    public int MaxSize
    {
        // The total node count, used as the capacity of the A* heap.
        get { return GridSizeX * GridSizeY; }
    }
}
