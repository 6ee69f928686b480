using UnityEngine;
using System.Collections.Generic;

/*
 * класс Вертолета, являющийся эмулятором поведения объекта в воздухе
 */
public class Helicopter : MonoBehaviour 
{
	/// <summary>
	/// Last enabled instance; every other script reaches the helicopter through this.
	/// </summary>
	public static Helicopter main;
	public float rotorInertion = 0.04f; // инерционность втуляющая в силу, когда изменяется мощность двигателей
	public float maxPower = 130f; // максимальная мощность на полном газу
	public float midPower = 86f; // мощность, при которой передача выправляет высоту
	public float minPower = 80f; // минимальная мощность на холостом ходу
	public float tankSize = 500f; // объем топливного бака
	public float fuelConsumption = 2.5f; // расход топлива в секунду при максимальной мощности двигателя
	public float maxHealth = 100f; // максимальное кол-во очков здоровья
	private float health = 100f; // текущее кол-во очков здоровья
	public Rotor rotor; // ссылка на винт вертолета
	public bool engine = false; // заведен ли мотор
	public float power = 0f; // мощность двигателя
	private Vector3 rotateInertion = Vector3.zero; // инерционность поворота вертолета, в первую очерень, по "рысканию" - оси мира Y
	// словарь управляющих воздействий по разным осям вертолета
	[HideInInspector]
	public Dictionary<string, float> keyMap = new Dictionary<string, float>();
	private float fuel = 1f; // доля топлива в баке вертолета
	
	private float rotorSpeed = 0f; // текущий промот винта вертолета
	private RaycastHit hit = new RaycastHit(); // для содержания информации о столкновением с землей
	private float bump = 0f; // для столкновений определенного рода
	private float hspeed = 0f; // километры в час, насколько быстро вертолет ползет вверх или вниз
	private float speed = 0f; // километры в час, насколько быстро вертолет ползет по пространству
	private float alt = 0f; // высота вертолета в метрах, до уровня 0 метров мировой сетки
	private float gnd = 0f; // высота вертолета от точки удара под вертолетом по лучу, как условный radarAlt
	private float gndF = 0f; // высота над землей без округления
	private float mmts = 0f; // обороты в минуту
	
	private Vector3 lastPosition; // последняя позиция вертолета
	
	// три вспомогательные переменные, участвующие в составлении вектора выравнивания
	private Vector3 stabilVector;
	private Quaternion stabilQuaternion;
	private Vector3 force;
	
	// звуки вертолета
	public AudioClip smallHit;
	public AudioClip largeHit;
	
	void Awake ()
	{
		main = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		// The stats below work out speed from position change per fixed step.
		Application.targetFrameRate = 60;
		rigidbody.centerOfMass = new Vector3(-0.1f, -1, 0f);
		lastPosition = transform.position;
		
		keyMap.Add("roll", 0);
		keyMap.Add("side", 0);
		keyMap.Add("front", 0);
		keyMap.Add("power", 0);
	}
	
	void OnEnable ()
	{
		if(Missions.main.GetMission() != 0)
		{
			audio.Play();
		}
		engine = false;
		power = 0f;
		rigidbody.velocity = Vector3.zero;
		rotorSpeed = 0f;
		rotor.gameObject.SetActive(true);
		rotateInertion = Vector3.zero;
		health = maxHealth;
		
		hspeed = 0f;
		speed = 0f;
		alt = 0f;
		gnd = 0f;
		mmts = 0f;
		
		fuel = 1f;
		// Respawning also clears the landed and failed state on every fuel station.
		foreach(FuelStation fs in Object.FindObjectsOfType(typeof(FuelStation)))
		{
			fs.SendMessage("Reset");
		}
	}
	
