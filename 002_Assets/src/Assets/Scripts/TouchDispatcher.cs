/*
 * Singleton that reads one InputDevice each frame and forwards press, move, release and
 * double-click to registered TouchDelegate handlers. The touched objects are captured only on
 * press, so move and release reach just the handlers whose GameObject was under the press point,
 * and a double click also needs the handler to have been under the previous press. Delivery stops
 * whenever the game state or UI flags in isTouchEnabled say so, and nothing runs at all after
 * GameOver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TouchDispatcher: EngineSimplify
{
	private static TouchDispatcher instance;
	private InputDevice inputDevice;
	private List< TouchDelegate > mTouchHandlers;
	/// <summary>
	/// Touched objects from the press before the current one, used only for double-click matching.
	/// </summary>
	private List< GameObject > mPreviousTouchingObjs;
	private List< GameObject > mTouchingObjs;

	private DateTime previousClickTime;
	private DateTime currentClickTime;
	private Vector3 previousClickPos;
	private Vector3 currentClickPos;
    private Vector3 previousTouchBeginPos;
    private Vector3 currentTouchBeginPos;

	static Dictionary<string, int> js;
	
	public TouchDispatcher()
	{
	}
	
	public static TouchDispatcher GetInstance()
	{
		return instance;
	}
	
	private void Awake()
	{
		instance = this;
		currentClickTime = DateTime.Now;
		previousClickTime = currentClickTime;
        currentTouchBeginPos = Vector3.zero;
        previousTouchBeginPos = currentTouchBeginPos;
		currentClickPos = Vector3.zero;
		previousClickPos = currentClickPos;
		mTouchHandlers = new List< TouchDelegate >();
		mPreviousTouchingObjs = new List< GameObject >();
		mTouchingObjs = new List< GameObject >();
        // Uses Finger on iPhone, Android and BB10 players and Mouse everywhere else, including the
        // editor.
        if (Application.platform == RuntimePlatform.IPhonePlayer
            || Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.BB10Player)
        {
		    this.inputDevice = new Finger();
        }
        else
        {
            this.inputDevice = new Mouse();
        }
	}

	void Update()
	{
		if (GameController.instance.GameState == EGameState.GameOver)
		{
			return;
		}
		this.updateTouch();
	}
	
	public void EnableTouch( TouchDelegate touchHandle )
	{
		this.mTouchHandlers.Add( touchHandle );
	}
	
	public void DisableTouch( TouchDelegate del )
	{
		this.mTouchHandlers.Remove( del );
		del = null;
	}
	
	private void updateTouch()
	{
		if( this.inputDevice.input_device_touch_down() )
		{
			// The old list is kept, not cleared, so the previous press's objects survive for the
			// double-click check.
			this.mPreviousTouchingObjs = this.mTouchingObjs;
            this.previousTouchBeginPos = this.currentTouchBeginPos;
            this.currentTouchBeginPos = this.inputDevice.DevicePosition;
			// This list stays fixed until the next press, so moves and releases are routed by
			// where the touch began.
			this.mTouchingObjs = Physics3D.touchingObjects( this.inputDevice.DevicePosition );
			this.notify( "touchBegan", this.inputDevice.DevicePosition );
		}
		
		if( this.inputDevice.input_device_touch_move() )
		{
			this.notify( "touchMoved", this.inputDevice.DevicePosition );
		}
		
		if( this.inputDevice.input_device_touch_end() )
		{
            // Click times and positions shift on each release, so the double-click test compares
            // this release with the one before it.
            previousClickTime = currentClickTime;
            currentClickTime = DateTime.Now;
            previousClickPos = currentClickPos;
            currentClickPos = inputDevice.DevicePosition;
            // A matching release sends only doubleClick, never touchEnded as well.
            if (matchDoubleClickCondition())
            {
			    this.notify( "doubleClick", this.inputDevice.DevicePosition );
            }
            else
            {
                this.notify( "touchEnded", this.inputDevice.DevicePosition );
            }
		}
	}
	
	private void notify(string funcName, Vector3 touchPosition)
	{
		if (!this.isTouchEnabled())
		{
			return;
		}
		if( this.mTouchingObjs == null )
		{
			return;
		}
		
		if( this.mTouchHandlers == null || this.mTouchHandlers.Count == 0 )
		{
			return;
		}
		
		foreach( TouchDelegate delegateHandle in this.mTouchHandlers )
		{
			GameObject obj = delegateHandle.gameObject;
			if( obj == null )
			{
				continue;
			}
            // Handlers on objects whose name contains "screenToWorld" are skipped.
            if (obj.name.Contains("screenToWorld"))
            {
                continue;
            }
			if( !this.mTouchingObjs.Contains( obj ) )
			{
				continue;
			}

			switch( funcName )
			{
            case "doubleClick":
			{
				// Handlers that were not under the previous press get nothing for this release.
				if( this.mPreviousTouchingObjs == null || !this.mPreviousTouchingObjs.Contains( obj ) )
				{
					break;
				}
				delegateHandle.doubleClick(touchPosition);
				break;
			}
			case "touchBegan":
			{
				delegateHandle.touchBegan(touchPosition);
				break;
			}
			case "touchMoved":
			{
				delegateHandle.touchMoved(touchPosition);
				break;
			}
			case "touchEnded":
			{
				delegateHandle.touchEnded(touchPosition);
				break;
			}
			default:
				break;
			}
		}
	}

    private bool matchDoubleClickCondition()
    {
        // Two releases count as a double click when they are less than Defines.doubleClickTime
        // apart and under 20 pixels apart, and each is within 20 pixels of its own press. For
        // example, press (100,100) and release (105,102), then press (110,100) and release
        // (112,104), give distances of about 7.3, 5.4 and 4.5. The first release is compared
        // against the zero position and the time set in Awake.
        if (currentClickTime - previousClickTime < Defines.doubleClickTime
            && Vector3.Distance(currentClickPos, previousClickPos) < 20f
            && Vector3.Distance(previousTouchBeginPos, previousClickPos) < 20f
            && Vector3.Distance(currentTouchBeginPos, currentClickPos) < 20f)
        {
            return true;
        }
        return false;
    }
	
	private bool isTouchEnabled()
	{
		// Touch counts only when not game over, controlPower is held, the mode is not a video
		// mode, none of the four panels is shown and auto-fight is off.
		if (GameController.instance.GameState == EGameState.GameOver)
		{
			return false;
		}

		if (!GameController.instance.controlPower)
		{
			return false;
		}

		if (GameController.instance.FightMode == EFightMode.VIDEO ||
			GameController.instance.FightMode == EFightMode.PVEVIDEO)
		{
			return false;
		}
		if (GameUIController.instance.isShowingPropertyUI)
		{
			return false;
		}
		if (GameUIController.instance.isShowingPauseUI)
		{
			return false;
		}
        if (GameUIController.instance.isShowingSkillUI)
        {
            return false;
        }
		if (GameUIController.instance.isShowingAddUI)
		{
			return false;
		}
		if (GameController.instance.enableAutoFight)
		{
			return false;
		}
        

		return true;
	}
	
	public void release()
	{
		// Returns early when the instance is already cleared, so a second call does nothing.
		if( instance == null )
		{
			return ;
		}
		if( this.mPreviousTouchingObjs != null )
		{
			this.mPreviousTouchingObjs.Clear();
		}
		if( this.mTouchHandlers != null )
		{
			this.mTouchHandlers.Clear();
		}
		if( this.mTouchingObjs != null )
		{
			this.mTouchingObjs.Clear();
		}
		MemoryManager.release( this.gameObject, true );
		// Clears the static instance, so GetInstance returns null afterwards.
		instance = null;
	}
}
