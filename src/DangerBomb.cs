/*
 * Runs a bomb that arms when a player or enemy first touches it, counts down on GameManager beats
 * and then explodes. The first touch subscribes TickTock to OnBeat and the collider cleanup to
 * OnPostBeat. TickTock lowers the tick count and speeds up the colour flash; at zero it swaps the
 * bomb model for the explosion collider and effects. OnDisable removes every subscription and
 * restores the starting state, so the object can be enabled again unarmed.
 */
using UnityEngine;

public class DangerBomb : MonoBehaviour
{
	/// <summary>
	/// Set to ticksBeforeBoom + 1, which is 5. The flash speed in BombColourChange is therefore 1
	/// on touch, then 2, 3 and 4, and 5 on the exploding beat.
	/// </summary>
	private int bombColourFlashTicks;
	private bool startCountingDown = false;
	private bool explosionColliderHasSpawned = false;

	[Header("Collider")]
	public GameObject bombModel;
	public GameObject explosionCollider;
	public BoxCollider bombModelCollider;

	[Header("Effects")]
	public GameObject dangerZonePlane;
	public ParticleSystem explosionParticle;
	public ParticleSystem fuseParticle;
	public AudioSource fizzleSource;

	Animator colourAnimation;
	TweenScale tweenScale;

	/// <summary>
	/// These flags are static and shared by every bomb. Once any bomb plays the fizzle or boom, the
	/// others stay silent until the next OnHalfBeat clears the flags.
	/// </summary>
	private static bool soundFizzleTriggeredThisBeat;
	private static bool soundBoomTriggeredThisBeat;

	[Header("Mechanics")]
	private int ticksBeforeBoom = 4;
	private bool firstTouch = true;

	private void OnEnable()
	{
		GameManager.OnHalfBeat += AllowFizzleSound;
		GameManager.OnHalfBeat += AllowBoomSound;
	}

	private void OnDisable()
	{
		GameManager.OnBeat -= TickTock;
		GameManager.OnHalfBeat -= AllowFizzleSound;
		GameManager.OnHalfBeat -= AllowBoomSound;
		GameManager.OnPostBeat -= DisableExplosiondDangerCollider;
		colourAnimation.enabled = false;
		dangerZonePlane.SetActive(false);
		firstTouch = true;
		ticksBeforeBoom = 4;
		bombColourFlashTicks = ticksBeforeBoom + 1;
		startCountingDown = false;
		explosionColliderHasSpawned = false;
		bombModel.SetActive(true);
		bombModelCollider.enabled = true;
		explosionCollider.SetActive(false);
		tweenScale.ResetToBeginning();
		var emission = fuseParticle.emission;
		emission.enabled = true;
	}

	void Start()
	{
		colourAnimation = GetComponent<Animator>();
		bombColourFlashTicks = ticksBeforeBoom + 1;
		tweenScale = GetComponent<TweenScale>();
	}

	private void AllowFizzleSound()
	{
		soundFizzleTriggeredThisBeat = false;
	}

	private void AllowBoomSound()
	{
		soundBoomTriggeredThisBeat = false;
	}

	private void OnTriggerEnter(Collider trigger)
	{
		if (trigger.gameObject.tag == "Player" || trigger.gameObject.tag == "Enemy")
		{
			if (firstTouch)
			{
				firstTouch = false;
				GameManager.OnBeat += TickTock;
				GameManager.OnPostBeat += DisableExplosiondDangerCollider;
				BombExpand();
				startCountingDown = true;
				BombColourChange();

				if (!soundFizzleTriggeredThisBeat)
				{
					PlayFizzleSound();
					soundFizzleTriggeredThisBeat = true;
				}
				
				fuseParticle.Play();
				dangerZonePlane.SetActive(true);
			}
		}
	}

	private void TickTock()
	{
		if (startCountingDown)
		{
			ticksBeforeBoom --;
			BombExpand();
			BombColourChange();

			// With ticksBeforeBoom starting at 4, the bomb explodes on the fourth OnBeat after the
			// touch.
			if (ticksBeforeBoom == 0)
			{
				bombModel.SetActive(false);
				bombModelCollider.enabled = false;
				explosionParticle.Play();
				fuseParticle.Stop();
				var emission = fuseParticle.emission;
				emission.enabled = false;
				fizzleSource.Stop();

				if (!soundBoomTriggeredThisBeat)
				{
					SoundManager.Instance.PlaySoundOneShot(SoundManager.Instance.soundBank.dangerBombBoom);
					soundBoomTriggeredThisBeat = true;
				}

				dangerZonePlane.SetActive(false);
				explosionCollider.SetActive(true);
				explosionColliderHasSpawned = true;
				// Unsubscribing stops further ticks, so ticksBeforeBoom never goes below zero.
				GameManager.OnBeat -= TickTock;
				QuestManager.Instance.ReportProgress(QuestType.EXPLODE_BOMBS, 1);
				
			}
		}
	}

	private void BombExpand()
	{
		if (!explosionColliderHasSpawned)
		{
			tweenScale.ResetToBeginning();
			tweenScale.enabled = true;
		}
	}

	private void BombColourChange()
	{
		colourAnimation.enabled = true;
		colourAnimation.speed = bombColourFlashTicks - ticksBeforeBoom;
	}

	private void PlayFizzleSound()
	{
		if (GameMemory.Instance.OptionsAudioSoundEffects)
		{
			fizzleSource.clip = SoundManager.Instance.soundBank.dangerBombFizzle.clip;
			fizzleSource.volume = SoundManager.Instance.soundBank.dangerBombFizzle.volume;
			fizzleSource.Play();
		}
	}

	private void DisableExplosiondDangerCollider()
	{
		// Before the explosion this handler does nothing. After it, the collider stays active
		// until 0.1 s past the next post-beat, and the handler then removes itself.
		if (explosionColliderHasSpawned)
		{
			LeanTween.delayedCall(0.1f, () => {
				// The delayed call can fire after the object is destroyed, when Unity's equality
				// check reports the reference as null.
				if (explosionCollider != null)
				{
					explosionCollider.SetActive(false);
				}
			});
			GameManager.OnPostBeat -= DisableExplosiondDangerCollider;
		}
	}

	
}
