using UnityEngine;

namespace Photon.Pun.Demo.Asteroids
{
    /// <summary>The lobby panel; FilterHelp hands it the word list.</summary>
    public class LobbyMainPanel : MonoBehaviour
    {
        public static LobbyMainPanel Instance { get; private set; }

        public string[] minganci;

        void Awake()
        {
            Instance = this;
        }
    }
}
