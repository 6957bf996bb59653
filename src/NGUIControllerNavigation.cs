/*
 * Extends NGUI key navigation so F84iCadeManager inputs and the space bar drive the selected
 * widget. Direction buttons become arrow-key presses for the object that holds the selection.
 * Space, or releasing ButtonA, sends OnClick to that object. Handlers are attached in OnEnable and
 * detached in OnDisable, so only enabled widgets react.
 */
using UnityEngine;

public class NGUIControllerNavigation : UIKeyNavigation
{
	protected override void OnEnable()
	{
		base.OnEnable();

		// A widget marked startsSelected takes the selection and switches NGUI to the controller
		// scheme as soon as it is enabled.
		if(startsSelected)
		{
			UICamera.currentScheme = UICamera.ControlScheme.Controller;
			UICamera.selectedObject = gameObject;
		}

		F84iCadeManager.buttonDown += HandleICadeButtonDown;
		F84iCadeManager.buttonUp += HandleICadeButtonUp;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		
		F84iCadeManager.buttonDown -= HandleICadeButtonDown;
		F84iCadeManager.buttonUp -= HandleICadeButtonUp;
	}

	private void HandleICadeButtonDown(F84iCadeManager.iCadeState buttonValue)
	{
		if(UICamera.selectedObject == gameObject)
		{
			UICamera.currentScheme = UICamera.ControlScheme.Controller;

			// The vertical mapping is swapped: Down is sent as UpArrow and Up as DownArrow. Left
			// and Right map directly.
			if(buttonValue == F84iCadeManager.iCadeState.Down)
			{
				this.OnKey(KeyCode.UpArrow);
			}
			else if(buttonValue == F84iCadeManager.iCadeState.Up)
			{
				this.OnKey(KeyCode.DownArrow);
			}

			if(buttonValue == F84iCadeManager.iCadeState.Left)
			{
				this.OnKey(KeyCode.LeftArrow);
			}
			else if(buttonValue == F84iCadeManager.iCadeState.Right)
			{
				this.OnKey(KeyCode.RightArrow);
			}

			UICamera.currentScheme = UICamera.ControlScheme.Controller;
		}
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space) && UICamera.selectedObject == gameObject)
		{
			UICamera.Notify(gameObject, "OnClick", null);
		}
	}

	private void HandleICadeButtonUp(F84iCadeManager.iCadeState buttonValue)
	{
		if(buttonValue == F84iCadeManager.iCadeState.ButtonA &&
		   UICamera.selectedObject == gameObject)
		{
			UICamera.Notify(gameObject, "OnClick", null);
		}
	}

	/// <summary>
	/// Replaces the base click with moving the selection to the onClick target. With no target set,
	/// a click does nothing.
	/// </summary>
	protected override void OnClick ()
	{
		if(onClick != null)
		{
			UICamera.selectedObject = onClick;
		}
	}
}
