/*
 * Refreshes the cockpit labels from the helicopter and mission state about every 0.3 seconds. A
 * reading turns red when it leaves its allowed range. In free mode, fuel and timer show dashes.
 * main is set in Awake, so other scripts can reach the panel.
 */
using UnityEngine;

public class Dashboard : MonoBehaviour
{
    public static Dashboard main;
    public UILabel hspeed;
    public UILabel speed;
    public UILabel alt;
    public UILabel gnd;
    public UILabel mmts;
    public UILabel fuel;
    public UILabel timer;
    public UISlider slider;

    float lastTime;
    float reading;

    void Awake()
    {
        main = this;
    }

    void Update()
    {
        // The refresh is limited to once every 0.3 s; lastTime starts at 0, so the first refresh
        // comes 0.3 s into play.
        if (lastTime + 0.3f > Time.time)
            return;

        lastTime = Time.time;

        // The one field holds each reading in turn, so each colour test must follow its own
        // assignment.
        reading = Helicopter.main.GetHightSpeed();
        hspeed.text = "HSPD\n" + reading + "\nkmph";
        // The label is white only when the reading lies within -50 to 300, since only then does
        // Clamp return it unchanged; 320 clamps to 300 and shows red.
        hspeed.color = reading == Mathf.Clamp(reading, -50, 300) ? Color.white : Color.red;

        speed.text = "SPD\n" + Helicopter.main.GetSpeed() + "\nkmph";

        reading = Helicopter.main.GetAlt();
        alt.text = "ALT\n" + reading + "\nm";
        // The same test applies for 5 to 10000 m, so an altitude of 3 m shows red.
        alt.color = reading == Mathf.Clamp(reading, 5, 10000) ? Color.white : Color.red;

        mmts.text = "MMTS\n" + Helicopter.main.GetMomentums() + "\nrpm";

        if (Missions.main.IsItFreeMode())
        {
            fuel.text = "FUEL\n-\nL";
            fuel.color = Color.white;

            timer.text = "TIMER\n-\n";
            timer.color = Color.white;
        }
        else
        {
            reading = Mathf.RoundToInt(Helicopter.main.GetFuel());
            fuel.text = "FUEL\n" + reading + "\nL";
            // Red below 200 litres, because Max returns reading only when it is 200 or more.
            fuel.color = reading == Mathf.Max(reading, 200f) ? Color.white : Color.red;

            timer.text = "TIMER\n" + Missions.main.GetTimer() + "\n";
            timer.color = !Missions.main.IsCriticalTime() ? Color.white : Color.red;
        }

        // A ground reading of exactly 999 is shown as a dash instead of a number.
        if (Helicopter.main.GetGnd() == 999)
            gnd.text = "GND\n-\nm";
        else
            gnd.text = "GND\n" + Helicopter.main.GetGnd() + "\nm";
    }

    /// <summary>
    /// Sets the slider directly; unlike the labels, it is not throttled.
    /// </summary>
    public void SetPowerSlider(float v)
    {
        slider.value = v;
    }
}
