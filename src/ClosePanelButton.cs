/*
 * Closes the panel by playing its hidepanel animation when clicked.
 */
using UnityEngine;

public class ClosePanelButton : MonoBehaviour {
	public UIPanel panel;
	
	void OnClick () {
		ClosePurchasePanel();
	}
	public void ClosePurchasePanel(){
		panel.animation.Play("hidepanel");
	}
}
