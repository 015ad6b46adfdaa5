/*
 * Builds game objects that carry a Quad component, optionally set up from a region of a texture
 * atlas. It also places HUD copies under a parent and merges several such objects into one mesh.
 * Atlas regions arrive in pixels, and PixelPosition turns them into 0-1 texture coordinates before
 * Setup gets them. QuadObj holds a name, a position and a pixel region for one atlas entry.
 */
using UnityEngine;

public struct QuadManager
{
    public static GameObject MakeQuad() { return MakeQuad("Quad", Vector3.zero); }

    public static GameObject MakeQuad(string Name) { return MakeQuad(Name, Vector3.zero); }

    public static GameObject MakeQuad(string Name, Vector3 position)
    {
        var quad = new GameObject(Name);
        quad.transform.position = position;
        // The component is added by type name, so a type named Quad must exist.
        quad.AddComponent("Quad");
        return quad;
    }

    public static GameObject MakeQuad(string Name, Vector3 position, Texture2D textureAtlas, Vector4 texturePosition)
    {
        var quad = new GameObject(Name);
        quad.transform.position = position;
        var q = (Quad)quad.AddComponent("Quad");
        q.Setup(textureAtlas, null, PixelPosition(new Vector2(textureAtlas.width, textureAtlas.height), texturePosition));
        return quad;
    }

    public static GameObject MakeGUI(string Name, Vector3 position, Texture2D textureAtlas, Vector4 texturePosition, Transform parent)
    {
        var quad = new GameObject(Name);
        // The parent is set before localPosition, so the position is taken relative to the parent.
        quad.transform.parent = parent;
        quad.transform.rotation = parent.rotation;
        quad.transform.localPosition = position;
        quad.transform.localScale = Vector3.one * 0.2f;
        quad.layer = LayerMask.NameToLayer("HUD");

        var q = (Quad)quad.AddComponent("Quad");
        q.Setup(textureAtlas, null, PixelPosition(new Vector2(textureAtlas.width, textureAtlas.height), texturePosition));
        return quad;
    }

    public static void CombineQuads(GameObject obj1, GameObject obj2)
    {
        CombineQuads(new GameObject[] { obj1, obj2 });
    }

    /// <summary>
    /// Copies objs[0] as the holder of the merged mesh, at the origin with no rotation or scale,
    /// bakes every source mesh into world space, then destroys all the source objects. There must
    /// be at least one element, and each must have a MeshFilter.
    /// </summary>
    public static void CombineQuads(GameObject[] objs)
    {
        GameObject combinedQuad = (GameObject)Object.Instantiate(objs[0], Vector3.zero, Quaternion.identity);
        combinedQuad.transform.localScale = Vector3.one;
        // Instantiate appends "(Clone)" to the name, so the source name is restored.
        combinedQuad.name = objs[0].name;

        var meshFilters = new MeshFilter[objs.Length];
        var instances = new CombineInstance[meshFilters.Length];

        for (int i = 0; i < meshFilters.Length; i++)
        {
            // Flattening z before reading localToWorldMatrix puts every baked mesh on the z = 0
            // plane.
            objs[i].transform.position = new Vector3(objs[i].transform.position.x, objs[i].transform.position.y, 0.0f);
            meshFilters[i] = objs[i].GetComponent<MeshFilter>();
            instances[i].mesh = meshFilters[i].sharedMesh;
            instances[i].transform = meshFilters[i].transform.localToWorldMatrix;
            // Destroy only takes effect at the end of the frame, so the mesh filters stay readable
            // after this call.
            Object.Destroy(objs[i]);
        }

        meshFilters[0].mesh = new Mesh();
        meshFilters[0].mesh.CombineMeshes(instances, true, true);
        meshFilters[0].mesh.Optimize();

        // The copy sits at the origin with identity rotation and unit scale, so the world-space
        // vertices appear where the sources were.
        combinedQuad.GetComponent<MeshFilter>().mesh = meshFilters[0].mesh;
    }

    /// <summary>
    /// Turns a pixel rect (x, y, width, height) into minimum and maximum texture coordinates. For
    /// example, a 256x128 atlas with (64, 32, 32, 16) gives (0.25, 0.25, 0.375, 0.375).
    /// </summary>
    public static Vector4 PixelPosition(Vector2 textureSize, Vector4 texturePixelPosition)
    {
        return new Vector4(
            (texturePixelPosition.x / textureSize.x),
            (texturePixelPosition.y / textureSize.y),
            (texturePixelPosition.x / textureSize.x) + (texturePixelPosition.z / textureSize.x),
            (texturePixelPosition.y / textureSize.y) + (texturePixelPosition.w / textureSize.y));
    }
}

/// <summary>
/// Class that holds information for single Quad, This class is used for Atlases
/// </summary>
[System.Serializable]
public class QuadObj
{
    public string Name;
    public Vector3 overridePosition;
    public Vector4 texturePixelPosition;

    public QuadObj(string name, Vector3 pos, Vector4 texPixelPos)
    {
        Name = name;
        overridePosition = pos;
        texturePixelPosition = texPixelPos;
    }
}
