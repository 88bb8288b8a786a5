using UnityEngine;

/// <summary>
/// Base for input sources: each touch check returns false here, and subclasses overwrite
/// mDevicePosition whenever they report an event.
/// </summary>
public class InputDevice
{
	protected Vector3 mDevicePosition;

	public InputDevice()
	{
	}

	public Vector3 DevicePosition {
		get { return this.mDevicePosition; }
	}

	public virtual bool input_device_touch_down()
	{
		return false;
	}

	public virtual bool input_device_touch_move()
	{
		return false;
	}

	public virtual bool input_device_touch_end()
	{
		return false;
	}
}
