/*
 * Desktop input from the left mouse button that copies Input.mousePosition on each reported event.
 * mouseMove reports every frame the button is held, including the frame it is pressed, so down and
 * move can both fire in one frame.
 */
using UnityEngine;

public class Mouse: InputDevice
{
	public Mouse()
	{
	}

	public override bool input_device_touch_down()
	{
		return mouseDown();
	}

	public override bool input_device_touch_move()
	{
		return mouseMove();
	}

	public override bool input_device_touch_end()
	{
		return mouseUp();
	}

	private bool mouseDown()
	{
		if (Input.GetMouseButtonDown(0) )
		{
			syncDevicePosition();
			return true;
		}
		return false;
	}

	private bool mouseMove()
	{
		if (Input.GetMouseButton(0))
		{
			syncDevicePosition();
			return true;
		}
		return false;
	}

	private bool mouseUp()
	{
		if (Input.GetMouseButtonUp(0))
		{
			syncDevicePosition();
			return true;
		}
		return false;
	}

	private void syncDevicePosition()
	{
		mDevicePosition = Input.mousePosition;
	}
}
