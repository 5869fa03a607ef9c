// Stand-in for the Unity engine: the built-in components that the game's scripts use. There is no
// physics engine and no sound output: the host sets what they would compute, and a sound source
// records what it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public class Rigidbody : Component {
	public Vector3 velocity, angularVelocity, centerOfMass;
	public float mass=1;

	public Vector3 position { get{ return transform.position; } set{ transform.position=value; } }

	public void AddForce(Vector3 force, ForceMode mode){ velocity+=force/mass; }
}

public enum ForceMode { Impulse }

public class Collider : Component {
	public bool enabled=true;
}

/// <summary>
/// rpm is set by the host, as the physics engine would.
/// </summary>
public class WheelCollider : Collider {
	public float suspensionDistance, mass, brakeTorque, motorTorque, rpm;
	public JointSpring suspensionSpring;
	public WheelFrictionCurve forwardFriction, sidewaysFriction;
}

public struct JointSpring {
	public float spring, damper;
}

public struct WheelFrictionCurve {
	public float asymptoteValue, extremumValue, extremumSlip, asymptoteSlip, stiffness;
}

public class Collision {
	public ContactPoint[] contacts;
}

public struct ContactPoint {
	public Vector3 point;
	public Collider thisCollider, otherCollider;
}

public class Renderer : Component {
	public bool enabled=true;
	public Material sharedMaterial;
	bool own_material;

	/// <summary>
	/// The renderer's own instance of its shared material, made when first asked for.
	/// </summary>
	public Material material {
		get{
			if(!own_material && sharedMaterial) sharedMaterial=new Material{ name=sharedMaterial.name+" (Instance)" };
			own_material=true;
			return sharedMaterial;
		}
		set{ sharedMaterial=value; own_material=true; }
	}
}

public class Material : Object {}

public class Projector : Behaviour {}

public class TextMesh : Component {
	public string text="";
}

public class AudioSource : Component {
	public float volume=1, pitch=1, dopplerLevel=1;
	[NonSerialized] public List<string> played=new List<string>();

	public void Stop(){}
	public void PlayDelayed(float delay){}
	public void PlayOneShot(AudioClip clip, float volume){ played.Add(clip.name); }
}

public class AudioClip : Object {}

}
