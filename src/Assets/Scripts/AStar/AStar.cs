using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Component that keeps every tile grid and runs A* over them. A grid index is a Vector3 with x and
/// y as the cell and z as the position of the grid in _graphs.
/// </summary>
[Serializable]
public class AStar : MonoBehaviour {
    
    [NonSerialized] // Tells Unity to not serialize this field
    public static AStar instance; // References to self
    
    public List<TileGraph> _graphs = new List<TileGraph>(); // Contains data for all grid maps
    public List<Vector3> _path; // Calculated path
    
    public Transform FollowThis; // Transform being tracked
    public Vector3 LastStart; // Where path is starting from
    public Vector3 LastEnd; // Where path is going to
    
    
    // Set instance variable
    public virtual void Awake () {
        // If the scene holds several AStar objects, whichever one FindObjectOfType returns becomes
        // the instance for all of them.
        instance = (AStar)FindObjectOfType(typeof(AStar));
        
        if (instance == null)
            Debug.Log("Could not locate a AStar object. \n" +
                "You must have exactly one AStar in the scene.");
    } // Awake()
    
    
    // Use this for initialization
    public virtual void Start () {
        
    } // Start()
    
    
    // Update is called once per frame
    public virtual void Update () {
        
    } // Update()
    
    
    /**
    * getPath
    */
    public virtual void GetPath () {
        Debug.Log("Player position: w" 
                  + FollowThis.position
                  + " and in grid coords: g"
                  + this.WorldToGrid(FollowThis.position)
                  );
        // Always plans from the world origin to the tracked transform, with climbing allowed.
        this.GetPath(new Vector3(0, 0, 0), FollowThis.position, true);
        
    } // getPath ()
    
    
    /**
    * OnDrawGizmos
    */
    public virtual void OnDrawGizmos () {
    } // OnDrawGizmos();
    
    
    
    
    // Get the graph-grid element that a regular world position is closest to
    // Param worldVec: Vector3 point in world space that you're looking for
    // Returns Vector3: describes element (grid index contained in .z)
    private Vector3 WorldToGrid (Vector3 worldVec) {
        // The half-unit shift is undone by GridToWorld. With offset (10,20), world (12.3, _, 20.6)
        // becomes cell (2,1), which maps back to world (11.5, 0, 20.5).
        worldVec.x += .5f;
        worldVec.z += .5f;
        // Find grid which contains worldVec
        int index = -1;
        // There must be at least one graph. With none, index stays -1 and the clamping below
        // indexes _graphs[-1] and throws.
        float closestDist = Mathf.Infinity;
        int x = 0;
        int z = 0;
        for (int i = 0; i < _graphs.Count; i++) {
        
            int testX = (int)Mathf.Floor(worldVec.x - _graphs[i].offset.x);
            int testZ = (int)Mathf.Floor(worldVec.z - _graphs[i].offset.y);
            // This is the Manhattan distance from the cell to the grid's rectangle, so it is 0 for
            // a cell inside the grid. A strict < keeps the earlier grid on ties.
            int testDist = Mathf.Abs(testX - Mathf.Clamp(testX, 0, _graphs[i].width-1)) + Mathf.Abs(testZ - Mathf.Clamp(testZ, 0, _graphs[i].depth-1));
            // Track the closest grid to the searched point
            if (testDist < closestDist) {
                closestDist = testDist;
                index = i;
                x = testX;
                z = testZ;
            }
            // Is search point inside grid?
            if (testX >= 0 && testX < _graphs[i].width &&
                testZ >= 0 && testZ < _graphs[i].depth) {
                
                // Overlapping grids resolve to the earliest one in _graphs.
                return new Vector3(testX, testZ, i);
            }
        }
        // Search point was not inside a grid!
        x = Mathf.Clamp(x, 0, _graphs[index].width-1);
        z = Mathf.Clamp(z, 0, _graphs[index].depth-1);
        return new Vector3(x, z, index);
        
    } // WorldToGrid()
    
    
    // Get coordinate in world from graph-grid index
    private Vector3 GridToWorld (Vector3 gridVec) {
    
        // Convert grid index into world space
        Vector3 worldVec = new Vector3(gridVec.x + _graphs[(int)gridVec.z].offset.x, 
                                       0, 
                                       gridVec.y + _graphs[(int)gridVec.z].offset.y);
        // The result is not the exact inverse of WorldToGrid. Cells come back half a unit below
        // the grid offset.
        worldVec.x -= .5f;
        worldVec.z -= .5f;
        
        return worldVec;
    
    } // GridToWorld()
    
    
    // Shortcuts for accessing properties
    private Vector3 CameFrom (Vector3 vec) 
        { return _graphs[(int)vec.z].graph[(int)vec.x, (int)vec.y].cameFrom; }
    private void SetCameFrom (Vector3 vec, Vector3 value)
        { _graphs[(int)vec.z].graph[(int)vec.x, (int)vec.y].cameFrom = value; }
    /// <summary>
    /// The indexers below do no bounds checks. The x, y and z of vec must be valid for _graphs.
    /// </summary>
    private int Cost (Vector3 vec) 
        { return _graphs[(int)vec.z].graph[(int)vec.x, (int)vec.y].cost; }
    private void SetGScore (Vector3 vec, int value) 
        { _graphs[(int)vec.z].graph[(int)vec.x, (int)vec.y].gScore = value; }
    private int GScore (Vector3 vec) 
        { return _graphs[(int)vec.z].graph[(int)vec.x, (int)vec.y].gScore; }
    private void SetFScore (Vector3 vec, int value) 
        { _graphs[(int)vec.z].graph[(int)vec.x, (int)vec.y].fScore = value; }
    private int FScore (Vector3 vec)
        { return _graphs[(int)vec.z].graph[(int)vec.x, (int)vec.y].fScore; }
    
    
    // Get if the vector index might be the goal node
    private bool IsWalkable (Vector3 vec, bool CanClimb) {
        // Sanity check for incorrect node index
        if (_graphs.Count <= vec.z || vec.z < 0) return false;
        
        // Cost 1 is flat ground. Any positive cost is passable when climbing, and cost 0 or less
        // is never passable. Only z is checked, not x or y.
        if (CanClimb)
            return _graphs[(int)vec.z].graph[(int)vec.x, (int)vec.y].cost > 0;
        else
            return _graphs[(int)vec.z].graph[(int)vec.x, (int)vec.y].cost == 1;
            
    } // IsWalkable()
    
    
    
