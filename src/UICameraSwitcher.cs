/*
 * Places this object at one of three preset poses and passes that preset's camera position,
 * rotation and pivot height to dragger through SetFirstPosition. Start applies the Zero preset, so
 * dragger must already be assigned by then.
 */
using UnityEngine;

public class UICameraSwitcher : MonoBehaviour 
{
	public CameraDrag dragger;

	public enum Setting {
		Zero,
		Garage,
		TeamRoom
	}

	/// <summary>
	/// parentRotation is written to transform.eulerAngles, so it is given in degrees.
	/// </summary>
	public class CameraSetting {
		public Vector3 parentPosition;
		public Vector3 parentRotation;
		public Vector3 cameraPosition;
		public Vector3 cameraRotation;
		public float cameraFOV;
		public float pivotHeight;
	}

	CameraSetting garage = new CameraSetting {

		parentPosition = new Vector3(7.2f, 0, -30.35f),
		parentRotation = new Vector3 (0, 57.82f, 0),
		cameraPosition = new Vector3 (0, 1.2f, -2.0f), 
		cameraRotation = new Vector3 (7.0f, 0, 0),
		cameraFOV = 60,
		pivotHeight = 0.7f
	};

	CameraSetting teamRoom = new CameraSetting {
		
		parentPosition = new Vector3(-10.2f, 0, -30.95f),
		parentRotation = new Vector3 (0, 12.5f, 0),
		cameraPosition = new Vector3 (0, 1.0f, -1.85f), 
		cameraRotation = new Vector3 (0, 0, 0),
		cameraFOV = 60,
		pivotHeight = 1.0f
	};

	CameraSetting zero = new CameraSetting {
		
		parentPosition = new Vector3(0, 0, -10),
		parentRotation = new Vector3 (0, 0, 0),
		cameraPosition = new Vector3 (0, 0, -1f), 
		cameraRotation = new Vector3 (0, 0, 0),
		cameraFOV = 60,
		pivotHeight = 1.0f
	};

	void Start ()
	{
		// Set default camera position
		SetPosition(Setting.Zero);
	}

	public void SetPosition(Setting setting)
	{
		// A value outside the three cases matches no branch and leaves the pose unchanged.
		switch (setting) {
		case Setting.Zero:
			gameObject.transform.position = zero.parentPosition;
			gameObject.transform.eulerAngles = zero.parentRotation;
			dragger.SetFirstPosition(zero.cameraPosition, zero.cameraRotation, zero.pivotHeight);
			break;

		case Setting.Garage:
			gameObject.transform.position = garage.parentPosition;
			gameObject.transform.eulerAngles = garage.parentRotation;
			dragger.SetFirstPosition(garage.cameraPosition, garage.cameraRotation, garage.pivotHeight);
			break;

		case Setting.TeamRoom:
			gameObject.transform.position = teamRoom.parentPosition;
			gameObject.transform.eulerAngles = teamRoom.parentRotation;
			dragger.SetFirstPosition(teamRoom.cameraPosition, teamRoom.cameraRotation, teamRoom.pivotHeight);
			break;
		}
	}
}
