// Stand-in for the Fabric audio middleware: the listener that takes the events posted under its name.
using UnityEngine;

namespace Fabric
{
	public class EventListener : MonoBehaviour
	{
		public string _eventName;
	}
}
