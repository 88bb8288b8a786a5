/*
 * A stage-list item view that keeps label, sprite and star references and restyles them on
 * request. IsNew picks a badge sprite from isActivity and resizes it. IsSelect shows or hides the
 * selection sprite and recolours the stage name. ShowStars lights up to three star sprites.
 */
using UnityEngine;

public class UIGuanQiaPrefabScript : MonoBehaviour
{
	public UILabel lblStageName;

	public UISprite spIsNew;

	public UISprite spIsSelect;

	public string stageID;

	public bool isActivity;

	private bool isNew;

	private bool isSelect;

	public GameObject AllStars;

	public GameObject GuanQiaStar1;

	public GameObject GuanQiaStar2;

	public GameObject GuanQiaStar3;

	public bool IsNew
	{
		get
		{
			return isNew;
		}
		set
		{
			// True picks the activity or regular badge; false picks a third sprite. Either way
			// MakePixelPerfect resizes the sprite to match.
			if (value)
			{
				if (isActivity)
				{
					spIsNew.spriteName = "003_guanqiatiaoxin1";
				}
				else
				{
					spIsNew.spriteName = "003_guanqiatiaoxin2";
				}
				spIsNew.MakePixelPerfect();
			}
			else
			{
				spIsNew.spriteName = "003_guanqiatiaoxin3";
				spIsNew.MakePixelPerfect();
			}
		}
	}

	public bool IsSelect
	{
		get
		{
			return isSelect;
		}
		set
		{
			if (!value)
			{
				NGUITools.SetActive(spIsSelect.gameObject, false);
				lblStageName.color = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				NGUITools.SetActive(spIsSelect.gameObject, true);
				lblStageName.color = new Color(1f, 0.9137255f, 0.18039216f, 1f);
				// For activity stages, selection uses a different sprite and keeps the name white
				// instead of yellow.
				if (isActivity)
				{
					spIsSelect.spriteName = "003_guanqiaxinxi2";
					lblStageName.color = new Color(1f, 1f, 1f, 1f);
				}
			}
		}
	}

	private void Start()
	{
	}

	public void ShowStars(int starNum)
	{
		// All three stars are reset to the unlit sprite first, so 0 or any value outside 1–3
		// leaves them all unlit; 2 lights the first two.
		AllStars.SetActive(true);
		GuanQiaStar1.GetComponent<UISprite>().spriteName = "003_star_2";
		GuanQiaStar2.GetComponent<UISprite>().spriteName = "003_star_2";
		GuanQiaStar3.GetComponent<UISprite>().spriteName = "003_star_2";
		switch (starNum)
		{
		case 1:
			GuanQiaStar1.GetComponent<UISprite>().spriteName = "003_star_1";
			break;
		case 2:
			GuanQiaStar1.GetComponent<UISprite>().spriteName = "003_star_1";
			GuanQiaStar2.GetComponent<UISprite>().spriteName = "003_star_1";
			break;
		case 3:
			GuanQiaStar1.GetComponent<UISprite>().spriteName = "003_star_1";
			GuanQiaStar2.GetComponent<UISprite>().spriteName = "003_star_1";
			GuanQiaStar3.GetComponent<UISprite>().spriteName = "003_star_1";
			break;
		}
	}
}
