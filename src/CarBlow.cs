/*
 * Blows a car apart into separate physics pieces and later puts it back together. Start records
 * the local position and rotation of each part, and the body's scale. BlowUp and
 * GetAccidentWithTank are coroutines that add Rigidbodies, enable part colliders and apply
 * impulses, pausing between stages. BackFromBlow reverses either of them using the recorded poses.
 * Police cars only use the body and wheels. For them, the roof, doors, hood and bumper are never
 * read.
 */
using UnityEngine;
using System.Collections;

public class CarBlow : MonoBehaviour {
	public GameObject roof;
	private Vector3 positionRoof;
	private Quaternion rotationRoof;
	
	
	public GameObject doorLeft;
	private Vector3 positionDoorLeft;
	private Quaternion rotationDoorLeft;
	
	public GameObject doorRight;
	private Vector3 positionDoorRight;
	private Quaternion rotationDoorRight;
	
	public GameObject hood;
	private Vector3 positionHood;
	private Quaternion rotationHood;
	
	public GameObject body;
	private Vector3 positionBody;
	private Quaternion rotationBody;
	private Vector3 scaleBody;
	
	public GameObject driver;
	
	public GameObject bumperB;
	private Vector3 positionBumperB;
	private Quaternion rotationBumperB;
	
	/// <summary>
	/// Must hold exactly four wheels. Start writes into arrays of length 4, and both blow-ups index
	/// elements 2 and 3.
	/// </summary>
	public GameObject[] wheelList;
	private Vector3[] positionWheelList=new Vector3[4];
	private Quaternion[] rotationWheelList=new Quaternion[4];
	
	private CarScript carScript;
	
	public bool isPoliceCar;
	
	// Use this for initialization
	void Start () {
		// Runs before either blow-up, because BackFromBlow can only restore poses captured here.
		// Local values are stored, so the restore is relative to the car's own transform wherever
		// the car has moved.
		carScript=GetComponent<CarScript>();

		for(int i=0;i<wheelList.GetLength(0);i++){
			positionWheelList[i]=wheelList[i].transform.localPosition;
			rotationWheelList[i]=wheelList[i].transform.localRotation;
		}
		scaleBody=body.transform.localScale;
		positionBody=body.transform.localPosition;
		rotationBody=body.transform.localRotation;
		if(!isPoliceCar){
			positionBumperB=bumperB.transform.localPosition;
			rotationBumperB=bumperB.transform.localRotation;
			positionHood=hood.transform.localPosition;
			rotationHood=hood.transform.localRotation;
			positionDoorRight=doorRight.transform.localPosition;
			rotationDoorRight=doorRight.transform.localRotation;
			positionDoorLeft=doorLeft.transform.localPosition;
			rotationDoorLeft=doorLeft.transform.localRotation;
			positionRoof=roof.transform.localPosition;
			rotationRoof=roof.transform.localRotation;
		}
	}
	
