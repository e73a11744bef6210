// Stand-in for Unity's AudioSource: the speaker's stand-in logs what it plays.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Debug.Log("Playing " + clip.name);
		}

		public void Stop()
		{
		}
	}
}
