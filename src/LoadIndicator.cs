/*
 * Holds no code; only whether its object is active gets read.
 */
using UnityEngine;

public class LoadIndicator : MonoBehaviour
{
}
