/*
 * Tests the tutorial lab table and its energy cells on objects built by hand rather than loaded
 * from a scene. Table creates 15 TableThings: the first three are cells carrying a renderer, a
 * particle system and an MKNode, and the rest are empty parts. It also adds the glass-backing
 * child and a "New glass" prefab. The tests set the table's switch arrays or drive it through a
 * receiver, advance frames, and read back the scrambler states, the cell states and positions, and
 * the replacement glass. The last test covers the cell colour, drain, slide and wall components on
 * their own.
 */
using UnityEngine;
using Xunit;

/// <summary>J20: the tutorial's lab table and its energy cells.</summary>
public class LabTests : Scene
{
	static MKNode Cell(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<MeshRenderer>();
		go.AddComponent<ParticleSystem>();
		MKNode node = go.AddComponent<MKNode>();
		return node;
	}

	static TestingLabTable Table(string name)
	{
		GameObject table = new GameObject(name);
		new GameObject("Test Table Glass-Backing001").transform.parent = table.transform;
		TestingLabTable lab = table.AddComponent<TestingLabTable>();
		lab.TableThings = new GameObject[15];
		for (int i = 0; i < 15; i++)
		{
			lab.TableThings[i] = i < 3 ? Cell("NRG Cell " + (i + 1), table.transform).gameObject : new GameObject("Part " + i);
			// The loop re-parents the cells as well, which Cell already did, so every TableThing
			// ends up a child of the table.
			lab.TableThings[i].transform.parent = table.transform;
		}
		lab.TableThings[10].transform.localRotation = Quaternion.Euler(0, 0, 90);
		lab.glassReplacement = Host.Prefab("New glass");
		return lab;
	}

	[Fact]
	public void RefillAndCloseSequencesRunToTheirEnd()
	{
		TestingLabTable lab = null;
		Build(() => { lab = Table("Table"); });
		Host.Frame();
		// The switches are set after one frame, so that the table's first frame has run.
		lab.refillSwitch[0] = true;
		lab.closeSwitch[1] = true;
		Host.Frames(20);
		// Within 20 frames, all three scramblers are set to 1.
		Assert.Equal(new[] { 1, 1, 1 }, lab.scramblerStates);
		Host.Frames(300);
		Assert.False(lab.refillSwitch[0]);
		Assert.Equal(MKNode.State.Smog, lab.TableThings[0].GetComponent<MKNode>().state);
		Assert.Equal(1, lab.cellStates[0]);
		Assert.Equal(1.187395f, lab.TableThings[0].transform.localPosition.y, 3);
		Assert.False(lab.closeSwitch[1]);
		// Once both sequences have run, the refilled cell 0 is Smog in state 1 and raised to y ≈
		// 1.187. Cell 1 is emptied and lowered. Only the third scrambler is left at 1.
		Assert.Equal(new[] { 0, 0, 1 }, lab.scramblerStates);
		Assert.Equal(0, lab.cellStates[1]);
		Assert.Equal(MKNode.State.None, lab.TableThings[1].GetComponent<MKNode>().state);
		Assert.Equal(0.6434786f, lab.TableThings[1].transform.localPosition.y, 3);
		Assert.Equal(0.4538f, lab.TableThings[7].transform.localPosition.y, 2);

		Host.Press(KeyCode.Alpha1);
		Host.Frame();
		// Pressing Alpha1 puts a clone of the glass prefab under the table.
		Assert.Same(lab.transform, GameObject.Find("New glass(Clone)").transform.parent);
	}

	[Fact]
	public void TableTriggerOverridesTheScramblersAndRestoresThem()
	{
		TestingLabTable lab = null;
		Trigger power = null;
		Build(() =>
		{
			lab = Table("Table");
			power = Receiver(lab.gameObject);
			// The template 0,1,0 is applied to the scramblers only while the receiver's
			// stateCounter is 1.
			lab.gameObject.AddComponent<TestingTableDSTrigger>().deviceTemplate = new[] { 0, 1, 0 };
		});
		power.stateCounter = 1;
		Host.Frames(2);
		Assert.Equal(new[] { 0, 1, 0 }, lab.scramblerStates);
		power.stateCounter = 0;
		Host.Frame();
		// When the counter returns to 0, all three scramblers return to 1.
		Assert.Equal(new[] { 1, 1, 1 }, lab.scramblerStates);
	}

	[Fact]
	public void CellsShowTheirColourGoWhenDrainedAndSlide()
	{
		MKNode cell = null, spare = null;
		TutNRGCellAnimate slider = null;
		TutorialAlterationA wall = null, panel = null;
		Build(() =>
		{
			cell = Cell("Cell", null);
			cell.state = MKNode.State.Sticky;
			cell.gameObject.AddComponent<NRGCellPEColour>();
			spare = Cell("Spare", null);
			spare.state = MKNode.State.Smog;
			spare.gameObject.AddComponent<NRGDestroy>();
			slider = new GameObject("Slider").AddComponent<TutNRGCellAnimate>();
			new GameObject("Shield").transform.parent = slider.transform;
			wall = new GameObject("Slide-away wall").AddComponent<TutorialAlterationA>();
			panel = new GameObject("Panel").AddComponent<TutorialAlterationA>();
		});
		// The slider moves to y = -0.74 during Build, before the first frame.
		Near(new Vector3(0, -0.74f, 0), slider.transform.localPosition);
		Host.Frame();
		Assert.True(cell.particleSystem.enableEmission);
		// A Sticky cell shows magenta particles.
		Assert.Equal(Color.magenta, cell.particleSystem.startColor);
		cell.Colour = (int)MKNode.State.None;
		spare.Colour = (int)MKNode.State.None;
		slider.removeCover(0);
		wall.doorState = panel.doorState = true;
		Host.Frames(60);
		Assert.False(cell.particleSystem.enableEmission);
		// Draining the spare cell destroys it, and draining the other cell stops its emission.
		Assert.True(spare == null);
		Near(Vector3.zero, slider.transform.localPosition);
		Assert.False(slider.shield.activeSelf);
		Near(new Vector3(0, 0, 2.1f), wall.transform.localPosition);
		// The two TutorialAlterationA objects differ only in name. After 60 frames the "Slide-away
		// wall" has moved to z = 2.1 while the panel has not moved. The panel reaches x = -2 only
		// 100 frames later.
		Near(Vector3.zero, panel.transform.localPosition);
		Host.Frames(100);
		Near(new Vector3(-2, 0, 0), panel.transform.localPosition);
	}
}
