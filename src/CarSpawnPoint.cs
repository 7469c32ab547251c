using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where the player's bike starts. init() puts the player's car there and binds it to the game
/// rule; the rider then walks the points of paths to it. As a MissionNode it also starts a level or
/// the tutorial: MotorDriverAnimator completes it once the engine runs, and it jumps to the next
/// step.
/// </summary>
public class CarSpawnPoint : MissionNode
{
    // The points the rider walks from the spawn point to the bike (GuyBehaviorControl.gardenCart).
    public List<GameObject> paths;

    public override void MissionInit()
    {
        base.MissionInit();
        // The city's points are chosen by MissionControlCenter; a level or the tutorial brings its
        // own point, which takes the place when none was chosen.
        if (CarParkGameRule.instanse.spawnPoint == null)
        {
            CarParkGameRule.instanse.spawnPoint = this;
            init();
        }
    }

    public void init()
    {
        CarParkGameRule gameRule = CarParkGameRule.instanse;
        // TestCar tries another car in the editor; otherwise the car chosen in the garage.
        string car = gameRule.TestCar == "" ? Main.Sington().GetUserData().nowcar : gameRule.TestCar;
        // PartyBus reads the car from the object's name, "car1(Clone)".
        GameObject bike = (GameObject)Instantiate(Resources.Load("Bus/" + car), transform.position, transform.rotation);
        gameRule.userCar = bike.GetComponent<RMCRealisticMotorcycleController>();
        gameRule.init();
    }
}
