/*
 * Wraps a Unity particle prefab in a CCNode. Assigning particleName swaps the instance: the old
 * one is destroyed at once, and the new one is loaded through FileUtils, parented under the node
 * and scaled. Its particle systems are gathered so the node's sorting layer and consecutive
 * sorting orders can be pushed to their renderers.
 */
using UnityEngine;
namespace GamePlay
{
    public class CCParticleSystem : CCNode
	{
		private ParticleSystem _particle;
		private ParticleSystem[] _particleChildren;
		private string _particleName;

		public string particleName
		{
			set
			{
				if (_particleName == value)
				{
					return;
				}

				_particleName = value;
				if (_particle != null)
				{
					DestroyImmediate(_particle.gameObject);
					_particle = null;
					_particleChildren = null;
					render = null;
				}
				// A null or empty name leaves the node with no particle and no renderer.
				if (_particleName != null && _particleName != string.Empty)
				{
					_particle = Instantiate(SingletonData<FileUtils>.Instance.LoadFromFile<ParticleSystem>(_particleName + ".prefab"));
					_particle.gameObject.transform.SetParent(tf, false);
					// Scales to the Director's scale: a scale of 50 gives a factor of 100 / 50 =
					// 2.
					_particle.Scale(100.0f / SingletonData<Director>.Instance.scale);
					
					// GetComponentsInChildren includes the root system, so it is sorted too.
					_particleChildren = _particle.gameObject.GetComponentsInChildren<ParticleSystem>();
					
					render = _particle.GetComponent<Renderer>();
				}

				if (protocolExist)
				{
					protocol.particleNameDirty = true;
				}

				// Re-applies the current layer and visibility to the newly loaded renderers.
				handleZLayerChanged();

				handleVisibleChanged();
			}

			get { return _particleName; }
		}
		
        public static CCParticleSystem paticle(string particleName)
        {
	        return paticle<CCParticleSystem>(particleName);
        }

        public static T paticle<T>(string particleName, string name = "ParticleSystem") where T : CCParticleSystem
        {
	        T paticle = GameObjectCreate.createByPrefab<T>(name);
	        paticle.particleName = particleName;
	        return paticle;
        }

        public override void handleZLayerChanged()
        {
	        base.handleZLayerChanged();
	        if (_particleChildren == null)
	        {
		        return;
	        }
	        foreach (var child in _particleChildren)
	        {
		        var ps = child.GetComponent<ParticleSystemRenderer>();
		        if (ps != null)
		        {
			        ps.sortingLayerName = _zLayer;
		        }
	        }
        }

        public override void updateSortingList(ref int sortingOrder)
        {
	        if (_particleChildren == null)
	        {
		        return;
	        }
	        foreach (var child in _particleChildren)
	        {
		        var ps = child.GetComponent<ParticleSystemRenderer>();
		        if (ps != null)
		        {
			        // Each renderer takes the next order and advances the shared counter. Starting
			        // at 5 with three renderers gives 5, 6, 7 and leaves the counter at 8.
			        ps.sortingOrder = sortingOrder++;
		        }
	        }
        }

        public override void onExit()
        {
	        // Forgets the name without destroying the instance, so setting the same name later
	        // reloads it instead of being ignored as unchanged.
	        _particleName = null;
	        _particleChildren = null;
	        base.onExit();
        }

        public override void onDisable()
		{
			base.onDisable();
		}
	}
}
