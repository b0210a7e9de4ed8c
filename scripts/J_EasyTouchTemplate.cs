/*
 * Holds no state and defines no methods.
 */
using System;
using UnityEngine;

[System.Serializable]
public class J_EasyTouchTemplate : MonoBehaviour
{
}
