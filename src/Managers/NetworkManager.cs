using UnityEngine;

namespace Managers
{
	/// <summary>Network manager slot of the Manager object; nothing calls it.</summary>
	public class NetworkManager : MonoBehaviour
	{
	}
}
