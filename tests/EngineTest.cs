using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalvavex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalvavex.Tests
{
    /// <summary>
    /// Each test starts with an empty world, the scripts' statics as they were at first and a fresh data folder.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        static readonly List<(FieldInfo, object)> statics = typeof(GameController).Assembly.GetTypes()
            .Where(t => t.Namespace == "Dalvavex" && !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => (f, f.GetValue(null))).ToList();

        protected readonly string dataPath = Directory.CreateTempSubdirectory("dalvavex").FullName;
        readonly StringWriter console = new StringWriter();
        readonly TextWriter originalConsole = Console.Out;

        protected EngineTest()
        {
            Engine.Reset();
            foreach ((FieldInfo field, object value) in statics)
            {
                (value as IList)?.Clear();
                field.SetValue(null, value);
            }
            Application.persistentDataPath = dataPath;
            typeof(DalvavexSaveGame).GetField("directory", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, dataPath + "/Scores");
            UnityEngine.Random.InitState(7);
            Console.SetOut(console);
        }

        public void Dispose()
        {
            Console.SetOut(originalConsole);
            Engine.Reset();
            Directory.Delete(dataPath, true);
        }

        protected string Log
        {
            get { return console.ToString(); }
        }

        /// <summary>
        /// A new object holding T, under parent when one is given.
        /// </summary>
        protected static T Make<T>(string name, Component parent = null) where T : Component
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent == null ? null : parent.transform, false);
            return typeof(T) == typeof(RectTransform) ? (T)(Component)go.transform : go.AddComponent<T>();
        }

        protected static ConfigEntity Entity(string name, float floatDefault, bool boolDefault = false)
        {
            ConfigEntity entity = new ConfigEntity();
            entity.entityName = name;
            entity.configEntityType = ConfigEntityType.Float;
            entity.entityFloatDefault = floatDefault;
            entity.entityBoolDefault = boolDefault;
            return entity;
        }
    }
}
