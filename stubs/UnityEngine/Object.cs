// Stand-in for the Unity engine: objects, components and the transform hierarchy, written from the
// game's calls. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public class Object {
	static int next_id;
	int id=++next_id;
	internal bool destroyed;
	public string name;

	public int GetInstanceID(){ return id; }

	public static implicit operator bool(Object o){ return o!=null && !o.destroyed; }

	/// <summary>
	/// Clones the object of a component with all its children. Public fields are copied, and the
	/// engine's own state; a reference into the original's hierarchy points to the clone's part.
	/// </summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
		Dictionary<Object,Object> map=new Dictionary<Object,Object>();
		// Only a component can be the original here, because a GameObject fails this cast; Unity
		// clones a GameObject as well.
		GameObject copy=((Component)original).gameObject.Copy(null,map);
		copy.name+="(Clone)";
		foreach(KeyValuePair<Object,Object> p in map)
			if(p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key,p.Value,map);
		copy.transform.position=position;
		copy.transform.rotation=rotation;
		return map[original];
	}

	static void CopyFields(Object from, Object to, Dictionary<Object,Object> map){
		for(Type t=from.GetType(); t!=typeof(Component); t=t.BaseType){
			foreach(FieldInfo f in t.GetFields(BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.DeclaredOnly)){
				if(f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || t.Assembly==typeof(Object).Assembly)) continue;
				object v=f.GetValue(from);
				Object o=v as Object;
				if(o!=null && map.ContainsKey(o)) v=map[o];
				f.SetValue(to,v);
			}
		}
	}

	/// <summary>
	/// Only a GameObject is destroyed here, and a component passed in is left in place; Unity
	/// removes the component.
	/// </summary>
	public static void Destroy(Object obj, float t){
		PlayerLoop.Later(t,delegate {
			GameObject go=obj as GameObject;
			if(go) go.Kill();
		});
	}

	/// <summary>
	/// The components of that type on active objects, disabled ones included, in an array of that type.
	/// </summary>
	public static Object[] FindObjectsOfType(Type type){
		List<Object> found=new List<Object>();
		foreach(GameObject go in PlayerLoop.objects)
			if(go.activeInHierarchy) foreach(Component c in go.components) if(type.IsInstanceOfType(c)) found.Add(c);
		Array a=Array.CreateInstance(type,found.Count);
		Array.Copy(found.ToArray(),a,found.Count);
		return (Object[])a;
	}

	public static Component FindObjectOfType(Type type){
		Object[] a=FindObjectsOfType(type);
		return a.Length>0 ? (Component)a[0] : null;
	}

	public static T FindObjectOfType<T>() where T:Component {
		return (T)FindObjectOfType(typeof(T));
	}
}

public class GameObject : Object {
	internal List<Component> components=new List<Component>();
	bool active=true;
	public Transform transform;

	public GameObject(string name){
		this.name=name;
		transform=AddComponent<Transform>();
		PlayerLoop.objects.Add(this);
	}

	public Rigidbody rigidbody { get{ return GetComponent<Rigidbody>(); } }

