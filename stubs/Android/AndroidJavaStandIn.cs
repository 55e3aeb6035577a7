// Stand-in for the Java side behind AndroidJavaObject (Android): only the classes the game names, doing plain in-memory work; purchases come only from a test's call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The Java classes the game calls, kept in memory. Nothing is ever bought unless a test calls
	/// SetBought; store requests are only counted.
	/// </summary>
	public static class AndroidJavaStandIn
	{
		private const string UNITY_PLAYER = "com.unity3d.player.UnityPlayer";
		private const string BILLING = "game.priritec.billing.PriritecBilling";
		private const string LOCALE = "priritec.hitpoint.locale_lib.LocaleManager";
		private const string REFLECT_ARRAY = "java.lang.reflect.Array";
		private const string JAVA_STRING = "java.lang.String";

		private static readonly List<string> s_entitled = new List<string>();

		/// <summary>Store purchase screens asked for (requestBilling).</summary>
		public static int BillingRequestCount { get; private set; }
		/// <summary>Restore requests (requestRestore).</summary>
		public static int RestoreRequestCount { get; private set; }
		static AndroidJavaStandIn()
		{
			StandIn.OnReset += Clear;
		}

		/// <summary>Test only: marks a store item as owned (or not), as the store would after a purchase.</summary>
		public static void SetBought(string itemId, bool bought = true)
		{
			s_entitled.Remove(itemId);
			if (bought) { s_entitled.Add(itemId); }
		}

		public static void Clear()
		{
			s_entitled.Clear();
			BillingRequestCount = 0;
			RestoreRequestCount = 0;
		}

		//------------------------------------------------------------------
		// Java objects
		//------------------------------------------------------------------
		internal sealed class ClassMark
		{
			public readonly string ClassName;
			public ClassMark(string className) { ClassName = className; }
		}

		internal class Instance
		{
			public readonly string ClassName;
			public Instance(string className) { ClassName = className; }
		}

		private sealed class Billing : Instance
		{
			public int Point;
			public int MaxPoint;
			public Billing() : base(BILLING) { }
		}

		private sealed class JavaList : Instance
		{
			public readonly List<object> Items;
			public JavaList(IEnumerable<object> items) : base("java.util.ArrayList") { Items = new List<object>(items); }
		}

		private sealed class JavaIterator : Instance
		{
			public readonly List<object> Items;
			public int Next;
			public JavaIterator(List<object> items) : base("java.util.Iterator") { Items = items; }
		}

		private sealed class JavaArray : Instance
		{
			public readonly object[] Items;
			public JavaArray(int length) : base("java.lang.Object[]") { Items = new object[length]; }
		}

		internal static object Construct(string className, object[] args)
		{
			switch (className)
			{
				// (activity, and four settings the stand-in does not read)
				case BILLING: return new Billing();
				case JAVA_STRING: return (args.Length > 0) ? (string)args[0] : string.Empty;
				case LOCALE: return new Instance(LOCALE);
			}
			throw Missing(className, "<init>");
		}

		internal static object GetStatic(string className, string fieldName)
		{
			if (className == UNITY_PLAYER && fieldName == "currentActivity")
			{
				return new Instance("android.app.Activity");
			}
			throw Missing(className, fieldName);
		}

		internal static object CallStatic(string className, string methodName, object[] args)
		{
			switch (className + "." + methodName)
			{
				case BILLING + ".getEntitledItem":
					return new JavaList(s_entitled.ConvertAll(x => (object)x));
				// Java's Array.newInstance makes an array of the component type passed in args[0];
				// this stub ignores that argument and always makes an object array of length
				// args[1].
				case REFLECT_ARRAY + ".newInstance":
					return new JavaArray((int)args[1]);
				case REFLECT_ARRAY + ".set":
					((JavaArray)args[0]).Items[(int)args[1]] = args[2];
					return null;
				case LOCALE + ".SetLocale":
					return null;
			}
			throw Missing(className, methodName);
		}

		internal static object CallInstance(AndroidJavaObject obj, string methodName, object[] args)
		{
			object self = obj.m_value;
			Billing billing = self as Billing;
			if (billing != null)
			{
				switch (methodName)
				{
					case "setMaxPoint": billing.MaxPoint = (int)args[0]; return billing.MaxPoint;
					case "getMaxPoint": return billing.MaxPoint;
					case "getPoint": return billing.Point;
					case "usePoint": billing.Point = Math.Max(0, billing.Point - (int)args[0]); return billing.Point;
					case "appendPoint": billing.Point = Math.Min(billing.MaxPoint, billing.Point + (int)args[0]); return billing.Point;
					// There is no store: the request is counted and nothing is bought.
					case "requestBilling": BillingRequestCount++; return null;
					case "requestRestore": RestoreRequestCount++; return null;
				}
			}
			Instance inst = self as Instance;
			if (inst != null && inst.ClassName == "android.app.Activity" && methodName == "getApplicationContext")
			{
				return new Instance("android.content.Context");
			}
			JavaList list = self as JavaList;
			if (list != null && methodName == "iterator")
			{
				return new JavaIterator(list.Items);
			}
			JavaIterator iter = self as JavaIterator;
			if (iter != null)
			{
				if (methodName == "hasNext") { return iter.Next < iter.Items.Count; }
				// Past the end this throws ArgumentOutOfRangeException from the C# list, unlike
				// Java's Iterator.next, which throws NoSuchElementException.
				if (methodName == "next") { return iter.Items[iter.Next++]; }
			}
			throw Missing(obj.m_class_name, methodName);
		}

		private static Exception Missing(string className, string member)
		{
			return new InvalidOperationException("No Java side in the stand-in for " + className + "." + member);
		}
	}
}
