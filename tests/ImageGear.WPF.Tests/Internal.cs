using System;
using System.Reflection;
using ImageGear.WPF.XPS;

namespace ImageGear.WPF.Tests
{
    /// <summary>
    /// Reaches the library's internal classes by reflection. Mono cannot read the library's
    /// friend list (InternalsVisibleTo) because it sits beside a WPF assembly attribute
    /// (ThemeInfo), so the tests do not compile against the internal members directly.
    /// </summary>
    internal static class Internal
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static object Create(string typeName, params object[] args)
        {
            return Activator.CreateInstance(Type(typeName), Members, null, args, null);
        }

        public static object Call(object target, string method, params object[] args)
        {
            return Invoke(target.GetType(), target, method, args);
        }

        public static object CallStatic(string typeName, string method, params object[] args)
        {
            return Invoke(Type(typeName), null, method, args);
        }

        public static object Field(object target, string field)
        {
            return target.GetType().GetField(field, Members).GetValue(target);
        }

        public static object StaticField(string typeName, string field)
        {
            return Type(typeName).GetField(field, Members).GetValue(null);
        }

        private static Type Type(string typeName)
        {
            return typeof(ImGearXPS).Assembly.GetType(typeName, true);
        }

        private static object Invoke(Type type, object target, string method, object[] args)
        {
            try
            {
                return type.GetMethod(method, Members).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
