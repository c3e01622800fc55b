// Stand-in for the Unity engine: objects, components, the scene and the player loop. Not Unity's
// code; it does the plain work that the game's scripts rely on, with no renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		public virtual string name { get { return m_name; } set { m_name = value; } }

		// A destroyed GameObject leaves its scene; anything else has nothing to free here.
		public static void Destroy( Object obj )
		{
			GameObject go = obj as GameObject;
			if( go != null ){
				go.transform.SetParent( null, false );
				PlayerLoop.roots.Remove( go );
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class GameObject : Object
	{
		bool m_active = true;
		readonly List<Component> m_components = new List<Component>();

		public Transform transform { get; }

		public GameObject( string name )
		{
			this.name = name;
			transform = new RectTransform();
			transform.gameObject = this;
			m_components.Add( transform );
			PlayerLoop.roots.Add( this );
		}

		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get { return m_active && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
		}
		public void SetActive( bool value ) { m_active = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			m_components.Add( component );
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach( Component c in m_components ){
				if( c is T found ) return found;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			return m_components.OfType<T>().ToArray();
		}

		// Active objects of the loaded scene only, as Unity's Find.
		public static GameObject Find( string name )
		{
			foreach( GameObject go in PlayerLoop.AllObjects( true ) ){
				if( go.name == name ) return go;
			}
			return null;
		}
	}

	public class Transform : Component
	{
		readonly List<Transform> m_children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 position { get; set; }

		public void SetParent( Transform p, bool worldPositionStays )
		{
			if( parent != null ) parent.m_children.Remove( this );
			else PlayerLoop.roots.Remove( gameObject );
			parent = p;
			if( p != null ) p.m_children.Add( this );
			else PlayerLoop.roots.Add( gameObject );
		}

		public Transform Find( string childName )
		{
			return m_children.Find( c => c.name == childName );
		}

		public int childCount { get { return m_children.Count; } }
		public Transform GetChild( int index ) { return m_children[index]; }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
	}

	/// <summary>
	/// The loaded scene and one frame of Unity's player loop: time advances, Start runs once on each
	/// behaviour active in the hierarchy, then Update on each started active behaviour.
	/// </summary>
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

		public static void Clear()
		{
			roots.Clear();
		}

		public static IEnumerable<GameObject> AllObjects( bool activeOnly )
		{
			Stack<Transform> stack = new Stack<Transform>();
			for( int i = roots.Count - 1; i >= 0; i-- ) stack.Push( roots[i].transform );
			while( stack.Count > 0 ){
				Transform tr = stack.Pop();
				if( activeOnly && !tr.gameObject.activeSelf ) continue;
				yield return tr.gameObject;
				for( int i = tr.childCount - 1; i >= 0; i-- ) stack.Push( tr.GetChild( i ) );
			}
		}

		static List<Behaviour> ActiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach( GameObject go in AllObjects( true ) ){
				list.AddRange( go.GetComponents<Behaviour>() );
			}
			return list;
		}

		public static void RunFrame( float deltaTime )
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			// Objects that a Start shows get their Start in the same frame.
			bool startedAny = true;
			while( startedAny ){
				startedAny = false;
				foreach( Behaviour b in ActiveBehaviours() ){
					if( !b.started && b.gameObject.activeInHierarchy ){
						b.started = true;
						startedAny = true;
						Invoke( b, "Start" );
					}
				}
			}
			foreach( Behaviour b in ActiveBehaviours() ){
				if( b.started && b.gameObject.activeInHierarchy ) Invoke( b, "Update" );
			}
		}

		// The method is looked up by name on the most derived class that declares it, any access.
		static void Invoke( Behaviour b, string method )
		{
			Type type = b.GetType();
			if( !s_methods.TryGetValue( (type, method), out MethodInfo found ) ){
				for( Type t = type; t != null && found == null; t = t.BaseType ){
					found = t.GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
						null, Type.EmptyTypes, null );
				}
				s_methods[(type, method)] = found;
			}
			if( found != null ){
				try{
					found.Invoke( b, null );
				}catch( TargetInvocationException e ){
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture( e.InnerException ).Throw();
				}
			}
		}
	}
}
