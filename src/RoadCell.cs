using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One cell of the road: a square of cellSize units around its position, holding a tile from a
/// theme's pool. A straight cell runs along its direction. A corner's direction reads
/// incoming_outgoing (north_east: travelling north, turning east at the middle of the cell). A
/// T junction (north_T) is entered travelling north and left by either side exit (east or west).
/// Progress 0 is the edge the runner enters by, 0.5 the centre and 1 the edge it leaves by.
/// </summary>
public class RoadCell
{
    public enum cellDirection
    {
        north,
        south,
        east,
        west,
        north_east,
        north_west,
        south_east,
        south_west,
        east_north,
        east_south,
        west_north,
        west_south,
        north_T,
        south_T,
        east_T,
        west_T
    }

    /// <summary>
    /// 0 is the plain tile; 1..17 are the tiles introduced one by one as the run goes on (the
    /// order they unlock in); then the tunnel and opening tiles.
    /// </summary>
    public enum cellType
    {
        I_Tile,
        I_Tile_Jump,
        I_Tile_Duck,
        L_Tile,
        I_Tile_Broken,
        I_Tile_Half_L,
        I_Tile_Half_R,
        T_Tile,
        I_Tile_Switch,
        I_Tile_JumpDuck,
        I_Tile_Half_Front_L,
        I_Tile_Half_Front_R,
        I_Tile_Half_Rear_L,
        I_Tile_Half_Rear_R,
        I_Tile_Half_Both_L,
        I_Tile_Half_Both_R,
        I_Tile_Half_Wide_L,
        I_Tile_Half_Wide_R,
        I_Tile_Tunnel,
        I_Tile_TunnelInterior,
        Opening_Tile,
        ERROR
    }

    /// <summary>
    /// Length of a cell's side in world units: the player starts at the entry edge of the first
    /// cell, 3 units behind its centre.
    /// </summary>
    public const float cellSize = 6f;

    public cellDirection direction;
    public cellType type;
    public Vector3 position;
    public GameObject mesh;
    public CellCollider cellCollider;
    public RoadTheme.roadThemeSubSet roadThemeSubSet;
    public int roadThemesIndex;

    public bool inUse;
    public bool visited;
    public bool current;
    public bool isTunnelInterior;
    public string cellMessage = string.Empty;

    public RoadCell neighbourN;
    public RoadCell neighbourS;
    public RoadCell neighbourE;
    public RoadCell neighbourW;

    public GameObject decoArch;
    public List<GameObject> decoObject = new List<GameObject>();
    public GameObject coinObject;
    public PowerupsController.PowerupType powerupType = PowerupsController.PowerupType.NONE;

    public RoadCell()
    {
    }

    /// <summary>
    /// Takes a tile for this cell, places and turns its mesh, and links the cell behind the
    /// previous one by the previous cell's exit.
    /// </summary>
    public void initialise(GameObject mesh, Vector3 pos, cellDirection dir, cellType type, RoadTheme.roadThemeSubSet subSet, RoadCell prev, int themeIndex)
    {
        reset();
        this.mesh = mesh;
        this.position = pos;
        this.direction = dir;
        this.type = type;
        this.roadThemeSubSet = subSet;
        this.roadThemesIndex = themeIndex;
        this.inUse = true;

        mesh.transform.position = pos;
        mesh.transform.rotation = GetMeshOrientation(dir, type, subSet);
        cellCollider = mesh.GetComponentInChildren<CellCollider>();
        if (cellCollider != null)
        {
            cellCollider.hasStumbled1 = false;
            cellCollider.hasStumbled2 = false;
        }

        // A junction's exits are linked by RoadController.setTCellExit, the arm each cell starts.
        if (prev != null && !isJunction(prev.direction))
        {
            cellDirection link = exitOf(prev.direction);
            prev.setNeighbour(link, this);
            setNeighbour(getOppositeDirection(link), prev);
        }
    }

