// Stand-in for UnityEngine.MonoBehaviour: a script; its messages come from EngineLoop (see Messages), its coroutines from Coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Forwards every coroutine call to Coroutines with this script as owner. A routine started by
    /// name keeps that name, which is how StopCoroutine(string) finds it.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, -1);
            object[] args = m == null || m.GetParameters().Length == 0 ? null : new object[] { value };
            IEnumerator routine = m == null ? null : m.Invoke(this, args) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.routine == routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.methodName == methodName); }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }
    }
}