	internal bool activeInHierarchy { get{ return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

	public static GameObject Find(string name){
		foreach(GameObject go in PlayerLoop.objects) if(go.name==name && go.activeInHierarchy) return go;
		return null;
	}

	public void SetActive(bool value){ active=value; }

	/// <summary>
	/// No Awake or OnEnable runs here, while Unity runs Awake as soon as the component is added.
	/// </summary>
	public T AddComponent<T>() where T:Component,new() {
		T c=new T();
		Add(c);
		return c;
	}

	void Add(Component c){
		c.gameObject=this;
		components.Add(c);
	}

	public T GetComponent<T>() where T:class {
		foreach(Component c in components) if(c is T) return c as T;
		return null;
	}

	internal void Collect<T>(List<T> found) where T:class {
		foreach(Component c in components) if(c is T) found.Add(c as T);
		foreach(Transform t in transform.children) t.gameObject.Collect(found);
	}

	internal GameObject Copy(Transform parent, Dictionary<Object,Object> map){
		GameObject go=new GameObject(name);
		go.active=active;
		go.transform.parent=parent;
		go.transform.localPosition=transform.localPosition;
		go.transform.localRotation=transform.localRotation;
		map[this]=go;
		map[transform]=go.transform;
		foreach(Component c in components){
			if(c is Transform) continue;
			Component n=(Component)Activator.CreateInstance(c.GetType(),true);
			go.Add(n);
			map[c]=n;
		}
		foreach(Transform t in transform.children) t.gameObject.Copy(go.transform,map);
		return go;
	}

	internal void Kill(){
		if(transform.parent) transform.parent.children.Remove(transform);
		destroyed=true;
		PlayerLoop.objects.Remove(this);
		foreach(Component c in components) c.destroyed=true;
		foreach(Transform t in transform.children.ToArray()) t.gameObject.Kill();
	}
}

public class Component : Object {
	public GameObject gameObject;
	internal bool started;

	public new string name { get{ return gameObject.name; } set{ gameObject.name=value; } }
	public Transform transform { get{ return gameObject.transform; } }
	public Rigidbody rigidbody { get{ return GetComponent<Rigidbody>(); } }
	public AudioSource audio { get{ return GetComponent<AudioSource>(); } }

	public T GetComponent<T>() where T:class { return gameObject.GetComponent<T>(); }

	/// <summary>
	/// Components on inactive children are included here, unlike Unity, which leaves them out
	/// unless asked.
	/// </summary>
	public T[] GetComponentsInChildren<T>() where T:class {
		List<T> found=new List<T>();
		gameObject.Collect(found);
		return found.ToArray();
	}

	public T GetComponentInChildren<T>() where T:class {
		T[] found=GetComponentsInChildren<T>();
		return found.Length>0 ? found[0] : null;
	}

	/// <summary>
	/// Calls the method of that name on each component of the object; the host delivers triggers,
	/// collisions and mouse events this way.
	/// </summary>
	public void SendMessage(string method, object arg=null){
		// A message that no component handles is ignored silently here, while Unity's default logs
		// an error.
		foreach(Component c in gameObject.components.ToArray()) PlayerLoop.Call(c,method,arg);
	}
}

public class Behaviour : Component {
	public bool enabled=true;
}

public class MonoBehaviour : Behaviour {
	public void Invoke(string method, float time){
		PlayerLoop.Later(time,delegate { if(this) PlayerLoop.Call(this,method,null); });
	}

	public static void print(object message){ Debug.Log(message); }
}

public class Transform : Component {
	Transform parent_t;
	internal List<Transform> children=new List<Transform>();
	public Vector3 localPosition;
	public Quaternion localRotation=Quaternion.identity;

	/// <summary>
	/// Setting it keeps the world position and rotation.
	/// </summary>
	public Transform parent {
		get{ return parent_t; }
		set{
			Vector3 p=position;
			Quaternion r=rotation;
			if(parent_t) parent_t.children.Remove(this);
			parent_t=value;
			if(value) value.children.Add(this);
			position=p;
			rotation=r;
		}
	}

	public Transform root { get{ return parent_t ? parent_t.root : this; } }

	public Vector3 position {
		get{ return parent_t ? parent_t.position+parent_t.rotation*localPosition : localPosition; }
		set{ localPosition=parent_t ? Quaternion.Inverse(parent_t.rotation)*(value-parent_t.position) : value; }
	}

	public Quaternion rotation {
		get{ return parent_t ? parent_t.rotation*localRotation : localRotation; }
		set{ localRotation=parent_t ? Quaternion.Inverse(parent_t.rotation)*value : value; }
	}

	public Vector3 localEulerAngles {
		get{ return localRotation.eulerAngles; }
		set{ localRotation=Quaternion.Euler(value.x,value.y,value.z); }
	}

	public Vector3 forward { get{ return rotation*Vector3.forward; } }
	public Vector3 right { get{ return rotation*new Vector3(1,0,0); } }

	public Transform FindChild(string name){
		foreach(Transform t in children) if(t.name==name) return t;
		return null;
	}

	public void Rotate(float x, float y, float z){ localRotation=localRotation*Quaternion.Euler(x,y,z); }

	public Vector3 InverseTransformPoint(Vector3 point){ return Quaternion.Inverse(rotation)*(point-position); }

	public void LookAt(Vector3 point){
		Vector3 d=point-position;
		double flat=Math.Sqrt(d.x*d.x+d.z*d.z);
		rotation=Quaternion.Euler((float)(Math.Atan2(-d.y,flat)*180/Math.PI),(float)(Math.Atan2(d.x,d.z)*180/Math.PI),0);
	}
}

}