	// обновляем текущие характеристики вертолета, что будут показываться в HUD'е
	void UpdateStats ()
	{
		// Speeds are world units per fixed step, scaled by 6.85 (units to metres) and 3.6 (m/s to
		// km/h). For example, 0.02 units in a 0.02 s step gives 1 × 6.85 × 3.6 ≈ 25 km/h.
		hspeed = (transform.position.y - lastPosition.y) / Time.fixedDeltaTime;
		hspeed = Mathf.Round(hspeed * 6.85f * 3600f / 1000f); // 3600с = 1час
		
		speed = 0f;
		speed += Mathf.Pow(transform.position.x - lastPosition.x, 2f);
		speed += Mathf.Pow(transform.position.z - lastPosition.z, 2f);
		speed = Mathf.Sqrt(speed) / Time.fixedDeltaTime;
		speed = Mathf.Round(speed * 6.85f * 3600f / 1000f);
		
		alt = transform.position.y;
		// Shown altitude is offset by 82 m and never goes below 0.
		alt = Mathf.Round(alt * 6.85f - 82f);
		alt = Mathf.Max(0f, alt);
		
		mmts = rotorSpeed;
		// Displayed RPM is 30 × rotorSpeed. For example, the default midPower of 86 gives 2580.
		mmts = Mathf.Round(mmts * 30f);
		
		Physics.Raycast(transform.position, -Vector3.up, out hit, 9999f);
		if(hit.transform != null)
		{
			gndF = hit.distance;
			gnd = Mathf.Round(gndF * 6.85f - 1f);
		}
		else
		{
			// When the ray hits nothing, 999 stands for "very high", which keeps ground-only logic
			// off.
			gnd = 999f;
			gndF = 999f;
		}
		
		lastPosition = transform.position;
	}
	
	void FixedUpdate ()
	{
		UpdateStats();
		
		bump = 0f;
		
		// A destroyed hull forces the engine off, which lets power and rotor decay.
		if(health <= 0)
		{
			engine = false;
		}
		
		if(rotor.gameObject.activeSelf)
		{
			// появление/затухание мощности двигателя
			if(engine && fuel > 0f)
			{
				// The throttle input 0..1 maps linearly to minPower..maxPower. For example, 0.5
				// gives 105 with the defaults.
				power = Mathf.MoveTowards(power, Mathf.Lerp(minPower, maxPower, keyMap["power"]), Time.fixedDeltaTime / rotorInertion);
			}
			else
			{
				power -= power * Time.fixedDeltaTime;
			}
			
			// прикладываем подъемную силу винта
			force = transform.rotation * Vector3.up * rotorSpeed * Enviroment.main.GetAirDensity(transform.position.y);
			// On the ground only vertical lift is applied, so a tilted craft does not slide.
			if(gnd <= 0.5f)
			{
				force.x = 0f;
				force.z = 0f;
			}
			rigidbody.AddForce(force, ForceMode.Force);
			
			// расходуем топливо
			if(power > 0f && !Missions.main.IsItFreeMode())
			{
				// At maxPower a full 500-unit tank burning 2.5 units per second lasts 200 s. Lower
				// power burns proportionally less.
				fuel -= fuelConsumption / tankSize * Time.fixedDeltaTime * (power / maxPower);
				fuel = Mathf.Max(0f, fuel);
				
				if(fuel <= 0f)
				{
					engine = false;
				}
			}
			
			// у самой земли добавляем дополнительную подъемную силу
			if(alt < 1f)
			{
				rigidbody.AddForce(transform.rotation * Vector3.up * rotorSpeed * (1f - alt) / 3f, ForceMode.Force);
			}
		}
		else
		{
			engine = false;
		}
		
		// если мы под водой, то винт тормозить начинает
		if( transform.position.y < Enviroment.main.waterLevel)
		{
			rotorSpeed -= rotorSpeed * Time.fixedDeltaTime * 10f;
		}
		
		// затухает/заводится винт в зависимости от того завелся мотор или нет
		rotorSpeed = Mathf.MoveTowards(rotorSpeed, (engine)?power:0f, Time.fixedDeltaTime / rotorInertion);
		
		if(!rotor.gameObject.activeSelf)
		{
			rotorSpeed = 0f;
		}
		
		rotor.SetSpeed(rotorSpeed/2f);
	}
	
