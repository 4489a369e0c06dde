using UnityEngine;
using System.Collections;
using UnityStandardAssets.Vehicles.Car;
using System.Collections.Generic;
using System;


public class CarScript : MonoBehaviour 
{
	[HideInInspector]public int _ID;//штатный номер авто в городе для работы транспортного перекрестка(1,2,3,4... и так далее)
//===========================================================
	private NavMeshAgent nav;

	public bool _CanBeGanged = true;//вобще может быть угнанным, а то бывают кагбэ непонятные транспортные средствав в городе(это для миссий и т.д.)
	public bool _IsHaveWheel = true;//имеет ли колеса, иногда они нам не нужны
	private float _SpeedNavStart = 15;//		стартовая скорость дл афары

	private Transform[] points;//список точек

	[HideInInspector]public RoadLineScript currentRoadLine;// текущая траектория фары на данный момент
	public RoadLineScript currentNextRoadLine;// следующая траектория фары,устанавливается паралельно с текущей дорогой из COP скрипта, для синхронизации истойников и точек для траекторий

	private WheelCarScript[] wheels;// колеса на фаре

	public int currentPoint;//текущая точка, куда сейчас бежит фара
	public int currentLine;//текущая линия

	public GameObject _CarParentList;				//	лист с фарами для этой линии
	[HideInInspector]public bool _IsOnCross;		//	находится ли на кресте
	public int _DirectionMoving;					//	направление движения(1-параллельно оси вверх на экране, 2-параллельно оси вправо на экране, 3-параллельно оси вниз на экране, 4-параллельно оси влево на экране, вспомогательные-проиежуточные 5..8) 
													// (у машины автоматом устанавливается из дороги когда пересекаеться с другой),моё проектное решение для ускорения навигпроисходит из-за совмещенной дороги 2 в 1
	public Transform positionPlayer;				//	позиция игрока, используеться многиим скриптами для определения расстояния в том числе
	public bool _IsBeenGengedBefore;				//	угоняли или фира двигалась штатно(без вмешательства геймера)
	[HideInInspector]public bool _IsOnRadarShown;	//	поментка,состоянии фары показана на радаре игрока
	[HideInInspector]public bool _IsReadyForGanged;	//	готова к угону, состояние фары, в случае угона устанавливаеться в false
	[HideInInspector]public GameObject _CarForDrive;//	игровая фара для управления(у нас два состояния, навигаГорские, и игровые,но это два игровых обьекта - нав фара и игровая)
	public bool _IsPoliceCar;						//	машина ли это полицейская для радара 
	private bool _IsPoliceCarStopedBeforePlayer;	//	остановилась ли машина перед игроком во время погони
	public GameObject[] policeManInCar;				//	какие человечки в машине есть
	public int currentCarHealth = 100;				//	здоровье текущее
	[HideInInspector]public int _ZoneNumber;		//	в какой зоне находится фара
	public bool isVisibleLowPoly = true;			//	виден ли объект, для спавна и удаления машин
	public bool isInShootingZone;					//	находится ли машина в зоне стрельбы в преследовании
	public float distanceStartHighMesh = 45;		//	расстояние, при котором модель становиться с Low poly на High poly
	public static float distanceStartVisibleMesh = 80;// расстояние, при котором модель  устанавливаеться в false(не видна)
	public static List<RoadLineScript> CrossRoadBusy = new List<RoadLineScript>();// занятые сейчас перекрестки
	//===========================================
	public Transform _PointExitCar;
	public GameObject carMeshDrive;					//	меш для нав авто
	public GameObject carMeshNav;					//	меш для игрового авто
	public float sittingMultyForHieght = 1;			//	как глубоко посадить в кресло навигадора авто
	public GameObject carMesh1Drive;				//	сломанный на 50% по здоровью меш для нав авто
	public GameObject carMesh2Drive;				//	сломанный на 75% по здоровью меш для нав авто
	public GameObject carMesh1Nav;					//	сломанный на 50% по здоровью меш для  игрового авто
	public GameObject carMesh2Nav;					//	сломанный на 75% по здоровью меш для игрового авто
	public GameObject carFireNav;					//  эффект огня для игрового авто
	//==================================
	AudioSource carStrike;							//	звук удара при наезде
	AudioSource carStop;							//	звук остановки при аварии
	[HideInInspector]public AudioSource carBlow;	//	звук взрыва авто для навигадора и игрового и для танка
	AudioSource carBeep;							//	звук сигнала близкого расположения авто
	AudioSource carPass;							//	звук приближения авто, в задний бампер, типа прижимоана авто
	//=====================================================
	//radar
	public GameObject carRadarPoint;				//	точка для рада для быстрого доступа вобьекту карты(радара)
	public bool _IsCarForMission;					//	это миссисонная машина, которую нельзя уже угнать и она только одна, хотя и безхозная
	public GameObject highPolyMesh;					//	меш высокополигональный
	public GameObject lowPolyMesh;					//	меш низкополигональный
	public bool isNowLowPoly;						//	низкополигональный ли сейчас
	public Transform parentList;					//	родитель в листе
	private float timeOutOfCar;						//	время выхода из авто, нужно для спавна новых машин, чтобы подходили машины к игроку, а не удалялись
	[HideInInspector]public Transform[] wayPointToSeatCarList = new Transform[5];//	список точек для ожидания, когда игрок сядет в машину
	private GameObject driver;						//	водитель
	public GameObject secondDriver;					//	запасной водитель на сиденье

	private Vector3 positionDriver;					//	ноль в два держателя тела
	private Quaternion rotationDriver;				//	ноль в два держателя тела ротейшн

	private Camera RadarCarCamera;					//	радар игрока
	private bool IsWaitWhileCrossRoadBusy;			//	ждет ли фара пока очистят перекресток
	public bool IsOnCrossRoad;						//	на перекрестке ли фара
	private RoadLineScript crossRoad;				//	на каком кресте якщо что
	private float lastTimeAccident;					//	когда была последняя авария
	private float lastTimeCrossWait;				//	время когда шли проверки на перекресток
	private Transform positionWayPointInFront;		//  позиция точки где впереди вабще, для разворотов и направления движения
	public bool isAccident;							//	была ли авария у фары
	public bool isCanBlow;							//	может ли фара взорваться от попадания снаряда и т.д.
	public bool isTank;								//	тип машины танк
	private float baseOffsetNavDefault;				//	базовый отступ от земли при переворачивании машины
	private float time;								//	таймер 0,1 секунды
	private float time1;							//	таймер 0,5 секунды
	private float distance1;						//	дистанция до игрока для объеккта фары
	private float timeLastBeep;						//	время последнего сигнала фары у игрока, близкого расположения авто
	private float timeLastPassPlay;					//	время последнего сигнала фары сзади игрока
	public float timeLastInvisible;					//	время последней установки fasle для видимости меша объукта фары
	public float timeArise;							//	для спавна и удаления объектов 
	public float timeLastRemove;					//	время последнего удаления
	private MeshRenderer lowMeshRenderer;			//	низкополигональный меш

	private AimDistance lastAimCoordinate = new AimDistance();// последняя координата прицеливания в объект фары

	private float timeWaitInAccident = 8f;			// время ожидания после аварии фары для оживления фары
//=========================================Ganged Start Initialise Appear=========================================

	void OnEnable ()
	{
		if(GameObject.Find("MainPlayer")!=null)//активировали телевизор фары
		{
		positionPlayer=GameObject.Find("MainPlayer").transform;		//	игрок
		}
	}

	void OnDisable ()
	{
		if(carFireNav!=null)
		{
			carFireNav.SetActive(false);					//	выкл огня если был включен
		}
	}

	public void SetInActive()//	деактивация фары
	{
		GoOutCrossRoad(crossRoad);//		выехала с перекрестка
		crossRoad=null;//			нет перекрестка
		IsWaitWhileCrossRoadBusy=false;//не ждет уже фара
		isAccident=false;//последствия аварии ликвидированны
	}



