using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Lanes, lane points and wheels, through the start's city: the ring road at ±64 with
/// the avenue "RoadM" at x = 24 (the road lane nearest the player's start), the crossroad "RoadN2"
/// that RoadM leads into, and the sidewalk ring at ±16.
/// </summary>
public class TrafficTests
{
    [Fact]
    public void TrafficLinksLanesAndBringsACarOntoTheNearestLaneThatDrivesPointToPoint()
    {
        Play.Start();
        RoadLineScript s1 = Play.Get<RoadLineScript>("RoadS1");
        RoadLineScript m = Play.Get<RoadLineScript>("RoadM");
        CarScript car = RunUntilCarOn(null, 10f);

        // RoadS1 ends where RoadM starts: linked both ways. The car comes up on the lane before
        // RoadM, just out of sight, bound for RoadM, and drives onto it.
        Assert.Contains(m, s1.finishRoadLineList);
        Assert.Contains(s1, m.startRoadLineList);
        Assert.Same(s1, car.currentRoadLine);
        Assert.Same(m, car.currentNextRoadLine);
        Assert.Same(car, RunUntilCarOn(m, 5f));

        // Along RoadM (northward) each point trigger passed sends it on to the next point.
        for (int i = 0; i < 4; i++)
        {
            int point = car.currentPoint;
            float z = car.transform.position.z;
            Host.Run(1f);
            Assert.Same(m, car.currentRoadLine);
            Assert.True(car.currentPoint > point);
            Assert.True(car.transform.position.z > z);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ACarWaitsAtACrossroadAnotherCarHoldsAndGoesOnWhenItIsFree()
    {
        Play.Start();
        RoadLineScript m = Play.Get<RoadLineScript>("RoadM");
        RoadLineScript crossRoad = Play.Get<RoadLineScript>("RoadN2");
        CarScript car = RunUntilCarOn(m, 20f);
        // Another car of the pool is on the crossroad, as a car claims it on entering.
        CarScript other = Play.Get<CarScript>(car.name == "PoliceCar" ? "NavCar1" : "PoliceCar");
        other.GoInCrossRoad(crossRoad);

        // The car reaches the end of RoadM and stops there.
        Vector3 end = m.pointList[m.pointList.Length - 1].position;
        for (float t = 0f; t < 10f && Vector3.Distance(car.transform.position, end) > 1.5f; t += 0.1f)
        {
            Host.Run(0.1f);
        }
        Host.Run(0.5f);
        Vector3 waiting = car.transform.position;
        Host.Run(3f);
        Assert.Equal(waiting, car.transform.position);
        Assert.Equal(0, car.currentPoint);

        // The other car leaves the crossroad: the car drives on along it.
        other.GoOutCrossRoad(crossRoad);
        Host.Run(4f);
        Assert.Same(crossRoad, car.currentRoadLine);
        Assert.True(car.currentPoint > 0);
        Assert.True(car.transform.position.x > waiting.x + 5f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ACarPutOnALaneFarFromThePlayerPastItsEndStandsOnItsLastPoint()
    {
        Play.Start();
        RoadLineScript s1 = Play.Get<RoadLineScript>("RoadS1");
        CarScript car = Play.Get<CarScript>("PoliceCar");
        // Every point of RoadS1 is out of sight of the player; the car's index is left from a longer lane.
        Play.Object("MainPlayer").transform.position = new Vector3(-60f, 0f, 60f);
        Host.Step();
        car.currentPoint = 11;
        car.SetCarOnRoadLine(s1, Play.Get<RoadLineScript>("RoadM"));

        Vector3 last = s1.pointList[s1.pointList.Length - 1].position;
        Assert.Equal(s1.pointList.Length - 1, car.currentPoint);
        Assert.Equal(last, car.transform.position);
        Host.Run(1f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CarsLetGoOfTheCrossroadOnceTheyHaveCrossedIt()
    {
        Play.Start();
        Play.Object("MainPlayer").transform.position = new Vector3(36f, 0f, -12f);
        int crossings = 0;
        float held = 0f;
        float longestHeld = 0f;
        for (float t = 0f; t < 60f; t += Host.FrameTime)
        {
            Host.Step();
            if (CarScript.CrossRoadBusy.Count > 0)
            {
                crossings += held == 0f ? 1 : 0;
                held += Host.FrameTime;
                longestHeld = Math.Max(longestHeld, held);
            }
            else
            {
                held = 0f;
            }
        }
        Assert.True(crossings >= 2);
        Assert.True(longestHeld < 5f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TrafficPeopleBringAPedestrianUpOnAWalkLaneAndItWalksItsPoints()
    {
        Play.Start();
        Transform walkLines = Play.Object("WalkLines").transform;
        WalkinPersonScript walker = null;
        for (float t = 0f; t < 20f && walker == null; t += 0.5f)
        {
            Host.Run(0.5f);
            foreach (WalkinPersonScript person in Play.Object("People").GetComponentsInChildren<WalkinPersonScript>())
            {
                // Up on a lane: active and near the player (the pool waits far away).
                if (person.gameObject.activeSelf && Vector3.Distance(person.transform.position, Vector3.zero) < WalkinPersonScript.distanceStartVisibleMesh)
                {
                    walker = person;
                }
            }
        }
        Assert.NotNull(walker);
        GameObject lane = walker.lineList[walker.currentLine];
        Assert.Same(walkLines, lane.transform.parent);

        RoadLineScript laneScript = lane.GetComponent<RoadLineScript>();
        for (int i = 0; i < 3; i++)
        {
            int point = walker.currentPoint;
            Vector3 before = walker.transform.position;
            Host.Run(4f);
            Assert.Same(lane, walker.lineList[walker.currentLine]);
            Assert.True(walker.currentPoint > point);
            // It walks toward its next point.
            Vector3 target = laneScript.pointList[walker.currentPoint].position;
            Assert.True(Vector3.Distance(walker.transform.position, target) < Vector3.Distance(before, target));
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnEnabledWheelTurnsAndADisabledOneDoesNot()
    {
        Play.Start();
        CarScript car = RunUntilCarOn(Play.Get<RoadLineScript>("RoadM"), 20f);
        WheelCarScript wheel = car.transform.Find("WheelRearLeft").GetComponent<WheelCarScript>();

        // Passing the player within 30 m its wheels are switched on, and turn.
        for (float t = 0f; t < 10f && Vector3.Distance(car.transform.position, Vector3.zero) > 25f; t += 0.1f)
        {
            Host.Run(0.1f);
        }
        Host.Run(0.6f);
        Assert.True(wheel.enabled);
        Quaternion before = wheel.transform.localRotation;
        Host.Run(0.1f);
        Assert.True(Quaternion.Angle(before, wheel.transform.localRotation) > 1f);

        // Farther than 30 m they are switched off, and stand still.
        for (float t = 0f; t < 10f && Vector3.Distance(car.transform.position, Vector3.zero) < 35f; t += 0.1f)
        {
            Host.Run(0.1f);
        }
        Host.Run(0.6f);
        Assert.False(wheel.enabled);
        before = wheel.transform.localRotation;
        Host.Run(0.5f);
        Assert.Equal(before, wheel.transform.localRotation);
        Assert.Empty(Host.Errors);
    }

    /// <summary>Lets the game run until a car of the traffic pool drives on the lane (null: on any lane); that car.</summary>
    static CarScript RunUntilCarOn(RoadLineScript lane, float seconds)
    {
        for (float t = 0f; t < seconds; t += 0.1f)
        {
            Host.Run(0.1f);
            foreach (CarScript car in Play.Object("CarPool").GetComponentsInChildren<CarScript>())
            {
                if (car.gameObject.activeSelf && car.currentRoadLine != null && (lane == null || car.currentRoadLine == lane))
                {
                    return car;
                }
            }
        }
        throw new InvalidOperationException("no car came onto " + lane.name);
    }
}
