/*
 * Drives a free-fly camera. While the left mouse button is held, the Vertical and Horizontal axes
 * move the object relative to cameraReference, with speed that ramps up each frame. Mouse motion
 * accumulates yaw and pitch, which are wrapped, clamped and rebuilt into a rotation. Releasing the
 * button zeroes both speeds.
 */
using UnityEngine;

[System.Serializable]
public class MouseLookPlusOcean : MonoBehaviour
{
	public float sensitivityX = 5f;

	public float sensitivityY = 5f;

	public float minimumX = -360f;

	public float maximumX = 360f;

	public float minimumY = -360f;

	public float maximumY = 360f;

	public float rotationX = 1f;

	public float rotationY = 1f;

	public float lookSpeed = 1f;

	public float SpeedX = 0.05f;

	public float SpeedY = 0.05f;

	public float StepX = 0.5f;

	public float StepY = 0.5f;

	public int MaxSpeedX = 10;

	public int MaxSpeedY = 10;

	public object savey;

	private Color savefog;

	private bool wasClicked = false;

	public Camera cameraReference;

	public Light Sun;

	[System.NonSerialized]
	public static int underwater = 1;

	public virtual void Update ()
	{
		var antFingre = 0;
		for (int i = 0; i < Input.touchCount; i++)
		{
			var touch = Input.touches[i];
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				// Counts touches still in contact, skipping those that ended or were cancelled
				// this frame.
				antFingre++;
			}
		}
		// Two or more live touches, or a right click, push the rigidbody (if any) along world forward.
		if (((antFingre > 1) || Input.GetMouseButtonDown(1)) && rigidbody != null)
		{
			rigidbody.AddForce(Vector3.forward * 10000);
			Debug.Log("force");
		}
		if (Input.GetMouseButton(0))
		{
			this.wasClicked = true;
		}
		else
		{
			this.wasClicked = false;
			this.SpeedX = 0;
			this.SpeedY = 0;
		}
		if (this.wasClicked)
		{
			if (Input.GetAxis("Vertical") != 0)
			{
				var vertical = Input.GetAxis("Vertical");
				// Movement uses the speed from the previous frame before incrementing it. After a
				// release it starts at 0, then goes 0.5, 1.0 and so on with StepY 0.5, reaching
				// MaxSpeedY 10 after 20 held frames.
				transform.localPosition += cameraReference.transform.localRotation * new Vector3(0f, 0f, vertical / underwater) * this.SpeedY;
				this.SpeedY += this.StepY;
			}
			if (Input.GetAxis("Horizontal") != 0)
			{
				var horizontal = Input.GetAxis("Horizontal");
				transform.localPosition += cameraReference.transform.localRotation * new Vector3(horizontal / underwater, 0f, 0f) * this.SpeedX;
				this.SpeedX += this.StepX;
			}
			// Mathf.Lerp clamps its t to 1, so once Time.time passes one second this adds the full
			// mouse delta times sensitivityX.
			this.rotationX += Mathf.Lerp(Input.GetAxis("Mouse X"), (Input.GetAxis("Mouse X") * this.sensitivityX), Time.time);
			this.rotationY += Mathf.Lerp(Input.GetAxis("Mouse Y"), (Input.GetAxis("Mouse Y") * this.sensitivityY), Time.time);
			this.Adjust360andClamp();
			// KeyLookAround must run first because it replaces the whole rotation with yaw;
			// KeyLookUp then multiplies pitch onto that.
			this.KeyLookAround();
			this.KeyLookUp();
			if (this.SpeedX > this.MaxSpeedX)
			{
				this.SpeedX = this.MaxSpeedX;
			}
			if (this.SpeedY > this.MaxSpeedY)
			{
				this.SpeedY = this.MaxSpeedY;
			}
			if (this.SpeedX < -this.MaxSpeedX)
			{
				this.SpeedX = -this.MaxSpeedX;
			}
			if (this.SpeedY < -this.MaxSpeedY)
			{
				this.SpeedY = -this.MaxSpeedY;
			}
		}
	}

	public virtual void KeyLookAround ()
	{
		this.Adjust360andClamp();
		transform.localRotation = Quaternion.AngleAxis(this.rotationX, Vector3.up);
	}

	public virtual void KeyLookUp ()
	{
		this.Adjust360andClamp();
		transform.localRotation = transform.localRotation * Quaternion.AngleAxis(this.rotationY, Vector3.left);
	}

	public virtual void Adjust360andClamp ()
	{
		// Wraps by one turn only, e.g. 370 becomes 10, then clamps to the configured limits.
		if (this.rotationX < -360)
		{
			this.rotationX = this.rotationX + 360;
		}
		else if (this.rotationX > 360)
		{
			this.rotationX = this.rotationX - 360;
		}
		if (this.rotationY < -360)
		{
			this.rotationY = this.rotationY + 360;
		}
		else if (this.rotationY > 360)
		{
			this.rotationY = this.rotationY - 360;
		}
		this.rotationX = Mathf.Clamp(this.rotationX, this.minimumX, this.maximumX);
		this.rotationY = Mathf.Clamp(this.rotationY, this.minimumY, this.maximumY);
	}

	public virtual void Start ()
	{
		this.savey = transform.localPosition.y;
		if (rigidbody != null)
		{
			// Physics then leaves rotation alone, so only the direct writes in KeyLookAround and
			// KeyLookUp turn the object.
			rigidbody.freezeRotation = true;
		}
	}
}