    // Neighboring methods
    private IEnumerator AllNeighbors (Vector3 vec) {
        // Gives all 8 neighbors inside the grid, whether or not they are walkable.
        return this.Neighbors(vec, false, true);
    }
    private IEnumerator Neighbors (Vector3 vec, bool CanClimb) {
        return this.Neighbors(vec, true, CanClimb);
    } // Neighbors 
    /// <summary>
    /// Gives 8 neighbors when climbing and only the 4 orthogonal ones otherwise. Cells outside the
    /// grid are always skipped.
    /// </summary>
    private IEnumerator Neighbors (Vector3 vec, bool OnlyWalkable, bool CanClimb) {
    
        for (int x = -1; x <= 1; x++) {
            for (int y = -1; y <= 1; y++) {
                
                // Skip own node
                if (x == 0 && y == 0) continue;
                
                // Skip diagonal check if we can't climb
                if (!CanClimb && x != 0 && y != 0) continue;
                
                float currX = x + vec.x;
                float currY = y + vec.y;
                
                // Create new neighbor vector
                Vector3 neighbor = new Vector3(currX, currY, vec.z);
                
                // Check bounds
                if (currX < 0 || currX >= _graphs[(int)vec.z].width
                    || currY < 0 || currY >= _graphs[(int)vec.z].depth) {
                    
                    continue;
                }
                
                // Check if cost is traversable
                if (OnlyWalkable) {
                    if (!IsWalkable(neighbor, CanClimb)) {
                        continue;
                    }
                }
                
                // Return node
                yield return neighbor;
            }
        }
    } // Neighbors
    

    
    // Get all neighbors for any node, in a spiral pattern
    private IEnumerator SpiralFibonacci (Vector3 vec) {
        // The corner offsets grow as 1, 1, 2, 3, 5, 8 and so on. Clamping pins far corners to the
        // grid edge, so the same edge cell can come back many times.
        int f1 = 1;
        int f2 = 1;
        // This never ends, so the caller must stop it.
        while (true) {
            
            // Check top right
            Vector3 neighbor = new Vector3(Mathf.Clamp(vec.x+f1, 0, _graphs[(int)vec.z].width-1), 
                                           Mathf.Clamp(vec.y+f1, 0, _graphs[(int)vec.z].depth-1), 
                                           vec.z);
            // Make sure it's inside the grid
            if (vec.x >= 0 && vec.x < _graphs[(int)vec.z].width
                && vec.y >= 0 && vec.y < _graphs[(int)vec.z].depth) { yield return neighbor; }
            
            // Check top left
            neighbor = new Vector3(Mathf.Clamp(vec.x-f1, 0, _graphs[(int)vec.z].width-1), 
                                   Mathf.Clamp(vec.y+f1, 0, _graphs[(int)vec.z].depth-1), 
                                   vec.z);
            // Make sure it's inside the grid
            if (vec.x >= 0 && vec.x < _graphs[(int)vec.z].width
                && vec.y >= 0 && vec.y < _graphs[(int)vec.z].depth) { yield return neighbor; }
            
            // Check lower right
            neighbor = new Vector3(Mathf.Clamp(vec.x+f1, 0, _graphs[(int)vec.z].width-1), 
                                   Mathf.Clamp(vec.y-f1, 0, _graphs[(int)vec.z].depth-1), 
                                   vec.z);
            // Make sure it's inside the grid
            if (vec.x >= 0 && vec.x < _graphs[(int)vec.z].width
                && vec.y >= 0 && vec.y < _graphs[(int)vec.z].depth) { yield return neighbor; }
            
            // Check lower left
            neighbor = new Vector3(Mathf.Clamp(vec.x-f1, 0, _graphs[(int)vec.z].width-1), 
                                   Mathf.Clamp(vec.y-f1, 0, _graphs[(int)vec.z].depth-1), 
                                   vec.z);
            // Make sure it's inside the grid
            if (vec.x >= 0 && vec.x < _graphs[(int)vec.z].width
                && vec.y >= 0 && vec.y < _graphs[(int)vec.z].depth) { yield return neighbor; }
            
            // Fibonacci stuff
            int temp = f2;
            f2 += f1;
            f1 = temp;
        }
        
        
    } // SpiralFibonacci();
    
    
    // Search a given ArrayList for lowest F scoring node
    // Returns a walkable Vector3 index
    private Vector3 GetLowestFScore (ArrayList openSet) {
        
        // openSet must not be empty. The scan is linear, and on ties the earliest entry wins.
        int lowestFScore = this.FScore((Vector3)openSet[0]);
        Vector3 lowestElement = (Vector3)openSet[0];
        
        for (int i = 0; i < openSet.Count; i++) {
            Vector3 ellie = (Vector3)openSet[i];
            int fScore = this.FScore(ellie);
            if (fScore < lowestFScore) {
                lowestElement = ellie;
                lowestFScore = fScore;
            }
        }
        return lowestElement;
    } // GetLowestFScore ()

    
    
