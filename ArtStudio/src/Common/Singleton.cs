namespace ArtStudio.Common
{
    /// <summary>
    /// One shared instance per type, created on first access. Not synchronized; intended for use
    /// from the UI thread.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T m_Instance;

        public static T Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new T();
                }
                return m_Instance;
            }
        }
    }
}
