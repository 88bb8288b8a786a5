/*
 * Floating combat number. SettingHit stores the value and damage kind and schedules showDelay,
 * which picks a font, shows the miss or crit sprite, scales and positions the number, then starts
 * one of four animations. Crit and miss fade, then delete through FinishMove. Surmount hits play
 * Animator state 1 or 2 based on the parity of the static create counter. Plain hits scale in,
 * then drift up and fade via PSSetp2, and every path ends in Delete.
 */
using System;
using UnityEngine;

public class HitContoller : MonoBehaviour
{
	
	public UILabel lblHit;
	
	public ChangeLanguageTypeSp01 spSpecial;
	
	/// <summary>
	/// Indexed by damage property: values 1, 2, 4 and 8 map to entries 0 to 3, so the array needs
	/// four fonts.
	/// </summary>
	public UIFont[] fonts;
	
	public bool isMiss;
	
	public bool isCrit;
	
	public bool isSurmount;
	
	public bool isSelfSurmount;
	
	public Vector3 pos;
	
	private float ptx;
	
	private float pty;
	
	/// <summary>
	/// Counts shown numbers across all instances. Its parity alternates the surmount animation
	/// state.
	/// </summary>
	public static int create;
	
	private Vector3 slefPos;
	
	private int damageProperty;
	
	private int damageValue;
	
	private float CritDelayTime;

	
	private void Start()
	{
	}
	
	public void SettingHit(int property, int hitval, float delayTime = 0.25f)
	{
		this.damageProperty = property;
		this.damageValue = hitval;
		this.CritDelayTime = delayTime;
		// delayTime defaults to 0.25 seconds, and nothing is shown before it passes.
		base.Invoke("showDelay", delayTime);
	}
	
	private void showDelay()
	{
	
		HitContoller.create++;
		this.lblHit.text = this.damageValue.ToString();
		// Any other property value keeps the label's current font.
		switch (this.damageProperty)
		{
		case 1:
			this.lblHit.bitmapFont = this.fonts[0];
			break;
		case 2:
			this.lblHit.bitmapFont = this.fonts[1];
			break;
		case 4:
			this.lblHit.bitmapFont = this.fonts[2];
			break;
		case 8:
			this.lblHit.bitmapFont = this.fonts[3];
			break;
		}
		if (this.isMiss)
		{
			this.spSpecial.UispName = "010_zhandouweimingzhong";
			NGUITools.SetActive(this.spSpecial.gameObject, true);
			NGUITools.SetActive(this.lblHit.gameObject, false);
		}
		else if (this.isCrit)
		{
			this.spSpecial.UispName = "010_zhandoubaoji";
			NGUITools.SetActive(this.spSpecial.gameObject, true);
		}
		// Surmount sizing applies only to non-crit hits: 0.6 for the player's own hits, 1.4
		// otherwise.
		if (this.isSurmount && !this.isCrit)
		{
			if (this.isSelfSurmount)
			{
				this.lblHit.gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
			}
			else
			{
				this.lblHit.gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
			}
		}
		System.Random random = new System.Random();
		// Next's upper bound is exclusive, so the offset is -10 to 9 horizontally and -20 to 19
		// vertically. Only plain and surmount hits use it.
		this.ptx = (float)random.Next(-10, 10);
		this.pty = (float)random.Next(-20, 20);
		this.slefPos = new Vector3(this.pos.x + this.ptx, this.pos.y + this.pty, this.pos.z);
		if (this.isMiss)
		{
			base.gameObject.transform.localPosition = this.pos;
		}
		else if (this.isCrit)
		{
			base.gameObject.transform.localPosition = this.pos + new Vector3(20f, 0f, 0f);
		}
		else
		{
			base.gameObject.transform.localPosition = this.slefPos;
		}
		this.BeginHitAnimation();
	}
	
	private void PSSetp2()
	{
		TweenScale.Begin(this.lblHit.gameObject, 0.25f, Vector3.one);
		TweenPosition.Begin(this.lblHit.gameObject, 1f, new Vector3(0f, 50f, 0f));
		TweenColor.Begin(this.lblHit.gameObject, 1f, new Color(1f, 1f, 1f, 0.25f));
		base.Invoke("Delete", 1f);
	}
	
	private void BeginHitAnimation()
	{
	
		float num = 0f;
		// showDelay increments create first, so the first number shown (create 1) gets state 2 and
		// the second gets state 1.
		if (HitContoller.create % 2 == 0)
		{
			num = 50f;
		}
		else
		{
			num = -50f;
		}
		// A miss overrides crit here, after showDelay has already shown the miss sprite.
		if (this.isMiss)
		{
			this.isCrit = false;
		}
		if (this.isCrit)
		{
			TweenScale tweenScale = TweenScale.Begin(this.lblHit.gameObject, 1f, new Vector3(2f, 2f, 1f));
			TweenPosition.Begin(this.lblHit.gameObject, 0.5f, new Vector3(0f, 80f, 0f));
			tweenScale.eventReceiver = base.gameObject;
			tweenScale.callWhenFinished = "FinishMove";
		}
		else if (this.isMiss)
		{
			base.Invoke("FinishMove", 0.5f);
		}
		else if (this.isSurmount && !this.isCrit)
		{
			Animator component = base.gameObject.GetComponent<Animator>();
			component.enabled = true;
			if (num > 0f)
			{
				component.SetInteger("state", 1);
			}
			else
			{
				component.SetInteger("state", 2);
			}
			base.Invoke("Delete", 1.25f);
		}
		else
		{
			// Plain hits grow from zero to (0.5, 0.7) in 0.25 seconds before PSSetp2 takes over.
			this.lblHit.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
			TweenScale tweenScale2 = TweenScale.Begin(this.lblHit.gameObject, 0.25f, new Vector3(0.5f, 0.7f, 0f));
			tweenScale2.eventReceiver = base.gameObject;
			tweenScale2.callWhenFinished = "PSSetp2";
		}
	}
	
	private void ReadyToRushHide()
	{
		// RushHide fades the special sprite out and enlarges it 0.5 seconds after this call.
		base.Invoke("RushHide", 0.5f);
	}
	
	private void RushHide()
	{
		TweenColor.Begin(this.spSpecial.gameObject, 0.15f, new Color(1f, 1f, 1f, 0f));
		TweenScale.Begin(this.spSpecial.gameObject, 0.15f, new Vector3(1.8f, 1.8f, 1.8f));
	}
	
	private void FinishMove()
	{
		this.HideFont();
		base.Invoke("Delete", 0.5f);
	}
	
	private void HideFont()
	{
		TweenColor.Begin(this.lblHit.gameObject, 0.25f, new Color(1f, 1f, 1f, 0f));
	}
	
	private void Delete()
	{
		NGUITools.Destroy(base.gameObject);
	}
}
