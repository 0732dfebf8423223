using UnityEngine;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class c_GuiCommonController : MonoBehaviour {

	private CommonGameInterfaces currentInterface = CommonGameInterfaces.None;

	//Гуи стили
	private c_GuiCommonStyleController gstyle_common;
	private c_GuiWindowStyleController gstyle_window;
	private c_GuiMessageStyleController gstyle_message;

	public virtual IEnumerator c_GuiCommonController_command_unlockIFace(){
		yield return new WaitForSeconds(0.5f);
		Global.lockCommonInterface = false;
	}

	public virtual void c_GuiCommonController_command_lockIFace(){
		Global.lockCommonInterface = true;
	}

	public virtual void Start()
	{
		gstyle_common = (c_GuiCommonStyleController)(GameObject.Find("_gui_styles_common")
			.GetComponent(typeof(c_GuiCommonStyleController)));
		gstyle_window = (c_GuiWindowStyleController)(GameObject.Find("_gui_styles_window")
			.GetComponent(typeof(c_GuiWindowStyleController)));
		gstyle_message = (c_GuiMessageStyleController)(GameObject.Find("_gui_styles_message")
			.GetComponent(typeof(c_GuiMessageStyleController)));
	}

	public virtual void c_GuiCommonController_command_SetInterface(string what){
		if(what == "None") currentInterface = CommonGameInterfaces.None;
		else if(what == "Base") currentInterface = CommonGameInterfaces.Base;
		else if(what == "BaseBack") currentInterface = CommonGameInterfaces.BaseBack;
		else if(what == "Credits") currentInterface = CommonGameInterfaces.Credits;
		else if(what == "GlobalMap") currentInterface = CommonGameInterfaces.GlobalMap;
		else if(what == "GenerateDeckBattle") currentInterface = CommonGameInterfaces.GenerateDeckBattle;
		else if(what == "RealBattle") currentInterface = CommonGameInterfaces.RealBattle;

		if(currentInterface == CommonGameInterfaces.None){
			StartCoroutine(this.c_GuiCommonController_command_unlockIFace());
		}
		else {
			this.c_GuiCommonController_command_lockIFace();
			StartCoroutine(this.c_GuiCommonController_command_unlockIFace());
		}
	}

	public virtual void OnGUI()
	{
		GUI.depth = 3;

		if(Global.isGUICommonDisableFace)
		{
			GUI.enabled = false;
			Global.guiCommonDisableFaceColor = GUI.color;
			GUI.color = new Color(1,1,1, 2);
		}

		switch (currentInterface)
		{
			case CommonGameInterfaces.Base:
				Global.setBlackSquareOnScreen();
				this.showBaseGraphicFace();
				break;
			case CommonGameInterfaces.BaseBack:
				Global.setBlackSquareOnScreen();
				this.showBaseBackGraphicFace();
				break;
			case CommonGameInterfaces.Credits:
				Global.setBlackSquareOnScreen();
				this.showCreditsGraphicFace();
				break;
			case CommonGameInterfaces.GlobalMap:
				Global.setBlackSquareOnScreen();
				this.showGlobalMapGraphicFace();
				break;
			case CommonGameInterfaces.GenerateDeckBattle:
				this.showGenerateDeckBattleGraphicFace();
				break;
			case CommonGameInterfaces.RealBattle:
				this.showRealBattleGraphicFace();
				break;
		}

		if(Global.isGUICommonDisableFace)
		{
			GUI.color = Global.guiCommonDisableFaceColor;
			GUI.enabled = true;
		}
	}

	// --- Part 1: main menu, global map, credits, menu music ---

	private void showBaseGraphicFace(){
	}

	private void showBaseBackGraphicFace(){
	}

	private void showCreditsGraphicFace(){
	}

	private void showGlobalMapGraphicFace(){
	}

	public virtual void _clickOnMapMission(int mission){
	}

	public virtual void _normalize_global_map(){
	}

	public virtual void _setCameraToCurrentLevel(){
	}

	public virtual void _playMainMenuMusic(bool isForce){
	}

	// --- Part 2: deck, battle HUD ---

	private void showGenerateDeckBattleGraphicFace(){
	}

	private void showRealBattleGraphicFace(){
	}

	public virtual void c_GuiCommonController_tutorial_oneMoreTimeManagenerator(){
	}

	public virtual void Main()
	{
	}
}
