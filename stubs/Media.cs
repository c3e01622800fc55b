// Stand-in for the Unity engine: animation and sound. No clips run or sound here, so every animator
// state reads as played through, and a source reports what it was asked to play.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		public readonly List<string> firedTriggers = new List<string>();

		public void SetTrigger( string name ) { firedTriggers.Add( name ); }
		public void SetBool( string name, bool value ) { m_bools[name] = value; }
		public bool GetBool( string name ) { return m_bools.TryGetValue( name, out bool v ) && v; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo( int layerIndex )
		{
			return new AnimatorStateInfo { normalizedTime = 1.0f };
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot( AudioClip clip ) { oneShots.Add( clip ); }
	}
}
