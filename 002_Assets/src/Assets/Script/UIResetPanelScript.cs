/*
 * Holds references to the reset-password panel's user name label, its two buttons and its two
 * password inputs. Start does nothing.
 */
using UnityEngine;

public class UIResetPanelScript : MonoBehaviour
{
	public UILabel lblUserName;
	public UIEventListener btnCancel;
	public UIEventListener btnResetPWD;
	public UIInput inputPWD;
	public UIInput inputRPWD;
    // Use this for initialization
    void Start()
    {



    }
}
