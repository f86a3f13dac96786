/*
 * An empty component with no fields or methods, so it adds nothing to its object.
 */
using UnityEngine;

public class BirgFeeding : MonoBehaviour
{
}
