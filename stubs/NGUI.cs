// Stand-in for the NGUI user-interface kit: the widgets' state, which the host shows as text.
// A click is NGUI sending OnClick to the clicked object; the host does that part.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
}

public class UISlider : MonoBehaviour
{
	float v;

	// Held within 0 to 1.
	public float value
	{
		get { return v; }
		set { v = Mathf.Clamp01(value); }
	}
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Pressed }

	public State state;
}

public class UIButton : UIButtonColor
{
}

public class UIJoyStick : MonoBehaviour
{
	public float joyStickPosX, joyStickPosY;
}
