using UnityEngine;

#pragma warning disable 649

namespace elnotec.Utilities.Networking
{
    /// <summary>
    /// This will destroy the object if the wrong NetLib (UNet vs. PUN vs. PUN2 ) is being used.
    /// Allows pre-wiring many prefabs that are shared among different Lib projects (such as Weapons for a track
    /// system, that come with a ColliderSmoother attached, that the other lib doesnt have. )
    /// </summary>
    public class AutoDestroyWrongNetLib : MonoBehaviour
    {
        public enum NetLib
        {
            UNET = 0,
            PUN = 1 << 0,
            PUN2 = 1 << 1,
            PUNAndPUN2 = PUN | PUN2
        }

        [SerializeField] public NetLib netLib;
        
        private void Awake()
        {

#if PUN_2_0_OR_NEWER
            if ((netLib & NetLib.PUN2) == 0)
#elif PUN_PLUS || PUN_1_7_OR_NEWER || PUN_1 || PUN_7_0_0
                    if ((netLib & NetLib.PUN) == 0)
#else
            if (netLib != NetLib.UNET)
#endif
                Destroy(gameObject);
        }
        
    }
}