	void Start () //	старт
	{
		// The driver's seat pose is saved here so SetNotReadyForGang can put the second driver
		// back in place.
		if(GetComponentInChildren<DriverScript>()!=null)//водитель есть
		{
			driver=GetComponentInChildren<DriverScript>().gameObject;
			positionDriver=secondDriver.transform.localPosition;
			rotationDriver=secondDriver.transform.localRotation;
		}

		_IsBeenGengedBefore=false;//		угнано или штатно двигалось
		nav=GetComponent<NavMeshAgent>();//		с компонента навигадор
		baseOffsetNavDefault=nav.baseOffset;//		сохранили базового
		_SpeedNavStart=nav.speed;//		скорость стартовую
		if(lowPolyMesh!=null)//есть лоу поли меш
		{
			lowMeshRenderer=lowPolyMesh.GetComponentInChildren<MeshRenderer>();
			if(isNowLowPoly)//		если сейчас лоу поли
			{
				lowPolyMesh.SetActive(true);//		активировать лоу поли
				highPolyMesh.SetActive(false);//		деактивировать хай поли				
			}
			else//		если сейчас хай поли
			{
				highPolyMesh.SetActive(true);//		деактивировать хай поли
				lowPolyMesh.SetActive(false);//		активировать лоу поли				
			}
		}
		positionPlayer=GameObject.Find("MainPlayer").transform;//	позиция игрока
		if(_CanBeGanged)//		если может быть угнано
		{
			RadarCarCamera=GameObject.Find("RadarCarCamera").GetComponent<Camera>();//	камера радара отдельная

		}
		if(_IsHaveWheel)
		{
			//car wheel
			wheels=GetComponentsInChildren<WheelCarScript>();//	колеса находим
			SetWheelScriplts(false);//	выключить скрипты у колес фар
		}

		if(_CanBeGanged)//		если может быть угнано
		{
			// The drivable twin is the CarController found under the same parent. It stays
			// inactive until the car is stolen.
			_CarForDrive=transform.parent.GetComponentInChildren<CarController>().gameObject;//		находим вторую машину
			_CarForDrive.SetActive(false);//		выключаем вторую машину
		}
		else//	нельзя угнать
		{
			_CarForDrive=null;//		в ноль
		}


		// GetComponentsInChildren includes this transform first. Up to five "WayPointToSeat"
		// transforms are kept, and extra ones are ignored.
		Transform[] wayPointToSeatCarListTemp=GetComponentsInChildren<Transform>();
		int i=0;
		positionWayPointInFront=transform;
		for (int j = 0; j < wayPointToSeatCarListTemp.GetLength(0); j++)
		{		
			if(wayPointToSeatCarListTemp[j].gameObject.tag=="WayPointToSeat")//		точки для ожидания игрока, когда игрок в дверь в кресло сядет
			{
				if(i<5)	//		если меньше 5
				{
					wayPointToSeatCarList[i]=wayPointToSeatCarListTemp[j];	//	заносим
					i++;//		плюс
				}
				// Only the transform at index 1 of that list can become the front reference, and
				// only if it carries the tag. Otherwise the car's own transform stays the
				// reference for the 15 m accident check.
				if(j==1)
				{
					positionWayPointInFront=wayPointToSeatCarListTemp[j];//		для перекрестка позиция направления контоля

				}
			}
		}

		if(policeManInCar!=null)
		{
			foreach(GameObject policeMan in policeManInCar)
			{
				policeMan.SetActive(false);//		деактивировали копов вообще, чтобы не плодить много обьектов-оптимизазация
			}
		}

		// Needs at least five AudioSources, in this order: stop, beep, blow, strike, pass.
		AudioSource[] audsTemp=GetComponents<AudioSource>();
		carStop=audsTemp[0];
		carBeep=audsTemp[1];
		carBlow=audsTemp[2];
		carStrike=audsTemp[3];
		carPass=audsTemp[4];


		if(_IsCarForMission)
		{
			_IsReadyForGanged=true;
		}
	}//конец старта


//=========================================Ganged Start Initialise Appear=========================================

