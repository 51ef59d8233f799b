/*
 * Scrolls an orthographic camera along negative z on its own while smoothly following the player,
 * and triggers the player's death if the camera gets too far beyond them. LateUpdate moves camZ by
 * scrollSpeed, which SetCameraSpeed takes from the player's row, while AdvanceRow, ReverseRow and
 * TutorialFocusNext set camZ directly. Update checks the gap once the first beat has arrived and,
 * on death, zooms in through iTween. It also applies world lighting when the board scene loads and
 * drives the game-over blur.
 */
using UnityEngine.PostProcessing;
using UnityEngine;
using UnityEngine.SceneManagement;
using SuperBlur;

public class CameraScript : MonoBehaviour
{
    public Light directionalLight;

    public Transform shakeParent;

    private Transform followTarget;
    public Camera cam;

    [Header("Scroll Options")]
    public float camXoffset;
	public float camYoffset = 4;
	public float camZoffset = -10;
	private float camZ;
	public float xMovementDampen = 3;

	public GameObject ufoObject;
    public float zoomSpeed;
    public float zoomSize;
    public float zoomOffset;

    private Vector3 velocity = Vector3.zero;
	private float smoothTime = 0.5f;
    private float scrollSpeed;
    private bool startCheckingDistance;
    private bool firstStepTaken;

    [Header("UFO")]
    public float playerDistanceBeforeDeath = 10;

    void Awake()
    {
        // Registers itself as the game's active camera and scales the orthographic size by
        // AspectRatioFixer's factor.
        GameManager.Instance.ActiveCamera = this;

        cam.orthographicSize *= AspectRatioFixer.GetScaleFactor();
    }

    void OnEnable()
    {
        GameManager.OnBeat += StartCheckingDistance;
        SceneManager.sceneLoaded += OnLevelLoaded;
    }

    void OnDisable()
    {
        GameManager.OnBeat -= StartCheckingDistance;
        SceneManager.sceneLoaded -= OnLevelLoaded;
    }

	void Start () 
	{
		camZ = transform.position.z;
        followTarget = GameManager.Instance.ActivePlayer.transform;
	}

    /// <summary>
    /// Lighting is applied only when the Board scene loads.
    /// </summary>
    void OnLevelLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        if (scene.buildIndex == (int)SceneIndex.Board)
        {
            WorldLightColoring();
        }
    }

    void WorldLightColoring()
    {
        RenderSettings.ambientLight = GameManager.Instance.worldInfo.ambientLightColor;
        RenderSettings.ambientIntensity = GameManager.Instance.worldInfo.ambientLightIntensity;

        if (directionalLight != null)
        {
            directionalLight.color = GameManager.Instance.worldInfo.directionalLightColor;
            directionalLight.intensity = GameManager.Instance.worldInfo.directionalLightIntensity;
        }
    }

	public void ScreenShake(float amount, float delay)
	{
		// amount is used both as the shake size and as its duration.
		iTween.ShakePosition (shakeParent.gameObject, iTween.Hash(
			"amount", new Vector3 (amount, amount, amount),
			"time", amount,
			"delay", delay));
	}

    public void ToggleMainCameraRendering(bool toggle)
    {
        if (cam != null)
            cam.enabled = toggle;
    }

    /// <summary>
    /// After 0.2 s, swaps post-processing for the blur. When turning the blur on, its interpolation
    /// and the darkness layer's alpha (0 to 70 of 255) ease in over 0.4 s.
    /// </summary>
    public void ToggleGaussianBlurGameOver(bool toggle)
    {
        var postProcessScript = GetComponent<PostProcessingBehaviour>();
        var blur = GetComponent<SuperBlurFast>();

        LeanTween.delayedCall(0.2f, () =>
        {
            postProcessScript.enabled = !toggle;
            blur.enabled = toggle;
            blur.downsample = 1;

            if (toggle)
            {
                LeanTween.value(0f, 1f, 0.4f).setEase(LeanTweenType.easeOutExpo).setOnUpdate((float value) =>
                {
                    blur.interpolation = value;
                });

                LeanTween.value(0f, 70f, 0.4f).setEase(LeanTweenType.easeOutExpo).setOnUpdate((float value) =>
                {
                    GuiManager.Instance.darknessLayer.color = new Color32(0, 0, 0, (byte)value);
                });
            }
        });
    }

    /// <summary>
    /// The first call fires OnRunStart once. After the tutorial, camZ is pulled to at most player z
    /// + camZoffset - 1: with an offset of -10 and the player at -20, a camZ of -25 becomes -31.
    /// </summary>
    public void AdvanceRow()
    {
        if (!firstStepTaken)
        {
            firstStepTaken = true;

            if (GameManager.Instance.OnRunStart != null)
                GameManager.Instance.OnRunStart();
        }

        if (GameMemory.Instance.TutorialCompleted)
        {
            if (camZ > (followTarget.position.z + (camZoffset -1)))
            {
                camZ = followTarget.position.z + (camZoffset -1);
            }

            SetCameraSpeed();
        }
    }

    public void ReverseRow()
    {
        camZ = followTarget.position.z + camZoffset;
        SetCameraSpeed();
    }

    public void TutorialFocusNext(float tutorialPositionZ)
    {
        camZ = tutorialPositionZ + (camZoffset - 1);
    }

	public void SetCameraSpeed()
	{
		// Row = -(int)z + 2. A player z of -7.4 truncates to -7, giving row 9, before the tutorial
		// modifier is subtracted.
		int row = -(int)followTarget.position.z + 2;
		scrollSpeed = GameSettings.CameraScrollingSpeed (row - GameManager.Instance.boardManager.TutorialChunkModifier);
	}

	/// <summary>
	/// Unsubscribes itself, so the distance check is switched on at the first beat only.
	/// </summary>
	void StartCheckingDistance()
	{
		startCheckingDistance = true;
        GameManager.OnBeat -= StartCheckingDistance;
	}

    void ZoomOntoPlayer(float size)
    {
        cam.orthographicSize = size;
    }

    public void PlayerDeathFocus()
    {
        camZ = followTarget.position.z + zoomOffset;
        // onupdate calls ZoomOntoPlayer by name, so renaming that method breaks the zoom.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", cam.orthographicSize,
            "to", zoomSize,
            "time", zoomSpeed,
            "onupdate", "ZoomOntoPlayer",
            "easeType", iTween.EaseType.easeOutQuad
            ));
    }

    void Update()
    {
        if (GameManager.Instance.GameIsRunning && GameMemory.Instance.TutorialCompleted && startCheckingDistance)
        {
            // Death triggers when camZ is playerDistanceBeforeDeath or more below the player's z.
            // With 10, a player at -20 and a camZ of -30 trigger it.
            if (camZ - followTarget.position.z <= -playerDistanceBeforeDeath)
            {
                GameManager.Instance.ActivePlayer.PlayerDistanceDeath();
                Instantiate(ufoObject, Vector3.zero, Quaternion.identity);
                PlayerDeathFocus();
            }
        }
    }

    void LateUpdate()
    {
        if (GameManager.Instance.GameIsRunning && !GameManager.Instance.disableCameraScroll)
        {
            camZ += -(scrollSpeed * Time.deltaTime);
        }

        // X follows the player's x divided by xMovementDampen, so with 3 the camera moves a third
        // as far sideways. Z follows camZ, not the player.
        transform.position = Vector3.SmoothDamp(transform.position, new Vector3(camXoffset + followTarget.position.x / xMovementDampen, camYoffset + followTarget.position.y, camZ), ref velocity, smoothTime);
    }
}
