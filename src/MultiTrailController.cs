/*
 * Switches between parallel sets of trail renderer, particle systems and sounds according to the
 * global "multiplier" value. trails, particles, sounds and multiplierMins share indices, so the
 * last three need at least as many entries as trails. Update picks an index each frame.
 * SwitchTrail runs only when that index differs from the last one, enabling and restarting its set
 * while stopping every other set.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiTrailController : MonoBehaviour 
{
	public int trailCount;
	public List<TrailRenderer> trails;
	[SerializeField] public List<ParticleList> particles;
	[SerializeField] public List<SoundList> sounds;
	public List<int> particleCounts;
	public List<int> multiplierMins;
	
	public int currentTrailIndex;
	private int prevTrailIndex;
	
	private void Start()
	{
		currentTrailIndex = 0;
		// prevTrailIndex also starts at 0, so Update would never see a change to index 0; this
		// call sets up the initial state.
		SwitchTrail(currentTrailIndex);
	}
	
	public void ResetLists()
	{
		trails = new List<TrailRenderer>();
		multiplierMins = new List<int>();
		particles = new List<ParticleList>();
		sounds = new List<SoundList>();
		particleCounts = new List<int>();
		trailCount = 0;
	}
	
	private void Update()
	{
		int multiplier = (int)GlobalVars.GetVariable("multiplier");
		
		// The last index whose minimum is met wins, e.g. mins {0, 5, 10} with multiplier 7 gives
		// 1, and mins {0, 10, 5} with 12 gives 2; if none is met the previous index stays.
		for (int i = 0; i < trails.Count; i++)
		{
			if (multiplier >= multiplierMins[i])
				currentTrailIndex = i;
		}
		
		if (currentTrailIndex != prevTrailIndex)
		{
			prevTrailIndex = currentTrailIndex;
			SwitchTrail(currentTrailIndex);
		}
	}
	
	private void SwitchTrail(int index)
	{
		for (int i = 0; i < trails.Count; i++)
		{
			if (i == index)
			{
				if (trails[i]) trails[i].enabled = true;
				if (particles[i].particles != null)
				{
					for (int j = 0; j < particles[i].particles.Count; j++)
					{
						if (particles[i].particles[j])
						{
							// Rewinding before Play restarts each effect from its beginning on
							// every switch, rather than resuming where it stopped.
							particles[i].particles[j].time = 0;
							particles[i].particles[j].Play();
						}
					}
				}
				
				if (sounds[i].sounds != null)
				{
					for (int j = 0; j < sounds[i].sounds.Count; j++)
					{
						if (sounds[i].sounds[j])
						{
							sounds[i].sounds[j].time = 0;
							sounds[i].sounds[j].Play();
						}
					}
				}
			}
			else
			{
				if (trails[i]) trails[i].enabled = false;
				if (particles[i].particles != null)
				{
					for (int j = 0; j < particles[i].particles.Count; j++)
					{
						if (particles[i].particles[j]) particles[i].particles[j].Stop();
					}
				}
				
				if (sounds[i].sounds != null)
				{
					for (int j = 0; j < sounds[i].sounds.Count; j++)
					{
						if (sounds[i].sounds[j]) sounds[i].sounds[j].Stop();
					}
				}
			}
		}
	}
	
	[System.Serializable]
	public class ParticleList
	{
		public List<ParticleSystem> particles;
		
		public ParticleList()
		{
			particles = new List<ParticleSystem>();
		}
	}
	
	[System.Serializable]
	public class SoundList
	{
		public List<SoundSource> sounds;
		
		public SoundList()
		{
			sounds = new List<SoundSource>();
		}
	}
}
