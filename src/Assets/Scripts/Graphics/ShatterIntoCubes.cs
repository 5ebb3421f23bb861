/*
 * Spawns the ShatterCubes effect prefab at a center point and passes the hit colour, point and
 * type to its SimpleEmit, or to BigSimpleEmit for the large version. GetPositions fills _positions
 * with world-space sample points from _mesh in up to three passes: every triangle vertex first,
 * then centroids and edge midpoints of larger triangles, then three interior points of the
 * largest. AddIfValid admits points only while the list holds at most _maxSize, and each pass
 * returns early once that limit is exceeded.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class ShatterIntoCubes : MonoBehaviour
{
  	private Mesh _mesh;
  	private List<Vector3> _positions;
  	private int _maxSize = 350;
  	
    
    
    /// <summary>
    /// Area thresholds in GetPositions are multiples of this value: 0.5 for the second pass and 2.5
    /// for the third.
    /// </summary>
    float CubeRadius = 0.25f;
    
    public ShatterIntoCubes()
    {
        _positions = new List<Vector3>();
    }
    
    public virtual void Shatter(Color color, Vector3 hitPoint, Vector3 center, DamageType type)
    {
        GameObject shatteredChild = SpawnManager.LocalSpawn(PrefabContainer.instance.getShatterCubes(), center, Quaternion.identity);
        (shatteredChild.GetComponent(typeof(ShatterCubes)) as ShatterCubes).SimpleEmit(color, hitPoint, type);
        
    }
    
    public virtual void BigShatter(Color color, Vector3 hitPoint, Vector3 center)
    {
        GameObject shatteredChild = SpawnManager.LocalSpawn(PrefabContainer.instance.getShatterCubes(), center, Quaternion.identity);
        (shatteredChild.GetComponent(typeof(ShatterCubes)) as ShatterCubes).BigSimpleEmit(color, hitPoint);
    }
    
    
    
    
    void GetPositions(Transform meshTransform)
    {
        // A null transform falls back to this object's own, and TransformPoint turns mesh-local
        // vertices into world positions.
        if(!meshTransform)
            meshTransform = transform;
    
        Vector3[] vertices = _mesh.vertices;
        int[] triangles = _mesh.triangles;
        
        // Vertices shared by several triangles are added once per triangle, so the list can hold
        // duplicates.
        for(int i = 0; i < triangles.Length; i += 3)
        {
            Vector3 a = meshTransform.TransformPoint( vertices[ triangles[ i + 0 ] ] );
            AddIfValid(a);
            
            Vector3 b = meshTransform.TransformPoint( vertices[ triangles[ i + 1 ] ] );
            AddIfValid(b);
            
            Vector3 c = meshTransform.TransformPoint( vertices[ triangles[ i + 2 ] ] );
            AddIfValid(c);
        }
        
        if( _positions.Count > _maxSize )
            return;
        //**************************************** second round tests
        
        for(int i = 0; i < triangles.Length; i += 3)
        {
            Vector3 a = meshTransform.TransformPoint( vertices[ triangles[ i + 0 ] ] );
            Vector3 b = meshTransform.TransformPoint( vertices[ triangles[ i + 1 ] ] );
            Vector3 c = meshTransform.TransformPoint( vertices[ triangles[ i + 2 ] ] );
            
            Vector3 cross = Vector3.Cross(a - b, a - c);
            // Half the cross-product magnitude is the triangle area; for (0,0,0), (1,0,0), (0,1,0)
            // it is 0.5, enough for this pass but not the third.
            float area = cross.magnitude * 0.5f;
            
            if(area >= (2 *CubeRadius))
            {
                Vector3 d = (a + b + c) / 3;
                AddIfValid(d);
                Vector3 e = (a + b) / 2;
                AddIfValid(e);
                Vector3 f = (a + c) / 2;
                AddIfValid(f);
                Vector3 g = (b + c) / 2;
                AddIfValid(g);
            }
        }
        
        if( _positions.Count > _maxSize )
            return;
        //**************************************** third round tests
        
        for(int i = 0; i < triangles.Length; i += 3)
        {
            Vector3 a = meshTransform.TransformPoint( vertices[ triangles[ i + 0 ] ] );
            Vector3 b = meshTransform.TransformPoint( vertices[ triangles[ i + 1 ] ] );
            Vector3 c = meshTransform.TransformPoint( vertices[ triangles[ i + 2 ] ] );
            
            Vector3 cross = Vector3.Cross(a - b, a - c);
            float area = cross.magnitude * 0.5f;
            
            if(area >= (10 *CubeRadius))
            {
                // Each point lies halfway from one vertex to the midpoint of the opposite edge, so
                // all three fall inside the triangle.
                Vector3 d = a * 0.5f + b * 0.25f + c * 0.25f;
                AddIfValid(d);
                Vector3 e = a * 0.25f + b * 0.5f + c * 0.25f;
                AddIfValid(e);
                Vector3 f = a * 0.25f + b * 0.25f + c * 0.5f;
                AddIfValid(f);
            }
        }
        
        
    }
    
    public virtual void AddIfValid(Vector3 test)
    {
        if(IsPositionValid(test))
            _positions.Add(test);
    }
    
    public virtual bool IsPositionValid(Vector3 test)
    {
        // The check is <=, so one more point can still be added at 350, and the list can reach 351
        // entries.
        return _positions.Count <= _maxSize;
    }
}
