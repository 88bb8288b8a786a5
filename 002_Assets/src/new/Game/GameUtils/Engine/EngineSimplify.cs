/*
 * Base MonoBehaviour that holds two protected string fields for subclasses.
 */
using UnityEngine;

public class EngineSimplify : MonoBehaviour {
	protected string m_SimplifyVersion = "Version1.0";

	protected string m_ObjectID = "1";
}
