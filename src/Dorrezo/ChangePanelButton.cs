/*
 * Switches panels on click by playing hidepanel on the outgoing panel and showpanel on the
 * incoming one, with a click sound if sound is on.
 */
using UnityEngine;
namespace Dorrezo{
	public class ChangePanelButton : MonoBehaviour {
		public UIPanel out_panel;
		public UIPanel in_panel;
		
		void OnClick () {
			out_panel.animation.Play("hidepanel");
			in_panel.animation.Play("showpanel");
			if(PlayerPrefs.GetInt("sound",1) == 1) audio.Play();
		}
	}
}
