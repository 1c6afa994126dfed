// Stand-in for Unity's Java bridge (AndroidJavaClass, AndroidJavaObject) and the Android
// cross-promotion plugin behind it. The plugin's dropboxURL is a local folder here (the backup one
// when it does not exist); each NUMBER.png file in it is one ad whose ID is NUMBER.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject { }

    public class AndroidJavaClass : AndroidJavaObject
    {
        const string Plugin = "com.CrossPromotionUnity.ads.";
        static string folder;
        static string[] ads = new string[0];
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        /// <summary>
        /// The field name is ignored and a new empty object is returned here, unlike Unity, which
        /// reads the named static field of the Java class.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Call(methodName, args);

        static long ID(string file) => long.Parse(Path.GetFileNameWithoutExtension(file));

        object Call(string methodName, object[] args)
        {
            switch (className.Replace(Plugin, "") + "." + methodName)
            {
                case "initialisation.CrossInterstitialAd.init":
                    folder = Directory.Exists((string)args[1]) ? (string)args[1] : (string)args[2];
                    return null;
                case "initialisation.CrossInterstitialAd.showCrossAd":
                    Console.WriteLine("cross-promotion ad opened " + args[1]);
                    return null;
                case "button_dictionary.ButtonImageDictionary.init":
                    ads = Directory.Exists(folder)
                        ? Directory.GetFiles(folder, "*.png").Where(f => long.TryParse(Path.GetFileNameWithoutExtension(f), out _)).OrderBy(ID).ToArray()
                        : new string[0];
                    return null;
                case "button_dictionary.ButtonImageDictionary.getSize":
                    return ads.Length;
                case "button_dictionary.ButtonImageDictionary.getAdsButtonImage":
                    return File.ReadAllBytes(ads[(int)args[0]]);
                case "button_dictionary.ButtonImageDictionary.getAdsID":
                    return ID(ads[(int)args[0]]);
            }
            throw new InvalidOperationException("no Java method " + className + "." + methodName);
        }
    }
}
