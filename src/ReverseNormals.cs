/*
 * Turns a mesh inside out at start: negates every normal and reverses each triangle's winding in
 * every submesh, so the faces show from the other side.
 */
using UnityEngine;

[RequireComponent(typeof (MeshFilter))]
public class ReverseNormals : MonoBehaviour {
	#pragma warning disable
	void Start()
	{
		MeshFilter filter = GetComponent(typeof (MeshFilter)) as MeshFilter;
		
		if (filter) 
		{
			Mesh mesh = filter.mesh;
			
			Vector3[] normals = mesh.normals;
			
			for (int i=0;i<normals.Length;i++)
				normals[i] = -normals[i];
			
			mesh.normals = normals;
			
			
			for (int m=0;m<mesh.subMeshCount;m++)
			{
				int[] triangles = mesh.GetTriangles(m);
				
				// Swapping the first two indices of each triangle reverses its winding, which
				// flips the side that gets culled.
				for (int i=0;i<triangles.Length;i+=3)
				{
					int temp = triangles[i + 0];
					
					triangles[i + 0] = triangles[i + 1];
					
					triangles[i + 1] = temp;
				}
				
				mesh.SetTriangles(triangles, m);
			}
		}
		
		// A MeshCollider, where there is one, picks up the flipped mesh so collisions match.
		if (GetComponent<MeshCollider>())
			GetComponent<MeshCollider>().sharedMesh = filter.mesh;
	}
	#pragma warning restore
}
