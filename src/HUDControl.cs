using UnityEngine;

/*
 * Данный код управляет HUD'ом, интерфейсом управления игры
 * интерфейсом управления является не стандартный интерфейс управления программы
 * в конце метода Update обрабатывается управление вертолетом
 * с помощью игрового контроллера
 */
public class HUDControl : MonoBehaviour 
{
	private UISlider slider;
	private UIButton button;
	private UIJoyStick stick;
	// данная переменная является определителем вызова кода, и в зависимости от того, какое значение она содержит
	// код будет работать по определенному методу
	public string type;
	
	private Vector2 mouseStartPos;
	
	void Start ()
	{
		switch(type)
		{
			case "RotorPower":
				slider = GetComponent<UISlider>();
				slider.value = 0;
			break;
			case "TurnRight":
			case "TurnLeft":
				button = GetComponent<UIButton>();
			break;
			case "Wheel":
				stick = GetComponent<UIJoyStick>();
			break;
		}
		
		mouseStartPos = Input.mousePosition;
	}
	
	void OnClick ()
	{
		switch(type)
		{
			case "EnginePower":
				HUDInput.main.TurnEngine(!Helicopter.main.engine);
			break;
		}
	}
	
	void Update ()
	{
		switch(type)
		{
			case "RotorPower":
				HUDInput.main.SetPower(slider.value);
			break;
			case "TurnRight":
				if(button.state == UIButtonColor.State.Pressed)
				{
					HUDInput.main.SetSide(1f);
				}
				
			break;
			case "TurnLeft":
				if(button.state == UIButtonColor.State.Pressed)
				{
					HUDInput.main.SetSide(-1f);
				}
			break;
			case "Wheel":
				HUDInput.main.SetWheelPosition( 
					(stick.joyStickPosX != 0f) ? stick.joyStickPosX : Input.GetAxis("Horizontal"), 
					(stick.joyStickPosY != 0f) ? stick.joyStickPosY : Input.GetAxis("Vertical"));
			break;
		}
		
		// The gamepad turns apply from every HUD element, whatever its type.
		if(Input.GetAxis("DPad_XAxis") < 0f || Input.GetButton("X"))
		{
			HUDInput.main.SetSide(-1f);
		}
		
		if(Input.GetAxis("DPad_XAxis") > 0f || Input.GetButton("B"))
		{
			HUDInput.main.SetSide(1f);
		}
		
		// Переменная slider задана только у элемента управления мощностью винта
		if(slider != null)
		{
			if(Input.GetAxis("DPad_YAxis") > 0f || Input.GetButton("Y"))
			{
				// Holding the button moves the 0..1 slider across its full range in about one
				// second.
				slider.value += Time.deltaTime;
			}
			
			if(Input.GetAxis("DPad_YAxis") < 0f || Input.GetButton("A"))
			{
				slider.value -= Time.deltaTime;
			}
		}
		
		if(Input.GetButtonDown("Start"))
		{
			// Start only does something on the element whose type is "EnginePower", where it
			// toggles the engine.
			OnClick();
		}
	}
}
