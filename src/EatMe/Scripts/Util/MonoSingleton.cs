using UnityEngine;

namespace EatMe.Scripts.Util
{
    /// <summary>
    /// Scene singleton. The first instance that wakes up registers itself; until one has, Instance
    /// looks for one in the scene and, when T is a concrete class, creates one on a new GameObject
    /// named after the type. For an abstract T (LoginService, ServiceIAP) the scene must hold a
    /// subclass, otherwise Instance is null.
    /// </summary>
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null && !typeof(T).IsAbstract)
                    {
                        // AddComponent runs Awake at once, which registers the new component.
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// True once an instance is registered or found; never creates one.
        /// </summary>
        protected static bool HasInstance
        {
            get { return instance != null; }
        }

        protected virtual void Awake()
        {
            // A second copy does not replace the registered one.
            if (instance == null)
            {
                instance = (T) this;
            }
        }

        public virtual void Enable()
        {
            gameObject.SetActive(true);
        }

        public virtual void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}
