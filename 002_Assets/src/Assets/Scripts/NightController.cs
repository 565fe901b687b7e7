using System.Collections.Generic;
using UnityEngine;

// The night ranges' lights: the level's directional lights, the torch lights and the objects that change with the torch.
public static class NightController
{
	private static List<Light> dirLights = new List<Light>();
	private static List<Light> torchLights = new List<Light>();
	private static List<TorchSwapper> torchObjects = new List<TorchSwapper>();
	private static bool torchOn;

	public static void AddDirLight(Light newLight)
	{
		dirLights.Add(newLight);
	}

	public static void AddTorchLight(Light newLight)
	{
		torchLights.Add(newLight);
		newLight.enabled = torchOn;
	}

	public static void AddTorchObj(TorchSwapper newObject)
	{
		torchObjects.Add(newObject);
	}

	public static bool GetTorchState()
	{
		return torchOn;
	}
}
