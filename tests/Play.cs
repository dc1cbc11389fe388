using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes with its commands, from a fresh start at the menu.</summary>
public abstract class Play
{
	readonly StringWriter printed = new StringWriter();

	protected Play()
	{
		Engine.output = printed;
		Program.Boot();
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected string Do(params string[] commands)
	{
		printed.GetStringBuilder().Clear();
		foreach (var command in commands)
			Program.Run(command);
		return printed.ToString();
	}

	protected static bool Drawn(string name) => Engine.drawn.Any(d => d.name == name);
	protected static string Text(string text) => Engine.drawn.Single(d => d.text.StartsWith(text)).text;
	protected static bool On(string name) => GameObject.Find(name).activeSelf;
	protected static WheelCollider Wheel(string name) => GameObject.Find(name).GetComponent<WheelCollider>();
	protected static float[] Motor => new[] { "FL", "FR", "RL", "RR" }.Select(w => Wheel(w).motorTorque).ToArray();
	protected static float[] Brake => new[] { "FL", "FR", "RL", "RR" }.Select(w => Wheel(w).brakeTorque).ToArray();
	protected static T Car<T>() => GameObject.Find("Car").GetComponent<T>();
}
