/*
 * Turns device tilt into a percentX value from 0 to 1 for JetStreamPlayerController. Each GetInput
 * call refreshes the value from the accelerometer before returning it. Only the "percentX" key is
 * recognised; any other key logs an error and returns 0.
 */
using UnityEngine;

public class JetStreamPlayerInput : GameScript {

	private const string PERCENT_X_INPUT_TYPE = "percentX";

	public float percentX = 0.0f;

	public float tiltSensitivity = 1.2f;

	void Start() {
		Quaternion gyro = Input.gyro.attitude;
		Vector3 euler = gyro.eulerAngles;

		float angle = 0.0f;
		Vector3 tilt_axis = new Vector3(1, 0, 0);
		Quaternion quatZ = new Quaternion(0, 0, 1, euler.z);
		Quaternion quatX = new Quaternion(1, 0, 0, euler.x);
		Quaternion quatY = new Quaternion(0, 1, 0, 0);
		tilt_axis = quatZ * quatX * quatY * tilt_axis;

		Vector3 tilt_axisProjected = new Vector3(tilt_axis.x, 0, tilt_axis.z);
		angle = Mathf.Acos(Vector3.Dot(tilt_axis, tilt_axisProjected) / (tilt_axis.magnitude * tilt_axisProjected.magnitude));
		// Start seeds percentX from the gyro attitude, clamped to 0 to 1; the first GetInput call
		// replaces it with the tilt reading.
		percentX = Mathf.Abs(angle / 45);
		percentX = Mathf.Clamp01(percentX);
	}

	public float GetInput(string inputType) {

		UpdateInput();

		switch(inputType) {
		case PERCENT_X_INPUT_TYPE:
			return percentX;
		default:
			Debug.Log("Error: Input type requested is not available.");
			break;
		}

		return(0.0f);
	}

	private void TiltInput() {
		float sum = 0.0f;
		if (Input.accelerationEventCount != 0) {
			foreach (AccelerationEvent e in Input.accelerationEvents) {
				sum += e.acceleration.y;
			}
			// Averages y over this frame's events; with no events the last reading is used.
			sum /= Input.accelerationEventCount;
		} else {
			sum = Input.acceleration.y;
		}
		// Maps y so 0.5 gives 0 and lower readings give more: y 0 with sensitivity 1.2 gives 0.6,
		// and y -0.5 gives 1.2, which clamps to 1.
		percentX = -(sum - 0.50f) * tiltSensitivity;
		percentX = Mathf.Clamp01(percentX);
	}

	private void MouseInput() {
		percentX = (Input.mousePosition.x / Screen.width);
		percentX = Mathf.Max(0.0f, Mathf.Min(1.0f, percentX));
	}

	private void UpdateInput() {
		TiltInput();
	}
}
