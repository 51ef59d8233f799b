/*
 * Moves one highlight material along an array of renderers, one step every updateFrequency
 * seconds, through a coroutine started on enable and stopped on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BreadCrumpTrail : MonoBehaviour 
{
	public Material defaultMaterial;
	public Material highlightMaterial;
	public float updateFrequency;
	public Renderer[] breadCrumpRenderes;
	int index = 0;
	bool updateTrail = true;

	private void OnEnable()
	{
		updateTrail = true;
		StartCoroutine(UpdateTrailHighlight());
	}

	private void OnDisable()
	{
		updateTrail = false;
		StopAllCoroutines();
	}

	private IEnumerator UpdateTrailHighlight()
	{
		while (updateTrail)
		{
			yield return new WaitForSeconds(updateFrequency);
			breadCrumpRenderes[index].material = defaultMaterial;

			// Wraps back to the start, so with three renderers the highlight goes 1, 2, 0, 1.
			// index survives disable, so the trail resumes where it stopped.
			if (index + 1 < breadCrumpRenderes.Length)
			{
				index ++;
			}
			else
			{
				index = 0;
			}
			
			breadCrumpRenderes[index].material = highlightMaterial;
		}
	}
}
