/*
 * Per-scene service locator. Beans are cached by type in a dictionary keyed by the active scene's
 * name, so each type has one instance per scene. GetBean creates a missing bean with its
 * parameterless constructor, stores it, and then runs Initialize if the bean implements
 * IInitialize. Destroy calls OnDestroy on the current scene's IDestroy beans, logs any exception
 * so the rest still run, and then empties that scene's cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Logic
{
	public class BeanFactory
	{
		private static IDictionary<string, IDictionary<Type, object>> sceneBeans = new Dictionary<string, IDictionary<Type, object>>();
		
		public static T GetBean<T>()
		{
			return (T)GetBean(typeof(T));
		}
		
		public static IList<T> GetBeans<T>()
		{
			IList<T> list = new List<T>();
			foreach (object bean in GetBeans().Values)
			{
				if (bean is T)
				{
					list.Add((T)bean);
				}
			}
			return list;
		}

		public static object GetBean(Type type)
		{
			if (!GetBeans().ContainsKey(type))
			{
				Debug.Log("create instance : " + type.FullName);
				// A constructor may itself call GetBean, as GameTimer's does, so dependencies are
				// created first; AddBean stores this bean only after its constructor returns.
				object obj = Activator.CreateInstance(type);
				AddBean(type, obj);
			}
			return GetBeans()[type];
		}

		public static void AddBean(Type type, object bean)
		{
			GetBeans().Add(type, bean);
			if (bean is IInitialize)
			{
				((IInitialize)bean).Initialize();
			}
		}
		
		public static void Destroy()
		{
			foreach (IDestroy item in GetBeans<IDestroy>())
			{
				try
				{
					item.OnDestroy();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			GetBeans().Clear();
		}
		
		private static IDictionary<Type, object> GetBeans()
		{
			string name = SceneManager.GetActiveScene().name;
			if (!sceneBeans.ContainsKey(name))
			{
				sceneBeans.Add(name, new Dictionary<Type, object>());
			}
			return sceneBeans[name];
		}
	}
}
