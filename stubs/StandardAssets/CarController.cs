// Stand-in for Unity Standard Assets: UnityStandardAssets.Vehicles.Car.CarController (the drivable car),
// without wheel colliders. While its object is active (a drive car is active only while the player
// drives it) and _CanDriveFuel holds, each fixed step pushes the car along its forward axis
// (_IsFrontDrive) or backward; PlayerScript.StartDrive/StopDrive set the Rigidbody's drag, which
// decides how fast the push gets it. The car stick's x value turns it; the body integrates position.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour
    {
        public static float CurrentCarSpeed;
        public static bool _CanDriveFuel = true;
        public static bool _IsTankNow;
        public static bool _IsFrontDrive = true;

        // The car stick (PlayerScript.joystickCarScript); its axisX value turns the car. Set by the scene (inspector).
        public ETCJoystick steeringStick;

        private const float MphPerMetrePerSecond = 2.23693629f;
        private const float Push = 3f;          // m/s² along forward or back
        private const float TopSpeed = 60f;     // mph
        private const float TurnSpeed = 90f;    // degrees per second at full lock

        private Rigidbody body;

        private Rigidbody Body
        {
            get
            {
                if (body == null)
                {
                    body = GetComponent<Rigidbody>();
                }
                return body;
            }
        }

        public float CurrentSpeed
        {
            get { return Body.velocity.magnitude * MphPerMetrePerSecond; }
        }

        void FixedUpdate()
        {
            CurrentCarSpeed = CurrentSpeed;
            float dt = Time.fixedDeltaTime;
            Vector3 velocity = Body.velocity;
            float forwardSpeed = Vector3.Dot(velocity, transform.forward);

            // Steering: a car turns in proportion to its speed (reversing turns the other way);
            // a tank turns on the spot.
            float steer = 0f;
            if (steeringStick != null && steeringStick.isActiveAndEnabled && steeringStick.activated && steeringStick.isOnDrag)
            {
                steer = steeringStick.axisX.axisValue;
            }
            if (steer != 0f)
            {
                float turn = steer * TurnSpeed * dt;
                if (!_IsTankNow)
                {
                    turn *= Mathf.Clamp01(Mathf.Abs(forwardSpeed) * MphPerMetrePerSecond / 10f) * Mathf.Sign(forwardSpeed);
                }
                transform.rotation = Quaternion.Euler(0f, turn, 0f) * transform.rotation;
            }

            // The wheels grip: the car goes where it points.
            velocity = transform.forward * forwardSpeed + new Vector3(0f, velocity.y, 0f);

            if (_CanDriveFuel)
            {
                velocity += (_IsFrontDrive ? transform.forward : -transform.forward) * Push * dt;
            }

            if (velocity.magnitude * MphPerMetrePerSecond > TopSpeed)
            {
                velocity = velocity.normalized * (TopSpeed / MphPerMetrePerSecond);
            }

            Body.velocity = velocity;
        }
    }
}