	/// <summary>
	/// Switches to the high-poly mesh before the parts come loose, and disables the car's own
	/// BoxCollider so it does not collide with its flying parts. Every impulse on the loose parts
	/// uses the roof's axes. Because both doors use right*3 with opposite signs, they fly to
	/// opposite sides.
	/// </summary>
	public IEnumerator BlowUp(){
		carScript.SetDamage(1000);
		carScript.highPolyMesh.SetActive(true);
		carScript.lowPolyMesh.SetActive(false);
		carScript.isNowLowPoly=false;
		GetComponent<BoxCollider>().enabled=false;
		if(!isPoliceCar){
			carScript.carMesh1Nav.SetActive(false);
			carScript.carMesh2Nav.SetActive(false);
			roof.AddComponent<Rigidbody>();
			roof.GetComponent<BoxCollider>().enabled=true;
			roof.GetComponent<Rigidbody>().AddForce(roof.transform.up*7f,ForceMode.Impulse);
			
			
			doorLeft.AddComponent<Rigidbody>();
			doorLeft.GetComponent<BoxCollider>().enabled=true;
			doorLeft.GetComponent<Rigidbody>().AddForce(-roof.transform.right*3f,ForceMode.Impulse);
			
			
			doorRight.AddComponent<Rigidbody>();
			doorRight.GetComponent<BoxCollider>().enabled=true;
			doorRight.GetComponent<Rigidbody>().AddForce(-roof.transform.right*(-3f),ForceMode.Impulse);
			
			hood.AddComponent<Rigidbody>();
			hood.GetComponent<BoxCollider>().enabled=true;
			hood.GetComponent<Rigidbody>().AddForce(roof.transform.up*3f,ForceMode.Impulse);
			
			bumperB.AddComponent<Rigidbody>();
			bumperB.GetComponent<BoxCollider>().enabled=true;
			bumperB.GetComponent<Rigidbody>().AddForce(-roof.transform.forward*2f,ForceMode.Impulse);
		}
		
		// The body is released a quarter second after the panels. It is first lifted one unit
		// along its own up axis, then launched with a 1000 impulse on a 300 mass, a change in
		// speed of about 3.3.
		yield return new WaitForSeconds(0.25f);
		
		body.transform.position+=body.transform.up;
		body.AddComponent<Rigidbody>();
		body.GetComponent<Rigidbody>().mass=300f;
		body.GetComponent<BoxCollider>().enabled=true;
		
		if(!isPoliceCar){
			body.GetComponent<Rigidbody>().AddForce(roof.transform.forward*1000f,ForceMode.Impulse);
		}
		else{
			body.GetComponent<Rigidbody>().AddForce(body.transform.forward*1000f,ForceMode.Impulse);
		}
		
		// Squashes the body to half its depth. Non-police cars are halved along z and police cars
		// along y. BackFromBlow undoes this with scaleBody.
		if(!isPoliceCar){
			body.transform.localScale=new Vector3(body.transform.localScale.x,body.transform.localScale.y,body.transform.localScale.z/2f);
		}else{
			body.transform.localScale=new Vector3(body.transform.localScale.x,body.transform.localScale.y/2,body.transform.localScale.z);
		}
		// Only wheels 3 and 2 are detached. Wheels 0 and 1 stay attached, but their WheelCarScript
		// is still disabled below.
		wheelList[3].GetComponent<CapsuleCollider>().enabled=true;
		wheelList[3].AddComponent<Rigidbody>();
		wheelList[3].GetComponent<Rigidbody>().AddForce(wheelList[3].transform.up*3f,ForceMode.Impulse);
		
		wheelList[2].GetComponent<CapsuleCollider>().enabled=true;
		wheelList[2].AddComponent<Rigidbody>();
		wheelList[2].GetComponent<Rigidbody>().AddForce(wheelList[2].transform.right*5,ForceMode.Impulse);
		
		
		if(isPoliceCar){
			PlayerScript._CurrentStar=5;		
		}else{
			PlayerScript._CurrentStar=3;
			driver.SetActive(false);
		}
		for(int i=0;i<wheelList.GetLength(0);i++){
			wheelList[i].GetComponent<WheelCarScript>().enabled=false;
		}
	}
	
	/// <summary>
	/// Three stages, each a quarter second apart. The car's own Rigidbody is kinematic for the
	/// first half second so the parts can separate, and the wheels drop with a downward impulse.
	/// After that, the body is flattened to a seventh of its size, which is harder than the halving
	/// in BlowUp. The panels get explicit light masses of 20, and the bumper gets 10.
	/// </summary>
	public IEnumerator GetAccidentWithTank(Rigidbody playeRigid){
		// The player's drag is recorded here but is never changed or restored in this method.
		float rigPrev=playeRigid.drag;
		
		GetComponent<BoxCollider>().enabled=false;
		GetComponent<Rigidbody>().isKinematic=true;
		carScript.SetDamage(1000);
		carScript.highPolyMesh.SetActive(true);
		carScript.lowPolyMesh.SetActive(false);
		carScript.isNowLowPoly=false;
		carScript.carBlow.Play();
		if(!isPoliceCar){
			carScript.carMesh1Nav.SetActive(false);
			carScript.carMesh2Nav.SetActive(false);
			roof.AddComponent<Rigidbody>();
			roof.GetComponent<Rigidbody>().mass=20f;
			roof.GetComponent<BoxCollider>().enabled=true;
			
			doorLeft.AddComponent<Rigidbody>();
			doorLeft.GetComponent<Rigidbody>().mass=20f;
			doorLeft.GetComponent<BoxCollider>().enabled=true;
			
			doorLeft.GetComponent<Rigidbody>().AddForce(-doorLeft.transform.right*3f,ForceMode.Impulse);
			
			doorRight.AddComponent<Rigidbody>();
			doorRight.GetComponent<Rigidbody>().mass=20f;
			doorRight.GetComponent<BoxCollider>().enabled=true;
			doorRight.GetComponent<Rigidbody>().AddForce(-doorRight.transform.right*(-3f),ForceMode.Impulse);
			
			hood.AddComponent<Rigidbody>();
			hood.GetComponent<Rigidbody>().mass=20f;
			hood.GetComponent<BoxCollider>().enabled=true;
			
			bumperB.AddComponent<Rigidbody>();
			bumperB.GetComponent<Rigidbody>().mass=10f;
			bumperB.GetComponent<BoxCollider>().enabled=true;
		}else{
			// For police cars only the body becomes loose here, because they have no separate
			// panels. Non-police cars keep their body unsimulated and only shrink it later.
			body.AddComponent<Rigidbody>();
			body.GetComponent<Rigidbody>().mass=300f;
			body.GetComponent<BoxCollider>().enabled=true;
		}
		
		yield return new WaitForSeconds(0.25f);
		
		wheelList[3].GetComponent<CapsuleCollider>().enabled=true;
		wheelList[3].AddComponent<Rigidbody>();
		wheelList[3].GetComponent<Rigidbody>().mass=10f;
		wheelList[3].GetComponent<Rigidbody>().AddForce(wheelList[3].transform.up*(-10f),ForceMode.Impulse);
		
		wheelList[2].GetComponent<CapsuleCollider>().enabled=true;
		wheelList[2].AddComponent<Rigidbody>();
		wheelList[2].GetComponent<Rigidbody>().mass=10f;
		wheelList[2].GetComponent<Rigidbody>().AddForce(wheelList[2].transform.up*(-10f),ForceMode.Impulse);
		
		if(!isPoliceCar){
			driver.SetActive(false);
		}
		for(int i=0;i<wheelList.GetLength(0);i++){
			wheelList[i].GetComponent<WheelCarScript>().enabled=false;
		}
		
		yield return new WaitForSeconds(0.25f);
		
		// Hands the car back to physics after both delays, once the wheels and panels have been
		// released.
		GetComponent<Rigidbody>().isKinematic=false;
		
		if(!isPoliceCar){
			body.transform.localScale=new Vector3(body.transform.localScale.x,body.transform.localScale.y,body.transform.localScale.z/7f);
		}else{
			body.transform.localScale=new Vector3(body.transform.localScale.x,body.transform.localScale.y/7f,body.transform.localScale.z);
		}
		
		if(isPoliceCar){
			PlayerScript._CurrentStar=5;		
		}else{
			PlayerScript._CurrentStar=3;
		}
	}
	
