using UnityEngine;

/// <summary>
/// Groups one ad button's texture, link and visibility flag.
/// </summary>
public class ShopButton
{
	//texture of the ad button
	public Texture buttonTex;
	//the url that the button goes to
	public string buttonURL;
	//if we want to show this piece of content
	public bool showButton;

	public ShopButton(Texture tex, string url, bool enabled){
			buttonTex = tex;
			buttonURL = url;
 			showButton = enabled;
	}
}
