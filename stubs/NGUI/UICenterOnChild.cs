// Stands in for NGUI's UICenterOnChild: the centring is not modelled, only the enabled flag.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
}
