/*
 * Plain data pair of a street type and a count, both set by the constructor.
 */
using UnityEngine;


public class StreetCycle {

	public eStreetType Street;
	public int Cantidad;
	public StreetCycle(eStreetType type, int cantidad){
		Street = type;
		Cantidad = cantidad;
	}
}
