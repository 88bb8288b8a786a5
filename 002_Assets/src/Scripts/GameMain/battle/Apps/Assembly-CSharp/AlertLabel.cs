/*
 * Unity component that only exposes a UILabel reference named content.
 */
using UnityEngine;

public class AlertLabel : MonoBehaviour {

    public UILabel content;
}
