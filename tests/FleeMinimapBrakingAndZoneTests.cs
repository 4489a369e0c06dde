using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

/// <summary>
/// A fleeing pedestrian's lane change, the minimap drawn each frame, the braking on leaving a car
/// and the trigger zones, each through the start's city.
/// </summary>
public class FleeMinimapBrakingAndZoneTests
{
    [Fact]
    public void APedestrianFleeingWithThePlayerPastItsLaneEndTakesTheLaneBefore()
    {
        Play.Start();
        GameObject walkN = Play.Object("WalkN");
        GameObject walkW = Play.Object("WalkW");
        // Wait for a pedestrian of the traffic to walk the north sidewalk (x from -14 to 14 at
        // z = 16, after the west sidewalk), well past its first point.
        WalkinPersonScript person = null;
        for (float t = 0f; t < 40f && person == null; t += 0.5f)
        {
            Host.Run(0.5f);
            foreach (WalkinPersonScript walker in Play.Object("People").GetComponentsInChildren<WalkinPersonScript>())
            {
                if (walker.gameObject.activeSelf && walker.lineList[walker.currentLine] == walkN && walker.transform.position.x > -6f)
                {
                    person = walker;
                }
            }
        }
        Assert.NotNull(person);

        // The player takes the tank (bump it, then the car button), turns it west with the stick
        // and drives over the policeman standing there: the crime sends the people running.
        Play.WalkInto(Play.Get<CarScript>("Tank"));
        Program.Control("MainPlayer SitInCar");
        Host.Run(1f);
        Program.Control("stick -1 0");
        Host.Run(1f);
        Program.Control("release");
        Play.WaitFor(() => WalkinPersonScript.needRun, 5f);
        Assert.Same(walkN, person.lineList[person.currentLine]);

        // Facing west, the player is past the north sidewalk's east end: the pedestrian runs back
        // to the sidewalk's start and on down the lane before it, the west sidewalk, southward.
        for (float t = 0f; t < 8f && person.lineList[person.currentLine] == walkN; t += 0.1f)
        {
            Host.Run(0.1f);
        }
        Assert.Same(walkW, person.lineList[person.currentLine]);
        int point = person.currentPoint;
        float z = person.transform.position.z;
        Host.Run(2f);
        Assert.True(person.currentPoint < point);
        Assert.True(person.transform.position.z < z);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheMinimapIsDrawnEachFrame()
    {
        Play.Start();
        for (int i = 0; i < 3; i++)
        {
            Host.Step();
            Assert.Contains(new Rect(0f, 0f, 256f, 256f), Graphics.Drawn);
        }
    }

    [Fact]
    public void LeavingACarAt60BrakesItThroughAllFourSteps()
    {
        Play.Start();
        Host.Run(2f);
        // Bump the parked car, sit in, and drive off with the gas pedal (pressed again once going).
        Play.Steal(Play.Get<CarScript>("ParkedCar"));
        Program.Control("MainPlayer StartDrive true");
        Host.Run(4f);
        Program.Control("MainPlayer StartDrive true");
        for (float t = 0f; t < 15f && CarController.CurrentCarSpeed < 59.9f; t += 0.1f)
        {
            Host.Run(0.1f);
        }
        Assert.Equal(60f, CarController.CurrentCarSpeed, 1);

        // Leaving: its drag is doubled, then tripled, five- and tenfold 0.3 s apart, and 0.5 s later
        // multiplied by 5000; then the player is back on foot.
        Rigidbody body = Play.Get<Rigidbody>("ParkedCarDrive");
        float drag = body.drag;
        Program.Control("MainPlayer SitInCar");
        Host.Run(0.15f);
        Assert.Equal(2f, body.drag / drag, 3);
        Host.Run(0.3f);
        Assert.Equal(6f, body.drag / drag, 3);
        Host.Run(0.3f);
        Assert.Equal(30f, body.drag / drag, 3);
        Host.Run(0.3f);
        Assert.Equal(300f, body.drag / drag, 2);
        Host.Run(0.5f);
        Assert.Equal(1500000f, body.drag / drag, 1500000f * 1e-5f);
        Host.Run(4f);
        Assert.False(PlayerScript._IsCarControll);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ATriggerZoneSwitchesItsObjectsOnAndOff()
    {
        Play.Start();
        Host.Run(1f);
        GameObject player = Play.Object("MainPlayer");
        GameObject gang = Play.Object("ZoneGang1");
        GameObject light = Play.Object("ZoneLight1");
        GameObject barrier = Play.Object("ZoneBarrier1");
        Assert.False(gang.activeSelf);
        Assert.False(light.activeSelf);
        Assert.True(barrier.activeSelf);

        // The player steps into the zone: the gang and the light come on, the barrier goes.
        Vector3 start = player.transform.position;
        player.transform.position = Play.Object("ColliderZone1").transform.position;
        Host.Run(0.5f);
        Assert.True(gang.activeSelf);
        Assert.True(light.activeSelf);
        Assert.False(barrier.activeSelf);

        // And out again: all back.
        player.transform.position = start;
        Host.Run(0.5f);
        Assert.False(gang.activeSelf);
        Assert.False(light.activeSelf);
        Assert.True(barrier.activeSelf);
        Assert.Empty(Host.Errors);
    }
}
