/*
 * Marker attribute for serialized fields; it carries no data or behaviour of its own.
 */
using UnityEngine;

namespace Attributes
{
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
