/*
 * Keeps its object at the target wheel's sparkPos and sparkRot; the first frame with a target only
 * finds the CarWheelScript, so following starts a frame later.
 */
using UnityEngine;

namespace Zendero.Vehicle
{
	public class SparkScript : MonoBehaviour 
	{
		[System.NonSerialized]
		public Transform target;

		CarWheelScript wheelScript;

		void Update () 
		{
			if(target)
			{
				if(!wheelScript)
				{
					wheelScript = target.GetComponent<CarWheelScript>();
				}
				else
				{
					transform.position = target.GetComponent<CarWheelScript>().sparkPos;
					transform.rotation = target.GetComponent<CarWheelScript>().sparkRot;
				}
			}
		}
	}
}
