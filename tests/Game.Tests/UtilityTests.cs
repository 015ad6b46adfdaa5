/*
 * Checks the static helpers used across the game: the named object registry, layer masks, angle
 * snapping and wrapping, mesh world points, line file I/O, list shuffling and the analytics
 * utilities. Each test calls them directly with fixed inputs.
 */
using UnityEngine;
using Xunit;

/// <summary>J30: the registry and the helper calls that the jobs rest on.</summary>
public class UtilityTests : Scene
{
	[Fact]
	public void ReferenceManagerKeepsNamedObjects()
	{
		GameObject a = new GameObject("a"), b = new GameObject("b");
		ReferenceManager.AddRef("Player", a);
		ReferenceManager.AddRef("Player", b);
		Assert.Equal(new Object[] { a, b }, ReferenceManager.GetRefs("Player"));
		// With two objects under one name GetRef returns null, and after SetRef it still needs the
		// object to be of the asked type, as the Transform check shows.
		Assert.Null(ReferenceManager.GetRef<GameObject>("Player"));

		ReferenceManager.SetRef("Player", new Object[] { b });
		Assert.Same(b, ReferenceManager.GetRef<GameObject>("Player"));
		Assert.Null(ReferenceManager.GetRef<Transform>("Player"));
		// An unknown name gives null, not an empty array.
		Assert.Null(ReferenceManager.GetRefs("Nobody"));

		Object.Destroy(b);
		Host.Frame();
		ReferenceManager.CleanRef("Player");
		// Once the destroyed object is gone at the frame's end, CleanRef drops it and leaves the
		// name with an empty list.
		Assert.Empty(ReferenceManager.GetRefs("Player"));
	}

	[Fact]
	public void LayermasksFollowTheLayerTable()
	{
		// The set bits put Player on layer 8, MK on 9 and HUD on 16, and the inverse mask clears
		// only HUD's bit.
		Assert.Equal((1 << 8) | (1 << 9), Helper.Layermask("Player", "MK"));
		Assert.Equal(~(1 << 16), Helper.LayermaskInverse("HUD"));
	}

	[Fact]
	public void MathrSnapsAndLoops()
	{
		// LoopAround wraps into the range: 370 less 360 is 10, and 190 less 360 is -170.
		Assert.Equal(10f, Mathr.LoopAround(370f, 0f, 360f));
		Assert.Equal(-170f, Mathr.LoopAround(190f, -180f, 180f));
		// With 4 steps the snap is to multiples of 90 degrees: 80 and 90 both give 90, and -100
		// gives -90.
		Assert.Equal(90, Mathr.SnapTo(80f, 4));
		Assert.Equal(90, Mathr.SnapTo(90f, 4));
		Assert.Equal(-90, Mathr.SnapTo(-100f, 4));
		Assert.Equal(0f, Mathr.LineSize(5, 5));
		Assert.Equal(1, Mathr.SnapTo(new Vector2(0, 1), 4));
		Vector3 snapped = Mathr.SnapTo(new Vector3(1, 0.2f, 0), 45f);
		// Snapping (1, 0.2, 0) to 45 degrees leaves it at right angles to up.
		Assert.Equal(90f, Vector3.Angle(snapped, Vector3.up), 3);
	}

	[Fact]
	public void WorldPointsLeaveTheMeshAsItWas()
	{
		GameObject glass = new GameObject("Glass");
		glass.transform.position = new Vector3(10, 0, 0);
		glass.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero } };
		// The first call's result is dropped, and the second must still give (10, 0, 0), so
		// reading world points must not move the mesh's vertices.
		Helper.GetWorldPointsIn(glass.transform);
		Near(new Vector3(10, 0, 0), Helper.GetWorldPointsIn(glass.transform)[0]);
	}

	[Fact]
	public void AppendedLinesStartOnTheirOwnLineAndAFailedOpenThrowsItsOwnError()
	{
		string path = System.IO.Path.Combine(DataPath, "lines.txt");
		FIO.OverwriteFile(path, new[] { "a", "b" });
		FIO.AddToFile(path, new[] { "c" });
		// The append lands on its own line after b, and the static FIO and an instance of FileIO
		// behave alike.
		Assert.Equal(new[] { "a", "b", "c" }, FIO.ReadFile(path));

		FileIO io = new FileIO();
		io.OverwriteFile(path, new[] { "a", "b" });
		io.AddToFile(path, new[] { "c" });
		Assert.Equal(new[] { "a", "b", "c" }, io.ReadFile(path));

		string missing = System.IO.Path.Combine(DataPath, "none", "bytes");
		// A path under a missing folder fails with DirectoryNotFoundException on both write and
		// read, for both FIO and FileIO.
		Assert.Throws<System.IO.DirectoryNotFoundException>(() => FIO.ByteArrToFile(missing, new byte[1]));
		Assert.Throws<System.IO.DirectoryNotFoundException>(() => FIO.ByteArrFromFile(missing));
		Assert.Throws<System.IO.DirectoryNotFoundException>(() => io.ByteArrToFile(missing, new byte[1]));
		Assert.Throws<System.IO.DirectoryNotFoundException>(() => io.ByteArrFromFile(missing));
	}

	[Fact]
	public void ShuffleKeepsEveryElementOfALongList()
	{
		System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
		for (int i = 0; i < 300; i++) list.Add(i);
		// Shuffle is found by name on the ExtensionMethods type in Helper's assembly and invoked
		// for int, and sorting afterwards must give back 0 to 299 with none lost or repeated.
		typeof(Helper).Assembly.GetType("ExtensionMethods").GetMethod("Shuffle").MakeGenericMethod(typeof(int)).Invoke(null, new object[] { list });
		list.Sort();
		for (int i = 0; i < 300; i++) Assert.Equal(i, list[i]);
	}

	[Fact]
	public void LumosUtilHashesDatesAndSkipsEmptyValues()
	{
		// The two parts are hashed as one string, and the digest is returned as lowercase hex.
		Assert.Equal("5d41402abc4b2a76b9719d911017c592", LumosUtil.MD5Hash("he", "llo"));
		// 86401 seconds is one day plus one second after the 1970 epoch.
		Assert.Equal(new System.DateTime(1970, 1, 2, 0, 0, 1), LumosUtil.UnixTimestampToDateTime(86401));
		System.Collections.Hashtable dict = new System.Collections.Hashtable { { "id", "1" } };
		// An empty value is skipped, so the existing id stays 1, while the nonempty name is added.
		LumosUtil.AddToDictionaryIfNonempty(dict, "id", "");
		LumosUtil.AddToDictionaryIfNonempty(dict, "name", "cube");
		Assert.Equal("1", dict["id"]);
		Assert.Equal("cube", dict["name"]);
	}
}
