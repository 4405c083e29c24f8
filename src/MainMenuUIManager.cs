using System.Collections.Generic;
using UnityEngine;

/// <summary> The main menu: shows one of its elements at a time. </summary>
public class MainMenuUIManager : MonoBehaviour
{
	public GameObject login_ui;
	public List<GameObject> ui_elements = new List<GameObject>();

	public void enableUIElement( GameObject ui_element )
	{
		foreach( GameObject element in this.ui_elements )
		{
			element.SetActive( element == ui_element );
		}
		ui_element.SetActive( true );
	}
}
