using UnityEngine;
using Xunit;

/// <summary>J17: feedback that follows a Trigger's State, or time.</summary>
public class FeedbackTests : Scene
{
	static Trigger Receiver(string name, params string[] children)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<AudioSource>();
		foreach (string child in children)
		{
			GameObject c = new GameObject(child);
			c.transform.parent = go.transform;
			c.AddComponent<MeshRenderer>();
			c.AddComponent<ParticleSystem>();
		}
		return Receiver(go);
	}

	static Texture Tex(Component c) { return c.renderer.material.GetTexture("_MainTex"); }

	[Fact]
	public void FeedbackFollowsTheState()
	{
		Texture2D[] images = { new Texture2D(1, 1), new Texture2D(2, 2) };
		Texture2D cordOn = new Texture2D(3, 3), cordOff = new Texture2D(4, 4);
		Material green = new Material(), red = new Material();
		Trigger pad = null, lever = null, cord = null, sparks = null, hider = null, sensor = null;
		GameObject hidden = null;
		Build(() =>
		{
			pad = Receiver("Pad", "Button", "Base");
			pad.gameObject.AddComponent<PressurePad>().images = images;
			lever = Receiver("Lever", "expand", "siren", "implode");
			lever.gameObject.AddComponent<LeverFeedback>().images = images;
			cord = Receiver("Cord");
			cord.renderer.material.mainTexture = cordOn;
			cord.gameObject.AddComponent<UVScroll>().scrollSpeed = 1;
			cord.gameObject.AddComponent<CordState>().cordOffTex = cordOff;
			sparks = Receiver("Sparks", "a", "b");
			sparks.gameObject.AddComponent<ParticleTrigger>().isParent = true;
			hidden = new GameObject("Hidden");
			hider = Receiver("Hider");
			hider.gameObject.AddComponent<HideObjectTriggered>().hideThis = hidden;
			sensor = Receiver("Sensor");
			SensorColourChange colour = sensor.gameObject.AddComponent<SensorColourChange>();
			colour.on = green;
			colour.off = red;
		});
		Host.Frames(50);
		Assert.Same(images[1], Tex(lever));
		Assert.True(lever.transform.FindChild("implode").particleSystem.enableEmission);
		Assert.Same(cordOff, cord.renderer.material.mainTexture);
		Assert.False(cord.GetComponent<UVScroll>().enabled);
		Assert.False(sparks.transform.GetChild(1).particleSystem.enableEmission);
		Assert.True(hidden.activeSelf);
		Assert.Same(red, sensor.renderer.material);

		pad.stateCounter = lever.stateCounter = cord.stateCounter = sparks.stateCounter = hider.stateCounter = sensor.stateCounter = 1;
		Host.Frames(50);
		Assert.Same(images[1], Tex(pad.transform.FindChild("Button")));
		Assert.Contains("Pad: null", Host.Sounds);
		Assert.Same(images[0], Tex(lever));
		Assert.True(lever.transform.FindChild("siren").particleSystem.enableEmission);
		Assert.Same(cordOn, cord.renderer.material.mainTexture);
		Assert.Equal(2f, cord.renderer.material.mainTextureOffset.y, 2);
		Assert.True(sparks.transform.GetChild(0).particleSystem.enableEmission);
		Assert.False(hidden.activeSelf);
		Assert.Same(green, sensor.renderer.material);

		pad.stateCounter = 0;
		Host.Frame();
		Assert.Same(images[0], Tex(pad.transform.FindChild("Base")));
	}

	[Fact]
	public void ScreensLightsAndHoversAnimateWithTime()
	{
		Texture2D[] frames = { new Texture2D(1, 1), new Texture2D(2, 2), new Texture2D(3, 3) };
		GameObject screen = null, hover = null;
		Light light = null;
		Build(() =>
		{
			screen = new GameObject("Screen");
			screen.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
			ScreenAnimator animator = new GameObject("Animator").AddComponent<ScreenAnimator>();
			animator.screen = screen;
			animator.screenImages = frames;
			light = new GameObject("Lamp").AddComponent<Light>();
			light.range = 5;
			lightPulse pulse = light.gameObject.AddComponent<lightPulse>();
			pulse.min = 0;
			pulse.max = 10;
			hover = new GameObject("Terminal");
			new GameObject("Screen Hover").transform.parent = hover.transform;
			new GameObject("Screen").transform.parent = hover.transform;
			hover.AddComponent<ComputerScreenHover>();
		});
		Host.Frames(10);
		Assert.Same(frames[0], screen.renderer.materials[1].GetTexture("_MainTex"));
		Assert.True(light.range > 5);
		Assert.True(hover.transform.FindChild("Screen Hover").localPosition.y < 0);
		Host.Frames(20);
		float high = light.range;
		Host.Frames(20);
		float low = light.range;
		Assert.True(low < high);
		Host.Frames(20);
		Assert.True(light.range > low);
		Assert.Same(frames[1], screen.renderer.materials[1].GetTexture("_MainTex"));
		Assert.True(hover.transform.FindChild("Screen Hover").localPosition.y > -0.02f);
		Host.Frames(60);
		Assert.Same(frames[2], screen.renderer.materials[1].GetTexture("_MainTex"));
	}
}
