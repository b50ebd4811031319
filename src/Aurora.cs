/*
 * Animates layered aurora materials on this object's renderer. Start scales the speeds by
 * masterSpeed, then sets textures, tiling, random offsets and tinted colors. Update then scrolls
 * the main and detail texture offsets and slowly spins the object around its Y axis. The second
 * material and the glow renderer are optional and are only touched when present.
 */
using UnityEngine;

[System.Serializable]
public class Aurora : MonoBehaviour
{
	public Color color = Color.blue;

	public Color color2 = Color.green;

	public Color glowColor = Color.green;

	public float transparency = 0.1f;

	public Renderer glow;

	public float speed1 = 0.8f;

	public float speed2 = 2f;

	public float glowSpeed = 1.4f;

	public int glowFactor = 2;

	public Texture2D tex1;

	public Texture2D tex2;

	public int texTileA = 4;

	public int texTileB = 3;

	public float rotSpeedMin = 0.3f;

	public float rotSpeedMax = 0.5f;

	public bool useRot = true;

	public float masterSpeed = 1f;

	/// <summary>
	/// Degrees per second of Y spin, picked once in Start between the already scaled min and max.
	/// </summary>
	private float rotSpeed;

	private Vector3 pos;

	private float randomScale;

	/// <summary>
	/// Euler angles this object is reset to each frame; only its Y grows, so X and Z keep their
	/// starting values.
	/// </summary>
	private Vector3 backUpRot;

	public virtual void Start ()
	{
		this.backUpRot = base.transform.eulerAngles;
		// Scaling happens in place, so after Start these public fields hold the scaled values;
		// with masterSpeed 2, speed1 0.8 becomes 1.6.
		this.rotSpeedMin = this.rotSpeedMin * this.masterSpeed;
		this.rotSpeedMax = this.rotSpeedMax * this.masterSpeed;
		this.speed1 = this.speed1 * this.masterSpeed;
		this.speed2 = this.speed2 * this.masterSpeed;
		this.glowSpeed = this.glowSpeed * this.masterSpeed;
		this.randomScale = UnityEngine.Random.Range(5, 7);
		this.rotSpeed = UnityEngine.Random.Range(this.rotSpeedMin, this.rotSpeedMax);
		base.renderer.materials[0].SetTexture("_MainTex", this.tex1);
		if (base.renderer.materials.Length > 1)
		{
			base.renderer.materials[1].SetTexture("_MainTex", this.tex2);
			base.renderer.materials[1].mainTextureScale = new Vector2(this.texTileB, base.renderer.materials[1].mainTextureScale.y);
			base.renderer.materials[1].mainTextureOffset = new Vector2(base.renderer.materials[0].mainTextureOffset.x + 0.5f, base.renderer.materials[1].mainTextureOffset.y);
		}
		base.renderer.materials[0].mainTextureScale = new Vector2(this.texTileA, base.renderer.materials[0].mainTextureScale.y);
		base.renderer.materials[0].mainTextureOffset = new Vector2(UnityEngine.Random.value, base.renderer.materials[0].mainTextureOffset.y);
		base.renderer.materials[0].SetColor("_TintColor", new Color(this.color.r, this.color.g, this.color.b, this.transparency));
		if (base.renderer.materials.Length > 1)
		{
			base.renderer.materials[1].SetColor("_TintColor", new Color(this.color2.r, this.color2.g, this.color2.b, this.transparency));
			base.renderer.materials[1].mainTextureOffset = new Vector2(UnityEngine.Random.value, base.renderer.materials[1].mainTextureOffset.y);
		}
		if (this.glow != null)
		{
			// Glow alpha is the shared transparency divided by glowFactor, e.g. 0.1 / 2 = 0.05.
			this.glow.material.SetColor("_TintColor", new Color(this.glowColor.r, this.glowColor.g, this.glowColor.b, this.transparency / this.glowFactor));
		}
	}

	public virtual void Update ()
	{
		Vector2 detailOffset = Vector2.zero;
		Vector2 detailOffset2 = Vector2.zero;
		// Detail offsets are computed from total elapsed time rather than accumulated; speed1 0.8
		// gives 0.8 / 60 * 30 = 0.4 after 30 seconds.
		detailOffset.x += this.speed1 / 60f * Time.time;
		detailOffset2.x += this.speed2 / 80f * Time.time;
		base.renderer.materials[0].SetTextureOffset("_Detail", detailOffset);
		if (base.transform.parent != null)
		{
			// Resets any rotation on the parent every frame, so only this object's own Y spin
			// shows.
			base.transform.parent.rotation = Quaternion.identity;
		}
		if (this.useRot)
		{
			// The stored angles are applied before being advanced, so each frame shows the
			// rotation computed the frame before.
			base.transform.eulerAngles = this.backUpRot;
			this.backUpRot.y += this.rotSpeed * Time.deltaTime;
		}
		if (base.renderer.materials.Length > 1)
		{
			base.renderer.materials[1].mainTextureOffset = new Vector2(base.renderer.materials[1].mainTextureOffset.x + this.speed2 * Time.deltaTime / 100f, base.renderer.materials[1].mainTextureOffset.y);
			base.renderer.materials[1].SetTextureOffset("_Detail", detailOffset2);
		}
		// Main offsets accumulate per frame at speed / 100 UV units per second, e.g. 0.8 / 100 =
		// 0.008.
		base.renderer.materials[0].mainTextureOffset = new Vector2(base.renderer.materials[0].mainTextureOffset.x + this.speed1 * Time.deltaTime / 100f, base.renderer.materials[0].mainTextureOffset.y);
		if (this.glow != null)
		{
			this.glow.material.mainTextureOffset = new Vector2(this.glow.material.mainTextureOffset.x + this.glowSpeed * Time.deltaTime / 100f, this.glow.material.mainTextureOffset.y);
		}
	}
}
