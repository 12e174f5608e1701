// Stand-in for Unity's ParticleSystem: play state and a count of the particles emitted (nothing is drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float startSpeed = 5f;

		public bool isPlaying { get; private set; }
		/// <summary>Particles asked for by Emit since the object was made.</summary>
		public int emitted { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int count) { emitted += count; }
	}
}
