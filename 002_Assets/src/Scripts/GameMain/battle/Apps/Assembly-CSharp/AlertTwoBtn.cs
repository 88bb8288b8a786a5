/*
 * Unity component that only holds references to two button objects, confirm and cancel.
 */
using UnityEngine;

public class AlertTwoBtn : MonoBehaviour {

    public GameObject confirm_btn;
    public GameObject cancel_btn;
}
