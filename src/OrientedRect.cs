/*
 * Holds a four-sided region as four 2D planes; a point is inside when no plane gives it a positive
 * distance, so each normal faces outward.
 */
using UnityEngine;

public class OrientedRect {
    private Plane2D[] m_planes;
    
    public OrientedRect( Plane2D p0, Plane2D p1, Plane2D p2, Plane2D p3 ) {
        m_planes = new Plane2D[4];
        
        m_planes[0] = p0;
        m_planes[1] = p1;
        m_planes[2] = p2;
        m_planes[3] = p3;
    }
    
    public bool ContainsPoint( Vector2 pnt ) {
        
        for( int i = 0; i < 4; ++i ) {
            // A point exactly on a plane (distance 0) still counts as inside.
            if( m_planes[i].DistanceToPlane( pnt ) > 0 ) {
                return false;
            }
        }
        
        return true;
    }
    
    
    public Vector2 Center {
        get {
            float x = 0.0f;
            float y = 0.0f;
            
            for( int i = 0; i < 4; ++i ) {
                // Takes distance times normal for each plane; the four are averaged below.
                Vector2 pnt = m_planes[i].distance * m_planes[i].normal;
                x += pnt.x;
                y += pnt.y;
            }
            
            return new Vector2( (float)(x / (float)4), (float)(y / (float)4) );
        }
    }
}
