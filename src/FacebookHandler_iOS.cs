/*
 * Empty MonoBehaviour with no fields or methods; attaching it does nothing.
 */
using UnityEngine;
using Prime31;

public class FacebookHandler_iOS : MonoBehaviour
{
}
