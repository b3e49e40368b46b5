using UnityEngine;
/// <summary>
/// Globals are also set in the editor, but only once in Start, not every frame.
/// </summary>
[ExecuteInEditMode]
public class UNOShaderData : MonoBehaviour {

	public Color UNOShaderShadowColor;
	public float UNOShaderLightmapOpacity;

	public bool checkboxProperties;
	public bool foldoutLights;

	// Use this for initialization
	void Start () {
		Shader.SetGlobalColor ("_UNOShaderShadowColor", UNOShaderShadowColor);
		Shader.SetGlobalFloat ("_UNOShaderLightmapOpacity", UNOShaderLightmapOpacity);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