	void Update () //	апдейт
	{		
	
		// Runs the per-car logic at most once every 0.1 s rather than every frame. The timer is
		// only reset at the bottom of this block, or in the dead-player branch.
		if(time+0.1f<Time.time)
		{
			// While the player is dead the car is held still. The timer is still advanced, so this
			// check also repeats only every 0.1 s.
			if(PlayerScript._IsDead)//	игрок мертв
			{
				nav.Stop();
				time=Time.time;
				return;
			}
			distance1=Vector3.Distance(transform.position, positionPlayer.position);//	дистанция до игрока	

			//jab strick car and shoot
			if(currentCarHealth>0&&PlayerScript._WeaponState>1&&PlayerScript._IsJabStrikeShootNow&&PlayerScript.AimCoordinate.position3d==lastAimCoordinate.position3d&&PlayerScript.AimCoordinate.distance>0)//	выстрел уже завершился, прям щас нету точки куда целиться но в последней прицелы были на этот объект
			{
				PlayerScript._IsJabStrikeShootNow=false;//	временно нельзя уже стрелять
				SetDamage(15);//	установили урон
			}





			// Hands a stopped, stealable car back to traffic. A wreck returns 30 s after it blew
			// up. A car with its driver still at the wheel returns once the player is more than 5
			// m away. A car without a driver returns only beyond 80 m.
			if(_CanBeGanged&&_IsReadyForGanged)//	можно угнать и разрешено уже угонять как такового
			{
				if(currentCarHealth<=0&&timeOutOfCar+30f<Time.time)//	она взорвана и времчя истекло, чтобы не углонять потом и нету эффекта огня отмечаем и нав устанавливаем
				{
					SetNotReadyForGang();//	устанавливаем не готовой для угона
					nav.Resume();//	продолжаем движение, когда игрок далеко!
				}
				else if(currentCarHealth>0)
				{
					if(driver&&driver.activeSelf)//	когда ещё водитель есть для фары
					{
						if(distance1>5f)//	нет дистанции и запаска,угнали назад фару, если дистанция якась установлена люди)
						{
							SetNotReadyForGang();//	устанавливаем не готовой для угона
							nav.Resume();//	продолжаем движение, когда игрок далеко!
						}
					}
					else//	нету водителя впереди - это важно!
					{
						if(distance1>80f)//	нет дистанции и запаска,угнали назад фару
						{
							SetNotReadyForGang();//	устанавливаем не готовой для угона
							nav.Resume();//	продолжаем движение, когда игрок далеко!
						}
					}
				}
			}


			// When this stays false, the normal road-following block below runs for this car in
			// this tick. Police cars set it to true while they are chasing.
			bool isPoliceChaseNow=false;//	занята ли полицейская машина погоней в этом такте
			if(_IsPoliceCar)//	если полицейская машина,то вход в режим полиции, обычная фара не полиция
			{
				// Police logic runs while the car is in the shooting zone or the player has at
				// least two stars.
				if(isInShootingZone||PlayerScript._CurrentStar>=2)//	находиться в зоне стрельбы или погоня полиции активна(2 и больше звезды)
				{
					if(PlayerScript._IsCarControll==false)//	если не управляем авто, даьше идем все равно вдогонку пешком
					{
						if(_IsPoliceCarStopedBeforePlayer==false)//	когда полиция не остановилась впереди игрока
						{
							// At three or more stars the car drives straight at the player at
							// speed 10. Within 35 m it stops and lets its officers out.
							if(currentCarHealth>0&&PlayerScript._CurrentStar>=3)//	когда полиция может гнаться активно(три звезды у игрока)
							{
								nav.Resume();//	навигатор возобновляем
								nav.destination=positionPlayer.position;//	позиция игрока	
								nav.speed=10;//	быстрый
								if(distance1<35f)//	когда близко игрок
								{
									nav.Stop();//	спомоща обьекта навигатора стоп
									_IsPoliceCarStopedBeforePlayer=true;//	мы остановились перед игроком
									StartCoroutine(LaunchPoliceManFromCar());//	запустили копов
								}								
							}
							else if(currentCarHealth>0&&PlayerScript._CurrentStar>=2)//	когда полиция может гнаться активно, двигаемся медленно всегда по идее(2 звезды у игрока)
							{
								if(distance1<15f)//	когда близко игрок
								{
									nav.Stop();//	спомоща обьекта навигатора стоп
									_IsPoliceCarStopedBeforePlayer=true;//	мы остановились перед игроком
									StartCoroutine(LaunchPoliceManFromCar());//	запустили копов
								}
								else if(currentRoadLine)//	когда есть траектория для машины
								{
									nav.Resume();//	навигатор возобновляем
									// Needs points and currentPoint to have been set by
									// SetCarOnRoadLine or by a waypoint trigger. currentRoadLine
									// being set is taken to mean points is valid.
									nav.destination=points[currentPoint].position;//	позиция точки
									isInShootingZone=false;//	когда 2 звезды у игрока, стрелять не будут все равно, но мин3 и 4 не затрагиваеться это чистой воды оптимизация
								}
							}



						}
						else//	когда полиция остановилась перед играком, если от игрока отдалился или отторопился, полиция возобновит движение
						{
							// A stopped police car waits until the player is more than 100 m away.
							// Then it takes its officers back and clears the stopped flag so it
							// can chase again.
							if(distance1>100f)//	слишком отдалился или отторопился
							{
								_IsPoliceCarStopedBeforePlayer=false;//	мы НЕ остановились перед игроком
								LaunchBackPoliceManInCar();//	вернули их в машину
								if(currentCarHealth>0&&PlayerScript._CurrentStar<3&&currentRoadLine)//	если машина не взорвана не рабочая и звезды не три(тоесть только две(милицейская машина активна для процесса), а значит навигаем как обычно по точкам и для красоты
								{	
									isInShootingZone=false;//	в зону стрельбы не имеет права проникать, тоесть мы прям сейчас к ней не стремимся
									nav.Resume();//	навигатор возобновляем
									nav.destination=points[currentPoint].position;//	позиция точки
									nav.speed=12;//	быстрый
								}
							}
						}

					}
					else//	если управлемым способом полиция едет за игроком
					{
						// While the player drives, the police car chases at speed 12 unless it is
						// in an accident. It never stops to let officers out in this case.
						if(currentCarHealth>0&&PlayerScript._IsCarControll==true&&isAccident==false)//	если машина жива и нас нету в аварии едет за игроком его
						{
							nav.Resume();//	навигатор возобновляем
							nav.destination=positionPlayer.position;//	позиция игрока	
							nav.speed=12;//	быстрый
						}
					}

//=====================================================================================================

					if(lowPolyMesh!=null)//есть лоу поли меш
					{
						// Under distanceStartHighMesh (45 by default) the high-poly mesh is shown.
						// Between that and distanceStartVisibleMesh (80) the low-poly mesh is
						// shown. Beyond 80 both are hidden. For example, at 60 m only the low-poly
						// mesh is active.
						if(distance1<distanceStartHighMesh)//		если близко
						{
							if(isNowLowPoly||(highPolyMesh.activeSelf==false))//		если сейчас лоу поли или хай выкл
							{
								highPolyMesh.SetActive(true);//		активировать хай поли
								lowPolyMesh.SetActive(false);//		деактивировать лоу поли
								isNowLowPoly=false;//переходим на высокополигональный
							}	

						}
						else//		если далеко
						{
							if(isNowLowPoly==false)//		если сейчас хай поли
							{
								// A blowable car at zero or less health keeps its current meshes,
								// so a wreck is never swapped for an intact low-poly model. The
								// state flag still moves to low-poly.
								if(isCanBlow==false||(isCanBlow==true&&currentCarHealth>0))//	и бомба не может взорваться, или хп больше нуля тобше все равно это машины что не взрывоопасные всегда или просто живы, после разворота, крашианя и мориты авто взорваны остаются
								{

										lowPolyMesh.SetActive(true);//		активировать лоу поли
										highPolyMesh.SetActive(false);//		деактивировать хай поли
								}
								isNowLowPoly=true;//	переходим на низкополигональный модель						
							}
							else//		если сейчас лоу поли
							{
								if(distance1<distanceStartVisibleMesh)//		если близко
								{
									if(isVisibleLowPoly==false)//		если не видно
									{
										if(isCanBlow==false||(isCanBlow==true&&currentCarHealth>0))//	и бомба не может взорваться, или хп больше нуля тобше все равно это машины что не взрывоопасные всегда или просто живы, после разворота, крашианя и мориты авто взорваны остаются
										{
												lowPolyMesh.SetActive(true);//		активировать лоу поли
												highPolyMesh.SetActive(false);//		деактивировать хай поли
												isNowLowPoly=true;//	переходим на низкополигональный модель
										}
										isVisibleLowPoly=true;//			видно авто сейчас
									}
								}
								else//		если далеко
								{
									if(isVisibleLowPoly==true)//		если видно
									{
										lowPolyMesh.SetActive(false);//		деактивировать лоу поли
										highPolyMesh.SetActive(false);//		деактивировать хай поли
										isNowLowPoly=true;//	переходим на низкополигональный модель
										isVisibleLowPoly=false;//		видно авто сейчас
									}
								}
							}
						}
					}
					isPoliceChaseNow=true;//	погоня идет, обычное движение по дороге пропускаем

				}
			}







			//for cars no mission only-----------------------------------------------------------


			if(isPoliceChaseNow==false&&(_IsPoliceCar==false||(_IsPoliceCar&&isInShootingZone==false)))//	не полиция или полиция и не в зоне стрельбы
			{			

				// A car waiting to be stolen is held in place. Otherwise it resumes toward its
				// current point, but only if it is alive, has a road, is not waiting at a
				// crossroad and is not in an accident.
				if(_IsReadyForGanged)	//	готова для угона
				{
					nav.Stop();//	нав стоп
				}
				else
				{
					if(currentCarHealth>0&&currentRoadLine&&IsWaitWhileCrossRoadBusy==false&&isAccident==false)//	не жива машина или не на авто троллани wait for other car on road cross и не было аварии
					{//	инчае навигаор возобновим работу
						nav.Resume();//	навигатор возобновляем
						nav.destination=points[currentPoint].position;//	позиция точки
					}
				}
				// Slower 0.5 s checks: horn, pass sound, wheels, radar marker, crossroad retry and
				// accident recovery. distance1 is refreshed because it feeds these checks.
				if(time1+0.5f<Time.time)//	для нечатых операций вайт фор сикизом лушче
				{
					time1=Time.time;
					distance1=Vector3.Distance(transform.position, positionPlayer.position);//	позиция игрока
						// Sounds, wheel scripts and the radar marker are only active within 30 m
						// of the player. Outside that range wheels are switched off and the marker
						// is removed.
						if(distance1<30)//	машина родителъ
						{
							if(currentCarHealth>0&&_IsCarForMission==false&&_IsReadyForGanged==false&&isTank==false&&distance1<15)//	если машина не миссионная и не готова к угону(точнее сказать кагбэ чужая и просто близко вообще),это не танк и вообще она почти рядом, не для проезжающей рядом авто 
							{
									// The horn sounds only within 15 m and at most once every 2.5
									// s. The pass sound plays at most once every 3 s.
									if(timeLastBeep+2.5f<time1)//	когда долго вообще не было сигнала для сдерживания макс
									{
										carBeep.Play();//	сигнал авто
										timeLastBeep=time1;//	время последнего сигнала авто
									}
							}

							if(currentCarHealth>0&&_IsCarForMission==false&&_IsReadyForGanged==false&&isTank==false)//	если машина не миссионная и не готова к угону(точнее сказать кагбэ чужая и просто близко вообще)
							{
								if(timeLastPassPlay+3f<time1)//	когда долго вообще не было сигнала для сдерживания макс
								{
									carPass.Play();//	пояснение движение авто близко
									timeLastPassPlay=time1;//	время последнего движения близкого
								}
							}


							if(isAccident==false&&_IsHaveWheel&&currentCarHealth>0&&isTank==false&&nav.speed>0&&distance1>5)//	машина может авариваться (false//	не авариваеться), имеет колеса, не взорвана, не танк и не стоит
							{
								SetWheelScriplts(true);//	колеса включить
							}
							// The radar marker appears only while the player is on foot and
							// unarmed (_WeaponState 0). The flag makes sure it is shown once
							// rather than on every check.
							if(currentCarHealth>0&&_CanBeGanged&&_IsOnRadarShown==false&&PlayerScript._IsCarControll==false&&PlayerScript._WeaponState==0)//	может быть угнана, не на радаре,не уже угнана и без оружия в руках
							{
								carRadarPoint.SetActive(true);//	- рада поинт показан
								
								RadarCarCamera.enabled=true;//	- камера радара активна
								_IsOnRadarShown=true;//	-и отметка имеется что на картах есть
								if(positionPlayer!=null)//	был игрок
								{
									positionPlayer=GameObject.Find("MainPlayer").transform;//	подтвердили позицию игрока
									positionPlayer.gameObject.GetComponent<PlayerScript>().SetRadarCarPoint();//	установили показ главного игрока
								}
							}
						}
						else//	далеко от родителя
						{
							SetWheelScriplts(false);//	колеса отключить
							if(_CanBeGanged&&_IsOnRadarShown&&PlayerScript._IsCarControll==false)//	может быть угнано, быть до этого на радаре и мы не управляем машиной
							{
								_IsOnRadarShown=false;//	больше не на радаре
								carRadarPoint.SetActive(false);//	рад поинт убрали
								if(positionPlayer!=null)//	ищем игрока
								{
									// Errors from refreshing the player's radar are swallowed, so
									// a missing PlayerScript cannot stop this update.
									try
									{
										positionPlayer.gameObject.GetComponent<PlayerScript>().SetRadarCarPoint();//	и каждый раз обносляем показ цели
									}
									catch(Exception)
									{}
								}
							}
						}
					
						// A car blocked at a crossroad retries every 1.5 s, and only within this
						// 0.5 s block. The real gap is therefore 1.5 to 2 s. When the crossroad is
						// free, the car claims it and drives off at speed 10.
						if(IsWaitWhileCrossRoadBusy&&lastTimeCrossWait+1.5f<Time.time)//	ждали очистки дороги,а это происходит каждый вайт фор сикондс
						{
							lastTimeCrossWait=Time.time;//	последняя проверка если дорога свободна
							if(IsCrossRoadBusy(crossRoad)==false)//	свободна таперича можно ехать(если это котучий перекресток и первая машина проезжает его)
							{
								GoInCrossRoad(crossRoad);//	выехали на перекресток
								nav.Resume();//	едем далее
								nav.speed=10;//		стартовая скорость дл афары
								IsWaitWhileCrossRoadBusy=false;//	ждать уже не надо
								IsOnCrossRoad=true;//	как обычно проверкана перекрестке да
							}
						}


						// Leaves the accident state once timeWaitInAccident has passed since
						// lastTimeAccident. A dead car just stays stopped. A live car restarts at
						// half its start speed, and only when the thing it hit is more than 15 m
						// from it. Otherwise the timer restarts and the check comes back later.
						if(isAccident&&lastTimeAccident+timeWaitInAccident<Time.time)//	был ли авария в фаре и пришло ли время вывода её из аварии
						{
							if(currentCarHealth<=0)//	и эта авария была травмоопасной и смертельной или транспортной в смысла машина перевернулась мёртвой - 
							{
								nav.Stop();//		нав стоп
								isAccident=false;//		отключаем состояние аварии
							}
							else if(15f<Vector3.Distance(positionWayPointInFront.position,transform.position))
							{
								nav.speed=_SpeedNavStart/2;//		медленно оживим машину, а то взорвется опять
								nav.acceleration=30f;//	стандартные для нав фар
								isAccident=false;//	авария окончена




								SetWheelScriplts(true);//	колеса включить пытаемся
							}
								// This runs on every expired check, so a car still within 15 m of
								// what it hit waits a full new interval.
								lastTimeAccident=Time.time;//		поменяли время последней аварии
						}

				}//	конец

					// Same distance-based detail switch as in the police branch. This one also
					// turns off the fire effect whenever the meshes change.
					if(lowPolyMesh!=null)//есть лоу поли меш
					{
						if(distance1<distanceStartHighMesh)//		если близко
						{
							if(isNowLowPoly||(highPolyMesh.activeSelf==false))//		если сейчас лоу поли или хай выкл
							{
								highPolyMesh.SetActive(true);//		активировать хай поли
								lowPolyMesh.SetActive(false);//		деактивировать лоу поли
								isNowLowPoly=false;//переходим на высокополигональный
							}	

						}
						else//		если далеко
						{
							if(isNowLowPoly==false)//		если сейчас хай поли
							{
								if(isCanBlow==false||(isCanBlow==true&&currentCarHealth>0))//	и бомба не может взорваться, или хп больше нуля тобше все равно это машины что не взрывоопасные всегда или просто живы, после разворота, крашианя и мориты авто взорваны остаются
								{

										lowPolyMesh.SetActive(true);//		активировать лоу поли
										highPolyMesh.SetActive(false);//		деактивировать хай поли
										if(carFireNav!=null&&carFireNav.activeSelf)
										{
											carFireNav.SetActive(false);// 		выкл огня если был включен
										}
								}
								isNowLowPoly=true;//	переходим на низкополигональный модель						
							}
							else//		если сейчас лоу поли
							{
								if(distance1<distanceStartVisibleMesh)//		если близко
								{
									if(isVisibleLowPoly==false)//		если не видно
									{
										if(isCanBlow==false||(isCanBlow==true&&currentCarHealth>0))//	и бомба не может взорваться, или хп больше нуля тобше все равно это машины что не взрывоопасные всегда или просто живы, после разворота, крашианя и мориты авто взорваны остаются
										{
												lowPolyMesh.SetActive(true);//		активировать лоу поли
												highPolyMesh.SetActive(false);//		деактивировать хай поли
												if(carFireNav!=null&&carFireNav.activeSelf)
												{
													carFireNav.SetActive(false);// 		выкл огня если был включен
												}
												isNowLowPoly=true;//	переходим на низкополигональный модель
										}



										isVisibleLowPoly=true;//			видно авто сейчас
									}
								}
								else//		если далеко
								{
									if(isVisibleLowPoly==true)//		если видно
									{
										lowPolyMesh.SetActive(false);//		деактивировать лоу поли
										highPolyMesh.SetActive(false);//		деактивировать хай поли	
										if(carFireNav!=null&&carFireNav.activeSelf)
										{
											carFireNav.SetActive(false);// 		выкл огня если был включен
										}										
										isNowLowPoly=true;//	переходим на низкополигональный модель
										isVisibleLowPoly=false;//		видно авто сейчас
									}
								}
							}
						}
					}
	
			}
			time=Time.time;
		}
	


	}//конец апдейта

//=========================================Ganged Start Initialise Appear=========================================