    // Create a new grid
    // Param terrain - points to terrain to generate grid for
    public virtual int CreateTileGraph (GameObject terrain) {
        
        _graphs.Add(new TileGraph(new Vector2(terrain.transform.position.x, 
                                              terrain.transform.position.z)));
        // This is the count after adding, so the new grid's index is the value returned minus 1.
        return _graphs.Count; // Return new grid count
    } // CreateTileGraph ()
    
    
    // Calculate a new path from one point to another
    // Returns a List of Vector3 waypoints
    public virtual List<Vector3> GetPath (Vector3 paramStart, Vector3 paramGoal, bool CanClimb) {
    
        // Get closest grid element to start / end point
        Vector3 start = this.WorldToGrid(paramStart);
        Vector3 goal = this.WorldToGrid(paramGoal);
        
        // Endpoints on unwalkable cells move to a nearby walkable cell if one is found.
        start = ClosestWalkablePoint(start, CanClimb, (int)start.z);
        goal = ClosestWalkablePoint(goal, CanClimb, (int)goal.z);
        
        LastStart = this.GridToWorld(start);
        if (LastStart.z == -1) LastStart = paramStart;
        LastEnd = this.GridToWorld(goal);
        if (LastEnd.z == -1) LastEnd = paramGoal;
        
        // Send path with start and end point if the start and goal are the same
        if (start == goal || this.IsWalkable(start, CanClimb) == false) {
            _path = new List<Vector3>();
            _path.Add(this.GridToWorld(start));
            _path.Add(this.GridToWorld(goal));
            return _path;
        }
        
        // Setup search graph
        ArrayList closedSet = new ArrayList();
        ArrayList openSet = new ArrayList();
        openSet.Add(start);
        // Only the start's scores are reset here. Other nodes keep their cameFrom, gScore and
        // fScore from earlier searches until this search overwrites them.
        this.SetGScore(start, 0);
        this.SetFScore(start, this.GScore(start) + ManhattanDistance(start, goal));
        
        int iter = 0;
        
        while (openSet.Count > 0) {
            Vector3 current = this.GetLowestFScore(openSet);
            
            // We found the goal node, shortcut to building a path
            if (current == goal) {
                _path = ReconstructPath(start, goal);
                return _path;
            }
            
            // Move current to the closed set list instead
            openSet.Remove(current);
            closedSet.Add(current);
            
            // Update all walkable neighbor nodes
            IEnumerator neighbors = this.Neighbors(current, CanClimb);
            while (neighbors.MoveNext()) {
                Vector3 neighbor = (Vector3)neighbors.Current;
                
                // The cost of entering a cell is its own cost, plus 1 on a diagonal. From g 3 to a
                // diagonal cell of cost 2 gives g 6. A Manhattan distance of 4 to the goal then
                // gives f 10.
                int currGScore = this.GScore(current) + this.Cost(neighbor);
                if (neighbor.x != current.x && neighbor.y != current.y) {
                    currGScore += 1; 
                }
                int currFScore = currGScore + this.ManhattanDistance(neighbor, goal);
                
                // A closed node is reopened when it is reached with a lower f.
                if (closedSet.Contains(neighbor) && currFScore >= this.FScore(neighbor)) {
                    continue; // Skip neighbor
                }
                if (!openSet.Contains(neighbor) || currFScore < this.FScore(neighbor)) {
                    // Update all node values
                    this.SetCameFrom(neighbor, current);
                    this.SetGScore(neighbor, currGScore);
                    this.SetFScore(neighbor, currFScore);
                    if (!openSet.Contains(neighbor)) {
                        openSet.Add(neighbor);
                    }
                }
            }
            
            // We may be targeting tiles that are unreachable!
            if (iter++ > 250) {
                Vector3 lowFtile = this.GetLowestFScore(openSet);
                _path = ReconstructPath(start, lowFtile);
                _path.Add(this.GridToWorld(goal));
                return _path;
            }
        }
        // A* search failed to reach a soluton, 
        // jump directly from start to goal
        _path = new List<Vector3>();
        _path.Add(this.GridToWorld(start));
        _path.Add(this.GridToWorld(goal));
        return _path;
            
    } // GetPath()
    
    
    // Traces the A* tree from goal to closest start node
    private List<Vector3> ReconstructPath (Vector3 start, Vector3 goal) {
        // The walk stops on reaching start, so start itself is not part of the path. The
        // 10000-step cap guards against a cameFrom chain that never reaches start.
        List<Vector3> path = new List<Vector3>();
        Vector3 current = goal;
        int iter = 0;
        while (current != start) {
            path.Insert(0, this.GridToWorld(current));
            current = this.CameFrom(current);
            if (iter++ > 10000) {
                Debug.Log("stopping at 10000");
                break;
            }
        }
        // When goal equals start, the path would be empty, so start and goal are given as two
        // points.
        if (path.Count < 1) {
            path.Add(this.GridToWorld(start));
            path.Add(this.GridToWorld(goal));
        }
        return path;
        
        
    } // ReconstructPath()
    
    
    
    
    // Smooth out a path (weird looking, actually)
    private List<Vector3> SmoothPath (List<Vector3> arrayToCurve, float smoothness) {
    
        // Samples the Bezier curve through all points using repeated linear interpolation.
        List<Vector3> interpolatedPoints = null;
        List<Vector3> curvedPoints = null;
        int pointsLength = 0;
        int curvedLength = 0;

        if (smoothness < 1.0f) smoothness = 1.0f;

        pointsLength = arrayToCurve.Count;

        // Four points at smoothness 3 give curvedLength 11, then 12 samples at t = 0, 1/11, and so
        // on up to 1. An empty list gives a negative capacity and throws.
        curvedLength = (pointsLength * Mathf.RoundToInt(smoothness)) - 1;
        curvedPoints = new List<Vector3>(curvedLength);

        float t = 0.0f;
        for (int pointInTimeOnCurve = 0; 
             pointInTimeOnCurve < curvedLength+1; 
             pointInTimeOnCurve++) 
        {
            t = Mathf.InverseLerp(0, curvedLength, pointInTimeOnCurve);

            interpolatedPoints = new List<Vector3>(arrayToCurve);

            for (int j = pointsLength - 1; j > 0; j--) {
              for (int i = 0; i < j; i++) {
                interpolatedPoints[i] = (1 - t) * interpolatedPoints[i] + t * interpolatedPoints[i + 1];
              }
            }

            curvedPoints.Add(interpolatedPoints[0]);

        }

        return curvedPoints;
    
    } // SmoothPath()
    




