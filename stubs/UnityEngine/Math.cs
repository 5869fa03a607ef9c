// Stand-in for the Unity engine: the maths, on Unity's axes (y up, z forward, x right; a positive
// yaw turns toward x).
using System;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z){ this.x=x; this.y=y; this.z=z; }

	public static readonly Vector3 zero=new Vector3(0,0,0);
	public static readonly Vector3 up=new Vector3(0,1,0);
	public static readonly Vector3 forward=new Vector3(0,0,1);

	public float magnitude { get{ return (float)Math.Sqrt(x*x+y*y+z*z); } }
	public Vector3 normalized { get{ float m=magnitude; return m>1e-5f ? this/m : zero; } }

	public static Vector3 operator+(Vector3 a, Vector3 b){ return new Vector3(a.x+b.x,a.y+b.y,a.z+b.z); }
	public static Vector3 operator-(Vector3 a, Vector3 b){ return new Vector3(a.x-b.x,a.y-b.y,a.z-b.z); }
	public static Vector3 operator*(Vector3 a, float d){ return new Vector3(a.x*d,a.y*d,a.z*d); }
	public static Vector3 operator*(float d, Vector3 a){ return a*d; }
	public static Vector3 operator/(Vector3 a, float d){ return new Vector3(a.x/d,a.y/d,a.z/d); }

	internal static Vector3 Cross(Vector3 a, Vector3 b){ return new Vector3(a.y*b.z-a.z*b.y,a.z*b.x-a.x*b.z,a.x*b.y-a.y*b.x); }
}

public struct Quaternion {
	public float x, y, z, w;

	public Quaternion(float x, float y, float z, float w){ this.x=x; this.y=y; this.z=z; this.w=w; }

	public static readonly Quaternion identity=new Quaternion(0,0,0,1);

	/// <summary>
	/// Degrees, applied as Unity does: z first, then x, then y.
	/// </summary>
	public static Quaternion Euler(float x, float y, float z){
		return Axis(new Vector3(0,1,0),y)*Axis(new Vector3(1,0,0),x)*Axis(new Vector3(0,0,1),z);
	}

	static Quaternion Axis(Vector3 a, float degrees){
		double h=degrees*Math.PI/360;
		float s=(float)Math.Sin(h);
		return new Quaternion(a.x*s,a.y*s,a.z*s,(float)Math.Cos(h));
	}

	public static Quaternion Inverse(Quaternion q){ return new Quaternion(-q.x,-q.y,-q.z,q.w); }

	public Vector3 eulerAngles {
		get{
			double sin_x=Math.Max(-1,Math.Min(1,-2*(y*z-w*x)));
			return new Vector3(Degrees(Math.Asin(sin_x)),Degrees(Math.Atan2(2*(x*z+w*y),1-2*(x*x+y*y))),Degrees(Math.Atan2(2*(x*y+w*z),1-2*(x*x+z*z))));
		}
	}

	static float Degrees(double radians){
		float a=(float)(radians*180/Math.PI)%360;
		return a<0 ? a+360 : a;
	}

	public static Quaternion operator*(Quaternion a, Quaternion b){
		return new Quaternion(
			a.w*b.x+a.x*b.w+a.y*b.z-a.z*b.y,
			a.w*b.y-a.x*b.z+a.y*b.w+a.z*b.x,
			a.w*b.z+a.x*b.y-a.y*b.x+a.z*b.w,
			a.w*b.w-a.x*b.x-a.y*b.y-a.z*b.z);
	}

	public static Vector3 operator*(Quaternion q, Vector3 v){
		Vector3 u=new Vector3(q.x,q.y,q.z);
		Vector3 t=Vector3.Cross(u,v)*2;
		return v+t*q.w+Vector3.Cross(u,t);
	}
}

public static class Mathf {
	public static float Abs(float f){ return Math.Abs(f); }
}

public static class Random {
	static System.Random random=new System.Random();

	/// <summary>
	/// The top is left out.
	/// </summary>
	public static int Range(int min, int max){ return random.Next(min,max); }
	/// <summary>
	/// Here the top is never returned, since NextDouble stays below 1; Unity's float Range can
	/// return max.
	/// </summary>
	public static float Range(float min, float max){ return min+(max-min)*value; }
	/// <summary>
	/// This is always below 1 here, while Unity's Random.value can be 1.
	/// </summary>
	public static float value { get{ return (float)random.NextDouble(); } }
}

}
