// Stand-in for the maker's menu package (not to be had here): the name and logo that BuildManager
// sets.
using UnityEngine;

namespace LorreNix.Menu
{
    public class MainMenu : MonoBehaviour
    {
        public string softwareName;
        public Sprite softwareLogo;
    }
}
