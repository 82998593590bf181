using FairyGUI;
using UnityEngine;

/// <summary>
/// Builds a particle effect from its prefab (the FileUtils name + ".prefab") and shows it in a
/// FairyGUI graph.
/// </summary>
public static class ParticleSystem_Init
{
	public static ParticleSystem getParticleSystem(string name, GGraph graph)
	{
		ParticleSystem particle = Object.Instantiate(FileUtils.Instance.LoadFromFile<ParticleSystem>(name + ".prefab"));
		graph.SetNativeObject(new GoWrapper(particle.gameObject));
		return particle;
	}

	/// <summary>
	/// The graph showing the effect; a new one when none is given, to be added by the caller.
	/// </summary>
	public static GGraph getParticleSystemGGraph(string name, GGraph graph = null)
	{
		if (graph == null)
		{
			graph = UIObjectFactory.NewObject("graph").asGraph;
		}
		getParticleSystem(name, graph);
		return graph;
	}
}
