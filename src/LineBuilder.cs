/*
 * Builds single-face meshes from corner points, each with one flat normal shared by all vertices
 * and UVs spanning the unit square.
 */
using UnityEngine;

public class LineBuilder : MonoBehaviour {

	void Start () {
	
	}
    
    //basic mesh builder functions used to construct shape meshes. 
    public static Mesh Triangle(
        Vector3 vertex0,
        Vector3 vertex1,
        Vector3 vertex2)
    {
        Vector3 normal;
        Mesh lineSegment;
        // The normal follows the winding vertex0, vertex1, vertex2; collinear points give a zero
        // cross product and so a zero normal.
        Vector3 cross = Vector3.Cross(vertex1 - vertex0, vertex2 - vertex0);
        normal = cross.normalized;
        
        // Vertices are assigned before triangles in the initializer, since the index list must
        // refer to vertices that already exist.
        lineSegment = new Mesh()
        {
            vertices = new Vector3[]
            {
                vertex0,
                vertex1,
                vertex2
            },

                normals = new Vector3[]
            {
                normal,
                normal,
                normal
            },
            uv = new Vector2[]
            {
                new Vector2(0, 0),
                new Vector2(0, 1),
                new Vector2(1, 1)
            },
            triangles = new int[] { 0, 1, 2 }
            
        };
        
        return lineSegment;
    }
    public static Mesh Quad(
        Vector3 origin,Vector3 width,Vector3 length)
    {
        Vector3 normal;
        Mesh lineSegment;
        // Example: width (1,0,0) and length (0,0,1) give the normal (0,1,0).
        Vector3 cross = Vector3.Cross(length, width);
        normal = cross.normalized;
        
        // The two triangles 0,1,2 and 0,2,3 share the diagonal from origin to the far corner;
        // length runs along V and width along U.
        lineSegment = new Mesh()
        {
            vertices = new Vector3[]
            {
                origin,
                origin+length,
                origin+length+width,
                origin+width,
            },
                
                normals = new Vector3[]
            {
                normal,
                normal,
                normal,
                normal,
            },
            uv = new Vector2[]
            {
                new Vector2(0, 0),
                new Vector2(0, 1),
                new Vector2(1, 1),
                new Vector2(1,0),
            },
            triangles = new int[] { 0, 1, 2 ,0, 2 ,3 }
                
        };
        
        return lineSegment;
    }
}