	void OnTriggerEnter(Collider other)//	вошло в трикер
	{
		// Waypoint triggers only count when the collider's name matches points[currentPoint] and
		// its parent is currentRoadLine. Points from other lines, or points out of order, are
		// ignored.
		if(other.gameObject.tag=="WayPoint")//	точка маршрута
		{
			if(_IsPoliceCar==false||(isInShootingZone==false&&_IsPoliceCar))//	не полиция или полиция и не в зоне стрельбы(не болтать по пояьцейские машины и их точки)
			{
				if(_IsCarForMission==false)	//	если не для миссии
				{
					// The bounds check comes before points[currentPoint] is read, so a stale index
					// cannot read past the array.
					if(currentRoadLine&&currentPoint<points.GetLength(0)&&other.name==points[currentPoint].name)//	если есть у машины линия траектории и точка не за границей
					{
						WayPointCarScript wayPointCarScript=other.gameObject.GetComponent<WayPointCarScript>();//		скрипт точки
						if(wayPointCarScript)//			поддержка точки с нового скрипта
						{				
							if(wayPointCarScript.gameObject.transform.parent.gameObject.Equals(currentRoadLine.gameObject))//				если тот самый родитель
							{
									if(wayPointCarScript._IsLowSpeedBeforeAction)//			если понижаем скорость перед действием
									{
										nav.speed=10;//			понижаем скорость
									}
									else if(wayPointCarScript._IsUpSpeed)//			если повыш скорость перед действием
									{	
										nav.speed=_SpeedNavStart;//			скорость увеличили
									}
								// Reaching point 0 of a line means the car has entered the
								// crossroad it claimed. CrossRoadPass releases that crossroad 2 s
								// later.
								if(currentPoint==0)//	перекресток, после первой транзитной точки траектории начнется ожидания была
								{
									if(crossRoad!=null)//	на перекрестке тогоделайся всякое
									{
 										StartCoroutine(CrossRoadPass());//  машина пересекать перекресток начала 
									}						
								}
								currentPoint++;//		переходим на следующую точку
								//могут быть повороты не 90 градусов это точка поворота на угол авто влево и вправо и нейтаральная точка прямая(0)
								highPolyMesh.transform.rotation=Quaternion.Euler(wayPointCarScript.angleCarDrive,highPolyMesh.transform.eulerAngles.y,0f);						
								lowPolyMesh.transform.rotation=highPolyMesh.transform.rotation;
								
								// The nav height tracks the slope. Above 6 degrees it drops 0.22
								// below the saved default. Below -6 degrees it rises 0.1.
								// Otherwise it returns to the default.
								if(wayPointCarScript.angleCarDrive>6)//			угол меньше 90
								{
									nav.baseOffset=baseOffsetNavDefault-0.22f;//			смещение вниз оси y(высота движения фары)
								}
								else if(wayPointCarScript.angleCarDrive<-6)//		  если меньше -90 градусов
								{
									nav.baseOffset=baseOffsetNavDefault+0.1f;//			смещение вниз на 0.22 оси y(высота движения фары)
								}
								else//				градус меньше 90 градусов
								{
									nav.baseOffset=baseOffsetNavDefault;//			возвращаем назад ось y
								}
								// At the end of a line the index wraps to 0. The next line is
								// taken from currentNextRoadLine if one was given, or picked at
								// random from finishRoadLineList. If that list is empty, the same
								// points are driven again.
								if(currentPoint>=points.GetLength(0))//				если диаметр точек на траектории больше или равен количества точек, дорога окончена
								{
									currentPoint=0;//			текущую точку обратно на ноль, начинаем доро	гу сначала
									IsOnCrossRoad=true;//		это на юзаетсятак или иначе перекресток засчиатн
									int finishRoadCount=currentRoadLine.finishRoadLineList.Count;//  сколько у дороги конечных указателей может быть(того, куда ехать машине или человеку, если случайная дорога - это конечный путь дороги)
									if(finishRoadCount>0)//				есть конечные указатели для трасс 
									{
										if(currentNextRoadLine!=null)//		есть следующия дорога уже назначенная и надо её присвоить , иначе тоненькие линии навигации, не красивенько
										{
											currentRoadLine=currentNextRoadLine;//		текущая теперь следующая
											currentNextRoadLine=null;//		а нету вообще она становиться
										}
										else//		нету следующей
										{
											currentRoadLine=currentRoadLine.finishRoadLineList[UnityEngine.Random.Range(0,finishRoadCount)];//	выбираем новую дорогу(траекторию полностью)											
										}
										points=currentRoadLine.pointList;//			ставим список точек новой дороге
									}
									TurnWheels(points[currentPoint],true);//	повернем передние колеса,для красоты и согласно точкам траектории с задержкой
									// Before moving on, the car checks the crossroad at this end
									// point. If another car holds it, this car brakes hard to zero
									// and waits for Update to retry. Otherwise it claims the
									// crossroad at once.
									if(IsCrossRoadBusy(wayPointCarScript.CrossRoadObject))//			куда выходим, занят ли перекресток,игнорируем ли мы его ввиду машины перед фарой, двхигающейся так скаааать
									{//выйти не можем уже
										crossRoad=wayPointCarScript.CrossRoadObject;//			сменили перекресток фары
										IsWaitWhileCrossRoadBusy=true;//				ждем, пока он свободным будет$
										lastTimeCrossWait=Time.time;//				первое время проверки
										nav.acceleration=2000f;//					скорость сразу обнулить, торможение типа дк авторйайдер, но для фары
										nav.speed=0f;//				все равно обнулим
										nav.Stop();//	нав стоп
										SetWheelScriplts(false);//	колеса выключить
										// The short accident timer set here is only read once
										// isAccident is true. The wait itself is driven by
										// IsWaitWhileCrossRoadBusy.
										timeWaitInAccident=2f;//	время короткое
										lastTimeAccident=Time.time;//	шкала пошла
									}
									else//если не занят - всегда свободен
									{
										GoInCrossRoad(wayPointCarScript.CrossRoadObject);//			заходим на него
										crossRoad=wayPointCarScript.CrossRoadObject;//			сменили перекресток фары
									}
								}
								else//			если еще в пути
								{
									TurnWheels(null,true);//	развернул колеса на готовый бви поворот задержанный
								}
								
								_DirectionMoving=currentRoadLine._DirectionMoving;//		формалити задали направление

							}
						}
						// Any matching waypoint ends trigger handling here, so a waypoint is never
						// also treated as a collision.
						return;//	точка маршрута обработана
					}
				}
			}
		}
		// A hit from the player, either on foot or in a car, puts this car into an accident.
		// Collisions are skipped while the player is in the tank, and also if the car is already
		// in an accident.
		if(isAccident==false&&other.gameObject.tag=="Player"&&CarPlayerScript.isInTankNow==false)//		тг плеер и танк джон не в танка джоне, чтобы не было танков в танке, в смысле проблем с коллизией//фары навигации
		{
			lastTimeAccident=Time.time;//		время последней аварии
			isAccident=true;//		попала в аварию
			nav.speed=0;//		скорость ноль
			SetWheelScriplts(false);//	если авария, колеса выключили, чтобы делать красиво
			positionWayPointInFront=other.gameObject.transform;// установили пойнт впереди, позиция преследователя после аварии
			if(PlayerScript._IsCarControll)//		если мы управляем авто,тогда всякое случается
			{
				// Collider.ToString contains the collider's type name, so this test is true when
				// the hitting collider is a CapsuleCollider.
				if(other.ToString().Contains("Capsule"))//			если нет авто впереди
				{
					nav.acceleration=400;//			ускорение торможения авто для разбивания сарая в щепки
					StartCoroutine(SetDamageByOtherCar(other,10,false, true));//			damage 10 from front
				}
				else if(_IsPoliceCar&&isInShootingZone==true)//	это полицейская корова, ввиду перехватывает наезд
				{
					nav.acceleration=10;//			ускорение торможение полицейской коровы
					StartCoroutine(SetDamageByOtherCar(other,30,true, true));//			damage 30 from back
				}
				else
				{
					nav.acceleration=400;
					isAccident=true;
					timeWaitInAccident=2f;
					lastTimeAccident=Time.time;
				}
			}
			else if(_IsCarForMission==false&&isTank==false)//	это не миссионная машина и это не танк отыгрывает боеву мелодию
			{
				nav.acceleration=400;//			ускорение торможения авто-взрыв, спсибо-текли
				carStop.Play();//			- стоппинг, если наехали на машину сзади её и мы не в авто
			}
			// A player on foot bumping into a stealable car makes it ready to steal and gives the
			// player both the drivable car and this car. A car that cannot be stolen knocks the
			// player back instead.
			if(PlayerScript._IsCarControll==false&&other.ToString().Contains("Capsule"))//	если мы не в машине
			{
				if(_CanBeGanged)//	можно угнать машину
				{
					_IsReadyForGanged=true;//		это безрадостно, можно угнать
					other.gameObject.GetComponent<PlayerScript>()._CarGangedForDrive=_CarForDrive;//		из скрипта игрока назначили нам игровую фару
					other.gameObject.GetComponent<PlayerScript>()._CarGangedNav=gameObject;//		и нав фару назначили: гы гы это было мило гы гы
				}
				else//		нельзя угнать
				{
					// When the car cannot be stolen, the player is pushed along this car's forward
					// direction with an impulse of 100.
					other.gameObject.GetComponent<Rigidbody>().AddForce(transform.forward*100f,ForceMode.Impulse);//		Чпок в лоб
					GameObject.Find("MainPlayer").GetComponent<PlayerScript>().AccidentByCar();//	визуальные помехи при попадании в фару	
					if(gameObject.activeInHierarchy)
					{
						timeWaitInAccident=7f;//		нету сердобольных тут
						lastTimeAccident=Time.time;//	авария была
					}
				}
			}
			else if(_IsPoliceCar)//	это полицейская не управляемая машина
			{
					timeWaitInAccident=7f;//		нету сердобольных тут
					lastTimeAccident=Time.time;//	авария была
			}
			else
			{
					timeWaitInAccident=7f;//		нету сердобольных тут
					lastTimeAccident=Time.time;//	авария была
			}
		}
		else if(other.gameObject.layer==LayerMask.NameToLayer("Car")&&nav.speed>0) //	случайно другая фара проехала спереди нав фара
		{
			CarScript carScriptOther=other.gameObject.GetComponent<CarScript>();//	машинный другой скрипт
			nav.Stop();//		стоп
			other.gameObject.GetComponent<Rigidbody>().isKinematic=true;//	кинематик команда для разворота
			lastTimeAccident=Time.time;//		время последней аварии
			isAccident=true;//		попала в аварию
			nav.acceleration=5000;//		ускорение торможение машины очень резкое всегда
			nav.speed=-100;//		скорость ноль - в обратную
			SetWheelScriplts(false);//	колеса выключили сразу
			other.gameObject.GetComponent<Rigidbody>().isKinematic=false;//	кинематик команда для разворота
			if(isTank)//	если мы танк,тогда мы не бьемсо
			{
				carScriptOther.timeWaitInAccident=5f;//		нету сердобольных тут
				carScriptOther.isAccident=true;//	авария будет
			}
			else if(carScriptOther.isAccident)//	это другей тоже бабахнул
			{
				timeWaitInAccident=5f;//		нету сердобольных тут
			}
			else
			{
				timeWaitInAccident=2f;//		ожидание
			}
			lastTimeAccident=Time.time;//		время последней аварии
			positionWayPointInFront=other.gameObject.transform;// установили пойнт впереди, позиция преследователя после аварии
		}
		else
		{
			// While the player is aiming, a player bullet touching a visible high-poly car adds
			// this car's position to the aim list. The recorded point is later matched in Update
			// to apply strike damage.
			if(isNowLowPoly==false&&PlayerScript._IsFindingAimForShoot)//	если сейчас высокополигональный,и если идет прицеливание идет
			{		
				if(PlayerScript._IsFindingAimForShoot||PlayerScript._IsJabStrikeShootNow)//	прицелились или ударили
				{			
					if(currentCarHealth>0&&other.gameObject.tag=="BulletPlayer")//	попала пуля в мою фару, при прицеливании - отметили, что мы были в прицеле авто
					{
							if(GetComponentInChildren<Renderer>().isVisible)
							{							
								lastAimCoordinate=new AimDistance(transform.position,distance1,false,false);//	новая точка прицела
								PlayerScript.AimCoordinateList.Add(lastAimCoordinate);//	целимся типа в последнюю тошку фары
							}
						return;//	Не можем другое прицелить
					}
				}
			}
			// Only while the player drives a tank and this car can blow up. A side trigger always
			// causes an accident. The middle trigger causes one only when this car is not behind
			// that trigger's point within 13.75.
			if(PlayerScript._IsCarControll&&CarPlayerScript.isInTankNow&&isCanBlow)
			{
				if(isAccident==false&&other.gameObject.tag=="TankTrigger")//	авария не была и тригерром танка задели
				{
					bool isMiddle=true;// танк в центре тригера????
					if(other.gameObject.name.Contains("LeftTrigger")||other.gameObject.name.Contains("RightTrigger"))//	левый тригер или правый
					{
						isMiddle=false;// танк НЕ в центре тригера????
					}
					if(isMiddle&&!TrafficController.IsBehindPoint(other.transform,transform,13.75f)||!isMiddle)//	машина нето угрожает впереди
					{
						lastTimeAccident=Time.time;//		время последней аварии
						isAccident=true;//		попала в аварию
						nav.speed=0;//		скорость ноль
						SetWheelScriplts(false);//	если авария, колеса выключили, чтобы делать красиво
						nav.acceleration=10000;//		ускорение торможение газанул почти до чёрта
						isAccident=true;//		попала в аварию
						timeWaitInAccident=5f;//		нету сердобольных тут
						lastTimeAccident=Time.time;//	авария была
						positionWayPointInFront=other.gameObject.transform;// установили пойнт впереди, позиция преследователя после аварии
					}
				}
				// Zero health still passes this check. Only a fully blown car, which sits at -1,
				// is excluded.
				if(other.gameObject.tag=="Player"&&currentCarHealth>=0)//	тг плеер,едет танк джон и мы, невзорвана машина
				{
					StartCoroutine(GetComponent<CarBlow>().GetAccidentWithTank(other.gameObject.GetComponent<Rigidbody>()));//		получает танк аварию,его силы и анимация попадания, уже не сарай, а игрок уже выскочил типа
					positionWayPointInFront=other.gameObject.transform;// установили пойнт впереди, позиция преследователя после аварии
				}
			}
		}
	}//конец трикера



