/*
 * When enabled, stops and clears every particle system in the hierarchy, then plays them all again
 * one frame later.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	ParticleSystem[] systems;
	
	void OnEnable()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem system in systems)
		{
			system.Stop(true);
			system.Clear(true);
		}
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame()
	{
		// Waits one frame before the systems are replayed.
		yield return null;
		
		foreach(ParticleSystem system in systems)
		{
			system.Play(true);
		}
	}
}
