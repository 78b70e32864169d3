/*
 * Base record for anything placed in the scene: its transform, its movement limits and a
 * string-keyed bag of arbitrary attributes. Every instance, of any subclass, takes a sequential
 * numeric ID from one shared static counter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Domain
{
	public class Agent
	{
		private static int idCounter;
		
		private IDictionary<string, object> attrs;
		
		public string ID { get; set; }
		
		public string Name { get; set; }
		
		public string Description { get; set; }
		
		public string Prefab { get; set; }
		
		public Vector3 Position { get; set; }
		
		public Quaternion Rotation { get; set; }

		public Vector3 Scale { get; set; }
		
		public Vector3 Movement { get; set; }

		public Vector3 MoveVelocity { get; set; }

		public float MaxMoveVelocity { get; set; }

		public Vector3 RotateVelocity { get; set; }

		public float MaxRotateVelocity { get; set; }
		
		public Agent()
		{
			ID = (idCounter++).ToString();
			Position = Vector3.zero;
			Rotation = Quaternion.identity;
			Scale = Vector3.one;
			MoveVelocity = Vector3.zero;
			MaxMoveVelocity = 0;
			RotateVelocity = Vector3.zero;
			MaxRotateVelocity = 0;
			attrs = new Dictionary<string, object>();
		}

		public void SetAttr(string name, object obj)
		{
			// Removing first lets SetAttr overwrite an existing key; Add alone would throw on a
			// duplicate.
			attrs.Remove(name);
			attrs.Add(name, obj);
		}
		
		public void RemoveAttr(string name)
		{
			attrs.Remove(name);
		}
		
		public object GetAttr(string name)
		{
			if (attrs.ContainsKey(name))
			{
				return attrs[name];
			}
			return null;
		}
		
		public T GetAttr<T>(string name)
		{
			// A missing key yields null, so for a value type T the cast throws instead of giving a
			// default.
			return (T)GetAttr(name);
		}
		
		public void SetAttr(object obj)
		{
			// The key is the runtime type's full name, so GetAttr<T>() finds the value only when T
			// is that exact type, not a base type or interface.
			SetAttr(obj.GetType().FullName, obj);
		}
		
		public T GetAttr<T>()
		{
			return (T)GetAttr(typeof(T).FullName);
		}
	}
}
