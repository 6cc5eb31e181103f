/*
 * A 2D line stored as a normal and offset; DistanceToPlane is signed, positive on the normal's
 * side, scaled by the normal's length.
 */
using UnityEngine;

public struct Plane2D {
	public Vector2 normal;
	public float distance;
	
	public Plane2D( Vector2 _normal, float _distance ) {
		normal 		= _normal;
		distance	= _distance;
	}
	
	public Plane2D( Vector2 _normal, Vector2 _position ) {
		normal		= _normal;
		distance	= Vector2.Dot( _normal, _position );
	}
	
	public float DistanceToPlane( Vector2 pnt ) {
		return Vector2.Dot( normal, pnt ) - distance;
	}
	
	public override string ToString() {
		return "Plane2D [Normal:" + normal + "\tDistance:" + distance + "]";
	}
}
