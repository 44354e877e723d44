using UnityEngine;

/// <summary>
/// Plays child particle systems backwards by resimulating each one from the start every frame to a
/// shrinking time.
/// </summary>
public class RewindParticleSystemSuperSimple : MonoBehaviour
{
	private ParticleSystem[] particleSystems;
	private float[] simulationTimes;
	public float startTime = 2f;
	public float simulationSpeedScale = 1f;

	private void Initialize()
	{
		// Only children active at the first enable are collected; at least one is required, or
		// index 0 throws.
		particleSystems = GetComponentsInChildren<ParticleSystem>(false);
		simulationTimes = new float[particleSystems.Length];
	}

	private void OnEnable()
	{
		//Initialize the particle system if it isn't initialized
		if (particleSystems == null)
		{
			Initialize();
		}

		//Reset the simulation time
		for (int i = 0; i < simulationTimes.Length; ++i)
		{
			simulationTimes[i] = 0f;
		}

		//Simulate the particle systems to the start time
		particleSystems[0].Simulate(startTime, true, false, true);
	}

	private void Update()
	{
		// Clears the root so each frame's simulation starts from nothing.
		particleSystems[0].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

		//Simulate particle systems backwards in time
		for (int i = particleSystems.Length - 1; i >= 0; --i)
		{
			bool savedAutoRandom = particleSystems[i].useAutoRandomSeed;
			// A fixed seed makes each resimulation produce the same particles; the saved setting
			// is restored afterwards.
			particleSystems[i].useAutoRandomSeed = false;
			particleSystems[i].Play(false);

			//Determine how far to go back in time
			float dt = particleSystems[i].main.useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			simulationTimes[i] -= dt * particleSystems[i].main.simulationSpeed * simulationSpeedScale;

			//Calculate what time to simulate to, counted back from the start time
			float calcTime = startTime + simulationTimes[i];

			//Simulate the particle system and activate it
			particleSystems[i].Simulate(calcTime, false, false, true);
			particleSystems[i].useAutoRandomSeed = savedAutoRandom;

			//Stop the particle system once it has been rewound past its beginning
			if (calcTime < 0)
			{
				particleSystems[i].Play(false);
				particleSystems[i].Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
			}
		}
	}
}
