/*
 * Plays tweens and animation clips on a model in time with the GameManager beat event chosen by
 * react. OnEnable and OnDisable add and remove BeatManager on that same event. BeatManager decides
 * which of the two reaction sets to use. ReactBeat fires the enabled tweens and clips, but only
 * while the RenderCheck on renderModel reports the model as rendered.
 */
using UnityEngine;

public class BeatReact : MonoBehaviour 
{
	public enum BeatTiming { onBeat, onPreBeat, onHalfBeat, onPostBeat };
	public enum ReactAmount { sameReactEveryBeat, toggleBetweenTwoReacts };

	public GameObject renderModel;
	/// <summary>
	/// Fetched from renderModel in Awake and read on every beat, so renderModel must carry a
	/// RenderCheck.
	/// </summary>
	private RenderCheck renderCheck;
	public BeatTiming react;
	public ReactAmount reactAmount;
	public bool playAnimation, playTweenScale, playTweenPosition, playTweenRotation, errorCodeMesh;
	public AnimationClip animation1, animation2;
	public Animation animationComponent;
	public TweenScale tweenScale1, tweenScale2;
	public TweenPosition tweenPosition1, tweenPosition2;
	public TweenRotation tweenRotation1, tweenRotation2;
	/// <summary>
	/// Starts true, so the first toggled beat uses set 1. Beats then go set 1, set 2, set 1 and so
	/// on.
	/// </summary>
	private bool reactToggle = true;

	private void OnEnable()
	{
		// OnDisable reads react again to pick which event to leave, so changing react while
		// enabled would leave BeatManager subscribed to the old event.
		switch (react)
		{
			case BeatTiming.onBeat:
				GameManager.OnBeat += BeatManager; break;

			case BeatTiming.onPreBeat:
				GameManager.OnPreBeat += BeatManager; break;

			case BeatTiming.onHalfBeat:
				GameManager.OnHalfBeat += BeatManager; break;

			case BeatTiming.onPostBeat:
				GameManager.OnPostBeat += BeatManager; break;
		}
	}

	private void OnDisable()
	{
		switch (react)
		{
			case BeatTiming.onBeat:
				GameManager.OnBeat -= BeatManager; break;

			case BeatTiming.onPreBeat:
				GameManager.OnPreBeat -= BeatManager; break;

			case BeatTiming.onHalfBeat:
				GameManager.OnHalfBeat -= BeatManager; break;

			case BeatTiming.onPostBeat:
				GameManager.OnPostBeat -= BeatManager; break;
		}
	}

	private void Awake()
	{
		renderCheck = renderModel.GetComponent<RenderCheck>();
	}

	private void BeatManager()
	{
		if (reactAmount == ReactAmount.toggleBetweenTwoReacts)
		{
			if (reactToggle)
			{
				ReactBeat(false);
				reactToggle = false;
			}
			else
			{
				ReactBeat(true);
				reactToggle = true;
			}
			
		}
		else
		{
			ReactBeat(false);
		}
	}

	private void ReactBeat(bool toggle)
	{
		// Beats skipped here still flip reactToggle in BeatManager, so the alternation keeps
		// counting while the model is off screen.
		if (renderCheck.isBeingRendered)
		{
			if (playTweenScale)
			{
				if (!toggle)
				{
					// Resetting before enabling restarts the tween from its start, so every beat
					// replays it even if the previous run has not finished.
					tweenScale1.ResetToBeginning();
					tweenScale1.enabled = true;
				}
				else
				{
					tweenScale2.ResetToBeginning();
					tweenScale2.enabled = true;
				}
				
			}

			if (playTweenPosition)
			{
				if (!toggle)
				{
					tweenPosition1.ResetToBeginning();
					tweenPosition1.enabled = true;
				}
				else
				{
					tweenPosition2.ResetToBeginning();
					tweenPosition2.enabled = true;
				}
				
			}

			if (playTweenRotation)
			{
				if (!toggle)
				{
					tweenRotation1.ResetToBeginning();
					tweenRotation1.enabled = true;
				}
				else
				{
					tweenRotation2.ResetToBeginning();
					tweenRotation2.enabled = true;
				}
				
			}

			if (playAnimation)
			{
				if (!toggle)
				{
					animationComponent.clip = animation1;
					animationComponent.Play();
				}
				else
				{
					animationComponent.clip = animation2;
					animationComponent.Play();
				}
				
			}
		}
	}

}
