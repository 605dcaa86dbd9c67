using UnityEngine;

[ExecuteInEditMode]
public class AmbientLightAdjuster : MonoBehaviour {
	
	/// <summary>
	/// The color to set the ambient lighting in the scene to
	/// </summary>
	public Color ambientLightColor = Color.red;
	
	// Update is called once per frame
	void Update () {
		
		// Runs every frame and in edit mode, so this color overrides any other ambient setting.
		RenderSettings.ambientLight = ambientLightColor;
		
	}
}
