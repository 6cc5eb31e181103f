using UnityEngine;

/**
 * BoundingArea
 * 
 * An area that can tell whether it holds a point.
 */
public abstract class BoundingArea {
	public abstract bool Contains(Vector2 point);
	public abstract Vector2 Center();
}