	//=======================================================================Main--Func--In--Here======================================================================
	public IEnumerator LaunchPoliceManFromCar()//	выпустить наружу полицейских из машины
	{ 
		// Officers step out on alternating sides along world X, at +1.5 then -1.5. The side flips
		// only for a living officer, and each officer, dead or not, takes 0.7 s.
		float dist=0;//	первое время дистанция цикла выходов из машины при выпуске копов
		// Officers appear one second after the car stops.
		yield return new WaitForSeconds(1f);//	ждем секунду, чтобы как могли вывыходили копами
		PoliceWalkScript._IsPoliceLaunchedFromCar=true;//	активировали копов в машине для игрока сюда вырываются
		foreach(GameObject policeMan in policeManInCar)
		{

			if(policeMan.GetComponent<PoliceWalkScript>().isDead==false)//	не мертвый коп
			{
				if(dist==1.5f)//	когда один вышел опять-луче
				{
					dist=-1.5f;//-- и в качал в зад вышел
				}
				else//	когда в зад вышел копом линейный
				{
					dist=1.5f;//++  в перед
				}
				policeMan.transform.position=transform.position+new Vector3(dist,0f,0f);//	двигаем в сторону вылетающую копов ввиду авто 
				
				policeMan.SetActive(true);//		выпускаем по человечиски копов в телевизор
			}

			yield return new WaitForSeconds(0.7f);//	по очередно выпустили копов при вылетении

		}
	}


