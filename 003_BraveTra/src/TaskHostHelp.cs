/*
 * Finds task classes by reflection. Assemblies are loaded from file, their exported types are
 * filtered by exact short class name, and each candidate goes to LoadObject. LoadObject creates an
 * instance only for a public, non-abstract class that is assignable to the type named by
 * TaskBase's full name in the BraveTra.ITask assembly. Program calls the list-based GetTasks with
 * one configured DLL; the other methods scan the Lib folder under the base directory for
 * BraveTra.Task*.dll. LoadObject returns null instead of throwing, so a type that fails is skipped
 * without notice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using Alnonex.Framework.Data;
using System.Reflection.Emit;
using BraveTra.Common;

namespace BraveTra
{
    public class TaskHostHelp
    {
        /// <summary>
        /// If scanning the Lib folder fails, the error goes to the console and the search continues
        /// with an empty path list.
        /// </summary>
        private static List<TaskBase> GetTasks(string taskClassName)
        {
            List<string> taskDllPath = new List<string>();

            try
            {

                string pluginpath1 = System.AppDomain.CurrentDomain.BaseDirectory;

                pluginpath1= System.IO.Path.Combine(pluginpath1, "Lib");

                string[] pluginpath = Directory.GetFiles(pluginpath1, "BraveTra.Task*.dll");

                foreach (string s in pluginpath)
                {
                    taskDllPath.Add(s);
                }

            }
            catch (Exception ex)
            {
                ConsoleWrite.Instance.WriteLine(ex.Message);
            }


            return GetTasks(taskDllPath,taskClassName);


        }

        internal static List<TaskBase> GetTasks(List<string> pluginpath, string taskClassName)
        {
            List<TaskBase> tasks = new List<TaskBase>();
            // An empty path list returns an empty list. Only LoadObject catches errors, so a file
            // that cannot be loaded makes Assembly.LoadFile throw out to the caller.
            if (pluginpath.Count > 0)
            {
                string className = typeof(TaskBase).FullName;

                foreach (string path in pluginpath)
                {
                    Assembly asm = Assembly.LoadFile(path);

                    // The match is on the short name, so classes of that name in two namespaces
                    // give two tasks.
                    List<Type> plug = asm.GetExportedTypes().Where(p => p.Name == taskClassName).ToList();

                    foreach (Type t in plug)
                    {
                        object obj = LoadObject(asm, t.FullName, className, null);
                        if (obj != null)
                        {
                            tasks.Add(obj as TaskBase);
                        }
                    }
                }
            }
            return tasks;
        }

        

        /// <summary>
        /// 查找任务Dll中的任务类
        /// </summary>
        /// <returns></returns>
        internal static List<string> FindPlugin()
        {
            List<string> pluginpath = new List<string>();

            try
            {

                string pluginpath1 = System.AppDomain.CurrentDomain.BaseDirectory;

                 pluginpath1= System.IO.Path.Combine(pluginpath1, "Lib");

                string[] plugindir = Directory.GetFiles(pluginpath1, "BraveTra.Task*.dll");

                foreach (string s in plugindir)
                {
                    pluginpath.Add(s);
                }
               
            }
            catch(Exception ex)
            {
                throw ex;
            }


            if (pluginpath.Count > 0)
            {
                return DeleteInvalidPlungin(pluginpath);

            }
            else
                return pluginpath;
            
        }



        /// <summary>
        /// interfacename is looked up in BraveTra.ITask on every call. A null param uses the
        /// parameterless constructor. Any exception, including a failing constructor or a missing
        /// assembly, returns null.
        /// </summary>
        public static object LoadObject(Assembly asm, string className, string interfacename, object[] param)
        {
            try
            {
                Type type = asm.GetType(className);
                if (type == null || !type.IsClass || !type.IsPublic || type.IsAbstract
                    || !Assembly.Load("BraveTra.ITask").GetType(interfacename).IsAssignableFrom(type)) return null;
                object obj = Activator.CreateInstance(type, param);
                if (obj == null)
                    return null;
                else
                    return obj;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps each path that has at least one type LoadObject can instantiate, stopping at the
        /// first such type; the instances it creates are discarded. A file with no such type is
        /// dropped, and a load error in any file throws with that path named, ending the whole
        /// scan.
        /// </summary>
        private static List<string> DeleteInvalidPlungin(List<string> PlunginPath)
        {
            string className = typeof(TaskBase).FullName;
            List<string> NewPath = new List<string>();
            foreach (string path in PlunginPath)
            {
                try
                {
                    Assembly asm = Assembly.LoadFile(path);
                    Type[] plug = asm.GetExportedTypes();
                    foreach (Type t in plug)
                    {
                        object obj = LoadObject(asm, t.FullName, className, null);
                        if (obj != null)
                        {
                            NewPath.Add(path);
                            break;
                        }
                    }
                }
                catch
                {
                    throw new Exception(path + "不是有效插件");
                }
            }
            return NewPath;
        }
    }
}