    // Make an entire area unwalkable
    public virtual void MakeUnwalkable (Bounds bounds) {
        // The rounded bounds height becomes the cell cost. Height 0 blocks the cell in every case,
        // height 1 leaves it walkable, and higher values allow it only when climbing.
        int height = (int)Mathf.Round(bounds.size.y);
        Vector3 worldVec;
        // Covers one cell before the bounds and two after, in steps of one unit.
        float x = bounds.min.x - 1;
        while (x <= bounds.max.x+2) {
            float y = bounds.min.z - 1;
            while (y <= bounds.max.z+2) {
                worldVec = new Vector3(x, 0, y);
                this.MakeUnwalkableWorld(worldVec, height);
                y += 1;
            }
            x += 1;
        }
        
    } // MakeUnwalkable()
    
    
    // Make a single unwalkable
    public virtual void MakeUnwalkableWorld (Vector3 worldVec, int height) {
    
        // Convert to grid coordinates
        Vector3 vec = this.WorldToGrid(worldVec);
        
        // Ignore if not in graph bounds
        if (vec.z < 0  
            || vec.x > _graphs[(int)vec.z].width-1 || vec.x < 0 
            || vec.y > _graphs[(int)vec.z].depth-1 || vec.y < 0
            || vec.x != Mathf.Floor(worldVec.x + .5f - _graphs[(int)vec.z].offset.x)
            || vec.y != Mathf.Floor(worldVec.z + .5f - _graphs[(int)vec.z].offset.y))
                return;
        
        // Change cost to unwalkable
        _graphs[(int)vec.z].graph[(int)vec.x, (int)vec.y].cost = height;
        
    } // MakeUnwalkableWorld()
    
    
    // Make an entire area walkable
    public virtual void MakeWalkable (Bounds bounds) {
        Vector3 worldVec;
        // Covers the bounds plus one unit past max, with no margin before min.
        float x = bounds.min.x;
        while (x <= bounds.max.x+1) {
            float y = bounds.min.z;
            while (y <= bounds.max.z+1) {
                worldVec = new Vector3(x, 0, y);
                this.MakeWalkableWorld(worldVec);
                y += 1;
            }
            x += 1;
        }
        
    } // MakeWalkable()
    
    
    // Make a single walkable
    public virtual void MakeWalkableWorld (Vector3 worldVec) {
        // Convert to grid coordinates
        Vector3 vec = this.WorldToGrid(worldVec);
        
        // Ignore if not in graph bounds
        if (vec.z < 0  
            || vec.x > _graphs[(int)vec.z].width-1 || vec.x < 0 
            || vec.y > _graphs[(int)vec.z].depth-1 || vec.y < 0
            || vec.x != Mathf.Floor(worldVec.x + .5f - _graphs[(int)vec.z].offset.x)
            || vec.y != Mathf.Floor(worldVec.z + .5f - _graphs[(int)vec.z].offset.y))
                return;
        
        // Change cost to walkable
        _graphs[(int)vec.z].graph[(int)vec.x, (int)vec.y].cost = 1;
    
    } // MakeWalkableWorld()



