/*
 * Applies torque about the local x axis while the up or down arrow is held. The resulting spin,
 * scaled and clamped, is fed to a shader float on motionVectorRenderer.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
	public float acceleration;
	public Renderer motionVectorRenderer;

	Rigidbody m_Rigidbody;

	void Start()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		m_Rigidbody.maxAngularVelocity = 100f;
	}

	void Update()
	{
		if (Input.GetKey(KeyCode.UpArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);
		}
		
		// Dividing by 100 and clamping to ±0.25 makes the shader value saturate once
		// |angularVelocity.x| reaches 25 rad/s, well below the cap of 100 set in Start.
		var motion = -m_Rigidbody.angularVelocity.x / 100f;

		if (motionVectorRenderer)
		{
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motion, -0.25f, 0.25f));
		}
	}

	/// <summary>
	/// Caches the shader property ID so Update does not look it up by name every frame.
	/// </summary>
	static class Uniforms
	{
		internal static readonly int _MotionAmount	= Shader.PropertyToID("_MotionAmount");
	}
}
