using UnityEngine;
using System.Collections.Generic;

/**
 * BoundingPolygon
 * 
 * A polygonal implementation of BoundingArea.
 */
public class BoundingPolygon : BoundingArea {
    
    private List<Vector2> m_points;     // Points that maketh the polygon
                 
    // Constructor
    public BoundingPolygon() {
        m_points = new List<Vector2>();
    }
    
    // Adds a point to the polygon
    public void AddPoint(Vector2 new_point) {
        m_points.Add(new_point);
    }
    
    // Access to the List
    public List<Vector2> Points {
        get { return m_points; }
        set { m_points = value; }
    }
    
    
    // Uses the 'even-odd' rule to check for containment
    // https://en.wikipedia.org/wiki/Even%E2%80%93odd_rule
    // Returns: true if contained within bounds
    public override bool Contains(Vector2 point) {
        // Even-odd test: each polygon edge (i, j) that crosses the horizontal line through the
        // point toggles c. An odd count of crossings means inside. Fewer than three points never
        // gives an odd count, so the result is false.
        int i, j, c = 0;
        int num_points = m_points.Count;
        // The query point is truncated toward zero before testing, so 2.9 becomes 2 and -0.5
        // becomes 0. Polygon vertices are not truncated.
        float x = (float )((int)point.x);
        float y = (float)((int)point.y);
            
        // Be sure of drift, never mix int math with float
        for (i = 0, j = num_points - 1; i < num_points; j= i++) {
            Vector2 pnt = m_points[i];
     
            // The first test only passes when the edge straddles y, so the division by the edge's
            // height never sees zero. The second test asks whether the edge's x at height y lies
            // to the right of the point.
            if ((pnt.y > y) != (m_points[j].y > y) && ( x < (m_points[j].x - m_points[i].x) *
               (y - m_points[i].y) / (m_points[j].y - m_points[i].y) + m_points[i].x)) {
                c ^= 1;
            }
        }
        
        return c == 1;
    }


    // Find the center point that would allow you to enclose the shape
    // HACK : This is intentionally innacurate
    public override Vector2 Center() {
        // Max starts at -1, so a shape lying wholly at negative coordinates keeps -1 as its
        // maximum. Points (-10,-10) and (-4,-4) give a center of (-5.5,-5.5). An empty list gives
        // (4999999, 4999999).
        float minx = 9999999.0f;
        float maxx = -1;
        
        float miny = 9999999.0f;
        float maxy = -1;

        
        for (int i = 0, end = m_points.Count; i < end; ++i) {
            
            // Left-most
            if(m_points[i].x < minx) {
                minx = m_points[i].x;
            }
            
            
            // Right-most
            if(m_points[i].x > maxx) {
                maxx = m_points[i].x;
            }
            
            
            // Top-most
            if(m_points[i].y < miny) {
                miny = m_points[i].y;
            }
            
            
            // Bottom-most
            if(m_points[i].y > maxy) {
                maxy = m_points[i].y;
            }
        }
        
        
        // The midpoint of the bounding box, not the centroid. For x in [2, 10], this gives 4 + 2 =
        // 6.
        float x = (maxx - minx) / 2.0f + minx;
        float y = (maxy - miny) / 2.0f + miny;
        
        
        return new Vector2(x,y);
    }

}
