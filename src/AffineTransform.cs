/*
 * Holds a 2D affine map as the top two rows of a 3x3 matrix whose implied bottom row is [0 0 1],
 * and applies it to points with Transform. Translate, Scale, Rotate, Shear and Multiply each
 * right-multiply the current matrix, so the step called last acts on a point first: Identity,
 * Translate(10,0), Scale(2,2) maps (1,0) to (2,0) and then to (12,0).
 */
using UnityEngine;

public struct AffineTransform {
	public float m00;
	public float m01;
	public float m02;
	public float m10;
	public float m11;
	public float m12;

	public static AffineTransform Identity(){
		AffineTransform a;
		a.m00 = 1.0f; a.m01 = 0.0f; a.m02 = 0.0f; 
		a.m10 = 0.0f; a.m11 = 1.0f; a.m12 = 0.0f;
		return a;
	}

	/// <summary>
	/// Only the third column changes; the new offset is the current linear part applied to (dx,dy)
	/// plus the old offset.
	/// </summary>
	public void Translate(float dx, float dy) {
		float a00 = this.m00;
		float a01 = this.m01;
		float a02 = this.m00*dx + this.m01*dy + this.m02;
		float a10 = this.m10;
		float a11 = this.m11;
		float a12 = this.m10*dx + this.m11*dy + this.m12;
		this.m00 = a00;
		this.m01 = a01;
		this.m02 = a02;
		this.m10 = a10;
		this.m11 = a11;
		this.m12 = a12;
	}

	public void Scale(float sx, float sy){
		float a00 = this.m00*sx;
		float a01 = this.m01*sy;
		float a02 = this.m02;

		float a10 = this.m10*sx;
		float a11 = this.m11*sy;
		float a12 = this.m12;

		this.m00 = a00;
		this.m01 = a01;
		this.m02 = a02;

		this.m10 = a10;
		this.m11 = a11;
		this.m12 = a12;
	}

	/// <summary>
	/// Right-multiplies by [c -s; s c] with theta in radians; the offsets m02 and m12 stay as they
	/// are.
	/// </summary>
	public void Rotate(float theta){
		float s = Mathf.Sin(theta);
		float c = Mathf.Cos(theta);
		float a00 = this.m00*c  + this.m01*s;
		float a01 = this.m00*-s + this.m01*c;
		float a02 = this.m02;

		float a10 = this.m10*c  + this.m11*s;
		float a11 = this.m10*-s + this.m11*c;
		float a12 = this.m12;

		this.m00 = a00;
		this.m01 = a01;
		this.m02 = a02;

		this.m10 = a10;
		this.m11 = a11;
		this.m12 = a12;
	}

	/// <summary>
	/// Right-multiplies by [1 shx; shy 1], leaving the offsets unchanged.
	/// </summary>
	public void Shear(float shx, float shy){
		float a00 = this.m00 + m01*shy;
		float a01 = m00*shx + m01;
		float a02 = m02;

		float a10 = m10 + m11*shy;
		float a11 = m10*shx + m11;
		float a12 = m12;

		this.m00 = a00;
		this.m01 = a01;
		this.m02 = a02;

		this.m10 = a10;
		this.m11 = a11;
		this.m12 = a12;
	}

	/// <summary>
	/// The result is this times t, so t's mapping runs on a point before this one's does.
	/// </summary>
	public void Multiply(ref AffineTransform t){
		float a00 = m00*t.m00 + m01*t.m10;
		float a01 = m00*t.m01 + m01*t.m11;
		float a02 = m00*t.m02 + m01*t.m12 + m02;

		float a10 = m10*t.m00 + m11*t.m10;
		float a11 = m10*t.m01 + m11*t.m11;
		float a12 = m10*t.m02 + m11*t.m12 + m12;

		this.m00 = a00;
		this.m01 = a01;
		this.m02 = a02;

		this.m10 = a10;
		this.m11 = a11;
		this.m12 = a12;
	}

	public Vector2 Transform(Vector2 p){
		Vector2 ret;
		ret.x = m00*p.x + m01*p.y + m02;
		ret.y = m10*p.x + m11*p.y + m12;
		return ret;
	}

	public void Print(){
		Debug.Log("[" + m00 + "\t" + m01 + "\t" + m02 + "]");
		Debug.Log("[" + m10 + "\t" + m11 + "\t" + m12 + "]");
		Debug.Log("[0\t0\t1]");
	}
}
