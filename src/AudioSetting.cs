	/*
	 * Toggles a stored sound on/off flag through RecordData and shows the result on the button.
	 * The sprite switches between two names taken from the button's first-seen normal and pressed
	 * sprites. A click sound plays when sound is turned on, and AudioListener.volume is set for
	 * the whole game.
	 */
	using UnityEngine;
	using System;
	
	[Serializable] public class AudioSetting : MonoBehaviour {
	
		/// <summary>
		/// Sprite names cached on first use: index 0 is shown when sound is on, index 1 when it is
		/// off. Both stay empty until UpdateSoundIcon fills them.
		/// </summary>
		private String[] bgTexNames = new String[] { string.Empty, string.Empty };
		
		public virtual void DoOneClick (){
			// The inner call's result is negated and passed back to EnableSound, and the value it
			// returns drives the icon.
			bool enableSound = RecordData.EnableSound( !RecordData.EnableSound(null) );
			
			UpdateSoundIcon( enableSound );
		}
		
		public virtual void UpdateSoundIcon (bool esEnable ){
			// update bg
			UIImageButton soundBtn = (transform.GetComponent("UIImageButton") as UIImageButton);
			
			// Runs on the first call only. It captures the sprite pair before the lines below
			// overwrite the button's own sprite fields.
			if (bgTexNames[0] == string.Empty){
				bgTexNames[0] = soundBtn.normalSprite;
				bgTexNames[1] = soundBtn.pressedSprite;
				soundBtn.pressedSprite = bgTexNames[0];
			}
			
			String curTexName = !esEnable ? bgTexNames[1] : bgTexNames[0];
			
			soundBtn.normalSprite = curTexName;
			soundBtn.hoverSprite = curTexName;
			soundBtn.pressedSprite = curTexName;
			
			if (soundBtn.target) {
				soundBtn.target.spriteName = curTexName;
				soundBtn.target.MakePixelPerfect();
			}
			
			// rotate music and play
			UIButtonSound btnSnd = (transform.GetComponent("UIButtonSound") as UIButtonSound);
			
			if(btnSnd){
				if(esEnable) NGUITools.PlaySound(btnSnd.audioClip, 4);
			}
			
			// update vlume
			AudioListener.volume = esEnable ? 100 : 0; // 全局声音
		}
	}
