using UnityEngine;

public class Math {
    public const double PI = System.Math.PI;

    public Math() {
    }
    
    /**
     * Returns a modulo b for floats
     * 
     * From http://stackoverflow.com/a/14956407/1979491
     */
    public static float FloatModulus(float lh, float rh) {
        // Floor-based modulus, so the result takes the sign of rh. FloatModulus(-1, 3) = 2, unlike
        // C#'s % which gives -1. A zero rh yields NaN.
        float n = Mathf.Floor(lh / rh);
        float d = lh - n * rh;
        
        return d;
    }
    
    
    /**
     * Returns a random 2D vector inside of a given rectangle
     * 
     * 
     */
    public static Vector2 RandomVector(Rect r) {
        // UnityEngine's float Random.Range includes both ends, so the point may lie on the far
        // edges.
        float x = Random.Range(r.x, r.x + r.width);
        float y = Random.Range(r.y, r.y + r.height);
        
        return new Vector2(x, y);
    }
    
    
    
    /**
     * Returns whether one rect intersects with another rect
     */
    public static bool RectIntersect(Rect r1, Rect r2) {
    
        // Edges that touch count as intersecting, because only strict gaps return false.
        if( r2.xMax < r1.xMin ) {
            return false;
        }
    
        if( r2.yMax < r1.yMin ) {
            return false;
        }
    
        if( r2.xMin > r1.xMax ) {
            return false;
        }
        
        if( r2.yMin > r1.yMax ) {
            return false;
        }
        
        return true;
    }
    
    
    
    /**
     * Adequately generates a random integer
     */
    public static int RandomInt(int range) {
        // Only 65536 distinct source values exist, so large ranges are never fully covered and
        // there is a slight bias. The range must be nonzero.
        return (int)(Random.value * 0xFFFF) % range;
    }
    
    
    
    /**
     * Rounds up to the nearest power of 2
     * 
     * From: http://locklessinc.com/articles/next_pow2/
     */
    public static int RoundUpPowerOf2(int val) {
        // The decrement keeps exact powers unchanged: 8 stays 8 and 9 becomes 16. The shifts smear
        // the top bit downward. An input of 0 returns 0. Values above 2^30 overflow.
        val--;
        val |= val >> 1;
        val |= val >> 2;
        val |= val >> 4;
        val |= val >> 8;
        val |= val >> 16;
        val++;
        
        return val;
    }
}
