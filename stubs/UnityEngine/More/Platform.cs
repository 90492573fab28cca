// Stand-in for UnityEngine.AndroidJavaClass/AndroidJavaObject and AssetBundle (+AssetBundleCreateRequest).
// The Java side is the game's Android activity (shared/DESIGN.md section 7): UnityPlayer.currentActivity is that
// activity; its "ShowVideoAd" answers at the next frame with VideoCallBack("success") to the Launch object, as the
// activity does through UnitySendMessage; any other call only logs. There are no bundle files: loading one finds none.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static int pendingAds;
        readonly string className;

        static AndroidJavaObject()
        {
            EngineLoop.EarlyUpdate += AnswerAds;
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            }
            Debug.Log("[Android] " + className + "." + fieldName + ": no such field here");
            return default(T);
        }

        /// <summary>
        /// Unlike Unity, which invokes the Java method, this stub only logs the call and, for
        /// ShowVideoAd, queues one VideoCallBack("success") to Launch for the next frame.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            Debug.Log("[Android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            if (className == "android.app.Activity" && methodName == "ShowVideoAd")
            {
                pendingAds++;
            }
        }

        static void AnswerAds(float deltaTime)
        {
            int count = pendingAds;
            pendingAds = 0;
            for (int i = 0; i < count; i++)
            {
                GameObject launch = GameObject.Find("Launch");
                if (launch != null)
                {
                    launch.SendMessage("VideoCallBack", "success");
                }
            }
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// Always null in this stub, unlike Unity, which loads the bundle at path when the file
        /// exists.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc = 0, ulong offset = 0)
        {
            return null;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest();
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return null;
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return new T[0];
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get { return null; } }
    }
}
