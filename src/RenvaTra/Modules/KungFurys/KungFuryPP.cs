/*
 * Copies each rendered camera frame into the output render texture. When image effects and the
 * assigned shader are supported, the copy goes through a material built from that shader;
 * otherwise it is a plain copy. Awake decides support once, Update pushes the inspector values to
 * the material every frame, and OnRenderImage does the blit. The material is a static field
 * created on first access, so all instances share one.
 */
using UnityEngine;
using System;

 namespace RenvaTra.Modules.KungFurys
 {

	public class KungFuryPP : MonoBehaviour{

		public Shader kungFuryPPShader;

		public RenderTexture output;

		[Range(0f, 100f)]
		public float brightness;
		[Range(0f, 3f)]
		public float contrast;
		[Range(0f, 3f)]
		public float rasterSize = 1;
		
		
		[Range(0f, 1f)]
		public float warmFill = 0.2f;
		[Range(0f, 1f)]
		public float coldFill = 0.2f;
		
		[Range(0f, 1f)]
		public float scanlines = 0.5f;
		
		[Range(0f, 10f)]
		public float banding = 0;
		
		[Range(0f, 1f)]
		public float saturation = 1;
		
		private bool  isSupported = true;

		/// <summary>
		/// Shared by every instance. Disabling any one of them destroys it, and the getter builds a
		/// new one on next use because Unity treats a destroyed object as null.
		/// </summary>
		private static Material sharedMaterial = null;

		protected void OnDisable()
		{
			if (sharedMaterial) {
						DestroyImmediate (sharedMaterial);
				}
		}

		protected Material material
		{
			get {
				// create the material if not created
				if (sharedMaterial == null) {
						sharedMaterial = new Material(kungFuryPPShader);
						sharedMaterial.hideFlags = HideFlags.DontSave;
				}
				
				return sharedMaterial;
			}
		}

		protected void Awake()
		{
			if (!SystemInfo.supportsImageEffects)
			{
				isSupported = false;
			}
			
			// Short-circuit order matters: with no shader assigned, the material getter is never
			// reached, so no material is built from a null shader.
			if (kungFuryPPShader == null || !material.shader.isSupported)
			{
				isSupported = false;
			}
		}

		public void Update() {
			if (!isSupported) return;

			material.SetFloat("_RasterSize", rasterSize);
			// The fills drift by up to 0.15 around their settings. For example, warmFill 0.2 gives
			// 0.2 at time 0 and ranges from 0.05 to 0.35, while coldFill 0.2 starts at 0.35
			// because it uses cosine.
			material.SetFloat("_ColorFill0", warmFill + Mathf.Sin(Time.time * 1.33f) * 0.15f);
			material.SetFloat("_ColorFill1", coldFill + Mathf.Cos(Time.time * 1.54f) * 0.15f);
			material.SetFloat("_Scanlines", scanlines);
			material.SetFloat("_Brightness", brightness);
			material.SetFloat("_Contrast", contrast);
			// Lowers saturation by a random amount from 0 to 0.15 each frame, so a setting of 1
			// lands between 0.85 and 1.
			material.SetFloat("_Saturation", saturation + UnityEngine.Random.Range(-0.15f, 0));
			material.SetFloat("_Banding", banding);
			material.SetFloat("_Banding", banding);
		}


		private void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			if (!isSupported) {
				output.DiscardContents();
				Graphics.Blit(source, output);
				source.DiscardContents();
			} else {
				output.DiscardContents(); // immediately discard the previous frame to reduce bandwidth
				Graphics.Blit (source, output, material);
				source.DiscardContents();
			}
		}
	}
 }
