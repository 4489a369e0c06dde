// Stand-in for Easy Touch Controls (ETCJoystick, ETCTouchPad, ETCAxis and their move events), global
// namespace as in the package. There is no touch screen: the start and the tests hold a control with
// Touch(stick) and let go with Release().
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ETCAxis
{
    public enum DirectAction { Rotate, Translate }

    public Transform directTransform;
    public DirectAction directAction = DirectAction.Rotate;
    public float axisValue;
    public float speed = 120f;   // touch pad: degrees (Rotate) or metres (Translate) per second at full deflection
}

public abstract class ETCBase : MonoBehaviour
{
    public class OnMoveHandler
    {
        private List<Action<Vector2>> listeners = new List<Action<Vector2>>();

        public void AddListener(Action<Vector2> listener)
        {
            listeners.Add(listener);
        }

        public void Invoke(Vector2 value)
        {
            foreach (Action<Vector2> listener in listeners.ToArray())
            {
                listener(value);
            }
        }
    }

    public class OnMoveEndHandler
    {
        private List<Action> listeners = new List<Action>();

        public void AddListener(Action listener)
        {
            listeners.Add(listener);
        }

        public void Invoke()
        {
            foreach (Action listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    public ETCAxis axisX = new ETCAxis();
    public ETCAxis axisY = new ETCAxis();
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();
    public bool isOnDrag;

    private bool _activated = true;

    // Switching a control off drops its touch, without the move-end event.
    public bool activated
    {
        get { return _activated; }
        set
        {
            _activated = value;
            if (!value)
            {
                Drop();
            }
        }
    }

    // The stick value, each axis in -1..1. Ignored unless the control is on.
    public void Touch(Vector2 stick)
    {
        if (!activated || !isActiveAndEnabled)
        {
            return;
        }
        axisX.axisValue = Mathf.Clamp(stick.x, -1f, 1f);
        axisY.axisValue = Mathf.Clamp(stick.y, -1f, 1f);
        isOnDrag = true;
    }

    public void Release()
    {
        if (!isOnDrag)
        {
            return;
        }
        Drop();
        onMoveEnd.Invoke();
    }

    protected Vector2 StickValue()
    {
        return new Vector2(axisX.axisValue, axisY.axisValue);
    }

    private void Drop()
    {
        isOnDrag = false;
        axisX.axisValue = 0f;
        axisY.axisValue = 0f;
    }

    void OnDisable()
    {
        Drop();
    }
}

public class ETCJoystick : ETCBase
{
    public float tmSpeed = 10f;
    public float tmAdditionnalRotation;
    public bool isTurnAndMove;
    // Camera follow settings of the package; kept as set, the camera point follows by FollowTarget.
    public float followHeight;
    public float followDistance;
    public bool enableWallDetection;

    // While held: the listeners first (they may change tmSpeed), then move axisY.directTransform
    // in the stick's direction turned by tmAdditionnalRotation about up, and face that way.
    void Update()
    {
        if (!isOnDrag)
        {
            return;
        }
        Vector2 stick = StickValue();
        onMove.Invoke(stick);
        if (!isOnDrag)
        {
            return;
        }

        Vector3 direction = Quaternion.Euler(0f, tmAdditionnalRotation, 0f) * new Vector3(stick.x, 0f, stick.y);
        if (direction.magnitude > 1f)
        {
            direction = direction.normalized;
        }
        if (axisY.directTransform != null)
        {
            axisY.directTransform.position += direction * tmSpeed * Time.deltaTime;
        }
        if (isTurnAndMove && axisX.directTransform != null && direction.magnitude > 0f)
        {
            axisX.directTransform.rotation = Quaternion.LookRotation(direction);
        }
    }
}

public class ETCTouchPad : ETCBase
{
    // While held: turn axisX.directTransform about up by the pad's x value, or move each axis's
    // transform along its own right (x) and up (y), then the listeners.
    void Update()
    {
        if (!isOnDrag)
        {
            return;
        }
        Vector2 pad = StickValue();
        if (axisX.directTransform != null)
        {
            if (axisX.directAction == ETCAxis.DirectAction.Translate)
            {
                axisX.directTransform.position += axisX.directTransform.right * pad.x * axisX.speed * Time.deltaTime;
            }
            else
            {
                axisX.directTransform.rotation = Quaternion.Euler(0f, pad.x * axisX.speed * Time.deltaTime, 0f) * axisX.directTransform.rotation;
            }
        }
        if (axisY.directTransform != null && axisY.directAction == ETCAxis.DirectAction.Translate)
        {
            axisY.directTransform.position += axisY.directTransform.up * pad.y * axisY.speed * Time.deltaTime;
        }
        onMove.Invoke(pad);
    }
}
