// Stand-in for the Realistic Motorcycle Controller (RMC) on the player's bike, with the members the game calls
// (several are the game's own additions to the plugin). It keeps the values it is given and answers from
// them; it drives, steers, leans and sounds nothing by itself. GetRigid is the bike's Rigidbody.
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RMCRealisticMotorcycleController : MonoBehaviour
{
    // Handling, set in the scene and from the car's data (PartyBus.cs:252-257).
    public float SteerAngle;
    public float highSpeedSteerAngle;
    public float highSpeedSteerAngleAtSpeed;
    public float maxSpeed;
    public float EngineTorque;
    public float fullStateSpeed;
    public float chassisHorizontalLeanLerpMax;

    public bool canControl = true;
    public bool controlByOther;
    public bool skidAnyWay;
    public bool crashSoundEnable = true;

    // The bike's speed and engine revolutions, as the scene or a test sets them.
    public float Speed;
    public float EngineRPM;

    public Rigidbody GetRigid { get { return GetComponent<Rigidbody>(); } }

    // The last inputs given: steer (-1..1), throttle (below zero brakes) and handbrake.
    public float GetSteerInput { get; private set; }
    public float motorInput { get; private set; }
    public bool handbrakeInput { get; private set; }

    public void UpdateInputs(float steer, float motor, bool handbrake)
    {
        GetSteerInput = steer;
        motorInput = motor;
        handbrakeInput = handbrake;
    }

    public bool engineRunning { get; private set; }
    public void forceStartMotor() { engineRunning = true; }
    public void forceStopMotor() { engineRunning = false; }

    // The engine sound plays from PlayEngineSound (the start-up clip when startClip, else the loop) until
    // stopEngineSound.
    public bool engineSoundPlaying { get; private set; }
    public bool engineStartClip { get; private set; }

    public void PlayEngineSound(bool startClip)
    {
        engineSoundPlaying = true;
        engineStartClip = startClip;
    }

    public void stopEngineSound() { engineSoundPlaying = false; }

    public void playSkidAudio(float volume) { }
}
