/*
 * Empty MonoBehaviour with no fields or methods; attaching it does nothing.
 */
using UnityEngine;

public class GameCircleHandler : MonoBehaviour
{
}
