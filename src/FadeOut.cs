/*
 * Fades this object's SpriteRenderer, RawImage, Image or Text, taking the first one found in that
 * order, and can drift it upward. When alpha runs out it deactivates the object. Depending on its
 * flags it then starts game-over handling, advances gameLoop and shows an interstitial, or
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour {
	private Color color;
	public float duration = 3f;
	/// <summary>
	/// Alpha is kept on a 0–255 scale and divided by 255 when it is applied to a color.
	/// </summary>
	private float alpha = 255f;
	private SpriteRenderer spriteRenderer;
	private RawImage rawImage;
	private Image image;
	private Text text;
	public GameLoop gameLoop;
	public bool SelfDestroy;
	public bool ShowAimOnExit;
	public bool HideAim = true;
	public bool GameOver;
	public string GameOverStatus = string.Empty;
	public bool WaveCompleted;
	public bool GoUp;
	public float Speed = 3;

	public void Reset(){
		alpha = 255f;
	}

	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		rawImage = GetComponent<RawImage>();
		image = GetComponent<Image>();
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (gameObject.activeSelf) {
			Time.timeScale = 1;
			// The step is applied per frame, not scaled by time: with the default 3, full opacity
			// reaches zero after 85 frames.
			alpha = alpha - duration;
			if (spriteRenderer) {
				color = spriteRenderer.color;
				spriteRenderer.color = new Color (color.r, color.g, color.b, alpha / 255f);
			} else if (rawImage) {
				color = rawImage.color;
				rawImage.color = new Color (color.r, color.g, color.b, alpha / 255f);
			} else if (image) {
				color = image.color;
				image.color = new Color (color.r, color.g, color.b, alpha / 255f);
			} else if (text) {
				color = text.color;
				text.color = new Color (color.r, color.g, color.b, alpha / 255f);
			}
			if (GoUp) {
				transform.Translate (0, Speed * Time.deltaTime, 0);
			}

			if (alpha <= 0) {
				// Alpha is restored before deactivation, so re-enabling the object restarts the
				// fade at full opacity.
				alpha = 255f;
				gameObject.SetActive (false);
				if (GameOver) {
					Variable.GameOverStatus = GameOverStatus;
					ProcessInterstitial ();
				}
				if (WaveCompleted) {
					gameLoop.NextLoop ();
					if (AdsIntegration.Instance.IsInterstitialLoaded ()) {
						AdsIntegration.Instance.ShowInterstitial ();
					}
				} 
				if (SelfDestroy) {
					Destroy (gameObject); 
				}
			}
		}
	}

	private void ProcessInterstitial()
	{
		if (AdsIntegration.Instance.IsInterstitialLoaded ()) {
			// ResultCode 1 is stored only when the ad is shown; otherwise ScreenManager.GameOver
			// sets the finished state at once.
			PlayerPrefs.SetInt ("ResultCode", 1);
			AdsIntegration.Instance.ShowInterstitial();
		} else {
			ScreenManager.GameOver ();
		}
	}
}
