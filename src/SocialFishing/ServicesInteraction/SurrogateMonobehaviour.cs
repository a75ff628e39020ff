using UnityEngine;

namespace SocialFishing.ServicesInteraction
{
    /// <summary>
    /// A MonoBehaviour that lives across scenes only to run the coroutines of the request
    /// routines, which are not MonoBehaviours themselves.
    /// </summary>
    public class SurrogateMonobehaviour : MonoBehaviour
    {
        private static SurrogateMonobehaviour s_instance = null;

        public static SurrogateMonobehaviour GetSurrogateMonobehaviour()
        {
            if (s_instance == null)
            {
                GameObject gameObject = new GameObject("SurrogateMonobehaviour");
                DontDestroyOnLoad(gameObject);
                s_instance = gameObject.AddComponent<SurrogateMonobehaviour>();
            }
            return s_instance;
        }
    }
}
