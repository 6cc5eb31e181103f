using UnityEngine;

/**
 * LineSeg
 * 
 * A line segment. Has two points.
 */
public class LineSeg {
    
    /* An array for the points */
    private Vector2[] m_points;
    
    /* Constructor w/ two points */
    public LineSeg( Vector2 a, Vector2 b ) {
        m_points    = new Vector2[]{ a, b };
    }
    
    
    // Access the points
    public Vector2[] Points {
        get { return m_points; }
    }
    
    
    /* To String */
    public override string ToString() {
        return "[LineSeg] p0=" + m_points[0] + "\tp1=" + m_points[1];
    }
    
    
    
    /* Scale the line */
    public void Scale( float scale ) {
        // Scales about the segment's own midpoint. Center is read on each line but stays the same
        // throughout, because both points are still unchanged until the end. Scale 2 on
        // (0,0)-(2,0) gives (-1,0)-(3,0).
        Vector2 a = m_points[0];
        Vector2 b = m_points[1];
        
        a -= Center;
        b -= Center;
        a *= scale;
        b *= scale;
        a += Center;
        b += Center;
        
        m_points[0] = a;
        m_points[1] = b;
    }
    
    
    // The center point
    public Vector2 Center {
        get {
            float   x   = (m_points[0].x + m_points[1].x) / 2.0f;
            float   y   = (m_points[0].y + m_points[1].y) / 2.0f;
            
            return new Vector2(x,y);
        }
    }
    
    /* Calculate the normal of the line */
    public Vector2 Normal {
        get {
            // Unit left-hand perpendicular of p0→p1. A zero-length segment divides by zero and
            // gives NaN components.
            float x     = m_points[1].x - m_points[0].x;
            float y     = m_points[1].y - m_points[0].y;
            Vector2 n   = new Vector2( x, y );
            double len  = n.magnitude;
            
            n = new Vector2( (float)((-y) / len), (float)(x / len) );
            
            return n; 
        }
    }
    
    
    /* Calculate the intersection between the line and a ray
     * ASSERT : The line is 2D with only y and x components
     * 
     * Returns: A value between 0 and 1 that represents the closeness 
     *          to an intersection with the ray.
     */
    public float RayIntersect( Vector2 a, Vector2 b ) {
        Plane2D plane = new Plane2D( Normal, Center );
        float da = plane.DistanceToPlane( a );
        float db = plane.DistanceToPlane( b );
    
        // Both ray endpoints on the same side of the segment's line means there is no crossing. A
        // value of 0 at either end counts as touching.
        if (    (da < 0 && db < 0) ||
                (da > 0 && db > 0 ) )
	        	return -1;
		
	    Vector2 pI;
		
        Vector2 dir = new Vector2( b.x - a.x, b.y - a.y );
	    // sI is db divided by dot(dir, n). Along the ray, the signed distance is da + t·dot(dir,
	    // n), so this sI measures back from b. That is why the result is 1 - sI.
	    float sI =  plane.DistanceToPlane(b) / Vector2.Dot( dir, plane.normal );
		
	    pI.x = a.x + ((1 - sI) * dir.x);
	    pI.y = a.y + ((1 - sI) * dir.y);
		
	    // Weather the intersection is true for the correct axis
	    
		
        if( Normal.y == 0) {    // Weird result, 2D planes are different
			
	        float max = m_points[0].y < m_points[1].y ? m_points[1].y : m_points[0].y;
	        float min = m_points[0].y > m_points[1].y ? m_points[1].y : m_points[0].y;
			
	        // Intersection occurrs outside the line
	        if( !(pI.y >= min) || pI.y > max ) {
	            return -1;
	        }
	    }
	    else {
	        float max = m_points[0].x < m_points[1].x ? m_points[1].x : m_points[0].x;
	        float min = m_points[0].x > m_points[1].x ? m_points[1].x : m_points[0].x;
	        
	        // Intersection occurrs outside the line
	        if( !(pI.x >= min) || pI.x > max ) {
	            return -1;
	        }
	    }
	    
	    
	
	    // Returns -1 for no hit. Otherwise 1 - sI is the fraction along a→b where the crossing
	    // lies.
	    return 1 - sI;
    }
}
