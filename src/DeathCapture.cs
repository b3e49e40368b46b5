using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// After a death, renders the gameplay and score cameras into textures and merges them into a
/// bordered picture.
/// </summary>
public class DeathCapture : MonoBehaviour
{
	public static DeathCapture instance;
	public Texture2D textureBorder;
	private Camera captureCamera;
    private static Texture2D captureTexture;
    private static Texture2D scoreTexture;
    public Camera scoreCamera;

	void Start()
	{
		instance = this;
		captureCamera = GetComponent<Camera>();
	}

	public void capture()
	{
        scoreCamera.enabled = true;
        scoreCamera.transform.Find("Canvas").gameObject.SetActive(true);
        // The Top label shows when the score ties or beats the saved highscore.
        scoreCamera.transform.Find("Canvas").Find("Layout").Find("Score").GetComponent<Text>().text = "" + PlayerScript.posScore;
        //Changes "new" label content replacing score value on the personal score screen for the capture when player crashes.
        if (PlayerScript.posScore >= SaveGameSystem.getHighscore())
            scoreCamera.transform.Find("Canvas").Find("Layout").Find("Top").gameObject.SetActive(true);
        else
            scoreCamera.transform.Find("Canvas").Find("Layout").Find("Top").gameObject.SetActive(false);
		captureCamera.enabled = true;
		transform.Find ("Clouds").gameObject.SetActive (true);
		// The textures are filled only after this frame ends. Calling getTexture before then gives
		// the previous capture's static textures.
		StartCoroutine(waitAndCapture());
	}
	
	public Texture2D getTexture()
	{
		return CombineTextures (captureTexture, textureBorder, scoreTexture);
	}
	
	IEnumerator waitAndCapture()
	{
		// Rendering and reading wait until the current frame is fully drawn.
		yield return new WaitForEndOfFrame();
        // The screenshot takes its background from a scene object that must be named
        // "CatsDontSwimBackground".
        captureCamera.backgroundColor = GameObject.Find("CatsDontSwimBackground").GetComponent<SpriteRenderer>().color;
		captureCamera.Render();
		
		RenderTexture savedRenderTexture = captureCamera.targetTexture;
		// ReadPixels copies from RenderTexture.active, so each camera's target texture must exist
		// and be made active first.
		RenderTexture.active = savedRenderTexture;
		Destroy(captureTexture);
		captureTexture = new Texture2D (savedRenderTexture.width, savedRenderTexture.height, TextureFormat.RGB24, false);
		captureTexture.ReadPixels (new Rect (0, 0, savedRenderTexture.width, savedRenderTexture.height), 
		                    0, 0, false);
		captureTexture.Apply(false);
		captureCamera.enabled = false;
        scoreCamera.Render();

        savedRenderTexture = scoreCamera.targetTexture;
        RenderTexture.active = savedRenderTexture;
        Destroy(scoreTexture);
        scoreTexture = new Texture2D(savedRenderTexture.width, savedRenderTexture.height, TextureFormat.RGB24, false);
        scoreTexture.ReadPixels(new Rect(0, 0, savedRenderTexture.width, savedRenderTexture.height),
                            0, 0, false);
        scoreTexture.Apply(false);
        scoreCamera.enabled = false;

		transform.Find ("Clouds").gameObject.SetActive (false);
	}

	//Takes captureTexture and textureBorder and combines into a single texture(used for Twitter and FaceBook integration)
	public static Texture2D CombineTextures(Texture2D capture, Texture2D border, Texture2D score)
	{
        //Width and Height of the textures
        int width = border.width, height = border.height;

        //Creates an empty Texture2D with the reported height and width
		Texture2D combinedTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);

        //Obtain an array of pixels from each 2D texture
		Color[] captureColors = capture.GetPixels();
        // The border sets the output size and must be at least 578 wide and 575 tall. GetPixels
        // row 0 is the bottom row.
        Color[] borderColors = border.GetPixels();
        Color[] scoreColors = score.GetPixels();

        //This array will be filled with the combined pixels
        Color[] combinedColors = new Color[borderColors.Length];

        // Counters for screenshot and score box
        int capturePixel = 0, scorePixel = 0;

        // Iterate through the combined aray and the border array
        for (int i = 0; i < combinedColors.Length; i++)
        {
            // Only rows 225 to 574 are available for the combination
            if (i >= width * 225 && i < width * 575)
            {
                // Save Column Number, because this is a 1d array, we need to interpolate 2D on 1D
                int columnNumber = i % width;

                // Painting the border the each pixel, this algorithm calculates the screenshot borders
                if (columnNumber >= 25 && columnNumber < 375)
                {
                    // Rows 225–574 and columns 25–374 take the screenshot, 350×350 = 122,500
                    // pixels in order. A capture wider than 350 wraps across rows.
                    combinedColors[i] = captureColors[capturePixel];
                    capturePixel++;
                }
                // Here we oaint the personal score box in the bottom
                else if (i >= width * 503 && columnNumber >= 398 && columnNumber < 578)
                {
                    // Rows 503–574 and columns 398–577 take the score, 72×180 = 12,960 pixels in
                    // order.
                    combinedColors[i] = scoreColors[scorePixel];
                    scorePixel++;
                }
                else
                {
                    // Inside the band, columns outside both boxes keep the border.
                    combinedColors[i] = borderColors[i];
                }

            }
            else
            {
                combinedColors[i] = borderColors[i];
            }
        }

        // Save the color array
        combinedTexture.SetPixels(combinedColors);

        // Tell unity to load the texture
        combinedTexture.Apply(false);

        // Return the combined texture
        return combinedTexture;
	}
}