	/// <summary>
	/// Undoes a blow-up by removing the added Rigidbodies and restoring the poses captured in
	/// Start. Wheel scripts are switched back on.
	/// </summary>
	public void BackFromBlow(){
		// Re-enables the car's own collider, which both blow-ups turned off. Unity's Destroy
		// removes the Rigidbodies at the end of the frame, so the restored poses can be disturbed
		// for that one frame.
		GetComponent<BoxCollider>().enabled=true;
		if(!isPoliceCar){
			Destroy(bumperB.GetComponent<Rigidbody>());
			bumperB.GetComponent<BoxCollider>().enabled=false;
			bumperB.transform.localPosition=positionBumperB;
			bumperB.transform.localRotation=rotationBumperB;
			
			Destroy(hood.GetComponent<Rigidbody>());
			hood.GetComponent<BoxCollider>().enabled=false;
			hood.transform.localPosition=positionHood;
			hood.transform.localRotation=rotationHood;
			
			Destroy(doorRight.GetComponent<Rigidbody>());
			doorRight.GetComponent<BoxCollider>().enabled=false;
			doorRight.transform.localPosition=positionDoorRight;
			doorRight.transform.localRotation=rotationDoorRight;
			
			Destroy(doorLeft.GetComponent<Rigidbody>());
			doorLeft.GetComponent<BoxCollider>().enabled=false;
			doorLeft.transform.localPosition=positionDoorLeft;
			doorLeft.transform.localRotation=rotationDoorLeft;
			
			Destroy(roof.GetComponent<Rigidbody>());
			roof.GetComponent<BoxCollider>().enabled=false;
			roof.transform.localPosition=positionRoof;
			roof.transform.localRotation=rotationRoof;
		}
		
		Destroy(body.GetComponent<Rigidbody>());
		body.GetComponent<BoxCollider>().enabled=false;
		body.transform.localPosition=positionBody;
		body.transform.localRotation=rotationBody;
		body.transform.localScale=scaleBody;
		
		// Walks the wheels from last to first, matching wheel i with the pose recorded for index i
		// in Start.
		for(int i=wheelList.GetLength(0)-1;i>=0;i--){
			Destroy(wheelList[i].GetComponent<Rigidbody>());
			wheelList[i].GetComponent<CapsuleCollider>().enabled=false;
			wheelList[i].transform.localPosition=positionWheelList[i];
			wheelList[i].transform.localRotation=rotationWheelList[i];
			wheelList[i].GetComponent<WheelCarScript>().enabled=true;
		}
	}    
}
