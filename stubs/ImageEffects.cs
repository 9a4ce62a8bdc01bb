// Stand-in for the standard assets' image effect base and distortion helper, written from their
// callers (SepiaToneEffect, TwirlEffect, VortexEffect); no renderer draws here.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour {
	public Shader shader;
	Material made;

	/// <summary>Made from the shader once.</summary>
	protected Material material {
		get {
			if (made == null) made = new Material (shader);
			return made;
		}
	}
}

public class ImageEffects {
	/// <summary>Puts the angle, centre and radius into the material and draws source into destination through it.</summary>
	public static void RenderDistortion (Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius) {
		material.values ["angle"] = angle;
		material.values ["center"] = center;
		material.values ["radius"] = radius;
		Graphics.Blit (source, destination, material);
	}
}
