/*
 * In the full version, opens the full-version panel through the main panel manager. In the demo,
 * it closes the current main panel and shows the demo panel as a popup.
 */
using System;
using UnityEngine;

[Serializable]
public class DemoBranchPanelOpen : MonoBehaviour
{
	public PanelManager MainPanelManager;
	public PanelManager PopupPanelManager;
	public Animator FullVersionPanel;
	public Animator DemoVersionPanel;

	public virtual void OpenPanel()
	{
		if(MainMenuUGUI.instance.Demo)
		{
			MainPanelManager.CloseCurrent();
			PopupPanelManager.OpenPanel(DemoVersionPanel);
		}
		else
			MainPanelManager.OpenPanel(FullVersionPanel);
	}
}