	/// <summary>
	/// Every officer is revived and hidden, whatever state it was in. The stopped flag is cleared
	/// so the chase can start again.
	/// </summary>
	public void LaunchBackPoliceManInCar()//	вернуть копов назад в машину
	{
		foreach(GameObject policeMan in policeManInCar)
		{			
			policeMan.GetComponent<PoliceWalkScript>().isDead=false;//	оживляем копов снова
			policeMan.SetActive(false);//		возвращаем по человечиски копов в машину
		}
		PoliceWalkScript._IsPoliceLaunchedFromCar=false;//	деактивировали копов в машине для игрока сюда вырываются
		_IsPoliceCarStopedBeforePlayer=false;                //  машина уже не остановилась
	}



	//=============
	public void SetDamage(int damage)//	установить урон
	{
		currentCarHealth-=damage;//	хп уменьшаем
		if(currentCarHealth<=0)//	вообще здоровья нету
		{
			// Pinning at -1 keeps later damage from driving health further negative. Checks like
			// >=0 then reliably treat the car as blown.
			currentCarHealth=-1;//	установим ровно, чтобы не было тестов на мин значения после взрыва и так сказать добили
			if(carFireNav!=null)
			{
				carFireNav.SetActive(true);// 		вкл огня если был выключен
			}
			// The moment of death is stored so Update can give the wreck back to traffic 30 s
			// later.
			timeOutOfCar=Time.time;//	хп кончилось время выкидывания дня
			if(nav.isActiveAndEnabled)
			{
				nav.Stop();//спомоща навигатора нав стоп
			}
		}
		else if(currentCarHealth<35)//	сломана на 50%
		{
			// A non-null carMeshDrive is taken to mean all six damage meshes are assigned.
			if(carMeshDrive!=null)//		объект имеет заданные поля меши разломанные
			{
				carMeshDrive.SetActive(false);//	обычный меш выключили
				carMesh1Drive.SetActive(false);//	первый меш выключили
				carMesh2Drive.SetActive(true);//	второй меш включили
				carMeshNav.SetActive(false);//	обычный меш навигации выключили
				carMesh1Nav.SetActive(false);//	первый меш  навигации выключили
				carMesh2Nav.SetActive(true);//	второй меш навигации включили
			}
			if(carFireNav!=null)
			{
				carFireNav.SetActive(false);// 		выкл огня если был включен
			}
		}
		else if(currentCarHealth<75)//	сломана на 75%
		{
			if(carMeshDrive!=null)//		объект имеет заданные поля меши разломанные
			{
				carMeshDrive.SetActive(false);//	обычный меш выключили
				carMesh1Drive.SetActive(true);//	первый меш  включили
				carMesh2Drive.SetActive(false);//	второй меш выключили
				carMeshNav.SetActive(false);//	обычный меш навигации выключили
				carMesh1Nav.SetActive(true);//	первый меш  навигации включили
				carMesh2Nav.SetActive(false);//	второй меш навигации выключили
			}
			if(carFireNav!=null)
			{
				carFireNav.SetActive(false);// 		выкл огня если был включен
			}
		}
		else//	если вданный момент целая машина
		{
			if(carMeshDrive!=null)//		объект имеет заданные поля меши разломанные
			{
				carMeshDrive.SetActive(true);//	обычный меш включили
				carMesh1Drive.SetActive(false);//	первый меш выключили
				carMesh2Drive.SetActive(false);//	второй меш выключили
				carMeshNav.SetActive(true);//	обычный меш навигации включили
				carMesh1Nav.SetActive(false);//	первый меш  навигации выключили
				carMesh2Nav.SetActive(false);//	второй меш навигации выключили
			}
			if(carFireNav!=null)
			{
				carFireNav.SetActive(false);// 		выкл огня если был включен
			}
		}

	}
	//=======================================================


