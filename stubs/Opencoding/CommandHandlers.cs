// Stand-in for the Opencoding debug console's command system: [CommandHandler] marks a static method as a
// console command; RegisterCommandHandlers(type) registers each such method by its name, and
// Execute("Name arg1 arg2") runs it, converting the arguments to the parameter types (int, float, bool,
// string, enums; optional parameters may be left out). An unknown name, wrong arguments or a failing
// command print an error line and return false.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Opencoding.CommandHandlerSystem
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class CommandHandlerAttribute : Attribute
    {
        public CommandHandlerAttribute()
        {
        }
    }

    public static class CommandHandlers
    {
        private static readonly Dictionary<string, MethodInfo> s_Handlers =
            new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);

        public static void RegisterCommandHandlers(Type type)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (MethodInfo method in type.GetMethods(flags))
            {
                if (method.IsDefined(typeof(CommandHandlerAttribute), false))
                    s_Handlers[method.Name] = method;
            }
        }

        public static bool Execute(string line)
        {
            string[] words = (line ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return false;

            MethodInfo method;
            if (!s_Handlers.TryGetValue(words[0], out method))
            {
                Debug.LogError("Unknown command: " + words[0]);
                return false;
            }

            ParameterInfo[] parameters = method.GetParameters();
            int given = words.Length - 1;
            var args = new object[parameters.Length];
            bool ok = given <= parameters.Length;
            for (int i = 0; ok && i < parameters.Length; i++)
            {
                if (i < given)
                    ok = TryConvert(words[i + 1], parameters[i].ParameterType, out args[i]);
                else if (parameters[i].IsOptional)
                    args[i] = parameters[i].DefaultValue;
                else
                    ok = false;
            }
            if (!ok)
            {
                Debug.LogError("Bad arguments for " + method.Name + ": expected " + Signature(parameters));
                return false;
            }

            try
            {
                method.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Debug.LogError("Command " + method.Name + " failed: " + inner.GetType().Name + ": " + inner.Message);
                return false;
            }
            return true;
        }

        private static bool TryConvert(string word, Type type, out object value)
        {
            value = null;
            if (type == typeof(string))
            {
                value = word;
                return true;
            }
            if (type == typeof(int))
            {
                int result;
                bool ok = int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
                value = result;
                return ok;
            }
            if (type == typeof(float))
            {
                float result;
                bool ok = float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
                value = result;
                return ok;
            }
            if (type == typeof(bool))
            {
                bool result;
                bool ok = bool.TryParse(word, out result);
                value = result;
                return ok;
            }
            if (type.IsEnum)
            {
                object result;
                bool ok = Enum.TryParse(type, word, true, out result) && Enum.IsDefined(type, result);
                value = result;
                return ok;
            }
            return false;
        }

        private static string Signature(ParameterInfo[] parameters)
        {
            var parts = new string[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
                parts[i] = parameters[i].ParameterType.Name + " " + parameters[i].Name
                    + (parameters[i].IsOptional ? " (optional)" : string.Empty);
            return "(" + string.Join(", ", parts) + ")";
        }
    }
}