    // Visualize all tilegraphs for testing
    public virtual void VisualizeGraphs () {
        for (int i = 0; i < _graphs.Count; i++)
            this.VisualizeGraph(i);
    }

    // Visualize tilegraph index
    public virtual void VisualizeGraph (int i) {
        if (i >= _graphs.Count) return;
        for (int x = 0; x < _graphs[i].width; x++) {
            for (int y = 0; y < _graphs[i].depth; y++) {
                Vector3 vec = new Vector3(x, y, i);
                if (this.IsWalkable(vec, true)) {
                    Vector3 worldVec = this.GridToWorld(vec);
                    // The icon height shows the cell cost. Gizmos calls only draw inside
                    // OnDrawGizmos.
                    Gizmos.DrawIcon(new Vector3(worldVec.x, this.Cost(vec)+.1f, worldVec.z),
                                    "RingGizmo.psd",
                                    true);
                }
            }
        }
    } // VisualizeGraph(i)
    
    
    // Highlight Scene cursor to show path found
    public virtual void VisualizePath () {
        if (_path == null || _path.Count < 2) return;
        // Set color of Gizmo line
        Gizmos.color = Color.red;
        
        // Foreach points in path
        for (int i = 1; i < _path.Count; i++) {
            Vector3 s = _path[i - 1];
            // Every segment is flattened to height 0.1, whatever the path's y values are.
            s.y = 0.1f;
            Vector3 e = _path[i];
            e.y = 0.1f;
            // Draw path line
            Gizmos.DrawLine(s, e);
        }
        
        // Draw path end
        Gizmos.color = Color.red;
        // LastStart and LastEnd come from the latest GetPath call.
        Gizmos.DrawIcon(LastStart, "RingGizmo.psd", true);
        Gizmos.DrawIcon(LastEnd, "RingGizmo.psd", true);
        
    } // VisualizePath ()
    
    
    
    
    
    
    
