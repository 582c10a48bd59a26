// Stand-in for the game's MyIOSManager (iOS store plug-in wrapper): shape only, the iOS path is
// never taken here.
using UnityEngine;

public class MyIOSManager : MonoBehaviour
{
}
