// Stands in for the car physics asset's CarControllerV2: each fixed step it turns the inputs the
// game sets (motorInput, boostInput, engineTorque, maxspeed and the front wheels' steerAngle) into
// the Rigidbody's velocity and heading, keeps the car on the road, and reports the wheels' motorTorque and currentGear.
// It never writes steerInput, motorInput or any steerAngle.
using UnityEngine;
using System;

[RequireComponent(typeof(Rigidbody))]
public class CarControllerV2 : MonoBehaviour
{
	public WheelCollider FrontLeftWheelCollider;
	public WheelCollider FrontRightWheelCollider;
	public WheelCollider RearLeftWheelCollider;
	public WheelCollider RearRightWheelCollider;

	public float motorInput;
	public float steerInput;
	public float boostInput = 1f;
	// In the game's speed unit, velocity magnitude times 3 (RCar2 compares speeds so).
	public float maxspeed = 180f;
	public float engineTorque = 600f;
	// The largest wheel angle a full steerInput asks for; the game sets the wheels from it.
	public float steerAngle = 30f;
	public int currentGear = 1;

	// Metres between the axles; acceleration per unit of torque; slowing when coasting.
	public float wheelBase = 2.5f;
	public float torqueToAccel = 0.01f;
	public float coastDecel = 2f;
	// The road's height, where the car stood at start; lifted off it, the car falls back.
	float roadY;

	void Start()
	{
		roadY = transform.position.y;
	}

	void FixedUpdate()
	{
		float dt = Time.fixedDeltaTime;
		Vector3 vel = rigidbody.velocity;
		Vector3 fwd = transform.forward;
		float speed = Vector3.Dot(vel, fwd);
		float top = maxspeed * boostInput / 3f;

		float torque = engineTorque * motorInput * boostInput;
		RearLeftWheelCollider.motorTorque = torque * 0.5f;
		RearRightWheelCollider.motorTorque = torque * 0.5f;
		FrontLeftWheelCollider.motorTorque = 0f;
		FrontRightWheelCollider.motorTorque = 0f;

		if (motorInput != 0f)
			speed += torque * torqueToAccel * dt;
		else
			speed -= Math.Sign(speed) * Math.Min(Math.Abs(speed), coastDecel * dt);
		speed = Mathf.Clamp(speed, -top, top);

		// Kinematic bicycle: the heading turns by speed * sin(wheel angle) / wheel base.
		float wheel = (FrontLeftWheelCollider.steerAngle + FrontRightWheelCollider.steerAngle) * 0.5f;
		float yaw = (float)(speed * Math.Sin(wheel * Math.PI / 180.0) / wheelBase * 180.0 / Math.PI) * dt;
		transform.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * transform.rotation;

		Vector3 v = transform.forward * speed;
		v.y = vel.y - 9.81f * dt;
		if (transform.position.y <= roadY && v.y < 0f)
		{
			v.y = 0f;
			transform.position = new Vector3(transform.position.x, roadY, transform.position.z);
		}
		rigidbody.velocity = v;

		currentGear = speed < 0f ? -1 : Math.Min(5, 1 + (int)(5f * speed / top));
	}
}
