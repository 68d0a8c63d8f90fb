// Stand-in for the Unity engine: objects, components and the scene that holds them; not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name{ get; set; }
		internal bool destroyed;

		// A destroyed object counts as null, as in the engine.
		public static bool operator ==(Object a, Object b){
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b){ return !(a == b); }

		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject copy = source.Copy(null);
			copy.SetActive(source.activeSelf);
			if(original is Component c)
				return (T)(Object)copy.components[source.components.IndexOf(c)];
			return (T)(Object)copy;
		}

		public static void Destroy(Object o){
			if(o == null)
				return;
			if(o is GameObject go){
				go.transform.Detach();
			}else{
				((Component)o).gameObject.components.Remove((Component)o);
			}
			// Destruction takes effect at once here, while Unity destroys objects at the end of
			// the current frame.
			o.Gone();
		}

		internal virtual void Gone(){
			destroyed = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			foreach(GameObject go in Host.roots.ToArray())
				go.Find(found);
			return found.ToArray();
		}

		/// <summary>
		/// Does nothing here; Unity keeps such an object when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o){}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name){
			this.name = name;
			Add(typeof(Transform));
			Host.roots.Add(this);
		}

		public Transform transform{ get{ return (Transform)components[0]; } }
		public bool activeSelf{ get{ return active; } }
		public bool activeInHierarchy{
			get{ return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// Turning on runs Awake where it has not run yet; turning off stops the coroutines below.
		public void SetActive(bool value){
			bool was = activeInHierarchy;
			active = value;
			if(was != activeInHierarchy)
				Each(b => { if(value) b.Awaken(); else b.StopAllCoroutines(); });
		}

		internal void Each(Action<MonoBehaviour> action){
			foreach(Component c in components.ToArray())
				if(c is MonoBehaviour b)
					action(b);
			foreach(Transform child in transform.children.ToArray())
				if(child.gameObject.activeSelf)
					child.gameObject.Each(action);
		}

		public T AddComponent<T>() where T : Component {
			return (T)Add(typeof(T));
		}

		internal Component Add(Type type){
			foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if(components.Find(c => r.type.IsInstanceOfType(c)) == null)
					Add(r.type);
			Component added = (Component)Activator.CreateInstance(type);
			added.gameObject = this;
			components.Add(added);
			if(added is MonoBehaviour b && activeInHierarchy)
				b.Awaken();
			return added;
		}

		public T GetComponent<T>(){
			foreach(Component c in components)
				if(c is T t)
					return t;
			return default(T);
		}

		internal void Find<T>(List<T> found){
			if(!active)
				return;
			foreach(Component c in components)
				if(c is T t)
					found.Add(t);
			foreach(Transform child in transform.children)
				child.gameObject.Find(found);
		}

		// The copy holds a new instance of each component, its public fields set to the original's.
		internal GameObject Copy(Transform parent){
			GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy.active = parent != null && active;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			foreach(Component c in components){
				if(c is Transform)
					continue;
				Component n = copy.Add(c.GetType());
				// Copies only public fields and shares other referenced objects; Unity's
				// Instantiate also copies private SerializeField fields and gives the copy its own
				// serializable objects.
				foreach(FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)){
					object v = f.GetValue(c);
					if(v is Array a)
						v = a.Clone();
					else if(v is IList l)
						v = Activator.CreateInstance(v.GetType(), l);
					f.SetValue(n, v);
				}
			}
			foreach(Transform child in transform.children)
				child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal override void Gone(){
			foreach(Component c in components.ToArray())
				c.Gone();
			foreach(Transform child in transform.children.ToArray())
				child.gameObject.Gone();
			base.Gone();
		}
	}

	public class Component : Object {
		public GameObject gameObject{ get; internal set; }
		public Transform transform{ get{ return gameObject.transform; } }
		public override string name{ get{ return gameObject.name; } set{ gameObject.name = value; } }

		public T GetComponent<T>(){
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		public Transform parent{ get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position{
			// World position is just the sum of local offsets, ignoring the parent rotation and
			// scale that Unity applies.
			get{ return parent == null ? localPosition : parent.position + localPosition; }
			set{ localPosition = parent == null ? value : value - parent.position; }
		}

		// Keeps the world position, as the engine does.
		public void SetParent(Transform p){
			Vector3 world = position;
			Detach();
			parent = p;
			if(p == null)
				Host.roots.Add(gameObject);
			else
				p.children.Add(this);
			position = world;
		}

		internal void Detach(){
			if(parent == null)
				Host.roots.Remove(gameObject);
			else
				parent.children.Remove(this);
		}

		public Transform FindChild(string n){
			return children.Find(c => c.name == n);
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type){ this.type = type; }
	}
}
