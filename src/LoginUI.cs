using UnityEngine;

/// <summary> The login screen: opens on its login tab; the registration tab can be shown instead. </summary>
public class LoginUI : MonoBehaviour
{
	public GameObject login_tab;
	public GameObject registration_tab;

	void OnEnable()
	{
		this.login_tab.SetActive( true );
		this.registration_tab.SetActive( false );
	}

	public void displayRegistrationTab()
	{
		this.login_tab.SetActive( false );
		this.registration_tab.SetActive( true );
	}
}
