/*
 * Drives the player car's gameplay side: mission setup on enable, crash damage, the speed display
 * and fuel use. OnTriggerEnter turns collisions into damage, scaled by the displayed speed, which
 * is CurrentSpeed*3/2. A single timeCollision stamp enforces a 0.4 s cooldown shared by every
 * collision branch. Update runs its work at most every 0.25 s, and that is also the rate at which
 * FuelIndicator burns fuel. Shared state passes through static fields: MissionCarHealth,
 * isInTankNow, CarController._CanDriveFuel and PlayerScript's flags.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.UI;

public class CarPlayerScript : MonoBehaviour {
	public CarScript carNavScript;
	
	private float timeCollision;
	
	private AudioSource carStrike;
	
	public GameObject door;

	public Text carSppedText;
	
	private CarController carControl;
	
	public int MissionNumber;
	/// <summary>
	/// Static, so the value is shared by every CarPlayerScript. Missions 8 and 18 reduce it on
	/// building or tree hits.
	/// </summary>
	public static int MissionCarHealth=0;
	
	public Transform speedoMeterNeedle_texture;
	
	private GameObject player;
	
	public GameObject NotVisibleWhileDrive;
	
	public bool isTank;
	public static bool isInTankNow;
	public Transform tankCameraPoint;
	
	public float _fuelQuantity=0.8f;
	public float multyCoefSpendFuel=0.5f;
	[HideInInspector]
	public Slider _CarFuelSlider;
	
	/// <summary>
	/// Makes each instance start its mission only once, even when it is enabled again.
	/// </summary>
	private bool isTakenMission;
	// Use this for initialization
	
	void Start () {
		if(!isTank){
			carStrike=GetComponent<AudioSource>();
		}
		
		carControl=gameObject.GetComponent<CarController>();
		
		player=GameObject.Find("MainPlayer");
	}
	
	/// <summary>
	/// Unity calls OnEnable before Start on first activation, so this method uses only carNavScript
	/// and static state, not the cached fields. Missions 8, 18 and 21 set waypoints 10, 26 and 34
	/// and set health to 100, 100 and 10000.
	/// </summary>
	void OnEnable(){
		if(carNavScript._IsReadyForGanged){
			if(MissionNumber>0&&!isTakenMission){
				if(MissionNumber==8){
					GameObject.Find("GameController").GetComponent<GameControllerScript>().SetNextWayPoint(10);
					isTakenMission=true;
					MissionCarHealth=100;
				}
				
				if(MissionNumber==18){
					GameObject.Find("GameController").GetComponent<GameControllerScript>().SetNextWayPoint(26);
					isTakenMission=true;
					MissionCarHealth=100;
				}
				
				if(MissionNumber==21){
					GameObject.Find("GameController").GetComponent<GameControllerScript>().SetNextWayPoint(34);
					isTakenMission=true;
					MissionCarHealth=10000;
				}
				
				
			}
		}
		
		if(PlayerScript._IsCarControll){
			if(NotVisibleWhileDrive!=null){
				NotVisibleWhileDrive.SetActive(true);
			}
		}
	}
	
	
	void OnTriggerEnter(Collider other){
		if(!isTank){
			// Only non-tank cars take damage from buildings and trees. The return below stops the
			// pedestrian and zombie checks for this contact.
			if(other.gameObject.layer==LayerMask.NameToLayer("Building")||other.gameObject.layer==LayerMask.NameToLayer("Tree")){
				if(timeCollision+0.4f<Time.time){
					int damage=5;
					// The thresholds use the displayed speed. For example, CurrentSpeed 40
					// displays as 60, which is above 50 but not above 70, so the damage is 10.
					if(carControl.CurrentSpeed*3f/2>70){
						damage=20;
					}else if(carControl.CurrentSpeed*3f/2>50){
						damage=10;
					}else if(carControl.CurrentSpeed*3f/2>35){
						damage=7;
					}
					
					StartCoroutine(carNavScript.SetDamageByOtherCar(other,damage,false,false));
					timeCollision=Time.time;
					if(!isTank){
						carStrike.Play();
					}
					if(MissionNumber==8){
						MissionCarHealth-=damage;
					}else if(MissionNumber==18){
						MissionCarHealth-=damage;
					}
					return;
				}
			}
		}
		
		
		
		// Runs only when not in a tank. Since the zombie test is an else-if, zombies are still hit
		// when in a tank. Damage and impulse step through 15/50, 35/100, 70/200 and 100/300.
		if(isInTankNow==false&&other.gameObject.layer==LayerMask.NameToLayer("PeopleWalking")){
			if(timeCollision+0.4f<Time.time){
				timeCollision=Time.time;
				int damage=10;
				float valueForce=100;
				if(carControl.CurrentSpeed*3f/2>70){
					damage=100;
					valueForce=300;
				}else if(carControl.CurrentSpeed*3f/2>50){
					damage=70;
					valueForce=200;
				}else if(carControl.CurrentSpeed*3f/2>30){
					damage=35;
					valueForce=100;
				}else{
					damage=15;
					valueForce=50;
				}
				if(other.gameObject.GetComponent<WalkinPersonScript>()){
					other.gameObject.GetComponent<WalkinPersonScript>().AccidentByCar(damage,transform.forward*valueForce);
				}else if(other.gameObject.GetComponent<PoliceWalkScript>()){
					other.gameObject.GetComponent<PoliceWalkScript>().AccidentByCar(damage,transform.forward*valueForce);
				}
			}
		}else if(other.gameObject.layer==LayerMask.NameToLayer("Zombie")){
			if(timeCollision+0.4f<Time.time){
				timeCollision=Time.time;
				int damage=10;
				float valueForce=100;
				if(carControl.CurrentSpeed*3f/2>70){
					damage=100;
					valueForce=300;
				}else if(carControl.CurrentSpeed*3f/2>50){
					damage=70;
					valueForce=200;
				}else if(carControl.CurrentSpeed*3f/2>30){
					damage=35;
					valueForce=100;
				}else if(carControl.CurrentSpeed*3f/2>10){
					damage=15;
					valueForce=50;
				}else{
					damage=0;
					valueForce=0;
				}
				if(damage>0){
					other.gameObject.GetComponent<Rigidbody>().AddForce(transform.forward*valueForce,ForceMode.Impulse);
					other.gameObject.GetComponent<ZombieScript>().AccidentByCar(damage);
				}
			}
		}
	}
	
	float time;
	void Update () {
		if(time+0.25f<Time.time){
			if(!isTank){
				if(_CarFuelSlider!=null){
					FuelIndicator();
				}
			}
			time=Time.time;
			if(!isTank&&speedoMeterNeedle_texture!=null){
				// The speed is truncated to an int before the integer *3/2, then scaled to a
				// fraction of 100. For example, 41.7 gives 41*3/2 = 61, which becomes 0.61, a
				// rotation of -103.7 degrees. Lerp clamps, so anything above 100 stays at -170.
				float valueRotate=-Mathf.Lerp(0,170,(int)carControl.CurrentSpeed*3/2/100f);
				Quaternion to=Quaternion.Euler(new Vector3(0,0,valueRotate));
				speedoMeterNeedle_texture.GetComponent<Image>().rectTransform.rotation=to;
				carSppedText.text=((int)carControl.CurrentSpeed*3/2).ToString();
			}else if(!isTank){
				carSppedText.text=((int)carControl.CurrentSpeed*3/2).ToString()+" km/h";
			}
			if(PlayerScript._IsCarControll){
				if(NotVisibleWhileDrive!=null){
					if(PlayerScript._IsSeatingInCar){
						NotVisibleWhileDrive.SetActive(true);
					}else{
						NotVisibleWhileDrive.SetActive(false);
					}
				}
			}
		}
	}
	
	public void ShowNotVisibleWhileDrive(){
		if(NotVisibleWhileDrive!=null){
			NotVisibleWhileDrive.SetActive(true);
		}
	}


	
	/// <summary>
	/// The slider shows the level from before this tick's burn. Each call burns 0.0005 +
	/// 0.0003*speed*coefficient. At speed 20 and coefficient 0.5 that is 0.0035 per call, about
	/// 0.014 per second at four calls per second, so 0.8 of fuel lasts roughly 57 s.
	/// </summary>
	public void FuelIndicator(){
		if(_fuelQuantity!=_CarFuelSlider.value){
			_CarFuelSlider.value=_fuelQuantity;
		}
		
		_fuelQuantity-=0.0005f+0.0003f*carControl.CurrentSpeed*multyCoefSpendFuel;
		if(_fuelQuantity<=0){
			_fuelQuantity=0;
			CarController._CanDriveFuel=false;
		}else{
			CarController._CanDriveFuel=true;
			// Warns about low fuel at most once every 20 s. The player is looked up again if it
			// was not found in Start.
			if(_fuelQuantity<=0.25f){
				if(lastTimeShowMessage+20f<Time.time){
					if(player==null){
						player=GameObject.Find("MainPlayer");
					}
					if(player!=null){
						PlayerScript ps=player.GetComponent<PlayerScript>();
						if(ps!=null){
							StartCoroutine(ps.ShowTextImageMessageHelp(TalkigsScript.GasLowMessage[GameControllerScript._currentLang]));
							lastTimeShowMessage=Time.time;
						}
					}
				}
			}
		}
	}
	
	float lastTimeShowMessage;
}