    public void reset()
    {
        inUse = false;
        visited = false;
        current = false;
        isTunnelInterior = false;
        mesh = null;
        cellCollider = null;
        cellMessage = string.Empty;
        // A cell taken back is unlinked from both sides, so no kept cell leads to it once it is reused elsewhere.
        unlink(neighbourN); unlink(neighbourS); unlink(neighbourE); unlink(neighbourW);
        neighbourN = neighbourS = neighbourE = neighbourW = null;
        decoArch = null;
        decoObject.Clear();
        coinObject = null;
        powerupType = PowerupsController.PowerupType.NONE;
    }

    public RoadCell getNext(cellDirection dir)
    {
        if (isJunction(dir))
            return null;
        switch (exitOf(dir))
        {
            case cellDirection.north: return neighbourN;
            case cellDirection.south: return neighbourS;
            case cellDirection.east: return neighbourE;
            default: return neighbourW;
        }
    }

    public bool isNeighbourOf(RoadCell cell)
    {
        if (cell == null)
            return false;
        return neighbourN == cell || neighbourS == cell || neighbourE == cell || neighbourW == cell ||
               cell.neighbourN == this || cell.neighbourS == this || cell.neighbourE == this || cell.neighbourW == this;
    }

    /// <summary>
    /// Whether a runner heading dir may leave this cell: a straight cell by its direction, a
    /// corner by its outgoing side, a junction by either side exit.
    /// </summary>
    public bool isValidTurnDirection(cellDirection dir)
    {
        if (isCompound(dir))
            return false;
        if (isJunction(direction))
            return dir != entryOf(direction) && dir != getOppositeDirection(entryOf(direction));
        return dir == exitOf(direction);
    }

    /// <summary>
    /// The heading at this progress: the incoming one before the centre; after it the outgoing
    /// one, which at a junction is the chosen exit (pending, else current) if valid.
    /// </summary>
    public cellDirection getCellProgressDirection(float progress, cellDirection current, cellDirection pending)
    {
        if (progress < 0.5f)
            return entryOf(direction);
        if (isJunction(direction))
        {
            if (isValidTurnDirection(pending)) return pending;
            if (isValidTurnDirection(current)) return current;
            return entryOf(direction);
        }
        return exitOf(direction);
    }

    /// <summary>
    /// The point on the runner's path at this progress. After the centre of a corner or junction
    /// the path follows the exit taken (pending); a runner without a valid exit runs on straight.
    /// </summary>
    public Vector3 getCellProgressPosition(float progress, cellDirection current, cellDirection pending)
    {
        return position + vectorOf(pathDirection(progress, pending)) * ((progress - 0.5f) * cellSize);
    }

    public Quaternion getCellProgressRotation(float progress, cellDirection current, cellDirection pending)
    {
        return Quaternion.LookRotation(vectorOf(pathDirection(progress, pending)));
    }

    cellDirection pathDirection(float progress, cellDirection pending)
    {
        if (progress < 0.5f || !isValidTurnDirection(pending))
            return entryOf(direction);
        return pending;
    }

    void unlink(RoadCell cell)
    {
        if (cell == null)
            return;
        if (cell.neighbourN == this) cell.neighbourN = null;
        if (cell.neighbourS == this) cell.neighbourS = null;
        if (cell.neighbourE == this) cell.neighbourE = null;
        if (cell.neighbourW == this) cell.neighbourW = null;
    }

    void setNeighbour(cellDirection dir, RoadCell cell)
    {
        switch (dir)
        {
            case cellDirection.north: neighbourN = cell; break;
            case cellDirection.south: neighbourS = cell; break;
            case cellDirection.east: neighbourE = cell; break;
            case cellDirection.west: neighbourW = cell; break;
        }
    }

    /// <summary>
    /// The mesh's turn: straight tiles and junctions face their incoming direction; the corner
    /// mesh, made as north_east (joining the south and east edges), is turned to join the edge
    /// entered by and the edge left by.
    /// </summary>
    public static Quaternion GetMeshOrientation(cellDirection dir, cellType type, RoadTheme.roadThemeSubSet subSet)
    {
        float yaw = yawOf(entryOf(dir));
        if (isCompound(dir) && exitOf(dir) != turnRight(entryOf(dir)))
            yaw += 90f;
        return Quaternion.Euler(0f, yaw, 0f);
    }

