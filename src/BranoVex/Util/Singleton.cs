/*
 * Creates one T on the first Instance read and calls OnInitialized once, right after construction.
 * A T made with new elsewhere is a separate object and skips that call.
 */
namespace BranoVex.Util
{
    public class Singleton<T> where T : Singleton<T>, new()
    {
        public Singleton() {}

        private static T instance;
        public static T Instance
        {
            get
            {
                // If there is no instance yet...
                if (instance == null)
                {
                    // Create one!
                    instance = new T();
                    instance.OnInitialized();
                }

                return instance;
            }
        }

        protected virtual void OnInitialized()
        {
        }
    }
}
