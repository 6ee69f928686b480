/*
 * Switches the scene between above-water and underwater looks as the helicopter crosses
 * waterLevel. The switch covers fog, camera clear mode and background, sun colour, and tenfold
 * rigidbody drag under water. The default drags are read in Start, so Helicopter.main must exist
 * by then. Disabling the component restores above-water fog and sun. Enabling it sets underWater,
 * so the next Update can only run the surfacing branch. GetAirDensity reads the height curve.
 */
using UnityEngine;

public class Enviroment : MonoBehaviour
{
    public static Enviroment main;
	public float waterLevel = 11.87f;
	//skybox should be adjusted too!
	public float wFogDensity = .3f;
	public float nFogDensity = 0.002f;
	public Color wFogColor = new Color(0.16078432f,0.31764707f,0.40392157f,1);
	public Color nFogColor = new Color(0.80784315f,0.93333334f,1,1);
	public Color wBackgroundColor = new Color(0.1764706f,0.34117648f,0.40392157f,1);
	public Color sunLight = new Color(0.88235295f,0.8784314f,0.6627451f,1);
	public AnimationCurve densityByHeight;
	public Gradient light;
	public Light sun;
	float defaultDrag;
	float defaultAngularDrag;

	[HideInInspector]
	public bool underWater;

    void Awake()
    {
        main = this;

        // Fog stays on throughout; only its density and colour change.
        RenderSettings.fog = true;
    }

	void OnDisable()
	{
		RenderSettings.fogDensity = nFogDensity;
		RenderSettings.fogColor = nFogColor;
		if(sun)
			sun.color = sunLight;
		underWater = false;
	}
	
	void OnEnable()
	{
		underWater = true;
	}
	
	void Start()
	{
		defaultDrag = Helicopter.main.rigidbody.drag;
		defaultAngularDrag = Helicopter.main.rigidbody.angularDrag;
	}
	
	void Update()
    {	
        // Read once, so that every camera below takes the same crossing.
        bool wasUnderWater = underWater;
        foreach (Camera cam in Camera.allCameras)
        {
            // UI cameras on the NGUI layer keep their own clear settings.
            if (cam.gameObject.layer == LayerMask.NameToLayer("NGUI"))
                continue;

            if (Helicopter.main.transform.position.y < waterLevel && !wasUnderWater)
            {
                RenderSettings.fogDensity = wFogDensity;
                RenderSettings.fogColor = wFogColor;
                cam.clearFlags = CameraClearFlags.SolidColor;
                cam.backgroundColor = wBackgroundColor;

                // Drag is scaled from the values saved in Start, not the current ones, so repeated
                // dives do not compound.
                Helicopter.main.rigidbody.drag = defaultDrag * 10;
                Helicopter.main.rigidbody.angularDrag = defaultAngularDrag * 10;

                underWater = true;
            }

            // At exactly waterLevel neither branch runs, so the current state holds.
            if (Helicopter.main.transform.position.y > waterLevel && wasUnderWater)
            {
                RenderSettings.fogDensity = nFogDensity;
                RenderSettings.fogColor = nFogColor;
                cam.clearFlags = CameraClearFlags.Skybox;
                // The background takes the fog colour just restored above, so it matches the air
                // fog.
                cam.backgroundColor = RenderSettings.fogColor;

                Helicopter.main.rigidbody.drag = defaultDrag;
                Helicopter.main.rigidbody.angularDrag = defaultAngularDrag;

                sun.color = sunLight;

                underWater = false;
            }
        }
		
		if(underWater)
		{
            // While under water, the sun colour follows depth each frame: at half the water-level
            // height, the gradient is sampled at 0.5.
            sun.color = light.Evaluate(Helicopter.main.transform.position.y / waterLevel);
		}
	}

    /// <summary>
    /// h goes straight into the curve; no unit conversion is done here.
    /// </summary>
    public float GetAirDensity(float h)
    {
        return densityByHeight.Evaluate(h);
    }
}
