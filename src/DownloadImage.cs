/*
 * Declares a component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class DownloadImage : MonoBehaviour
{
   
}
