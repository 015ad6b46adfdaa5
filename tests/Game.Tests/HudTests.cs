/*
 * Checks the HUD quads that the scene loaded as "Level 01" builds from its atlas entries,
 * including their layer, parent, placement, UVs, triangles and shader. It then makes two quads
 * with QuadManager from pixel rectangles in 64 by 64 textures and combines them. After one frame
 * both source objects are destroyed, and a single object named "A" holds the merged 8-vertex mesh.
 */
using UnityEngine;
using Xunit;

/// <summary>J28: the HUD's quads, built from the atlas entries of the start's level.</summary>
public class HudTests : Scene
{
	[Fact]
	public void HudBuildsAQuadPerAtlasEntryAndFindsItByName()
	{
		Scenes.Register();
		Host.LoadScene(3);
		GameObject grab = HUDControl.GetHUD("grab");
		Assert.Equal(LayerMask.NameToLayer("HUD"), grab.layer);
		Assert.Equal("HUD", grab.transform.parent.name);
		Near(new Vector3(0, 0, 2), grab.transform.localPosition);
		Mesh mesh = grab.GetComponent<MeshFilter>().mesh;
		Assert.Equal(new Vector2(0.25f, 0.25f), mesh.uv[1]);
		Assert.Equal(new Vector2(0.5f, 0), mesh.uv[2]);
		Assert.Equal(new[] { 0, 1, 2, 3, 2, 1 }, mesh.triangles);
		Assert.Equal("Custom/Unlit/Transparent", grab.renderer.material.shader.name);

		// The Vector4 values are x, y, width and height in pixels. Each quad takes a 32 by 32
		// corner of its texture.
		GameObject a = QuadManager.MakeQuad("A", new Vector3(1, 0, 0), new Texture2D(64, 64), new Vector4(0, 0, 32, 32));
		GameObject b = QuadManager.MakeQuad("B", new Vector3(3, 0, 5), new Texture2D(64, 64), new Vector4(32, 32, 32, 32));
		QuadManager.CombineQuads(a, b);
		Host.Frame();
		Assert.True(a == null && b == null);
		Transform holder = GameObject.Find("A").transform;
		Mesh combined = holder.GetComponent<MeshFilter>().mesh;
		Assert.Equal(8, combined.vertices.Length);
		// Vertex 7 comes from the second quad, and the test checks its world position through the
		// holder's transform.
		Near(new Vector3(3.5f, 0.5f, 0), holder.TransformPoint(combined.vertices[7]));
	}
}
