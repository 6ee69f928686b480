/*
 * Starts loading scene 1 in the background and, while it loads, steps the NGUI loading label
 * through five texts, one more each second.
 */
using UnityEngine;
using System.Collections;

public class PreloadController : MonoBehaviour {
	private float loadingTimer;

	public string loadingText1;
	public string loadingText2;
	public string loadingText3;
	public string loadingText4;
	public string loadingText5;

	IEnumerator Start() {
		AsyncOperation async = Application.LoadLevelAsync(1);
		yield return async;
		Debug.Log("Loading complete");
	}
	
	// Update is called once per frame
	void Update () {
		loadingTimer += Time.deltaTime;

		// The label is looked up by tag and path every frame, so those objects must exist from the
		// first frame.
		UILabel mainLabel = GameObject.FindGameObjectWithTag("NGUI").transform.Find("Loading").transform.Find("LoadingText").GetComponent<UILabel>();

		// Later checks overwrite earlier ones, so after 5 s the fifth text stays; before 1 s the
		// label is left unchanged.
		if(loadingTimer >= 1)
			mainLabel.text = loadingText1;
		if(loadingTimer >= 2)
			mainLabel.text = loadingText2;
		if(loadingTimer >= 3)
			mainLabel.text = loadingText3;
		if(loadingTimer >= 4)
			mainLabel.text = loadingText4;
		if(loadingTimer >= 5)
			mainLabel.text = loadingText5;
	}
}
