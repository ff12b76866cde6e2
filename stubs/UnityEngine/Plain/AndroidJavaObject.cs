// Stand-in for Unity's AndroidJavaObject (a Java object on the device; answers the calls AndroidUtil makes).
using System;
using System.IO;
using System.Security.Cryptography;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private const string PlayerClass = "com.unity3d.player.UnityPlayer";
        private const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";
        private const string ResolverClass = "android.content.ContentResolver";
        private const string SecureSettingsClass = "android.provider.Settings$Secure";
        private const string AndroidIdFile = "android_id";
        private static readonly object _lock = new object();

        /// <summary>
        /// The arguments are ignored and no Java object is made here, whereas Unity passes them to
        /// the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
        }

        /// <summary>The Java class this object stands for.</summary>
        private string ClassName { get; }

        public T GetStatic<T>(string fieldName)
        {
            if (ClassName == PlayerClass && fieldName == "currentActivity")
            {
                return (T)(object)new AndroidJavaObject(ActivityClass);
            }
            // Any other field throws InvalidOperationException here, whereas Unity reads the real
            // Java field or throws AndroidJavaException.
            throw new InvalidOperationException("java.lang.NoSuchFieldError: " + ClassName + "." + fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (ClassName == ActivityClass && methodName == "getContentResolver")
            {
                return (T)(object)new AndroidJavaObject(ResolverClass);
            }
            throw new InvalidOperationException("java.lang.NoSuchMethodError: " + ClassName + "." + methodName);
        }

        /// <summary>Settings.Secure.getString: the device's android_id; null for a setting the device lacks.</summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (ClassName == SecureSettingsClass && methodName == "getString" && args.Length == 2)
            {
                string name = args[1] as string;
                return (T)(object)(name == "android_id" ? AndroidId() : null);
            }
            throw new InvalidOperationException("java.lang.NoSuchMethodError: " + ClassName + "." + methodName);
        }

        /// <summary>16 hex digits, made on first use and kept in the file android_id under persistentDataPath.</summary>
        private static string AndroidId()
        {
            lock (_lock)
            {
                string path = Path.Combine(Application.persistentDataPath, AndroidIdFile);
                if (File.Exists(path))
                {
                    string kept = File.ReadAllText(path).Trim();
                    if (kept.Length > 0)
                    {
                        return kept;
                    }
                }
                string id = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
                File.WriteAllText(path, id);
                return id;
            }
        }
    }
}