    /// <summary>
    /// z, which is the grid index, is ignored, and fractions are truncated to int.
    /// </summary>
    private int ManhattanDistance (Vector3 p0, Vector3 p1) {
        return (int)(Mathf.Abs(p0.x - p1.x) + 
                     Mathf.Abs(p0.y - p1.y));
    } // ManhattanDistance()
    
    
    // Find the closest walkable element near a node
    private Vector3 ClosestWalkablePoint (Vector3 point, bool CanClimb, int GridIndex) {
        
        ArrayList nodeList = new ArrayList();
        ArrayList openList = new ArrayList();
        openList.Add(point);
        if (point.z != GridIndex) {
            point = WorldToGrid(point);
        }
        // Check if node is self-walkable
        if (this.IsWalkable(point, CanClimb)) 
            return point;
        
        // If we cannot climb, just spiral outwards
        if (!CanClimb) {
            // Without climbing, up to 52 spiral cells are tried before the point is returned
            // unchanged.
            int iter = 0;
            IEnumerator spiral = this.SpiralFibonacci(point);
            while (spiral.MoveNext()) {
                Vector3 ellie = (Vector3)spiral.Current;
                if (this.IsWalkable(ellie, CanClimb))
                    return ellie;
		        
                if (iter++ > 50) { //If this loop lasts too long we're doomed
	              break; 
                }
            }
            return point; // failed at finding path
        }
        
        // Check if immediate node is walkable (probably uneccessary? Done above)
        if (this.IsWalkable(point, CanClimb)) { 
            return point; 
        }
        
        // If we can climb, do flood-fill from A* center outwards
        int count = 0;
        // With climbing, a breadth-first flood over all 8 neighbors runs for at most about 100
        // expansions. The first walkable cell in queue order wins.
        while (openList.Count > 0) {
            
            object current = openList[0];
            openList.RemoveAt(0);
            
            if (this.IsWalkable((Vector3)current, CanClimb)) {
                return (Vector3)current;
            }
            
            nodeList.Add(current);
            
            IEnumerator neighbors = this.AllNeighbors((Vector3)current);
            while (neighbors.MoveNext()) {
                object elem = neighbors.Current;
                
                if (nodeList.Contains(elem)) 
                    continue;
                if (!openList.Contains(elem)) {
                    openList.Add(elem);
                }
            }
            // Bail-out possibility if it takes too long
            if (count++ > 100) {
                break;
            }
        }
        // Failed to find path
        return point; 
        
    } // ClosestWalkablePoint ()
    
    
    // Standard main function because I am lazy
    public virtual void Main () {
        
    } // Main ()
    
    
} // class AStar
