using UnityEngine;
using Xunit;

public class LightsTests
{
	[Fact]
	public void PulsatingLightTogglesItsChildLightEveryInterval()
	{
		Engine.Reset();
		GameObject lamp = new GameObject("Lamp");
		PulsatingLight pulse = lamp.AddComponent<PulsatingLight>();
		pulse.TimeBetweenPulse = 0.5f;
		GameObject bulb = new GameObject("Bulb");
		bulb.transform.parent = lamp.transform;
		Light light = bulb.AddComponent<Light>();

		Engine.Run(0.4f, 0.1f);
		Assert.True(light.enabled);
		Engine.Run(0.2f, 0.1f);
		Assert.False(light.enabled);
		Engine.Run(0.5f, 0.1f);
		Assert.True(light.enabled);
		Assert.Empty(Engine.Errors);
	}
}
