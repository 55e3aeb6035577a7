// Stand-in for Assert (UnityEngine.Assertions): conditions that throw an AssertionException when they fail.
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage)
            : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }

    public static class Assert
    {
        public static void IsTrue(bool condition) { IsTrue(condition, null); }
        public static void IsTrue(bool condition, string message)
        {
            if (!condition) throw new AssertionException("Value was False", message);
        }

        public static void IsFalse(bool condition) { IsFalse(condition, null); }
        public static void IsFalse(bool condition, string message)
        {
            if (condition) throw new AssertionException("Value was True", message);
        }

        public static void IsNull(object value) { IsNull(value, null); }
        public static void IsNull(object value, string message)
        {
            if (!IsNullObject(value)) throw new AssertionException("Value was not Null", message);
        }

        public static void IsNotNull(object value) { IsNotNull(value, null); }
        public static void IsNotNull(object value, string message)
        {
            if (IsNullObject(value)) throw new AssertionException("Value was Null", message);
        }

        public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }
        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!EqualityComparer<T>.Default.Equals(actual, expected))
                throw new AssertionException("Values are not equal.\nExpected: " + expected + " == " + actual, message);
        }

        // A destroyed engine object compares equal to null through its own == operator.
        private static bool IsNullObject(object value)
        {
            Object o = value as Object;
            if (value is Object)
                return o == null;
            return value == null;
        }
    }
}
