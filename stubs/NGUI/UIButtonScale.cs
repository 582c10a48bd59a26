// Stands in for NGUI's UIButtonScale: the press scaling is not modelled, only the enabled flag.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
