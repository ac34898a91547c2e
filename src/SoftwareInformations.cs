/*
 * Holds one exercise software's product ID and version, set by index.
 */
using UnityEngine;

public class SoftwareInformations : MonoBehaviour
{
    public string productID;
    public string softwareVersion;
}
