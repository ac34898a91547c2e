// Stand-in for the maker's licence manager. There is no licence server here, so it always
// refuses: it grants nothing and holds no key.
using UnityEngine;

namespace LorreNix.QLM
{
    public class QLMLicenseManager : MonoBehaviour
    {
        void Start()
        {
            Debug.LogError("Licence refused: no licence server");
        }
    }
}