    public static cellDirection getOppositeDirection(cellDirection dir)
    {
        switch (dir)
        {
            case cellDirection.north: return cellDirection.south;
            case cellDirection.south: return cellDirection.north;
            case cellDirection.east: return cellDirection.west;
            case cellDirection.west: return cellDirection.east;
            default: return getOppositeDirection(exitOf(dir));
        }
    }

    /// <summary>
    /// Where the cell after this one goes: one cell further along its exit.
    /// </summary>
    public static Vector3 GetRelativeMeshPosition(RoadCell cell)
    {
        cellDirection exit = isJunction(cell.direction) ? entryOf(cell.direction) : exitOf(cell.direction);
        return cell.position + vectorOf(exit) * cellSize;
    }

    /// <summary>
    /// Where the first cell of a junction's arm goes: one cell from the junction towards dir.
    /// </summary>
    public static Vector3 GetRelativeMeshPositionT(RoadCell cell, cellDirection dir)
    {
        return cell.position + vectorOf(exitOf(dir)) * cellSize;
    }

    /// <summary>
    /// A side of the cell the road does not use, as a world axis: either side of a straight cell
    /// (left or right of a north or south cell), the outer sides of a corner, the far side of a
    /// junction.
    /// </summary>
    public static Vector3 getValidDecoDirection(RoadCell cell)
    {
        if (isJunction(cell.direction))
            return vectorOf(entryOf(cell.direction));
        if (isCompound(cell.direction))
            return Random.Range(0, 2) == 0 ? vectorOf(entryOf(cell.direction)) : vectorOf(getOppositeDirection(exitOf(cell.direction)));
        cellDirection side = Random.Range(0, 2) == 0 ? turnRight(cell.direction) : getOppositeDirection(turnRight(cell.direction));
        return vectorOf(side);
    }

    static bool isJunction(cellDirection dir)
    {
        return dir == cellDirection.north_T || dir == cellDirection.south_T || dir == cellDirection.east_T || dir == cellDirection.west_T;
    }

    static bool isCompound(cellDirection dir)
    {
        return dir >= cellDirection.north_east && dir <= cellDirection.west_south;
    }

    static cellDirection entryOf(cellDirection dir)
    {
        switch (dir)
        {
            case cellDirection.north_east: case cellDirection.north_west: case cellDirection.north_T: return cellDirection.north;
            case cellDirection.south_east: case cellDirection.south_west: case cellDirection.south_T: return cellDirection.south;
            case cellDirection.east_north: case cellDirection.east_south: case cellDirection.east_T: return cellDirection.east;
            case cellDirection.west_north: case cellDirection.west_south: case cellDirection.west_T: return cellDirection.west;
            default: return dir;
        }
    }

    static cellDirection exitOf(cellDirection dir)
    {
        switch (dir)
        {
            case cellDirection.east_north: case cellDirection.west_north: return cellDirection.north;
            case cellDirection.east_south: case cellDirection.west_south: return cellDirection.south;
            case cellDirection.north_east: case cellDirection.south_east: return cellDirection.east;
            case cellDirection.north_west: case cellDirection.south_west: return cellDirection.west;
            default: return entryOf(dir);
        }
    }

    static cellDirection turnRight(cellDirection dir)
    {
        switch (dir)
        {
            case cellDirection.north: return cellDirection.east;
            case cellDirection.east: return cellDirection.south;
            case cellDirection.south: return cellDirection.west;
            default: return cellDirection.north;
        }
    }

    static float yawOf(cellDirection dir)
    {
        switch (dir)
        {
            case cellDirection.east: return 90f;
            case cellDirection.south: return 180f;
            case cellDirection.west: return 270f;
            default: return 0f;
        }
    }

    static Vector3 vectorOf(cellDirection dir)
    {
        switch (exitOf(dir))
        {
            case cellDirection.north: return Vector3.forward;
            case cellDirection.south: return Vector3.back;
            case cellDirection.east: return Vector3.right;
            default: return Vector3.left;
        }
    }
}
