	/*
	 * Shows or hides a coin UI group made of one label and two sprites taken from uiElements. It
	 * plays the attached audio when the group is shown and sets this component's enabled flag to
	 * match.
	 */
	using UnityEngine;
	using System;
	
	[Serializable] public class CoinElement : MonoBehaviour {
		
		public GameObject[] uiElements;
		
		public virtual void Start (){
		}
		
		public virtual void Update (){
		}
		
		/// <summary>
		/// Needs a UILabel on uiElements[0] and a UISprite on entries 1 and 2. An empty array
		/// returns without any change.
		/// </summary>
		public virtual void SetElements ( bool visible ){
			if( uiElements.Length <= 0) return;
			
			if(visible)
				gameObject.audio.Play();
			
			UILabel uiLabel = (uiElements[0].GetComponent("UILabel") as UILabel);
			uiLabel.enabled = visible;
			
			UISprite uiSprite = (uiElements[1].GetComponent("UISprite") as UISprite);
			uiSprite.enabled = visible;
			
			uiSprite = (uiElements[2].GetComponent("UISprite") as UISprite);
			uiSprite.enabled = visible;
			
			this.enabled = visible;
		}
	}
