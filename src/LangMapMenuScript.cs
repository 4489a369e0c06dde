/*
 * Drives the map screen. SetText fills its labels in the current language and resets zoom and
 * bounds, the buttons pan the map camera to the player or target marker or zoom it in 10-degree
 * steps, and ExitMenu restores the defaults. FixedUpdate eases pans and zooms one at a time:
 * _isLerping is shared, and each button does nothing while it is set. MoveCamera clamps the camera
 * inside the map bounds, and zooming rescales both markers so they keep a readable size on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangMapMenuScript : MonoBehaviour
{
    public Text returnT;

    public Text HospitalString;
    public Text PoliceString;
    public Text PizzaString;
    public Text HasString;
    public Text YourPositionString;
    public Text NextMissiionString;
    public Text DrugDealerString;
    public Text OfficeString;
    public Text MarketString;
    public Text SupermarketString;
    public Text WarehouseString;
    public Text FactoryString;
    public Text TankString;

    public GameObject cameraMap;
    public GameObject currentLocation;
    public GameObject targetLocation;

    public float HeightUp = 50f;
    public float WidthRight = 500f;
    public float HeightDown = 400f;

    /// <summary>
    /// These are the bounds MoveCamera uses; SetText, ExitMenu and SetPlus copy the inspector
    /// values back into them.
    /// </summary>
    private float currentHeightUp = 50f;
    private float currentWidthRight = 500f;
    private float currentHeightDown = 400f;

    /// <summary>
    /// Field of view in degrees; zooming moves currentCameraView between this default of 60 and 150
    /// in steps of 10.
    /// </summary>
    private float defaultCameraView = 60f;
    private float currentCameraView = 60f;

    private float scaleX = 20f;
    private float scaleY = 20f;

    /// <summary>
    /// State of the running ease: start time and positions for a pan, or start field of view for a
    /// zoom.
    /// </summary>
    private bool _isLerping;
    private float _timeStartedLerping;
    private Vector3 _startPosition;
    private Vector3 _endPosition;
    /// <summary>
    /// Length of the ease in seconds: 1 for a pan, 0.35 for a zoom.
    /// </summary>
    public float timeTakenDuringLerp = 1f;
    /// <summary>
    /// Chooses what FixedUpdate eases: false moves the camera position, true changes its field of
    /// view.
    /// </summary>
    private bool isScaleLerpNow;
    private float _startFieldOfView;


    public void SetText()
    {
        returnT.text = TalkigsScript.ReturnString[GameControllerScript._currentLang];

        HospitalString.text = TalkigsScript.HospitalString[GameControllerScript._currentLang];
        PoliceString.text = TalkigsScript.PoliceString[GameControllerScript._currentLang];
        PizzaString.text = TalkigsScript.PizzaString[GameControllerScript._currentLang];
        HasString.text = TalkigsScript.HasString[GameControllerScript._currentLang];
        YourPositionString.text = TalkigsScript.YourPositionString[GameControllerScript._currentLang];
        NextMissiionString.text = TalkigsScript.NextMissiionString[GameControllerScript._currentLang];
        DrugDealerString.text = TalkigsScript.DrugDealerString[GameControllerScript._currentLang];
        OfficeString.text = TalkigsScript.OfficeString[GameControllerScript._currentLang];
        MarketString.text = TalkigsScript.MarketString[GameControllerScript._currentLang];
        SupermarketString.text = TalkigsScript.SupermarketString[GameControllerScript._currentLang];
        WarehouseString.text = TalkigsScript.WarehouseString[GameControllerScript._currentLang];
        FactoryString.text = TalkigsScript.FactoryString[GameControllerScript._currentLang];
        TankString.text = TalkigsScript.TankString[GameControllerScript._currentLang];

        currentCameraView = defaultCameraView;
        cameraMap.GetComponent<Camera>().fieldOfView = currentCameraView;


        currentHeightUp = HeightUp;
        currentWidthRight = WidthRight;
        currentHeightDown = HeightDown;
    }

    /// <summary>
    /// Keeps the map camera in bounds, with x within plus or minus currentWidthRight and z between
    /// -HeightDown and currentHeightUp; for example, x 620 with a width of 500 becomes 500. It does
    /// nothing during an ease, so a pan is not cut short.
    /// </summary>
    public void MoveCamera()
    {
        if (_isLerping == false)
        {
            if (cameraMap.transform.position.x > currentWidthRight)
            {
                cameraMap.transform.position = new Vector3(currentWidthRight, cameraMap.transform.position.y, cameraMap.transform.position.z);
            }
            else if (cameraMap.transform.position.x < -currentWidthRight)
            {
                cameraMap.transform.position = new Vector3(-currentWidthRight, cameraMap.transform.position.y, cameraMap.transform.position.z);
            }

            if (cameraMap.transform.position.z < -HeightDown)
            {
                cameraMap.transform.position = new Vector3(cameraMap.transform.position.x, cameraMap.transform.position.y, -HeightDown);
            }
            else if (cameraMap.transform.position.z > currentHeightUp)
            {
                cameraMap.transform.position = new Vector3(cameraMap.transform.position.x, cameraMap.transform.position.y, currentHeightUp);
            }
        }
    }

    public void SetCurrentLocation()
    {
        if (_isLerping == false)
        {
            // The camera keeps its own height; only its x and z move over the marker.
            StartLerping(cameraMap.transform.position, new Vector3(currentLocation.transform.position.x, cameraMap.transform.position.y, currentLocation.transform.position.z));
            isScaleLerpNow = false;
            timeTakenDuringLerp = 1f;
        }
    }

    public void SetTargetLocation()
    {
        if (_isLerping == false)
        {
            StartLerping(cameraMap.transform.position, new Vector3(targetLocation.transform.position.x, cameraMap.transform.position.y, targetLocation.transform.position.z));
            isScaleLerpNow = false;
            timeTakenDuringLerp = 1f;
        }
    }


    /// <summary>
    /// Zooms in one step: from 70 the view goes to 60 and each marker shrinks by 1.2. At 60 or
    /// below the view stays at 60 and the markers go back to the default scale.
    /// </summary>
    public void SetPlus()
    {
        if (_isLerping == false)
        {
            if (currentCameraView > defaultCameraView)
            {
                currentCameraView -= 10f;

                currentLocation.transform.localScale /= 1.2f;
                targetLocation.transform.localScale /= 1.2f;

                currentWidthRight *= 1.1f;

            }
            else
            {
                currentCameraView = defaultCameraView;

                currentLocation.transform.localScale = new Vector3(scaleX, scaleY, 0.5f);
                targetLocation.transform.localScale = new Vector3(scaleX, scaleY, 0.5f);
            }
            // The ease starts from the camera's actual field of view, so a zoom begins where the
            // last one ended.
            _startFieldOfView = cameraMap.GetComponent<Camera>().fieldOfView;
            _isLerping = true;

            isScaleLerpNow = true;
            timeTakenDuringLerp = 0.35f;
            _timeStartedLerping = Time.time;


            // Both branches end with the bounds back at the inspector values.
            currentHeightUp = HeightUp;
            currentWidthRight = WidthRight;
            currentHeightDown = HeightDown;
        }
    }

    /// <summary>
    /// Zooms out one step, up to 150. From 60 the view goes to 70, the markers grow by 1.2 (20 to
    /// 24) and currentWidthRight shrinks by 1.1 (500 to about 454.5). At 150 the view stays there
    /// and the markers take a fixed large scale.
    /// </summary>
    public void SetMinus()
    {
        if (_isLerping == false)
        {
            if (currentCameraView < 150f)
            {
                currentCameraView += 10f;

                currentLocation.transform.localScale *= 1.2f;
                targetLocation.transform.localScale *= 1.2f;

                currentWidthRight /= 1.1f;
            }
            else
            {
                currentCameraView = 150f;

                currentLocation.transform.localScale = new Vector3(103.1956f, 103.1956f, 2.579891f);
                targetLocation.transform.localScale = new Vector3(103.1956f, 103.1956f, 2.579891f);
            }
            _startFieldOfView = cameraMap.GetComponent<Camera>().fieldOfView;
            _isLerping = true;

            isScaleLerpNow = true;
            timeTakenDuringLerp = 0.35f;
            _timeStartedLerping = Time.time;
        }
    }

    /// <summary>
    /// Resets field of view, marker scale and bounds at once, so the map reopens at the default
    /// zoom.
    /// </summary>
    public void ExitMenu()
    {
        currentCameraView = defaultCameraView;
        cameraMap.GetComponent<Camera>().fieldOfView = currentCameraView;

        currentLocation.transform.localScale = new Vector3(scaleX, scaleY, 0.5f);
        targetLocation.transform.localScale = new Vector3(scaleX, scaleY, 0.5f);

        currentHeightUp = HeightUp;
        currentWidthRight = WidthRight;
        currentHeightDown = HeightDown;
    }

    /// <summary>
    /// Records a pan from startPosition to endPosition; callers set isScaleLerpNow and the duration
    /// after this call.
    /// </summary>
    void StartLerping(Vector3 startPosition, Vector3 endPosition)
    {
        _isLerping = true;
        _timeStartedLerping = Time.time;

        _startPosition = startPosition;
        _endPosition = endPosition;
    }

    void FixedUpdate()
    {
        if (_isLerping)
        {
            float timeSinceStarted = Time.time - _timeStartedLerping;
            // Fraction of the ease done: 0.175 s into a 0.35 s zoom gives 0.5, so a zoom from 60
            // to 70 shows 65. Lerp clamps values above 1 to the end point.
            float percentageComplete = timeSinceStarted / timeTakenDuringLerp;
            if (isScaleLerpNow == false)
            {
                cameraMap.transform.position = Vector3.Lerp(_startPosition, _endPosition, percentageComplete);
            }
            else
            {
                cameraMap.GetComponent<Camera>().fieldOfView = Mathf.Lerp(_startFieldOfView, currentCameraView, percentageComplete);
            }
            // The ease ends on the first step at or past its duration, which also frees the
            // buttons again.
            if (percentageComplete >= 1.0f)
            {
                _isLerping = false;
            }
        }
    }
}
