namespace ClientCore
{
    /// <summary>
    /// Plain (non-component) singleton: the first access creates the one instance.
    /// </summary>
    public class TSingleton<T> where T : class, new()
    {
        private static T _singleton;

        public static T Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new T();
                }
                return _singleton;
            }
        }
    }
}
