namespace BranoVex.Util
{
    /// <summary>
    /// A Singleton that owns one view: the view's prefab ("Views/" plus the type name of V) is
    /// loaded under the parent tagged parentViewTag when the singleton is first used.
    /// </summary>
    public abstract class SingletonController<T, V> : Singleton<T>
        where T : SingletonController<T, V>, new()
        where V : IView
    {
        private const string DEFAULT_PARENT_VIEW_TAG = "DefaultInterface";

        protected V View { get; set; }

        /// <summary>
        /// Tag of the GameObject the view is placed under; empty means "DefaultInterface".
        /// </summary>
        protected virtual string parentViewTag
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Subclasses use View right after base.OnInitialized().
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            LoadView();
        }

        protected virtual void LoadView()
        {
            View = LoadViewHelper.LoadPrefab<V>(string.IsNullOrEmpty(parentViewTag) ? DEFAULT_PARENT_VIEW_TAG : parentViewTag);
        }
    }
}
