/*
 * Marks an obstacle with a street type set in the inspector and exposes it read-only through
 * StreetType; the class has no behaviour of its own.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour
{

	#region Variables

	#region Serializables
	
	[SerializeField]
	private eStreetType _streetType;
	
	#endregion

	#endregion

	#region Properties

	public eStreetType StreetType
	{
		get { return _streetType; }
	}

	#endregion

	#region UnityCallbacks

	#endregion

	#region Publics

	#endregion

	#region Privates

	#endregion

}
