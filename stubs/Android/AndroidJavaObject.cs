// Stand-in for AndroidJavaObject/AndroidJavaClass (UnityEngine, Android): there is no Java side; calls go to AndroidJavaStandIn's few plain classes.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string m_class_name;
		/// <summary>The Java object's state (null for a class or a Java null).</summary>
		internal object m_value;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_class_name = className;
			m_value = AndroidJavaStandIn.Construct(className, Unwrap(args));
		}

		private protected AndroidJavaObject(string className, AndroidJavaStandIn.ClassMark mark)
		{
			m_class_name = className;
			m_value = mark;
		}

		internal AndroidJavaObject(AndroidJavaStandIn.Instance value)
		{
			m_class_name = value.ClassName;
			m_value = value;
		}

		public void Call(string methodName, params object[] args)
		{
			AndroidJavaStandIn.CallInstance(this, methodName, Unwrap(args));
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return Convert<ReturnType>(AndroidJavaStandIn.CallInstance(this, methodName, Unwrap(args)));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			AndroidJavaStandIn.CallStatic(m_class_name, methodName, Unwrap(args));
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Convert<ReturnType>(AndroidJavaStandIn.CallStatic(m_class_name, methodName, Unwrap(args)));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return Convert<FieldType>(AndroidJavaStandIn.GetStatic(m_class_name, fieldName));
		}

		/// <summary>
		/// Does nothing in this stub, whereas Unity's Dispose releases the reference this object
		/// holds to its Java counterpart.
		/// </summary>
		public void Dispose()
		{
		}

		private static object[] Unwrap(object[] args)
		{
			if (args == null) { return new object[0]; }
			object[] values = new object[args.Length];
			for (int i = 0; i < args.Length; ++i)
			{
				AndroidJavaObject obj = args[i] as AndroidJavaObject;
				values[i] = (obj != null) ? obj.m_value : args[i];
			}
			return values;
		}

		private static T Convert<T>(object value)
		{
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
			{
				AndroidJavaStandIn.Instance inst = value as AndroidJavaStandIn.Instance;
				return (inst == null) ? default(T) : (T)(object)new AndroidJavaObject(inst);
			}
			if (value == null) { return default(T); }
			return (T)System.Convert.ChangeType(value, typeof(T));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, new AndroidJavaStandIn.ClassMark(className))
		{
		}
	}
}
