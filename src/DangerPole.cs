/*
 * Drives a pole that swings 90 degrees on every OnBeat, clockwise or counter-clockwise, and
 * briefly becomes a hazard mid-swing. StartSetup orients the pole and picks the direction. On
 * OnPrePreBeat, PolePreRotation raycasts on both sides to set the collider tag and decide whether
 * the swing bomb may appear. PoleRotation then tweens the model and collider and flips the
 * collider tag to Enemy for a short window.
 */
using UnityEngine;

public class DangerPole : MonoBehaviour 
{
	public GameObject modelHolder, poleCollider, rayCaster, bombHolder, swingBomb;
	public GameObject deathOriginPoint;
	private bool playerIsBehindPole;
	public Renderer turnTableRenderer;
	public Transform turntablePoleObject;
	private Material clockwiseMat;
	public Material counterClockwiseMat;
	private const string TAG_WALL = "Wall";
	private const string TAG_DANGER = "Enemy";
	private const string TAG_NONE = "TriggerBox";
	/// <summary>
	/// 1 for clockwise, -1 for counter-clockwise. It sets the sign of the ray directions, of the 90
	/// degree step and of the local x of swingBomb and deathOriginPoint.
	/// </summary>
	private int rotationDirection;

	public Vector3 DeathOrigin {
		get { return deathOriginPoint.transform.position; }
	}

	private void Awake()
	{
		// The renderer's starting material is taken as the clockwise look, so SetClockwise can
		// restore it.
		clockwiseMat = turnTableRenderer.material;
	}

	private void OnEnable()
	{
		GameManager.OnPrePreBeat += PolePreRotation;
		GameManager.OnBeat += PoleRotation;
	}

	private void OnDisable()
	{
		GameManager.OnPrePreBeat -= PolePreRotation;
		GameManager.OnBeat -= PoleRotation;
		// Undoes the y-scale flip from SetCounterClockwise. Abs gives the right result whether or
		// not the flip happened.
		turntablePoleObject.localScale = new Vector3(turntablePoleObject.localScale.x, Mathf.Abs(turntablePoleObject.localScale.y), turntablePoleObject.localScale.z);
	}

	public void StartSetup(DangerDirection direction, int startingMove)
	{
		switch (direction)
		{
			case DangerDirection.up:
				modelHolder.transform.eulerAngles = new Vector3(0, -180, 0);
				poleCollider.transform.eulerAngles = new Vector3(0, -180, 0);
				break;

			case DangerDirection.right:
				modelHolder.transform.eulerAngles = new Vector3(0, -90, 0);
				poleCollider.transform.eulerAngles = new Vector3(0, -90, 0);
				break;

			case DangerDirection.down:
				modelHolder.transform.eulerAngles = new Vector3(0, 0, 0);
				poleCollider.transform.eulerAngles = new Vector3(0, 0, 0);
				break;

			case DangerDirection.left:
				modelHolder.transform.eulerAngles = new Vector3(0, 90, 0);
				poleCollider.transform.eulerAngles = new Vector3(0, 90, 0);
				break;
		}

		// 0 picks a direction at random with equal odds. Values other than 0, 1 and 2 leave
		// rotationDirection as it was.
		switch (startingMove)
		{
			case 0:
				if (Random.Range(0, 2) == 0)
				{
					SetClockwise();
				}
				else
				{
					SetCounterClockwise();
				}
				break;

			case 1: //clockwise
				SetClockwise();
				break;

			case 2: //counter clockwise
				SetCounterClockwise();
				break;
		}

		swingBomb.transform.localPosition = new Vector3(rotationDirection, swingBomb.transform.localPosition.y, swingBomb.transform.localPosition.z);
		deathOriginPoint.transform.localPosition = new Vector3(rotationDirection * 3, deathOriginPoint.transform.localPosition.y, deathOriginPoint.transform.localPosition.z);
	}

	private void SetClockwise()
	{
		rotationDirection = 1;
		turnTableRenderer.material = clockwiseMat;
	}

	private void SetCounterClockwise()
	{
		rotationDirection = -1;
		turnTableRenderer.material = counterClockwiseMat;
		// Negating y mirrors the turntable visual to match the reversed spin.
		turntablePoleObject.localScale = new Vector3(turntablePoleObject.localScale.x, -turntablePoleObject.localScale.y, turntablePoleObject.localScale.z);
	}

	private void PolePreRotation()
	{
		playerIsBehindPole = false;
		RaycastHit hit;
		
		// Looks 0.75 units against the swing direction. A player there makes the collider a wall,
		// anything else makes it a plain trigger box, and a miss leaves the tag unchanged.
		if (Physics.Raycast(rayCaster.transform.position, rayCaster.transform.forward * -rotationDirection, out hit, 0.75f))
		{
			if (hit.transform.gameObject.tag == "Player")
			{
				poleCollider.tag = TAG_WALL;
			}
			else
			{
				poleCollider.tag = TAG_NONE;
			}
		}

		// A player within 0.75 units on the swing side stops the swing bomb from appearing this
		// beat.
		if (Physics.Raycast(rayCaster.transform.position, rayCaster.transform.forward * rotationDirection, out hit, 0.75f))
		{
			if (hit.transform.gameObject.tag == "Player")
			{
				playerIsBehindPole = true;
			}
		}
	}

	private void PoleRotation()
	{
		LeanTween.rotateY(modelHolder, modelHolder.transform.localEulerAngles.y + (90 * rotationDirection), 0.6f).setEase(LeanTweenType.easeOutElastic);
		// Both targets come from modelHolder's current angle, so 90 clockwise gives 180. The
		// collider arrives in 0.2 s while the model settles over 0.6 s.
		LeanTween.rotateY(poleCollider, modelHolder.transform.localEulerAngles.y + (90 * rotationDirection), 0.2f).setEase(LeanTweenType.easeOutQuad).setOnStart(() =>
		{
			// The Enemy tag and the swing bomb are live from 0.05 s to 0.1 s after the collider
			// tween starts.
			LeanTween.delayedCall(0.05f, () => //Make sure it only hits the player mid swing
			{
				if (poleCollider != null)
				{
					poleCollider.tag = TAG_DANGER;
				}
				if (!playerIsBehindPole && swingBomb != null)
				{
					swingBomb.SetActive(true);
				}
			});
			LeanTween.delayedCall(0.1f, () => 
			{
				if (poleCollider != null)
				{
					poleCollider.tag = TAG_WALL;
				}

				if (swingBomb != null)
				{
					swingBomb.SetActive(false);
				}
			});
		});
		bombHolder.transform.eulerAngles = new Vector3(0, modelHolder.transform.localEulerAngles.y + (90 * rotationDirection), 0);
	}

}
