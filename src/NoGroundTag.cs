/*
 * Empty component with no fields or methods, so only its presence on an object can matter.
 */
using UnityEngine;

public class NoGroundTag : MonoBehaviour
{



}
