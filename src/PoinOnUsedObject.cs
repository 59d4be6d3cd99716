/*
 * Holds data only: a walk-to point and a location name for a usable object.
 */
using UnityEngine;

public class PoinOnUsedObject : MonoBehaviour
{
		public Transform WalkPoint;
		public string location;
}
