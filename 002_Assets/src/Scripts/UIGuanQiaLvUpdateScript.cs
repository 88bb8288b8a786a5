/*
 * Holds labels for old and new team level, current HP and leader power plus an OK button; it sets
 * no values itself.
 */
using UnityEngine;

public class UIGuanQiaLvUpdateScript : MonoBehaviour
{
	public UILabel lblOld_LvTeam;

	public UILabel lbNew_LvTeam;

	public UILabel lblOld_CurrentHP;

	public UILabel lblNew_CurrentHP;

	public UILabel lblOld_LeaderPower;

	public UILabel lblNew_LeaderPower;

	public UIEventListener btnOK;

	private void Start()
	{
	}
}