	public IEnumerator SetDamageByOtherCar(Collider other, int damage, bool isFromBack, bool needImpuls)//	урон авто от другой машины, при наезде на неё в авто игры
	{
		PlayerScript playerS=GameObject.Find("MainPlayer").GetComponent<PlayerScript>();//	махина навдиатора по ходу игрока в жизни 
		playerS._CarGangedNav.GetComponent<CarScript>().SetDamage(damage);//	необходимые разломы от столкновения на 35-50 процентов повреждения фары
		if(needImpuls)//	нужно толкнуть фору
		{
			bool wallDetection=playerS.joystickCarScript.enableWallDetection;
			playerS.joystickCarScript.enableWallDetection=false;//	стена не считается, просто подталкиваем игровую машину вперед
			// Camera follow distance and height are raised by half while the hit plays out, then
			// divided back by the same 1.5 after 0.5 s, or after 1 s for a front hit. For example,
			// a follow distance of 6 goes to 9 and back to 6.
			playerS.joystickCarScript.followDistance=playerS.joystickCarScript.followDistance*1.5f;//	дистанция преследвоания машины увеличить
			playerS.joystickCarScript.followHeight=playerS.joystickCarScript.followHeight*1.5f;//	высота преследования машины увеличить высоты больше дистанция
			if(damage>0)//	есть урон от столкновения
			{
				if(isFromBack)//	это фара с какого бока, спереди или сзади
				{
					carStrike.Play();//	звук удара
					other.gameObject.GetComponentInParent<Rigidbody>().AddForce(transform.forward*50000,ForceMode.Impulse);//		Увеш машиний от больших сил бросок обсолютно
				}
				else//	это фара сзади
				{
					carStrike.Play();//	звук удара
					other.gameObject.GetComponentInParent<Rigidbody>().AddForce(transform.forward*5000,ForceMode.Impulse);//		средний массовый урон по телу авто боом
					// During a front hit this car loses its drag for 0.5 s so the 5000 impulse can
					// push it back. Drag is then set to 200, which stops it.
					GetComponent<Rigidbody>().drag=0.1f;//	0,1f торможения только при столкновениях
					GetComponent<Rigidbody>().AddForce(other.transform.forward*5000,ForceMode.Impulse);//		средний массовый урон по телу авто боом-в обратную сторону тайминг
					yield return new WaitForSeconds(0.5f);
					GetComponent<Rigidbody>().drag=200f;//		0,1f торможения только при столкновениях - обратно на инвективный режим
				}
			}
			yield return new WaitForSeconds(0.5f);
			playerS.joystickCarScript.followDistance=playerS.joystickCarScript.followDistance/1.5f;//	дистанция преследвоания машины вернуть обратно		
			playerS.joystickCarScript.followHeight=playerS.joystickCarScript.followHeight/1.5f;//	высота преследвоания машины вернуть обратно
			playerS.joystickCarScript.enableWallDetection=wallDetection;
		}
		// If the stolen car's health is gone, the player is taken out of it and the blast sound
		// plays from this car.
		if(playerS._CarGangedNav.GetComponent<CarScript>().currentCarHealth<=0&&PlayerScript._IsCarControll)
		{
			playerS.SitInCar();//	вытошнило игрока из сарая
			carBlow.Play(); //	взорвали игровую сразу фару
		}
		yield return null;//	конец корутины
	}
//===============================================================
	public void SetNotReadyForGang()//	поставить фару не готовой к угону и этот скрипт и деактивировали
	{
		_IsReadyForGanged=false;//		не готова для угона теперь
		nav.speed=_SpeedNavStart;//		установли нав фара скорость
		isAccident=false;//		авария нету
		nav.acceleration=30;// 		ускорение торможение возвращаем в норму
		currentCarHealth=100;//	здоровье оживем
		// A non-null carMesh1Nav is taken to mean the fire effect and the other damage meshes are
		// also assigned.
		if(carMesh1Nav!=null)//		объект имеет заданные поля меши разломанные
		{
			carFireNav.SetActive(false);// 		выкл огня если был включен
			carMesh1Nav.SetActive(false);//	первый меш выключили
			carMesh1Drive.SetActive(false);//	первый меш выключили
			carMesh2Nav.SetActive(false);//	второй меш выключили
			carMesh2Drive.SetActive(false);//	второй меш выключили
			carMeshNav.SetActive(true);//	обычный меш включили
			carMeshDrive.SetActive(true);//	обычный меш включили
		}

		TurnWheels(null,false);
		//fix for spawn cars after explode for frame logic
		isNowLowPoly=false;//возвращаем в норму не смотря на проблему регенерации моделей и всех объектов
		isVisibleLowPoly=true;//возвращаем в норму
		if(driver!=null&&secondDriver!=null)//	зесь был водитель
		{
			driver.SetActive(true);//	вкл водитель на месте
			secondDriver.SetActive(true);//	вкл водитель на сиденье
			secondDriver.transform.localPosition=positionDriver;//	позиции положение стандартного отсчёта
			secondDriver.transform.localRotation=rotationDriver;//	поворот класса транспендерального объекта локального водителя назад к стартовому позижу
			secondDriver.GetComponent<Animator>().SetTrigger("Drive");//		сидим в машине скорей нужно
		}
		if(_CanBeGanged)//	можно угнать
		{
			_IsOnRadarShown=false;//		убрала её с радара
			_CarForDrive.GetComponent<CarPlayerScript>()._fuelQuantity=0.75f;		//	игровая фара для управления(у нас два состояния, навигаГорские, и игровые,но это два игровых обьекта - нав фара и игровая)
		}
		IsWaitWhileCrossRoadBusy=false;//не ждет уже фара
		crossRoad=null;//  высвобождаем первый доступный крест перекресток
		if(isCanBlow)//    фара может взорваться
		{
			GetComponent<CarBlow>().BackFromBlow();//  бекключение нету взрыва
		}
	}
//===============================================================
	public void SetCarOnRoadLine(RoadLineScript roadLineScript,RoadLineScript nextRoadLineScript)//	установить новую траекторию, так сказать поменять местоположение авто, при переходе игрока по точкам траектории
	{
		if(roadLineScript)//дорога есть
		{
			SetNotReadyForGang();//	устанавливаем не готовой для угона
			if(_CanBeGanged)//	если фара может быть угнанной
			{
				isTank=_CarForDrive.GetComponent<CarPlayerScript>().isTank;//	может быть это танк сменилось
				if(_CarForDrive.GetComponent<CarPlayerScript>()._fuelQuantity<0.75f)
				{
					_CarForDrive.GetComponent<CarPlayerScript>()._fuelQuantity=0.75f;//		возвращаем в норму не смотря на проблему регенерации бензина
				}
			}
			currentCarHealth=100;
			// The NavMeshAgent is disabled while the transform is moved, then enabled again, so
			// the agent starts from the new position.
			nav.enabled=false;//  отключаем навигатор
			currentRoadLine=roadLineScript;//	текущая дорога новая установилась
			currentNextRoadLine=nextRoadLineScript;//	следующая дорога новая установилась
			points=roadLineScript.pointList;//			ставим список точек новой дороге
			_DirectionMoving=currentRoadLine._DirectionMoving;//направление сменили движения
			for (int i = 0; i < points.GetLength(0); i++)
			{
				float  distance=Vector3.Distance(points[i].position,positionPlayer.position);//дистанция от игрока до точки траектории, с радиусом альфа
				// If no point is in range, currentPoint keeps its previous value. The check below
				// clamps it to the last point when that value is past the end.
				if(distance<=distanceStartVisibleMesh)//	растояние на обходе картах от игрока - это не всякий раз самая ближняя точка
				{
					if(i>0)//	не стартовая точка
						{
						currentPoint=i-1;//				текущая точка ближайшей к игроку точки
					}
					else//	может быодним на первую точку игрок наехает, а не выходил за предел 10-ленея траектории 11
					{
						currentPoint=0;
					}					
					break;//	прервать цикл
				}
			}
			if(currentPoint<points.GetLength(0))//	было до это
			{
				transform.position=points[currentPoint].position;	//позиция движения фары в игровуюшке
			}
			else//	новый текущий оч-ень большой
			{
				currentPoint=points.GetLength(0)-1;
				transform.position=points[points.GetLength(0)-1].position;	//позиция движения фары в игровуюшке последней точки траектории, если вдруг диаметр пощитается не правильно
			}
			
			nav.enabled=true;	//включить навигатор движения элемен авто
			gameObject.SetActive(true);//		активировать машину
			IsWaitWhileCrossRoadBusy=false;//не ждет уже фара
			crossRoad=null;//  высвобождаем первый доступный крест перекресток
			if(currentPoint+1<points.GetLength(0))//		не конечная точка
			{
				transform.LookAt(points[currentPoint+1]);//	фара смотрит в сторону точки, чтобы поехать потом туда, и чтобы не встала бессердечно
			}
			else//		а таня друг конец
			{
				// At the last point there is no next point to face, so the car faces the player
				// instead.
				transform.LookAt(positionPlayer);//	фара смотрит в сторону игрока - тоб не торчалаа машина неправильной мишенью
			}		
			if(nav.isActiveAndEnabled)
			{
				nav.Resume();//навигатор начал работать в определенной точке и в определенном месте,5000 по траектории прыж
			}
			else
			{
				nav.enabled=true;//	включить навигатор движения элемен авто
				nav.Resume();//навигатор начал работать в определенной точке и в определенном месте,5000 по траектории прыж
			}
		}
	}
	//================================
	public bool IsVisibleCarInCamera()//	бежит ли машина в процесе видимости в камере игровой
	{
		if(lowMeshRenderer&&lowMeshRenderer.isVisible)
		{
			return true;//	виден
		}
		return false;//	нет
	}


