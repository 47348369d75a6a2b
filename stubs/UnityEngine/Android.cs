// Plain stand-in for the Unity engine: AndroidJavaClass/AndroidJavaObject reaching the Java plug-in
// stand-ins, which are C# classes whose full type name is the Java class name.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal Type _type;
		internal object _obj;

		internal AndroidJavaObject() { }
		internal AndroidJavaObject(object wrapped) { _obj = wrapped; _type = wrapped.GetType(); }
		// Creates the plug-in object with the constructor matching the arguments.
		public AndroidJavaObject(string className, params object[] args)
		{
			_type = Resolve(className);
			object[] a = Unwrap(args);
			ConstructorInfo ctor = (ConstructorInfo)Pick(_type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), a, className);
			_obj = Run(ctor, null, a);
		}

		public void Call(string methodName, params object[] args) { Invoke(false, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(false, methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(true, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(true, methodName, args)); }
		public T Get<T>(string fieldName) { return Convert<T>(GetMember(false, fieldName)); }
		public T GetStatic<T>(string fieldName) { return Convert<T>(GetMember(true, fieldName)); }
		public void Set<T>(string fieldName, T val) { SetMember(false, fieldName, val); }
		public void SetStatic<T>(string fieldName, T val) { SetMember(true, fieldName, val); }
		/// <summary>
		/// Does nothing in this stub. In Unity, Dispose releases the reference held to the Java
		/// object.
		/// </summary>
		public virtual void Dispose() { }

		internal static Type Resolve(string className)
		{
			Type t = EngineHost.FindType(className.Replace('/', '.'));
			if (t == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		BindingFlags Flags(bool isStatic)
		{
			return BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
		}

		object Invoke(bool isStatic, string name, object[] args)
		{
			if (!isStatic && _obj == null) throw new AndroidJavaException("java.lang.NullPointerException: " + name + " called without an object");
			object[] a = Unwrap(args);
			var candidates = Array.FindAll(_type.GetMethods(Flags(isStatic)), m => m.Name == name);
			var m0 = (MethodInfo)Pick(candidates, a, _type.FullName + "." + name);
			return Run(m0, isStatic ? null : _obj, a);
		}

		object GetMember(bool isStatic, string name)
		{
			FieldInfo f = _type.GetField(name, Flags(isStatic));
			if (f != null) return f.GetValue(isStatic ? null : _obj);
			PropertyInfo p = _type.GetProperty(name, Flags(isStatic));
			if (p != null) return p.GetValue(isStatic ? null : _obj, null);
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name);
		}

		void SetMember(bool isStatic, string name, object value)
		{
			value = value is AndroidJavaObject ? ((AndroidJavaObject)value)._obj : value;
			FieldInfo f = _type.GetField(name, Flags(isStatic));
			if (f != null) { f.SetValue(isStatic ? null : _obj, value); return; }
			PropertyInfo p = _type.GetProperty(name, Flags(isStatic));
			if (p != null) { p.SetValue(isStatic ? null : _obj, value, null); return; }
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name);
		}

		static object[] Unwrap(object[] args)
		{
			if (args == null) return new object[0];
			var a = new object[args.Length];
			for (int i = 0; i < args.Length; i++) a[i] = args[i] is AndroidJavaObject ? ((AndroidJavaObject)args[i])._obj : args[i];
			return a;
		}

		// By name and argument count; among several, the one whose parameter types take the arguments.
		static MethodBase Pick(MethodBase[] candidates, object[] a, string what)
		{
			MethodBase byCount = null;
			foreach (MethodBase m in candidates)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != a.Length) continue;
				if (byCount == null) byCount = m;
				bool fits = true;
				for (int i = 0; i < ps.Length && fits; i++)
					fits = a[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(a[i]);
				if (fits) return m;
			}
			if (byCount == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + what + " with " + a.Length + " argument(s)");
			return byCount;
		}

		static object Run(MethodBase m, object target, object[] a)
		{
			ParameterInfo[] ps = m.GetParameters();
			for (int i = 0; i < ps.Length; i++)
				if (a[i] != null && !ps[i].ParameterType.IsInstanceOfType(a[i]) && a[i] is IConvertible && (ps[i].ParameterType.IsPrimitive || ps[i].ParameterType == typeof(string)))
					a[i] = System.Convert.ChangeType(a[i], ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
			// An exception thrown by the plug-in reaches the caller as itself, with its original
			// stack. In Unity a Java exception raised during a call comes back as an
			// AndroidJavaException.
			try { return m is ConstructorInfo ? ((ConstructorInfo)m).Invoke(a) : m.Invoke(target, a); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		static T Convert<T>(object r)
		{
			// Any non-null result requested as an AndroidJavaObject gets a new wrapper around the
			// same C# object, so two calls give two wrappers of one object.
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return r == null ? default(T) : (T)(object)new AndroidJavaObject(r);
			if (r == null || r is T) return (T)r;
			return (T)System.Convert.ChangeType(r, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	// A Java class: static calls and fields. Throws AndroidJavaException when no such class is found.
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { _type = Resolve(className); }
	}
}
