/*
 * Builds a fan-shaped mesh for a 90 degree view once, at start. Fifty rays are cast from the local
 * origin, each ending at its first 2D hit or at 50 units, and the ends of neighbouring rays are
 * joined to the origin as triangles.
 */
using CodeMonkey.Utils;
using UnityEngine;

public class FieldOfView : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Mesh mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;

        float fov = 90.0f;
        Vector3 origin = Vector3.zero; 
        int rayCount = 50;
        float angle = 0.0f;
        float angleIncrease = fov / rayCount;
        float viewDistance = 50.0f;

        // One vertex for the origin plus 51 ray ends, because the loop runs from 0 to rayCount
        // inclusive.
        Vector3[] vertices = new Vector3[rayCount + 1 + 1];
        Vector2[] uv = new Vector2[vertices.Length];
        int[] triangles = new int[rayCount * 3];

        vertices[0] = origin;

        int vertexIndex = 1;
        int triangleIndex = 0;
        for (int i = 0; i <= rayCount; i++)
        {
            Vector3 vertex;
            RaycastHit2D rayHit = Physics2D.Raycast(origin, UtilsClass.GetVectorFromAngle(angle), viewDistance);
            if(rayHit.collider == null)
            {
                vertex = origin + UtilsClass.GetVectorFromAngle(angle) * viewDistance;
            }
            else
            {
                vertex = rayHit.point;
            }
            vertices[vertexIndex] = vertex;

            // The first ray has no earlier end to pair with, so 51 rays give 50 triangles, filling
            // all 150 indices.
            if(i > 0)
            {
                triangles[triangleIndex] = 0;
                triangles[triangleIndex + 1] = vertexIndex - 1;
                triangles[triangleIndex + 2] = vertexIndex;
                triangleIndex += 3;
            }

            vertexIndex++;
            // Each ray turns 1.8 degrees (90 / 50) from the one before, in the direction of
            // decreasing angle.
            angle -= angleIncrease;
        }

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
    }

}
