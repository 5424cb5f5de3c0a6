// Stand-in for the Unity engine's ParticleSystem: nothing is drawn; emitted particles are only counted.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		/// Particles emitted so far (none ever die here).
		public int particleCount { get; private set; }

		public void Emit(int count) { particleCount += count; }
	}
}
