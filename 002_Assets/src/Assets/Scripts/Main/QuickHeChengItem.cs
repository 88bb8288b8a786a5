/*
 * Holds the before and after sprites and labels of one quick-compose row.
 */
using UnityEngine;

public class QuickHeChengItem : MonoBehaviour 
{
	public UILabel lblBefore;
	public UISprite spBefore;
	public UILabel lblAfter;
	public UISprite spAfter;
}
