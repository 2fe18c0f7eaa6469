	/*
	 * Shows frame time and frame rate on a GUIText created on first need. The values are
	 * recomputed each time more than updateInterval seconds of real time have passed. It also runs
	 * in edit mode, and the hidden display object is destroyed when the component is disabled.
	 */
	using UnityEngine;
	using System;
	
	[Serializable]
	[ExecuteInEditMode]
	public class ShowFps : MonoBehaviour {
		GUIText gui;
		
		float updateInterval = 1.0f;
		
		double lastInterval = 0;
		
		int frames = 0;
		
		public virtual void Start (){
			lastInterval = Time.realtimeSinceStartup;
			frames = 0;
		}
		
		
		public virtual void OnDisable (){
			if (gui)
				DestroyImmediate(gui.gameObject);
		}
		
		
		public virtual void Update (){
			++frames;
			
			float timeNow = Time.realtimeSinceStartup;
			if (timeNow > lastInterval + updateInterval){
				if (!gui) {
					GameObject guio = new GameObject("FPS Display", typeof(GUIText));
					// HideAndDontSave keeps the object out of the hierarchy and the saved scene,
					// so OnDisable must destroy it explicitly.
					guio.hideFlags = HideFlags.HideAndDontSave;
					guio.transform.position = new Vector3(0,0,0);
					gui = guio.guiText;
					
					gui.pixelOffset = new Vector2(5,100);
				}
				
				// Example: 61 frames over 1.02 s gives 59.80 FPS and 16.7 ms. The Max guard keeps
				// ms finite when no frames were counted.
				float framerate = (float)(frames / (timeNow - lastInterval));
				
				float ms = 1000.0f/(Mathf.Max (framerate, 0.00001f));
				
				gui.text = ms.ToString("f1") + "ms " + framerate.ToString("f2") + "FPS";
				
				frames = 0;
				
				lastInterval = timeNow;
			}
		}
	}
