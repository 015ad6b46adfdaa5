/*
 * Builds a single textured quad mesh. Every Setup overload funnels into the five-argument one,
 * which assigns the texture, optionally replaces the shader, then rebuilds the mesh through
 * SetMesh. Awake must run first to cache the renderer and set the default unlit transparent
 * shader.
 */
using UnityEngine;

[RequireComponent(typeof (MeshFilter))]
[RequireComponent(typeof (MeshRenderer))]
public class Quad : MonoBehaviour
{
    MeshRenderer meshRenderer;

    void Awake()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        meshRenderer.material.shader = Shader.Find("Custom/Unlit/Transparent");
        meshRenderer.material.color = Color.white;
    }

    public void SetMesh(Vector4 uvPosition, Vector2 pivot)
    {
        // Without a texture nothing is built and the current mesh stays.
        if (meshRenderer.material.mainTexture == null) return;

        Mesh newMesh = new Mesh();
        Vector3[] verticies = new Vector3[4];
        int[] triangles = new int[6];

        // pivot.x and pivot.y serve as both the low and high coordinate on each axis. Pivot (-0.5,
        // 0.5) gives a unit square centred on the origin; Vector2.up gives a unit square from 0 to
        // 1.
        verticies[0] = new Vector3(pivot.x, pivot.x, 0);
        verticies[1] = new Vector3(pivot.x, pivot.y, 0);
        verticies[2] = new Vector3(pivot.y, pivot.x, 0);
        verticies[3] = new Vector3(pivot.y, pivot.y, 0);

        Vector2[] UVs = new Vector2[4];
        // uvPosition holds (left, bottom, right, top) in texture space, so (0, 0, 1, 1) maps the
        // whole texture.
        UVs[0] = new Vector2(uvPosition.x, uvPosition.y);
        UVs[1] = new Vector2(uvPosition.x, uvPosition.w);
        UVs[2] = new Vector2(uvPosition.z, uvPosition.y);
        UVs[3] = new Vector2(uvPosition.z, uvPosition.w);
        newMesh.uv = UVs;

        triangles[0] = 0; triangles[1] = 1; triangles[2] = 2;
        triangles[3] = 3; triangles[4] = 2; triangles[5] = 1;
        //Triangle Orientation *Top Left Triangle, Bottom Left Triangle, Top Right Triangles*

        newMesh.vertices = verticies;
        newMesh.triangles = triangles;
        newMesh.RecalculateNormals();

        GetComponent<MeshFilter>().mesh = newMesh;
    }

    public void Setup(Texture2D tex)
    {
        Setup(tex, null, 1);
    }

    public void Setup(Texture2D tex, string shader, int size)
    {
        Setup(tex, shader, size, new Vector4(0, 0, 1, 1), Vector2.up);
    }

    public void Setup(Texture2D tex, string shader, Vector4 UVPosition)
    {
        Setup(tex, shader, 1, UVPosition, new Vector2(-0.5f, 0.5f));
    }

    public void Setup(Texture2D tex, string shader, int size, Vector4 UVPosition, Vector2 pivot)
    {
        meshRenderer.material.mainTexture = tex;
        if (shader != null) meshRenderer.material.shader = Shader.Find(shader);
        SetMesh(UVPosition, pivot);
    }
}