	/// <summary>
	/// The crossroad stores only one car ID. A second car entering overwrites it, although both
	/// entries stay in the busy list.
	/// </summary>
	public void GoInCrossRoad(RoadLineScript crossRoadObject)//		выехали на перекресток
	{
		if(crossRoadObject!=null)
		{
			crossRoadObject.carIDOnCrossRoad=_ID;//			передали новый айдишник машины перекрестку
			CrossRoadBusy.Add(crossRoadObject);//				положили в список присутствия для проверки перекрестка
		}
	}

	/// <summary>
	/// Removes every busy entry whose stored car ID equals this car's _ID, whatever crossroad is
	/// passed in. A null argument does no harm.
	/// </summary>
	public void GoOutCrossRoad(RoadLineScript crossRoadObject)//	ушли с перекрестка
	{
		for(int i=CrossRoadBusy.Count-1;i>=0;i--)
		{
			if(CrossRoadBusy[i].carIDOnCrossRoad==_ID)
			{
				CrossRoadBusy.RemoveAt(i);//			убрали из списка присутствия для проверки перекрестка
			}
		}
	}
	/// <summary>
	/// A crossroad is busy when it is in the busy list and its stored car ID belongs to another
	/// car. A crossroad this car holds never blocks it. The first null entry, or a null argument,
	/// makes the result false without checking later entries.
	/// </summary>
	public bool IsCrossRoadBusy(RoadLineScript crossRoadObject)//	перекресток свободен ли
	{
			foreach(RoadLineScript busyObject in CrossRoadBusy)
			{			
				if(busyObject==null||crossRoadObject==null)//	элемента перекрестка нету вообще
				{
					return false;//			свободен перекресток
				}
				else if(busyObject._ID==crossRoadObject._ID&&_ID!=crossRoadObject.carIDOnCrossRoad)//		совпал ид перекрестка с ид машины то едет да значит не свободен
				{
					return true;//	не свободен перекресток
				}				
			}
		return false;//			свободен перекресток
	}
	//======================
	public IEnumerator CrossRoadPass()//	проехали перекресток
	{
		yield return new WaitForSeconds(2f);//  после 2 секунд
		IsOnCrossRoad=false;//		это на юзаетсятак или иначе перекресток засчиатн
		if(crossRoad!=null)
		{
			GoOutCrossRoad(crossRoad);//			выехала с перекрестка
			crossRoad=null;//			нету более перекрестка	
		}		
		IsWaitWhileCrossRoadBusy=false;//			и ждать не надо
	}

	/// <summary>
	/// wheelScriptsEnabled holds the last value applied, so wheel scripts are touched only when the
	/// state really changes.
	/// </summary>
	private void SetWheelScriplts(bool value)//	установить скрипты на колесах фары
	{		
		if(_IsHaveWheel&&wheelScriptsEnabled!=value)//	есть колеса и состояние они изменились относительно переменной
		{
			wheelScriptsEnabled=value;//	ставим значение то что уже знаем
			foreach(WheelCarScript wheelScript in wheels)
			{
				wheelScript.enabled=value;//	выключаем или включаем скрипты у колес фар зачем то
			}
		}
	}
	/// <summary>
	/// Starts as true, so the SetWheelScriplts(false) call in Start does disable the wheels.
	/// </summary>
	private bool wheelScriptsEnabled = true;		// Ну и фикс скачка, срабатывающий разных случаях в дарма
	//============================================================
	private void TurnWheels(Transform watchPoint, bool withDelay)//	повернуть передние колеса
	{
		if(_IsHaveWheel)//		есть колеса
		{
			for(int i=0;i<4;i++)//		все 4 колеса
			{
				if(wheels[i]._IsFrontWheel)//	если колеса переднне нужно поворачивать их посто дрнному пути в неком градусе для красоты
				{
					if(watchPoint)//		не ноль и не пустота
					{
						wheels[i].transform.LookAt(watchPoint);//	смотрим на точку для правильного угла переднего колеса
					}
					else//	ноль вообще координаты
					{
						wheels[i].TurnLeftRightWheel(0,withDelay);//	просто серединка руля и колес установилась с задержкой или без,смотря какую команда даст
					}
				}
			}
		}
	}

	//========================END=VSPOMOGATELNIE=FUNCTIION================================
}//конец класса
