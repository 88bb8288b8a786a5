using UnityEngine;

/// <summary>
/// Touch-screen input that reports press, move and release only while exactly one finger is down,
/// reading the phase of touch 0. On each reported event it copies that touch's position into
/// mDevicePosition for DevicePosition readers; with a second finger down, all three checks return
/// false, and a stationary finger is not reported as a move.
/// </summary>
public class Finger: InputDevice
{
	public Finger()
	{
	}

	public override bool input_device_touch_down()
	{
		return fingerDown();
	}

	public override bool input_device_touch_move()
	{
		return fingerMove();
	}

	public override bool input_device_touch_end()
	{
		return fingerUp();
	}

	private bool fingerDown()
	{
		if( Input.touchCount == 1 )
		{
			if( Input.GetTouch( 0 ).phase == TouchPhase.Began )
			{
				syncDevicePosition();
				return true;
			}
		}
		return false;
	}

	private bool fingerMove()
	{
		if( Input.touchCount == 1 )
		{
			if( Input.GetTouch( 0 ).phase == TouchPhase.Moved )
			{
				syncDevicePosition();
				return true;
			}
		}
		return false;
	}

	private bool fingerUp()
	{
		if( Input.touchCount == 1 )
		{
			if( Input.GetTouch( 0 ).phase == TouchPhase.Ended )
			{
				syncDevicePosition();
				return true;
			}
		}
		return false;
	}

	private void syncDevicePosition()
	{
		mDevicePosition = Input.GetTouch( 0 ).position;
	}
}