	void Update ()
	{
		// микширование звуков винта
		audio.volume = Mathf.Clamp(rotorSpeed / 100f, 0.1f, 0.7f);
		audio.pitch = Mathf.Clamp(rotorSpeed / 100f - 0.1f, 0f, 1.2f);
		
		// алгоритм корректора, выравнивающего положение вертолета.
		stabilQuaternion = Quaternion.Inverse(transform.rotation);
		stabilQuaternion.x = 0f;
		stabilQuaternion.z = 0f;
		stabilVector = new Vector3(rigidbody.velocity.x, 0f, rigidbody.velocity.z);
		// The corrector pushes the stick against horizontal drift in the helicopter's yaw frame.
		// The player's own deflection weakens it, and at full deflection (magnitude 1 or more) it
		// vanishes.
		stabilVector = stabilQuaternion * stabilVector * 0.5f;
		stabilVector *= 1f - Mathf.Clamp01(Mathf.Sqrt(keyMap["roll"] * keyMap["roll"] + keyMap["front"] * keyMap["front"]));
		stabilVector = Vector3.ClampMagnitude(stabilVector, 1f);
		keyMap["roll"] += stabilVector.z;
		keyMap["front"] -= stabilVector.x;

		// если мы на земле, отключаем управление от игрока.
		if(gnd <= 0.1f || !rotor.gameObject.activeSelf || Enviroment.main.underWater || health <= 0)
		{
			keyMap["roll"] = 0;
			keyMap["side"] = 0;
			keyMap["front"] = 0;
		}
		
		// разворачиваем вертолет с некой инерционностью
		rotateInertion.y += ((keyMap["side"] * 60f) - rotateInertion.y) * Time.deltaTime;
		// The tilt response scales with mmts / 3000, so a slow rotor barely tilts the craft.
		rotateInertion.x += ((-keyMap["roll"] * 45f) - rotateInertion.x) * Time.deltaTime * mmts / 3000f;
		rotateInertion.z += ((-keyMap["front"] * 25f) - rotateInertion.z) * Time.deltaTime * mmts / 3000f;
		
		transform.Rotate(0f, rotateInertion.y * Time.deltaTime, 0f);
		if(rotor.gameObject.activeSelf)
		{
			transform.Rotate(
			new Vector3(
				Mathf.DeltaAngle(transform.rotation.eulerAngles.x, rotateInertion.x),
				0f, 
				Mathf.DeltaAngle(transform.rotation.eulerAngles.z, rotateInertion.z)
				) * Mathf.Min(0.75f, Time.deltaTime * 60f) * (mmts / 3000f)  * Mathf.Clamp01(gndF)
			);
		}
		
		// Turn input is cleared every frame, so buttons must reassert it each frame.
		keyMap["side"] = 0f;
	}

	void OnCollisionEnter (Collision c)
	{
		foreach(ContactPoint cp in c.contacts)
		{
			if(cp.thisCollider.name == "Rotor")
			{
				cp.thisCollider.gameObject.SendMessage("Crush", SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
		
		if(Missions.main.GetMission() == 0)
		{
			return;
		}
		
		// bump is cleared every FixedUpdate, so only the first collision per physics step is
		// counted.
		if(bump == 0f)
		{			
			bump = c.relativeVelocity.magnitude;
			
			if(bump > 0.5f && bump < 2f)
			{
				MasterSound.Play(smallHit);
			}
			
			if(bump >= 2f)
			{
				MasterSound.Play(largeHit);
			}
			
			// Impacts up to 2 deal no damage. For example, a relative speed of 5 gives 3 damage.
			bump -= 2f;
			
			if(bump > 0f)
			{
				health -= bump;
			}
		}
	}
	
	public void Refueling ()
	{
		// The tank goes from empty to full in 10 s of refuelling.
		fuel += Time.deltaTime / 10f; // 10 секунд на заправку, с нуля до целого
		fuel = Mathf.Min(fuel, 1f);
	}
	
	public void SetFuel (float amount)
	{
		// amount is in fuel units; fuel stores the fraction of tankSize.
		fuel = amount / tankSize;
	}
	
	public void SetPower (float p, bool force)
	{
		power = Mathf.Lerp(minPower, maxPower, p);
		if(force)
		{
			rotorSpeed = power;
		}
		
		Dashboard.main.SetPowerSlider(p);
	}
	
	public void SetEngine (bool e, bool force)
	{
		engine = e;
		
		if(force && !engine)
		{
			SetPower(0, true);
		}
	}
	
	public float GetHightSpeed ()
	{
		return hspeed;
	}
	
	public float GetSpeed ()
	{
		return speed;
	}
	
	public float GetHealth ()
	{
		return health / maxHealth;
	}
	
	public float GetAlt ()
	{
		return alt;
	}
	
	public float GetGnd ()
	{
		return gnd;
	}
	
	public float GetMomentums ()
	{
		return mmts;
	}
	
	public float GetFuel ()
	{
		return tankSize * fuel;
	}
}
