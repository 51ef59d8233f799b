/*
 * Runs a four-beat punch cycle on GameManager's OnBeat. On the first three beats it lights one,
 * two, then three lamps while raising the glove. On the fourth it extends the arm and glove as a
 * wall collider, then retracts them. StartSetup sets the facing and which step of the cycle comes
 * first.
 */
using System;
using UnityEngine;

public class DangerPuncher : MonoBehaviour 
{
	public GameObject modelHolder;
	public GameObject boxingGloveObject;
	public GameObject extenderObject;
	public BoxCollider extenderObjectCollider;
	public GameObject light1, light2, light3;
	/// <summary>
	/// Next step to play, from 1 to 4. It is incremented after every beat and wrapped back to 1
	/// before the next.
	/// </summary>
	private int moveCounter;

	private void OnEnable()
	{
		GameManager.OnBeat += MoveController;
	}

	private void OnDisable()
	{
		GameManager.OnBeat -= MoveController;
	}

	public void StartSetup(DangerDirection direction, int startingMove)
	{
		if (startingMove == 0)
		{
			// Random.Range with int bounds excludes the upper bound, so this gives 1 to 4.
			moveCounter = UnityEngine.Random.Range(1, 5);
		}
		else 
		{
			moveCounter = startingMove;
		}

		switch (direction)
		{
			case DangerDirection.up:
				modelHolder.transform.eulerAngles = new Vector3(0, -180, 0);
				break;

			case DangerDirection.right:
				modelHolder.transform.eulerAngles = new Vector3(0, -90, 0);
				break;

			case DangerDirection.down:
				modelHolder.transform.eulerAngles = new Vector3(0, 0, 0);
				break;

			case DangerDirection.left:
				modelHolder.transform.eulerAngles = new Vector3(0, 90, 0);
				break;
		}
	}

	private void MoveController()
	{
		// Also catches starting values above 4, which wrap to step 1 on the first beat.
		if (moveCounter > 4)
		{
			moveCounter = 1;
		}
		switch (moveCounter)
		{
			case 1:
				light1.SetActive(true);
				light2.SetActive(false);
				light3.SetActive(false);
				ScaleLight(light1);
				LeanTween.moveLocalY(boxingGloveObject, -0.091f, 0.05f).setEase(LeanTweenType.easeInQuad);
				break;

			case 2:
				light1.SetActive(true);
				light2.SetActive(true);
				light3.SetActive(false);
				ScaleLight(light2);
				LeanTween.moveLocalY(boxingGloveObject, -0.048f, 0.05f).setEase(LeanTweenType.easeInQuad);
				break;

			case 3:
				light1.SetActive(true);
				light2.SetActive(true);
				light3.SetActive(true);
				ScaleLight(light3);
				LeanTween.moveLocalY(boxingGloveObject, 0.005f, 0.05f).setEase(LeanTweenType.easeInQuad);
				break;

			case 4:
				if (extenderObjectCollider != null)
				{
					extenderObject.tag = "Wall";
				}
				extenderObjectCollider.enabled = true;
				// The arm stretches to 12 in 0.05 s while the glove moves 2 units down its local
				// y. After 0.35 s both retract, and the collider is disabled as the retract
				// starts.
				LeanTween.scaleY(extenderObject, 12, 0.05f);
				LeanTween.moveLocalY(boxingGloveObject, boxingGloveObject.transform.localPosition.y - 2, 0.15f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.delayedCall(0.35f, () => 
				{
					if (extenderObject != null)
					{
						LeanTween.scaleY(extenderObject, 1, 0.15f).setEase(LeanTweenType.easeInCirc).setOnStart(() =>
						{
							extenderObjectCollider.enabled = false;
						});
					}

					if (boxingGloveObject != null)
					{
						LeanTween.moveLocalY(boxingGloveObject, -0.134f, 0.15f).setEase(LeanTweenType.easeInCirc);
					}
				});
				light1.SetActive(false);
				light2.SetActive(false);
				light3.SetActive(false);
				break;
		}
		moveCounter++;
	}

	private void ScaleLight(GameObject lightObj)
	{
		LeanTween.scale(lightObj, new Vector3(3, 3, 3), 0.2f).setEase(LeanTweenType.punch);
	}
}
